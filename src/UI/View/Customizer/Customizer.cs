/*
 * Serves as the abstract base for view customizers and adds the shared customizer script to every
 * subclass.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.View.Customizer
{
    [ScriptReference("~/Scripts/View/Customizer/Customizer.js", Order = 1)]
    public abstract class Customizer : JavascriptControl
    {
    }
}
