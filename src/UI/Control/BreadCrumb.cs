/*
 * Declares a breadcrumb control with no members; its client type name, its script and its
 * stylesheet are all given by attributes.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.BreadCrumb")]
    [ScriptReference("~/Scripts/Component/BreadCrumb.js", Order = 1)]
    [EmbeddedCssFile("Component/BreadCrumb.css")]
    public class BreadCrumb : JavascriptControl
    {
    }
}
