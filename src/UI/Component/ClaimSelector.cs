/*
 * A script-backed control declaring only its own stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Component
{
    [EmbeddedCssFileAttribute("Component/ClaimSelector.css")]
    [ScriptReference("~/Scripts/Component/ClaimSelector.js", Order = 1)]
    public class ClaimSelector : JavascriptControl
    {

    }
}
