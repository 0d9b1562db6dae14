/*
 * Input control with two stylesheets and two scripts; the items script has Order 1, against Order
 * 2 for ComboBox.js.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/ComboBox.css")]
    [EmbeddedCssFileAttribute("Control/Input/ComboBoxItems.css")]
    [ScriptReference("~/Scripts/Control/Input/ComboBoxItems.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/Input/ComboBox.js", Order = 2)]
    public class ComboBox : InputControl
    {
    }
}
