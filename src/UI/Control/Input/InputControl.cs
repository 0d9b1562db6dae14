/*
 * Base of most input controls, adding a stylesheet and a regex validator script at Order 0, below
 * InputControl.js at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/InputControl.css")]
    [ScriptReference("~/Scripts/Control/Validator/RegExValidator.js", Order = 0)]
    [ScriptReference("~/Scripts/Control/Input/InputControl.js", Order = 1)]
    public class InputControl : JavascriptControl
    {
    }
}
