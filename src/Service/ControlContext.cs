/*
 * Holds two lists of value-control configurations, one for editable items and one for read-only
 * items, and each list starts empty so callers can add to it without a null check. Each
 * configuration pairs a list of type names with the assembly-qualified name of a content type. A
 * content type of object is stored as an empty name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection.Emit;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Utility;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;


namespace CALRIBEX.LANVARO.Service
{
    public class ControlContext
    {
        public List<ValueControlConfiguration> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        private List<ValueControlConfiguration> _items = new List<ValueControlConfiguration>();


        public List<ValueControlConfiguration> ReadOnlyItems
        {
            get
            {
                return _readOnlyItems;
            }
            set
            {
                _readOnlyItems = value;
            }
        }
        private List<ValueControlConfiguration> _readOnlyItems = new List<ValueControlConfiguration>();
    }

    public class ValueControlConfiguration
    {
        /// <summary>
        /// Leaves Type and ContentTypeName null.
        /// </summary>
        public ValueControlConfiguration()
        {

        }

        /// <summary>
        /// contentType must not be null, because its AssemblyQualifiedName is read.
        /// </summary>
        public ValueControlConfiguration(List<string> type, Type contentType)
        {
            this.Type = type;
            // typeof(object) is recorded as an empty string. Any other type keeps its
            // assembly-qualified name, which names the assembly as well as the namespace.
            if (contentType == typeof(object))
            {
                this.ContentTypeName = string.Empty;
            }
            else
            {
                this.ContentTypeName = contentType.AssemblyQualifiedName;
            }
        }
        public List<string> Type
        {
            get;
            set;
        }

        public string ContentTypeName
        {
            get;
            set;
        }
    }
}
