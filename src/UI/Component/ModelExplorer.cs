/*
 * Script-backed control with its own stylesheet and a script at Order 0, unlike the Order 1 used
 * by the other components here.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Component
{
    [ScriptReference("~/Scripts/Component/ModelExplorer.js", Order = 0)]
    [EmbeddedCssFileAttribute("Component/ModelExplorer.css")]
    public class ModelExplorer : JavascriptControl
    {
    }
}
