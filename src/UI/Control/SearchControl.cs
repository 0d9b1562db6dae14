/*
 * Script-backed control listing SearchBox and AdvancedSearch as dependent types, with a component
 * stylesheet, a script at Order 1 and a client descriptor name.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Component;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Control
{
    [DependentType(typeof(SearchBox))]
    [DependentType(typeof(AdvancedSearch))]
    [EmbeddedCssFileAttribute("Component/SearchControl.css")]
    [ScriptReference("~/Scripts/Component/SearchControl.js", Order = 1)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.SearchControl")]
    public class SearchControl : JavascriptControl
    {

    }
}
