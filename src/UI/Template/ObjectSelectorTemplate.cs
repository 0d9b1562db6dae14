/*
 * Declares the object selector template. Its script and stylesheet files carry a different name
 * from the class. It depends on ComboBox, with Order 1 below the script's Order 2, and on ToolBar.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/ObjectSelector2Template.js", Order = 2)]
    [EmbeddedCssFile("Template/ObjectSelector2Template.css")]
    [DependentType(typeof(ComboBox), Order = 1)]
    [DependentType(typeof(ToolBar))]
    public class ObjectSelectorTemplate : JavascriptControl
    {
    }
}
