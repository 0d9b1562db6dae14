/*
 * String value control depending on TextBox, with its own hyperlink script at Order 1 and a
 * matching client descriptor.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(TextBox))]
    [ValueControl(typeof(string))]
    [ScriptReference("~/Scripts/ValueControl/StringHyperlinkLinkControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.StringHyperlinkLinkControl")]
    public class StringHyperlinkLinkControl : ValueControl
    {

    }
}
