/*
 * Holds a client type name string for a control, settable after construction as well as through
 * the constructor.
 */
using System;

namespace CALRIBEX.LANVARO.UI.Control.Attribute
{
    public class ScriptDescriptorAttribute : System.Attribute
    {
        public ScriptDescriptorAttribute(string clientTypename)
        {
            ClientTypeName = clientTypename;
        }

        public string ClientTypeName { get; set; }
    }
}
