/*
 * Input control depending on MaskFramework with Order 3, adding a stylesheet, a masking script at
 * Order 0 and TextBox.js at Order 1.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Framework;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [DependentType(typeof(MaskFramework), Order = 3)]
    [EmbeddedCssFileAttribute("Control/Input/TextBox.css")]
    [ScriptReference("~/Scripts/Prototype/jquery.masking.js", Order = 0)]
    [ScriptReference("~/Scripts/Control/Input/TextBox.js", Order = 1)]
    public class TextBox : InputControl
    {

    }
}
