/*
 * Declares a date-based criterion with no members of its own. Its script, its registration and the
 * same stylesheet that AfterSpecialDay names all come from attributes.
 */
using System;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{      
    [ScriptReference("~/Scripts/Control/Criterion/BeforeSpecialDay.js", Order = 1)]
    [Criterion("Voor speciale dag", "CALRIBEX.LANVARO.UI.Control.Criterion.BeforeSpecialDay", typeof(DateTime))]
    [EmbeddedCssFile("Control/Criterion/AtSpecialDay.css")]
    public class BeforeSpecialDay : Criterion
    {
    }
}
