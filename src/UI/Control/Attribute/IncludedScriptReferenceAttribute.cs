/*
 * Repeatable script reference naming a resource, with an Order and an AddToHead flag that default
 * to 0 and false; the protected constructor leaves Resource null.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Control.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IncludedScriptReferenceAttribute : System.Attribute
    {
        protected IncludedScriptReferenceAttribute()
        {
        }

        public IncludedScriptReferenceAttribute(string resource)
        {
            this.Resource = resource;
        }

        public int Order { get; set; }

        public bool AddToHead { get; set; }

        public string Resource { get; set; }

    }
}
