/*
 * Registers a counter widget for detail pages that requires Config authorization and depends on
 * the Gauge control, with its own script and stylesheet.
 */
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Widget/CounterWidget.js", Order = 1), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.CounterWidget"), DetailWidget("Counter", AuthorizationLevel.Config), DependentType(typeof(Gauge)), EmbeddedCssFile("Widget/CounterWidget.css")]
    public class CounterWidget : WidgetControl
    {
    }
}
