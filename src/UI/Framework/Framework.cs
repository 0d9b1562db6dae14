/*
 * Defines the member-less Framework base and a jQuery-based subclass. The frameworks in this
 * document carry their resources only through attributes.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    /// <summary>
    /// Declares no members, so subclasses are told apart only by their type and their attributes.
    /// </summary>
    public abstract class Framework 
    {
    }

    /// <summary>
    /// Lists four jQuery scripts at Orders 0 to 3; FileDropFramework and MaskFramework derive from
    /// this class.
    /// </summary>
    [ScriptReference("~/Scripts/Prototype/jquery-1.4.1.js", Order = 0)]
    [ScriptReference("~/Scripts/Prototype/jquery-ui-1.10.2.custom.min.js", Order = 1)]
    [ScriptReference("~/Scripts/Prototype/jquery.easing.1.3.js", Order = 2)]
    [ScriptReference("~/Scripts/Prototype/jquery.nicescroll.js", Order = 3)]
    public class JQueryFramework : Framework
    {
    }
}
