/*
 * TextBox subclass adding a stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/Stepper.css")]
    [ScriptReference("~/Scripts/Control/Input/Stepper.js", Order = 1)]
    public class Stepper : TextBox
    {
    }
}
