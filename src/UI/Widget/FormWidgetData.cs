/*
 * Builds the serializable form data for one object, with one state entry for each property of the
 * pointer's navigation class. Each entry carries the property path and a value shaped by the
 * property kind. GetValues drives the walk and checks Edit authorization for each property.
 * Editable properties go to GetValue, which also builds a download URL for binary content. Other
 * properties go to GetReadOnlyValue. Related and enum properties become states with a label and an
 * identifying value. The KnownType attributes let the serializer emit these subclasses through the
 * base-typed Items list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [KnownType(typeof(FormWidgetRelatedObjectState))]
    [KnownType(typeof(FormWidgetBinaryObjectState))]
    public class FormWidgetData:WidgetData
    {
        /// <summary>
        /// Starts empty so GetValues can add entries straight away.
        /// </summary>
        private List<FormWidgetObjectState> _items= new List<FormWidgetObjectState>();

        public List<FormWidgetObjectState> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// Builds the state for a property the user may not edit. A dynamic enumerator gives the
        /// related object's text as the label and, for an entity, its ID as the value. An enum
        /// property gives the localized title of the matching entry, or a null label when the
        /// number has no entry. Other values come as a string from ValueRetriever.
        /// </summary>
        public static FormWidgetObjectState GetReadOnlyValue(ValueItem item, Object instance)
        {
            FormWidgetObjectState state;
            var value = item.GetValue(instance);
            if (item is DynamicEnumerator)
            {
                state = new FormWidgetRelatedObjectState();
                if (value != null)
                {
                    ((FormWidgetRelatedObjectState)state).Label = value.ToString();
                    if (value is IEntity)
                    {
                        var entity = value as IEntity;
                        ((FormWidgetRelatedObjectState)state).Value = entity.ID.ToString();
                    }
                }
            }
            else if (item is EnumProperty)
            {
                state = new FormWidgetRelatedObjectState();
                if (value != null)
                {
                    EnumProperty enumeration = (item as EnumProperty);
                    // The unbox to int needs a boxed int or an int-based enum; any other type
                    // throws InvalidCastException. The number then serves as the key into the
                    // Values table.
                    var enumValue = (int)value;
                    string label = null;
                    if (enumeration.Values.ContainsKey(enumValue))
                    {
                        label = ASF.Resources.ResourceManager.Title.GetResource(enumeration.Values[enumValue]);
                    }
                    ((FormWidgetRelatedObjectState)state).Label = label;
                    ((FormWidgetRelatedObjectState)state).Value = value.ToString();
                }
            }
            else if (item.ContentType == typeof(byte))
            {
                state = new FormWidgetBinaryObjectState() { Url = "INSERT URL", Name = "Name", Path = item.Name };
            }
            else
            {
                state = new FormWidgetObjectState();
                state.Value = ValueRetriever.GetStringValue(instance, item.Name);
            }

            // Path is set last and overwrites whatever a branch put there, so every state carries
            // the property name.
            state.Path = item.Name;

            return state;
        }

        /// <summary>
        /// Builds the state for an editable property with the same branching as GetReadOnlyValue.
        /// The differences are that binary content gets a download link and other values go through
        /// ValueConverter for serialization.
        /// </summary>
        public static FormWidgetObjectState GetValue(ContentPointer pointer, ValueItem item, Object instance)
        {
            FormWidgetObjectState state;
            var value = item.GetValue(instance);
            if (item is DynamicEnumerator)
            {
                state = new FormWidgetRelatedObjectState();
                if (value != null)
                {
                    ((FormWidgetRelatedObjectState)state).Label = value.ToString();
                    if (value is IEntity)
                    {
                        var entity = value as IEntity;
                        ((FormWidgetRelatedObjectState)state).Value = entity.ID.ToString();
                    }
                }
            }
            else if (item is EnumProperty)
            {
                state = new FormWidgetRelatedObjectState();
                if (value != null)
                {
                    EnumProperty enumeration = (item as EnumProperty);
                    var enumValue = (int)value;
                    string label = null;
                    if (enumeration.Values.ContainsKey(enumValue))
                    {
                        label = ASF.Resources.ResourceManager.Title.GetResource(enumeration.Values[enumValue]);
                    }
                    ((FormWidgetRelatedObjectState)state).Label = label;
                    ((FormWidgetRelatedObjectState)state).Value = value.ToString();
                }
            }
            else if (item.ContentType == typeof(byte))
            {
                FormWidgetBinaryObjectState binState = new FormWidgetBinaryObjectState();
                if (value != null)
                {
                    // The file name comes only from a ModelMethodBinaryResponseAttribute on the
                    // property. Without it, Name stays null and the URL's filename parameter is
                    // empty.
                    if (item.PropertyInfo.IsDefined<ModelMethodBinaryResponseAttribute>(false))
                    {
                        var att = item.PropertyInfo.GetCustomAttribute<ModelMethodBinaryResponseAttribute>(false);
                        binState.Name = att.FileName;
                    }
                    // Turns the dots in the pointer's full path into slashes and appends the
                    // property name. For example, pointer path A.B and property Photo give
                    // filestore/Model/A/B/Photo?requestmode=download&filename= followed by the
                    // escaped name.
                    binState.Url = CALRIBEX.ASF.Application.GetUrl(String.Format("filestore/Model/{0}/{1}?requestmode=download&filename={2}",
                      pointer.FullPath.Replace(".", "/"), item.Name, Uri.EscapeDataString(binState.Name ?? "")));
                }
                binState.Path = item.Name;
                state = binState;
              
                
            }
            else
            {
                state = new FormWidgetObjectState();
                state.Value = ValueConverter.ToSerializationValue(value);
            }
           
            state.Path = item.Name;

            return state;
        }

        /// <summary>
        /// Walks every property of the navigation class. For a non-static class with no instance,
        /// it returns an empty result instead of reading properties off null. A static class still
        /// runs the loop with a null instance.
        /// </summary>
        public static FormWidgetData GetValues(ContentPointer pointer, Object instance)
        {
            var data = new FormWidgetData();

            var mapping = pointer.NavigationClass;
            if (!mapping.IsStatic && instance == null)
                return data;

            foreach (var item in mapping.Properties)
            {
                // Authorization is checked per property name, so one form can mix editable and
                // read-only fields.
                if (pointer.IsAuthorized(CALRIBEX.ASF.Security.AuthorizationLevel.Edit, item.Name))
                {
                    var state = GetValue(pointer, item, instance);

                    data.Items.Add(state);
                }
                else
                {
                    var state= GetReadOnlyValue(item, instance);
                    data.Items.Add(state);
                }
            }

            return data;

        }
    }

    /// <summary>
    /// Base entry for one property: Path holds the property name and Value holds the converted or
    /// string value.
    /// </summary>
    public class FormWidgetObjectState
    {
        public string Path { get; set; }
        public Object Value { get; set; }

    }

    public class FormWidgetBinaryObjectState : FormWidgetObjectState
    {
        public String Name { get; set; }
        public String Url { get; set; }
    }

    public class FormWidgetRelatedObjectState : FormWidgetObjectState
    {
        public String Label { get; set; }
        public String IconUrl { get; set; }
    }

}
