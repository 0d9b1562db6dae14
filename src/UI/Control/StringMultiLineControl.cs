/*
 * String value control depending on TextArea rather than TextBox, with its own script at Order 1
 * and client descriptor.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(TextArea))]
    [ValueControl(typeof(string))]
    [ScriptReference("~/Scripts/ValueControl/StringMultiLineControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.StringMultiLineControl")]
    public class StringMultiLineControl : ValueControl
    {

    }
}
