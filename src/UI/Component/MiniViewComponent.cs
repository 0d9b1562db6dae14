/*
 * Server-side control that only attaches the mini-view component's script and embedded stylesheet.
 */
using System.Web;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Component {
  [ScriptReference("~/Scripts/Component/MiniView.js", Order = 1)]
  [EmbeddedCssFile("Component/MiniView.css")]
  public class MiniViewComponent:JavascriptControl
  { }
}
