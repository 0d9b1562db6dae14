/*
 * Input control with a stylesheet, its main script at Order 1 and an items script at Order 2.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/FlagsControl2.css")]
    [ScriptReference("~/Scripts/Control/Input/FlagsControl2.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/Input/FlagsControlItems2.js", Order = 2)]
    public class FlagsControl2 : InputControl
    {
    }
}
