/*
 * Control with no server logic whose attributes attach one stylesheet, two ordered scripts and the
 * client type name.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control {
  [EmbeddedCssFile("Control/TestControl.css")]
  [ScriptReference("~/Scripts/Control/TestControl.js", Order = 1)]
  [ScriptReference("~/Scripts/Control/TestControlItems.js", Order = 2)]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.TestControl")]
  public class TestControl: JavascriptControl {
  }
}
