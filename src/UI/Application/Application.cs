using System.Linq;
using System.Web;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Application {
  /// <summary>
  /// This is the abstract base class for all applications.  This class defines the
  /// minimum code necessary to get the application running in a web page and 
  /// hooks up all the events and such from the javascript to the code behind.
  /// </summary>
  [ScriptReference("~/Scripts/Application/Application.js", Order = 1)]
  public abstract class Application: JavascriptControl {
  }
}
