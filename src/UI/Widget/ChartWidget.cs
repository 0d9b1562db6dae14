/*
 * Registers a chart widget for detail pages that requires Config authorization and depends on the
 * Chart control, with its own script and stylesheet.
 */
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Widget/ChartWidget.js", Order = 1), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.ChartWidget"), DetailWidget("Chart", AuthorizationLevel.Config), DependentType(typeof(Chart)), EmbeddedCssFile("Widget/ChartWidget.css")]
    public class ChartWidget :WidgetControl
    {
    }
}
