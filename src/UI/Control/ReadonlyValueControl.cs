/*
 * Abstract base for read-only value controls, declaring a base script at Order 1 and a client
 * descriptor, but no stylesheet.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyValueControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyValueControl")]
    public abstract class ReadonlyValueControl : JavascriptControl
    {


    }
}
