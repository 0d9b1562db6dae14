/*
 * Registers the log widget for detail pages under Config authorization; only its script, client
 * type and stylesheet are declared.
 */
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Widget/LogWidget.js", Order = 1), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.LogWidget"), DetailWidget("Log", AuthorizationLevel.Config), EmbeddedCssFile("Widget/LogWidget.css")]
    public class LogWidget : WidgetControl
    {
    }
}
