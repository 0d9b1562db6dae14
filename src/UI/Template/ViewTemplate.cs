/*
 * Server-side anchor for the view template's script and stylesheet, declaring a dependency on the
 * toolbar control.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;

namespace CALRIBEX.LANVARO.UI.Template
{
    [DependentType(typeof(ToolBar))]
    [ScriptReference("~/Scripts/Template/ViewTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/ViewTemplate.css")]
    public class ViewTemplate : JavascriptControl
    {

    }
}
