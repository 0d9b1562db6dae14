/*
 * Describes a widget by name and the AuthorizationLevel of actions it supports; Name is fixed at
 * construction while SupportedActions and IsWritable stay settable.
 */
using System;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.UI.Attribute
{
    public class WidgetAttribute : System.Attribute
    {
        public WidgetAttribute(string name, AuthorizationLevel supportedActions)
        {
            Name = name;
            SupportedActions = supportedActions;
        }

        public string Name { get; private set; }

        public AuthorizationLevel SupportedActions { get; set; }

        /// <summary>
        /// Defaults to true, so a widget counts as writable unless a usage sets IsWritable = false.
        /// </summary>
        private bool _isWritable = true;
        public bool IsWritable
        {
            get { return _isWritable; }
            set { _isWritable = value; }
        }
    }
}
