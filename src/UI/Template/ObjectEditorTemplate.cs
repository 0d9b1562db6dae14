using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.Template
{
    /// <summary>
    /// Template used for displaying newly created objects.
    /// </summary>
    /// <seealso cref="CALRIBEX.LANVARO.UI.JavascriptControl" />
    [ScriptReference("~/Scripts/Template/ObjectEditorTemplate.js", Order = 1)]
    [DependentType(typeof(ComboBox), Order = 1)]
    [DependentType(typeof(ToolBar))]
    [EmbeddedCssFile("Template/ObjectEditorTemplate.css")]
    public class ObjectEditorTemplate : JavascriptControl
    {
    }

}
