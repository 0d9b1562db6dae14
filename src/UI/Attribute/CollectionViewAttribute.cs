/*
 * A view attribute that may be repeated on one class, each instance pairing an optional name with
 * a Type.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CollectionViewAttribute : ViewAttribute
    {
        public CollectionViewAttribute(string name, Type t) : base(name)
        {
            Type = t;
        }

        /// <summary>
        /// Passes null as the name, so Name stays null.
        /// </summary>
        public CollectionViewAttribute(Type t) : this(null, t)
        {
        }
    }
}
