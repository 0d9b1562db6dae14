/*
 * Gantt chart control with no server logic. Its attributes attach a stylesheet, the client type
 * name and six script references, two of which share Order 3.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control {
  [EmbeddedCssFile("Control/GanttControl.css")]
  [ScriptReference("~/Scripts/Prototype/dataDaysEnh.js", Order = 2)]
  [ScriptReference("~/Scripts/Prototype/dataDays.js", Order = 1)]
  [ScriptReference("~/Scripts/Prototype/dataHours.js", Order = 3)]
  [ScriptReference("~/Scripts/Control/GanttControl.js", Order = 3)]
  [ScriptReference("~/Scripts/Prototype/jquery.cookie.js", Order = 4)]
  [ScriptReference("~/Scripts/Prototype/jquery.fn.gantt.js", Order = 5)]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.GanttControl")]
  public class GanttControl: JavascriptControl {
  }
}
