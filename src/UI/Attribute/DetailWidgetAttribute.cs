/*
 * A widget attribute with an optional Type: the two-argument constructor leaves Type null, while
 * the three-argument one chains to it and then sets Type.
 */
using System;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Widget;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public class DetailWidgetAttribute : WidgetAttribute
    {

        public DetailWidgetAttribute(string name, AuthorizationLevel supportedActions) : base(name, supportedActions)
        {
        }

        public DetailWidgetAttribute(string name, AuthorizationLevel supportedActions,Type t) :this(name,supportedActions)
        {
            Type = t;
        }

        public Type Type { get; private set; }
    }
}
