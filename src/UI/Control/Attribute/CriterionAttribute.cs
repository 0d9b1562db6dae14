/*
 * Repeatable class attribute holding a label, a type name and a list of Types, none of them
 * settable from outside after construction.
 */
using System;
using System.Collections.Generic;

namespace CALRIBEX.LANVARO.UI.Control.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CriterionAttribute :System.Attribute
    {
        /// <summary>
        /// Initialized here so Types is empty rather than null, even after the protected
        /// constructor.
        /// </summary>
        private List<Type> _types = new List<Type>();

        protected CriterionAttribute()
        {
        }

        public CriterionAttribute(string label, string typeName, params Type[] types)
        {
            Label = label;
            TypeName = typeName;
            // An explicit null passed for the params array arrives as null rather than empty,
            // hence the check; the given types keep their order.
            if (types != null)
            {
                foreach (Type type in types)
                {
                    _types.Add(type);
                }
            }
        }

        public IEnumerable<Type> Types
        {
            get { return _types; }
        }

        public string TypeName { get; private set; }

        public string Label { get; private set; }
    }
}
