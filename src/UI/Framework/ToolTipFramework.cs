/*
 * Declares a tooltip framework made of one script at Order 0 and two stylesheets.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    [ScriptReference("~/Scripts/Prototype/jquery.jtip.js", Order = 0)]
    [EmbeddedCssFile("JTip.css")]
    [EmbeddedCssFile("JTip.DefaultStyle.css")]
    public class ToolTipFramework : Framework
    {
    }
}
