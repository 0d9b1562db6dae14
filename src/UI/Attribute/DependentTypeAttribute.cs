/*
 * Marks a class, possibly several times, with types it depends on plus an Order number; subclasses
 * may compute Types instead of storing it.
 */
using System;
using System.Collections.Generic;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependentTypeAttribute : System.Attribute
    {
        /// <summary>
        /// Leaves Types null, so derived classes using this constructor override Types.
        /// </summary>
        protected DependentTypeAttribute()
        {
        }

        /// <summary>
        /// Wraps t in a one-element list; a null t still yields one entry.
        /// </summary>
        public DependentTypeAttribute(Type t) 
        {
            var types = new List<Type>();
            types.Add(t);
            Types = types;
        }

        public virtual IEnumerable<Type> Types { get;  private set; }

        public int Order { get; set; }
    }
}
