/*
 * Extends JQueryFramework with five upload library scripts at Orders 1 through 5. It declares no
 * members, so everything it adds comes from these attributes.
 */
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    [ScriptReference("~/Scripts/Prototype/plupload.js", Order = 1)]
    [ScriptReference("~/Scripts/Prototype/plupload.flash.js", Order = 2)]
    [ScriptReference("~/Scripts/Prototype/plupload.html4.js", Order = 3)]
    [ScriptReference("~/Scripts/Prototype/plupload.html5.js", Order = 4)]
    [ScriptReference("~/Scripts/Prototype/plupload.filters.js", Order = 5)]
    public class FileDropFramework : JQueryFramework
    {
    }
}
