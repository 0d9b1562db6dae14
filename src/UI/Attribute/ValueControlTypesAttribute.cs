/*
 * Supplies as dependent types every ValueControl or ReadonlyValueControl subtype in ValueControl's
 * assembly, ordered by Sorter so types whose attribute Type gets a higher AmountOfBaseClasses
 * count come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Widget;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public class ValueControlTypesAttribute : DependentTypeAttribute
    {
        public override IEnumerable<Type> Types
        {
            get
            {
                // Excludes the two base classes themselves; the list is rebuilt and re-sorted on
                // every read.
                var l = typeof(ValueControl).Assembly.GetTypes().Where(
                    i =>
                    i != typeof(ValueControl)
                    && i != typeof(ReadonlyValueControl)
                    && (i.Inherits<ValueControl>() || i.Inherits<ReadonlyValueControl>())).ToList();
                l.Sort(new Sorter());
                return l;
            }
        }

        internal class Sorter : IComparer<Type>
        {
            /// <summary>
            /// Sorts by descending AmountOfBaseClasses of the type's first directly declared
            /// ValueBaseControlAttribute; a type without one counts as int.MaxValue and sorts
            /// before every attributed type. Example: counts 3 and 1 return -1, placing x first.
            /// Ties return 0, and List.Sort is not stable, so tied types keep no fixed order.
            /// </summary>
            public int Compare(Type x, Type y)
            {
                // Passing false ignores inherited attributes, so a subclass without its own
                // attribute gets int.MaxValue.
                ValueBaseControlAttribute xAtt = x.GetCustomAttributes<ValueBaseControlAttribute>(false).FirstOrDefault();
                ValueBaseControlAttribute yAtt = y.GetCustomAttributes<ValueBaseControlAttribute>(false).FirstOrDefault();

                int xCount = int.MaxValue;
                int yCount = int.MaxValue;

                if (xAtt != null)
                {
                    xCount = xAtt.Type.AmountOfBaseClasses(typeof(object));
                }

                if (yAtt != null)
                {
                    yCount = yAtt.Type.AmountOfBaseClasses(typeof(object));
                }

                if (xCount > yCount)
                {
                    return -1;
                }
                if (xCount < yCount)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
