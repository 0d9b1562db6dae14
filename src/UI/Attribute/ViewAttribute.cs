/*
 * Abstract base for view attributes: a name given at construction plus settable display, priority
 * and data-type options; Type is set only by subclasses, which the ones here do in their
 * constructors.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public abstract class ViewAttribute : System.Attribute
    {
        public ViewAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool HasOwnContext { get; set; }

        public string Artwork { get; set; }

        public string Label { get; set; }

        public int Priority { get; set; }

        public bool HideBaseViews { get; set; }

        public Type Type { get; protected set; }

        public Type RequestDataType { get; set; }

        public Type ResponseDataType { get; set; }

        public Type CommitDataType { get; set; }

    }
}
