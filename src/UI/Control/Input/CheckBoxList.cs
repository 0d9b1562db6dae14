/*
 * Input control adding one stylesheet and one script, the script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/CheckBoxList.css")]
    [ScriptReference("~/Scripts/Control/Input/CheckBoxList.js", Order = 1)]
    public class CheckBoxList : InputControl
    {
    }
}
