/*
 * Declares the request-values template as a JavaScript control. It has its own script and
 * stylesheet and declares a dependency on ToolBar.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/RequestValuesTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/RequestValuesTemplate.css")]
    [DependentType(typeof(ToolBar))]
    public class RequestValuesTemplate:JavascriptControl
    {
    }
}
