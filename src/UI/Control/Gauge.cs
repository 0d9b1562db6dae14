/*
 * Declares a gauge control with no members. A gauge library script at Order 1 precedes the
 * control's script at Order 2.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Gauge")]
    [ScriptReference("~/Scripts/Prototype/jquery.AshAlom.gaugeMeter-2.0.0.min.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/Gauge.js", Order = 2)]
    [EmbeddedCssFile("Control/Gauge.css")]    
    public class Gauge : JavascriptControl
    {
    }
}
