/*
 * Value control tied to int and depending on DatePicker, with its own script at Order 1 and a
 * client descriptor.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(DatePicker))]
    [ValueControl(typeof(int))]
    [ScriptReference("~/Scripts/ValueControl/TimeControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.TimeControl")]
    public class TimeControl : ValueControl
    {

    }
}
