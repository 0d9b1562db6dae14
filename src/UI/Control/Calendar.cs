/*
 * Declares a calendar control with no members. Its attributes list two calendar library scripts at
 * Order 2 and 3 ahead of the control's own script at Order 4.
 */
using CALRIBEX.ASF.Model.Core;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Calendar")]
    [ScriptReference("~/Scripts/Prototype/jquery-fullcalendar.js", Order = 2)]
    [ScriptReference("~/Scripts/Prototype/jquery-fullcalendar-scheduler.js", Order = 3)]
    [ScriptReference("~/Scripts/Control/Calendar.js", Order = 4)]
    [EmbeddedCssFile("Control/Calendar.css")]    
    public class Calendar : JavascriptControl
    {
    }
}
