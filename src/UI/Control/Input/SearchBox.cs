/*
 * Input control with its own stylesheet and a single script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/SearchBox.css")]
    [ScriptReference("~/Scripts/Control/Input/SearchBox.js", Order = 1)]
    public class SearchBox : InputControl
    {
    }
}
