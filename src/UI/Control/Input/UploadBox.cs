/*
 * Input control declaring its own stylesheet and one script at Order 1.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/UploadBox.css")]
    [ScriptReference("~/Scripts/Control/Input/UploadBox.js", Order = 1)]
    public class UploadBox : InputControl
    {
    }
}
