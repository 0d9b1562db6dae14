/*
 * Script-backed control, not an InputControl, with a dynatree stylesheet and four scripts ordered
 * 1 to 4: jQuery UI, dynatree, cookie, then TreeView.js.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Prototype/ui.dynatree.css")]
    [ScriptReference("~/Scripts/Prototype/jquery-ui-1.10.2.custom.min.js", Order = 1)]
    [ScriptReference("~/Scripts/Prototype/jquery.dynatree.js", Order = 2)]
    [ScriptReference("~/Scripts/Prototype/jquery.cookie.js", Order = 3)]
    [ScriptReference("~/Scripts/Control/Input/TreeView.js", Order = 4)]
    public class TreeView : JavascriptControl
    {

    }
}
