/*
 * Declares the export dialog template as a JavaScript control that has no members, only a script
 * and a stylesheet.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Widget;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/ExportTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/ExportTemplate.css")]
    public class ExportTemplate : JavascriptControl
    {
    }   
}
