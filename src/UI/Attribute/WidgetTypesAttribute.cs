/*
 * A dependent-type attribute listing types in WidgetControl's assembly that Inherits reports as
 * WidgetControl; GetTypes runs on each read, the filter when the sequence is enumerated, unsorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.LANVARO.UI.Widget;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public class WidgetTypesAttribute : DependentTypeAttribute
    {
        public override IEnumerable<Type> Types
        {
            get
            {
                return
                    typeof(WidgetControl).Assembly.GetTypes().Where(
                        i => i.Inherits<WidgetControl>());
            }
        }
    }
}
