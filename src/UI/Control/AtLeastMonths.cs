/*
 * Declares a date-based criterion with no members; its client script and its registration as a
 * criterion come from attributes, as in SmallerThenMonths.
 */
using CALRIBEX.ASF.Mapping;
using System;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{       
    [ScriptReference("~/Scripts/Control/Criterion/AtLeastMonths.js", Order = 1)]
    [Criterion("Minimaal aantal maanden", "CALRIBEX.LANVARO.UI.Control.Criterion.AtLeastMonths", typeof(DateTime))]
    public class AtLeastMonths : Criterion
    {
    }
}
