/*
 * Declares a date-based criterion with no members of its own. Its client script, its criterion
 * registration and a stylesheet it shares with BeforeSpecialDay all come from attributes.
 */
using System;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{      
    [ScriptReference("~/Scripts/Control/Criterion/AfterSpecialDay.js", Order = 1)]
    [Criterion("Na speciale dag", "CALRIBEX.LANVARO.UI.Control.Criterion.AfterSpecialDay", typeof(DateTime))]
    [EmbeddedCssFile("Control/Criterion/AtSpecialDay.css")]
    public class AfterSpecialDay : Criterion
    {
    }
}
