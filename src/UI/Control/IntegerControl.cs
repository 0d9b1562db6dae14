/*
 * Abstract value control tied to int through ValueControlAttribute, depending on Stepper, with its
 * own script at Order 1 and a client descriptor name.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(Stepper))]
    [ValueControl(typeof(int))]
    [ScriptReference("~/Scripts/ValueControl/IntegerControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.IntegerControl")]
    public abstract class IntegerControl : ValueControl
    {

    }
}
