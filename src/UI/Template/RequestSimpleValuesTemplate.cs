/*
 * Client-script template with no server logic; attributes attach its script and stylesheet and a
 * dependency on the toolbar control.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/RequestSimpleValuesTemplate.js", Order = 1)]
    [DependentType(typeof(ToolBar))]
    [EmbeddedCssFile("Template/RequestSimpleValuesTemplate.css")]
    public class RequestSimpleValuesTemplate : JavascriptControl
    {
        
    }
}
