/*
 * Script-only upload template control; attributes declare its script, its stylesheet and its
 * dependency on the file drop framework.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Framework;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/FileUploadTemplate.js", Order = 1)]
    [EmbeddedCssFile("Template/FileUploadTemplate.css")]
    [DependentType(typeof(FileDropFramework))]
    public class FileUploadTemplate : JavascriptControl
    {

    }
}
