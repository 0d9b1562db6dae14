/*
 * Input control with its own stylesheet and a single script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/CheckBox.css")]
    [ScriptReference("~/Scripts/Control/Input/CheckBox.js", Order = 1)]
    public class CheckBox : InputControl
    {
    }
}
