/*
 * TextBox subclass with its own stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/PasswordBox.css")]
    [ScriptReference("~/Scripts/Control/Input/PasswordBox.js", Order = 1)]
    public class PasswordBox : TextBox
    {

    }
}
