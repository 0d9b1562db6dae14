/*
 * String value control on a TextBox; several controls here share typeof(string), so Sorter ranks
 * them as ties.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(TextBox))]
    [ValueControl(typeof(string))]
    [ScriptReference("~/Scripts/ValueControl/StringControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.StringControl")]
    public class StringControl : ValueControl
    {

    }
}
