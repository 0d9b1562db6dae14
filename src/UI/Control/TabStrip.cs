/*
 * Tab strip control with no server logic; its attributes attach its stylesheet, script and client
 * type.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control {
  [EmbeddedCssFile("Control/TabStrip.css")]
  [ScriptReference("~/Scripts/Control/TabStrip.js", Order = 1)]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.TabStrip")]
  public class TabStrip: JavascriptControl {
  }
}
