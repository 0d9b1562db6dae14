/*
 * Groups test resources through attributes alone. It names a test script at Order 0 and two
 * stylesheets. It also declares dependencies on AdvancedSearch and on nine dialog templates, so
 * that one type can pull in that whole set. The class has no members of its own.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    /// <summary>
    /// The search component is listed separately from the templates listed further down.
    /// </summary>
    [DependentType(typeof(Component.AdvancedSearch))]
    
    [ScriptReference("~/Scripts/Prototype/Test.js", Order = 0)]
    
    //template spesific css (controls should not keep these in mind)
    [EmbeddedCssFile("Template/Template.ToolBar.css")]

    [DependentType(typeof(Template.AboutLANVAROTemplate))]
    [DependentType(typeof(Template.ExportTemplate))]
    [DependentType(typeof(Template.UrlDisplayTemplate))]
    [DependentType(typeof(Template.ProgressTemplate))]
    [DependentType(typeof(Template.MessageTemplate))]
    [DependentType(typeof(Template.ObjectSelectorTemplate))]
    [DependentType(typeof(Template.QuestionTemplate))]
    [DependentType(typeof(Template.RequestValuesTemplate))]
    [DependentType(typeof(Template.TypeSelectorTemplate))]

    [EmbeddedCssFile("Window.css")]
    public class TestFramework : Framework
    {
    }
}
