/*
 * A widget attribute that also carries a Type, fixed at construction and readable but not settable
 * afterwards.
 */
using System;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Widget;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public class CollectionWidgetAttribute : WidgetAttribute
    {
        public CollectionWidgetAttribute(string name, AuthorizationLevel supportedActions, Type t) : base(name, supportedActions)
        {
            Type = t;
        }

        public Type Type { get; private set; }
    }
}
