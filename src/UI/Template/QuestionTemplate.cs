/*
 * Declares the question template as a JavaScript control. It has its own script and stylesheet and
 * declares a dependency on ToolBar.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/QuestionTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/QuestionTemplate.css")]
    [DependentType(typeof(ToolBar))]
    public class QuestionTemplate : JavascriptControl
    {
    }
}
