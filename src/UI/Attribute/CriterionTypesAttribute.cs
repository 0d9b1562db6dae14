/*
 * A dependent-type attribute whose list is every type in this code's own assembly that Inherits
 * reports as a Criterion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.LANVARO.UI.Control;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public class CriterionTypesAttribute : DependentTypeAttribute
    {
        public override IEnumerable<Type> Types
        {
            // Rebuilt by a fresh assembly scan on each read of Types.
            get { return Assembly.GetExecutingAssembly().GetTypes().Where(
                i => i.Inherits<Criterion>());}
           
        }
    }
}
