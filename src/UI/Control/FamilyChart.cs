using CALRIBEX.LANVARO.UI.Control.Attribute;
namespace CALRIBEX.LANVARO.UI.Control {
  /// <summary>
  /// A family chart control for easy browsing in org structures.
  /// </summary>
  [ScriptReference("~/Scripts/Prototype/jquery-ui-1.10.2.custom.min.js", Order = 1)]
  [ScriptReference("~/Scripts/Prototype/jquery-orgchart.js", Order = 2)]
  [EmbeddedCssFile("Control/OrgChart.css")]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.FamilyChart")]
  [ScriptReference("~/Scripts/Control/FamilyChart.js", Order = 3)]
  public class FamilyChart: JavascriptControl { }
}
