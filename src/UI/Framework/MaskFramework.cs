/*
 * Extends JQueryFramework with a single masking script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    [ScriptReference("~/Scripts/Prototype/jquery.masking.js", Order = 1)]
    public class MaskFramework : JQueryFramework
    {
    }
}
