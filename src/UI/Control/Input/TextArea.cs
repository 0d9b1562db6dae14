/*
 * Input control with one stylesheet and one script, the script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/TextArea.css")]
    [ScriptReference("~/Scripts/Control/Input/TextArea.js", Order = 1)]
    public class TextArea : InputControl
    {

    }
}
