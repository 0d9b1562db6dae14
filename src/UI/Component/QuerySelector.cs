/*
 * Script-backed control declaring its own stylesheet and one script at Order 1, with no dependent
 * types.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Component
{
    [EmbeddedCssFileAttribute("Component/QuerySelector.css")]
    [ScriptReference("~/Scripts/Component/QuerySelector.js", Order = 1)]
    public class QuerySelector : JavascriptControl
    {

    }
}
