/*
 * Declares the about-dialog template as a JavaScript control whose script and stylesheet are set
 * by attributes.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/AboutLANVAROTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/AboutLANVAROTemplate.css")]
    public class AboutLANVAROTemplate :JavascriptControl
    {
    }
}
