/*
 * TextBox subclass declaring its own stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/SuggestBox.css")]
    [ScriptReference("~/Scripts/Control/Input/SuggestBox.js", Order = 1)]
    public class SuggestBox : TextBox
    {
    }
}
