/*
 * Input control adding one stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/Slider.css")]
    [ScriptReference("~/Scripts/Control/Input/Slider.js", Order = 1)]
    public class Slider : InputControl
    {
    }
}
