/*
 * Abstract base for the value controls, with a shared stylesheet, a script at Order 1 and a client
 * descriptor.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [EmbeddedCssFileAttribute("ValueControl/ValueControl.css")]
    [ScriptReference("~/Scripts/ValueControl/ValueControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ValueControl")]
    public abstract class ValueControl : JavascriptControl
    {


    }
}
