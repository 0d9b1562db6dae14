/*
 * Input control declaring one stylesheet and one script, the script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/RadioButton.css")]
    [ScriptReference("~/Scripts/Control/Input/RadioButton.js", Order = 1)]
    public class RadioButton : InputControl
    {
    }
}
