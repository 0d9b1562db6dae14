/*
 * Input control with a vendor date range slider stylesheet and script at Order 1 plus its own
 * stylesheet and script at Order 2.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("vendor/jQDateRangeSlider.css")]
    [EmbeddedCssFileAttribute("Control/Input/DatesSlider.css")]
    [ScriptReference("~/assets/js/vendor/jQDateRangeSlider-min.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/Input/DatesSlider.js", Order = 2)]
    public class DatesSlider : InputControl
    {
    }
}
