/*
 * String value control depending on SuggestBox, with its own script at Order 1 and a matching
 * client descriptor name.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(SuggestBox))]
    [ValueControl(typeof(string))]
    [ScriptReference("~/Scripts/ValueControl/StringSuggestControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.StringSuggestControl")]
    public class StringSuggestControl : ValueControl
    {

    }
}
