/*
 * Repeatable attribute naming a script path, mostly app-relative with a leading ~, and an Order
 * that defaults to 0.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Control.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ScriptReferenceAttribute : System.Attribute
    {
        public ScriptReferenceAttribute(string resource)
        {
            this.Resource = resource;
        }

        public int Order { get; set; }

        public string Resource { get; set; }

    }
}
