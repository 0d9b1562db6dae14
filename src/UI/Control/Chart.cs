/*
 * Declares a chart control with no members; it names a charting library script and its own client
 * script through attributes.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Framework;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Chart")]
    [ScriptReference("~/Scripts/Prototype/canvasjs.js", Order=1)]    
    [ScriptReference("~/Scripts/Control/Chart.js", Order = 1)]
    public class Chart : JavascriptControl
    {
    }
}
