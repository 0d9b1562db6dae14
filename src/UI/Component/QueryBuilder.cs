/*
 * Script-backed control depending on ComboBox, Criterion and, through CriterionTypes, every
 * Criterion subtype; it adds a stylesheet and three scripts at Orders 1, 2 and 6, the last a
 * criterion script.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Component
{
    [DependentType(typeof(ComboBox))]
    [DependentType(typeof(Criterion))]
    [CriterionTypes]
    [EmbeddedCssFileAttribute("Component/QueryBuilder.css")]
    [ScriptReference("~/Scripts/Component/QueryBuilder.js", Order = 1)]
    [ScriptReference("~/Scripts/Component/QueryBuilderCondition.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/Criterion/SimpleCriterion.js", Order = 6)]    
    public class QueryBuilder : JavascriptControl
    {
    }
}
