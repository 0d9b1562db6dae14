/*
 * Abstract control type that brings in the notification script and its stylesheet;
 * ApplicationManager lists it as a dependent type.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI
{
    [ScriptReference("~/Scripts/NotificationCenter.js", Order = 1)]
    [EmbeddedCssFile( "NotificationCenter.css")]
    public abstract class NotificationCenter : JavascriptControl
    {
        protected NotificationCenter()
        {
        }
    }
}
