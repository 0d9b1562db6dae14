/*
 * A marker attribute with no members, applicable only to assemblies.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ViewAssemblyAttribute : System.Attribute
    {
    }
}
