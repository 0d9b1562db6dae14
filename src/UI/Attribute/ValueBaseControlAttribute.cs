/*
 * Common base of ValueControlAttribute and ReadonlyValueControlAttribute, holding the Type that
 * Sorter ranks by.
 */
using System;


namespace CALRIBEX.LANVARO.UI.Attribute
{
    public abstract class ValueBaseControlAttribute : System.Attribute
    {
        protected ValueBaseControlAttribute()
        {
        }

        public Type Type { get; protected set; }
    }
}
