/*
 * Read-only value control tied to object, reusing the read-only text box script and stylesheet at
 * Order 1 and adding its own script at Order 2 plus a client descriptor.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptReference("~/Scripts/Control/Input/ReadOnlyTextBox.js", Order = 1)]
    [EmbeddedCssFile("Control/Input/ReadOnlyTextBox.css")]
    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyTextControl.js", Order = 2)]
    [ReadonlyValueControl(typeof(object))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyTextControl")]
    public class ReadonlyTextControl : ReadonlyValueControl
    {

    }
}
