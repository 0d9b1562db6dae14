/*
 * Declares a counter control whose only content is its client type name and script.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Counter")]
    [ScriptReference("~/Scripts/Control/Counter.js", Order = 1)]
    public class Counter : JavascriptControl
    {
    }
}
