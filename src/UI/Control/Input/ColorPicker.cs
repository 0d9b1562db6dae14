/*
 * Input control with a stylesheet and two scripts, a prototype colour picker script and its own,
 * both given Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/ColorPicker.css")]
    [ScriptReference("~/Scripts/Prototype/jquery-colorpicker.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/Input/ColorPicker.js", Order = 1)]
    public class ColorPicker : InputControl
    {

    }
}
