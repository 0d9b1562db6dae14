/*
 * Describes views. ViewConfiguration carries a view type, a settings object and display data, and
 * its KnownType attributes list the settings classes the data-contract serializer may meet in the
 * object-typed Settings. MiniViewConfiguration is a data contract that exposes Type and Label.
 */
using System;
using System.Runtime.Serialization;
using CALRIBEX.LANVARO.UI.View;

namespace CALRIBEX.LANVARO.Service
{
    [KnownType(typeof(GridViewSettings))]
    [KnownType(typeof(DetailViewSettings))]
    [KnownType(typeof(DynamicFormViewSettings))]
    [KnownType(typeof(ImageViewSettings))]
    public class ViewConfiguration 
    {

        public string Type
        {
            get;
            set;
        }

        public object Settings
        {
            get;
            set;
        }

        public bool HasOwnContext
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public CALRIBEX.ASF.Model.Icon Artwork
        {
            get;
            set;
        }
    }


    [DataContract]
    public class MiniViewConfiguration
    {
        [DataMember]
        public string Type
        {
            get;
            set;
        }

        [DataMember]
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Has no DataMember attribute, so it is left out when the contract is serialized.
        /// </summary>
        public Type ControlType
        {
            get;
            set;
        }
    }
}
