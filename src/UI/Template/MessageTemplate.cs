/*
 * Declares the message template as a JavaScript control whose script and stylesheet come from
 * attributes.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/MessageTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/MessageTemplate.css")]
    public class MessageTemplate : JavascriptControl
    {
    }
}
