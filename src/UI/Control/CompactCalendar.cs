/*
 * Declares a compact calendar control with no members. A calendar library script at Order 2 is
 * listed before the control's own script at Order 3.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.CompactCalendar")]
    [ScriptReference("~/Scripts/Prototype/jquery-calendar.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/CompactCalendar.js", Order = 3)]
    [EmbeddedCssFile("Control/CompactCalendar.css")]
    public class CompactCalendar : JavascriptControl
    {
    }
}
