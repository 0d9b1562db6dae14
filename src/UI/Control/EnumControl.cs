/*
 * Value control tied to object, depending on ComboBox, with its own script at Order 1 and a client
 * descriptor name.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(ComboBox))]
    [ValueControl(typeof(object))]
    [ScriptReference("~/Scripts/ValueControl/EnumControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.EnumControl")]
    public class EnumControl : ValueControl
    {

    }
}
