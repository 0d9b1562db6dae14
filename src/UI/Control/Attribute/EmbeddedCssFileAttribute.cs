/*
 * Names a stylesheet location for a class; it is repeatable, so one control can list several, as
 * ComboBox does with two.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Control.Attribute
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EmbeddedCssFileAttribute : System.Attribute
    {
        public EmbeddedCssFileAttribute(string location)
        {
            Location = location;
        }

        public string Location { get; private set; }

    }
}
