using System.Web;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Application {
  /// <summary>
  /// This is the abstract application class describing an application constructed on a view manager.
  /// </summary>
  [DependentType(typeof(ViewManager), Order = 9)]
  [ScriptReference("~/Scripts/Application/ViewApplication.js", Order = 1)]
  public abstract class ViewApplication: Application {
  }
}
