/*
 * Input control with its own stylesheet, jHtmlArea stylesheets including a colour picker menu
 * sheet, and three scripts ordered 1 to 3: the jHtmlArea plugin, its colour picker, then
 * HtmlInput.js.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control.Input
{
    [EmbeddedCssFileAttribute("Control/Input/HtmlInput.css")]
    [EmbeddedCssFileAttribute("Control/Input/HtmlInput/jHtmlArea.css")]
    [EmbeddedCssFileAttribute("Control/Input/HtmlInput/jHtmlArea.css")]
    [EmbeddedCssFileAttribute("Control/Input/HtmlInput/jHtmlArea.ColorPickerMenu.css")]
    [ScriptReference("~/Scripts/Prototype/jquery.jHtmlArea.js", Order = 1)]
    [ScriptReference("~/Scripts/Prototype/jquery.jHtmlArea.colorPicker.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/Input/HtmlInput.js", Order = 3)]
    public class HtmlInput : InputControl
    {

    }
}
