/*
 * A script-backed control that lists QuerySelector and QueryBuilder as dependent types and adds
 * its own stylesheet and a script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Component
{
    [DependentType(typeof(QuerySelector))]
    [DependentType(typeof(QueryBuilder))]
    [EmbeddedCssFileAttribute("Component/AdvancedSearch.css")]
    [ScriptReference("~/Scripts/Component/AdvancedSearch.js", Order = 1)]    
    public class AdvancedSearch : JavascriptControl
    {
    }
}
