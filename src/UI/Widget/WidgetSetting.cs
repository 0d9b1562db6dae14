/*
 * Describes one widget placement as a data contract: which widget and content it shows, where it
 * sits, and what actions it allows.
 */
using System;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [DataContract]
    public class WidgetSetting
    {
        private string _widget;

        [DataMember]
        public bool IsWritable
        {
            get;
            set;
        }

        [DataMember]
        public String Name
        {
            get;
            set;
        }

        [DataMember]
        public AuthorizationLevel SupportedActions { get; set; }

        [DataMember]
        public String Widget
        {
            get { return _widget; }
            set { _widget = value; }
        }


        [DataMember]
        public String Path
        {
            get;
            set;
        }

        [DataMember]
        public String Label
        {
            get;
            set;
        }

        [DataMember]
        public String CategoryName
        {
            get;
            set;
        }

        [DataMember]
        public int ContainerIndex
        {
            get;
            set;
        }
         /// <summary>
         /// Type has no DataMember attribute, so the data contract serializer leaves it out of the
         /// serialized form.
         /// </summary>
         public Type Type
        {
            get;
            set;
        }

        [DataMember]
        public String ContentTypeName
        {
            get;
            set;
        }
    }
}
