/*
 * Value control tied to System.Type, with no dependent types, only its own script at Order 1 and
 * descriptor.
 */
using System;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ValueControl(typeof(Type))]
    [ScriptReference("~/Scripts/ValueControl/TypeValueControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.TypeValueControl")]
    public class TypeValueControl : ValueControl
    {

    }
}
