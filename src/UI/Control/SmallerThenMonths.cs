/*
 * Declares a date-based criterion with no members; like AtLeastMonths, its script and criterion
 * registration come only from attributes.
 */
using CALRIBEX.ASF.Mapping;
using System;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Control
{    
    [ScriptReference("~/Scripts/Control/Criterion/SmallerThenMonths.js", Order = 1)]
    [Criterion("Maximaal aantal maanden", "CALRIBEX.LANVARO.UI.Control.Criterion.SmallerThenMonths", typeof(DateTime))]
    public class SmallerThenMonths : Criterion
    {
    }
}
