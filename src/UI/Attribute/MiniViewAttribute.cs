/*
 * Base attribute for mini views with settable Priority and ResponseType and a Label only
 * subclasses may set; the two subclasses each add a Type and set Label.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    /// <summary>
    /// Declares no constructor, so when applied directly its Label stays null.
    /// </summary>
    public class MiniViewAttribute : System.Attribute
    {
        public int Priority { get; set; }

        public Type ResponseType { get; set; }

        public string Label { get; protected set; }

    }

    public class CollectionMiniViewAttribute : MiniViewAttribute
    {
        public CollectionMiniViewAttribute(Type t, string label)
        {
            Type = t;
            Label = label;
        }

        public Type Type { get; private set; }
    }

    public class DetailMiniViewAttribute : MiniViewAttribute
    {
        public DetailMiniViewAttribute(Type t, string label)
        {
            Type = t;
            Label = label;
        }

        public Type Type { get; private set; }
    }
}
