/*
 * Records, one or more times per class, a Type for a read-only value control.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ReadonlyValueControlAttribute : ValueBaseControlAttribute
    {
        public ReadonlyValueControlAttribute(Type t)
        {
            Type = t;
        }
    }
}
