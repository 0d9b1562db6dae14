/*
 * Registers the label-value widget for detail pages under Config authorization, with its script
 * and stylesheet; it has no server-side behaviour.
 */
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Widget/LabelValueWidget.js", Order = 1), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.LabelValueWidget"), DetailWidget("LabelValue", AuthorizationLevel.Config), EmbeddedCssFile("Widget/LabelValueWidget.css")]
    public class LabelValueWidget : WidgetControl
    {
    }
}
