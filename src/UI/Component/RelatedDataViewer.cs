/*
 * Script-backed control with no dependent types, only its own stylesheet and a script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Component
{
    [EmbeddedCssFileAttribute("Component/RelatedDataViewer.css")]
    [ScriptReference("~/Scripts/Component/RelatedDataViewer.js", Order = 1)]
    public class RelatedDataViewer : JavascriptControl
    {

    }
}
