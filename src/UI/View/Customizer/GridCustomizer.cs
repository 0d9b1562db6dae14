/*
 * Declares the grid customizer, a Customizer subclass with its own script and stylesheet. It
 * depends on ModelExplorer and has no members of its own.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Annotation;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Component;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.UI.View.Customizer
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.Customizer.GridCustomizer")]
    [ScriptReference("~/Scripts/View/Customizer/GridCustomizer.js", Order = 1)]
    [EmbeddedCssFile("View/Customizer/GridCustomizer.css")]
    [DependentType(typeof(ModelExplorer))]
    public class GridCustomizer : Customizer
    {
    }
}
