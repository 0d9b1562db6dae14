/*
 * Records, once per class, the Type tied to a value control class.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ValueControlAttribute : ValueBaseControlAttribute
    {
        public ValueControlAttribute(Type t)
        {
            Type = t;
        }
    }
}
