/*
 * TextBox subclass adding its own stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/DatePicker.css")]
    [ScriptReference("~/Scripts/Control/Input/DatePicker.js", Order = 1)]
    public class DatePicker : TextBox
    {
    }
}
