/*
 * Marks the Ajax script as a framework resource at Order 0.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    [ScriptReference("~/Scripts/Prototype/Ajax.js", Order = 0)]
    public class AjaxFramework : Framework
    {
    }
}
