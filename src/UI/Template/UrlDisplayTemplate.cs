/*
 * Declares the URL display template as a JavaScript control whose script and stylesheet come from
 * attributes.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/UrlDisplayTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/UrlDisplayTemplate.css")]
    public class UrlDisplayTemplate : JavascriptControl
    {
    }
}
