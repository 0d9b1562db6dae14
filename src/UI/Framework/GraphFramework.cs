/*
 * Declares a graph framework holding a single visualization script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{    
    [ScriptReference("~/Scripts/Prototype/jquery.visualize.js", Order=1)]
    public class GraphFramework : Framework
    {
    }
}
