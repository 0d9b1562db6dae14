/*
 * Registers the form widget for detail pages of any object type, with the Form control as a
 * dependency. Its authorization level combines the Edit and Insert flags, so it is tied to either
 * action.
 */
using System;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [ValueControlTypes]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.FormWidget")]
    [DetailWidget("Form", AuthorizationLevel.Edit | AuthorizationLevel.Insert, typeof(Object))]
    [EmbeddedCssFile("Widget/FormWidget.css")]
    [ScriptReference("~/Scripts/Widget/FormWidget.js", Order = 1)]
    [DependentType(typeof(Form))]
    public class FormWidget : WidgetControl
    {
    }
}
