/*
 * Abstract base for script-backed manager controls, attaching the shared Manager.js script at
 * order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI
{
    [ScriptReference("~/Scripts/Manager.js", Order = 1)]
    public abstract class Manager : JavascriptControl
    {
        protected Manager() : base()
        {
            
        }
    }
}
