/*
 * Base type of the widgets here. It declares the shared widget script, the photo and label-value
 * scripts and the common stylesheet that the widget subclasses build on.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Widget/Widget.js", Order = 0), ScriptReference("~/Scripts/Widget/PhotoWidget.js", Order = 1), ScriptReference("~/Scripts/Widget/LabelValueWidget.js", Order = 2), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.Widget"), EmbeddedCssFile("Widget/Widget.css")]
    public class WidgetControl : JavascriptControl
    {
      
    }
}
