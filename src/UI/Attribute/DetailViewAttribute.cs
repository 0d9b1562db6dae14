/*
 * A view attribute allowed once per class, pairing an optional name with a Type; the one-argument
 * form leaves Name null.
 */
using System;


namespace CALRIBEX.LANVARO.UI.Attribute
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DetailViewAttribute : ViewAttribute
    {
        public DetailViewAttribute(string name, Type t) : base(name)
        {
            Type = t;
        }

        public DetailViewAttribute(Type t) : this(null, t)
        {
        }
    }
}
