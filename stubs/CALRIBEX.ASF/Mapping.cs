// Stand-in for the CALRIBEX.ASF framework's mapping: a reflection-based description of the entity
// types of the loaded application model (the assemblies named by the appSetting "CALRIBEX.ASF.Model").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.ASF.Mapping
{
    public enum MappingType
    {
        Value,
        CompositionCollection,
        AssociationItem,
        RelatedCollection,
        RelatedClass,
    }

    [DataContract]
    [KnownType(typeof(NavigatableItem))]
    [KnownType(typeof(Class))]
    public class Mapping
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Label { get; set; }
        [DataMember] public string CategoryName { get; set; }
        [DataMember] public Icon Artwork { get; set; }
        public Type ContentType { get; set; }
        [DataMember(Name = "Type")] public string ContentTypeName { get { return ContentType?.FullName; } set { } }
        internal Class Owner { get; set; }

        public CALRIBEX.ASF.Path GetFullPath()
        {
            return Owner == null ? Name : Owner.GetFullPath().ToString() + "." + Name;
        }
    }

    [DataContract]
    public class NavigatableItem : Mapping
    {
    }

    public class ModuleItemType
    {
        public string Type { get; set; }
    }

    public class ModuleItem
    {
        public IEnumerable<ModuleItemType> Types { get; set; }
    }

    /// <summary>The mapping of one entity type: its properties and relations.</summary>
    [DataContract]
    public class Class : NavigatableItem
    {
        private List<NavigatableItem> _items;

        internal Class(Type type)
        {
            ContentType = type;
            Name = type.Name;
            Label = type.Name;
            CategoryName = type.Namespace;
        }

        public Type Type => ContentType;
        public CALRIBEX.ASF.Path Path => GetFullPath();
        public bool HasInsertPath => !ContentType.IsAbstract;
        public bool IsStatic => false;
        public string DefaultMediaGroup => "Default";
        public ModuleItem ModuleItem => null;
        public Class BaseMapping => ContentType.BaseType != null && MappingStore.Types.Contains(ContentType.BaseType) ? MappingStore.GetMapping(ContentType.BaseType) : null;
        public ValueItem Identifier => Items.OfType<ValueItem>().FirstOrDefault(i => i.Name == "ID");
        public bool HasUserDefinedProperties => Properties.Any(p => p.Name != "ID");
        public IList<Property> Properties => Items.OfType<Property>().ToList();
        public IEnumerable<Relation> Relations => Items.OfType<Relation>().ToList();
        public IList<NavigatableItem> RootRelations => Relations.Where(r => r.MappingType == MappingType.CompositionCollection).Cast<NavigatableItem>().ToList();
        public IList<CALRIBEX.ASF.Model.AttachedMedia> AttachedMedia => ContentType.GetCustomAttributes<CALRIBEX.ASF.Model.AttachedMedia>(true).ToList();
        public IList<CALRIBEX.ASF.Model.AttachedDocument> AttachedDocuments => ContentType.GetCustomAttributes<CALRIBEX.ASF.Model.AttachedDocument>(true).ToList();

        private List<NavigatableItem> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = ContentType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.GetIndexParameters().Length == 0)
                        .Select(p => (NavigatableItem)ValueItem.Create(this, p))
                        .Concat(ContentType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                            .Where(m => m.IsDefined(typeof(CALRIBEX.ASF.Model.Attribute.ModelMethodAttribute), true))
                            .Select(m => new MethodMapping(this, m)))
                        .ToList();
                }
                return _items;
            }
        }

        public IEnumerable<ValueItem> AllItems() => Items.OfType<ValueItem>().ToList();

        public NavigatableItem NavigateTo(CALRIBEX.ASF.Path path)
        {
            Class current = this;
            NavigatableItem item = null;
            foreach (var name in path.Segments)
            {
                if (current == null) throw new PathNotFoundException(path.ToString());
                item = current.Items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
                if (item == null) throw new PathNotFoundException(path.ToString());
                current = (item as Relation)?.Mapping;
            }
            return item;
        }

        public object GetValue(object instance, string name) => GetValue(instance, (CALRIBEX.ASF.Path)name);

        public void SetValue(object instance, string name, object value) => SetValue(instance, (CALRIBEX.ASF.Path)name, value);

        /// <summary>
        /// The entity worked on at the navigation path below the root: the object the path leads
        /// to, or, where it ends in a collection, the owner of that collection.
        /// </summary>
        public object GetWorkingInstance(object root, CALRIBEX.ASF.Path path) => GetWorkingInstance(root, path, false);

        public object GetWorkingInstance(object root, CALRIBEX.ASF.Path path, bool create) => Navigate(root, path, true);

        /// <summary>The value at the path below the root (a collection itself where it ends in one).</summary>
        public object GetValue(object root, CALRIBEX.ASF.Path path) => GetValue(root, path, false);

        public object GetValue(object root, CALRIBEX.ASF.Path path, bool create) => Navigate(root, path, false);

        private object Navigate(object root, CALRIBEX.ASF.Path path, bool ownerOfCollection)
        {
            var segments = path == null ? new List<string>() : path.Segments.ToList();
            object current = root;
            Class mapping = this;
            for (int i = 0; i < segments.Count && current != null; i++)
            {
                Guid id;
                if (Guid.TryParse(segments[i], out id))
                {
                    current = ((IEnumerable)current).OfType<IEntity>().FirstOrDefault(e => e.ID == id);
                    continue;
                }
                var item = (ValueItem)mapping.NavigateTo(segments[i]);
                if (ownerOfCollection && i == segments.Count - 1 && (item is RelatedCollection || item is RelatedDictionary)) break;
                current = item.GetValue(current);
                mapping = (item as Relation)?.Mapping;
            }
            return current;
        }

        public void SetValue(object root, CALRIBEX.ASF.Path path, object value)
        {
            var segments = path.Segments.ToList();
            var owner = Navigate(root, string.Join(".", segments.Take(segments.Count - 1)), false);
            ((ValueItem)MappingStore.GetMapping(owner.GetType()).NavigateTo(segments.Last())).SetValue(owner, value);
        }
    }

    [DataContract]
    public class ValueItem : NavigatableItem
    {
        public Class Parent => Owner;
        public PropertyInfo PropertyInfo { get; internal set; }
        public string ContextType { get; set; }
        public bool IsRelated => this is Relation;
        public ValueItem RelatedProperty => null;

        /// <summary>A binary value (byte[]) has the content type byte, as the binary controls take it.</summary>
        internal static Type ContentTypeOf(Type type) => type == typeof(byte[]) ? typeof(byte) : type;

        internal static ValueItem Create(Class owner, PropertyInfo property)
        {
            var type = property.PropertyType;
            var element = type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) ? type.GetGenericArguments().Last() : null;
            ValueItem item;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                item = new RelatedDictionary { MappingType = MappingType.RelatedCollection, ContentType = element };
            else if (element != null && typeof(IEntity).IsAssignableFrom(element))
                item = new RelatedCollection { MappingType = MappingType.CompositionCollection, ContentType = element };
            else if (element != null && type != typeof(string))
                item = new PrimaryRelatedCollection { MappingType = MappingType.RelatedCollection, ContentType = element };
            else if (typeof(IEntity).IsAssignableFrom(type))
                item = new RelatedItem { MappingType = MappingType.RelatedClass, ContentType = type };
            else if (type.IsEnum)
                item = new EnumProperty { ContentType = type };
            else
                item = new Property { ContentType = ContentTypeOf(type) };
            item.Owner = owner;
            item.PropertyInfo = property;
            item.Name = property.Name;
            item.Label = property.Name;
            item.CategoryName = owner.Name;
            item.ContextType = property.GetCustomAttribute<CALRIBEX.ASF.Model.Attribute.RelationAttribute>()?.ContextType;
            return item;
        }

        public virtual object GetValue(object instance) => PropertyInfo.GetValue(instance);

        public virtual void SetValue(object instance, object value) => PropertyInfo.SetValue(instance, value);
    }

    [DataContract]
    public class Property : ValueItem
    {
        public bool IsDefaultSortValue => PropertyInfo.IsDefined(typeof(CALRIBEX.ASF.Model.Attribute.DefaultSortValueAttribute), false);
    }

    [DataContract]
    public class EnumProperty : Property
    {
        public IDictionary<int, string> Values => Enum.GetValues(ContentType).Cast<object>().ToDictionary(v => (int)v, v => v.ToString());
    }

    public class DynamicEnumerator : ValueItem { }

    public interface IRelatedMapping
    {
        Class Mapping { get; }
    }

    [DataContract]
    public class Relation : ValueItem, IRelatedMapping
    {
        public MappingType MappingType { get; set; }
        public Class Mapping => MappingStore.GetMapping(ContentType);
        public bool HasInsertPath => Mapping.HasInsertPath;
        public string InsertPath => Mapping.Path.ToString();
        public Type Type => PropertyInfo.PropertyType;
    }

    public class RelatedItem : Relation { }

    public class RelatedCollection : Relation
    {
        private IList List(object owner)
        {
            var list = (IList)GetValue(owner);
            if (list == null)
            {
                list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ContentType));
                SetValue(owner, list);
            }
            return list;
        }

        public void AddValue(object owner, object value) => List(owner).Add(value);
        public void InsertValue(object owner, object value, int index) => List(owner).Insert(index, value);
        public void RemoveValue(object owner, object value) => List(owner).Remove(value);

        public void MoveValue(object owner, object value, int position)
        {
            var list = List(owner);
            list.Remove(value);
            list.Insert(Math.Min(position, list.Count), value);
        }

        public int GetCount(object collection) => ((ICollection)collection)?.Count ?? 0;
        public bool ContainsValue(object owner, IEntity value) => List(owner).Contains(value);
        public IEnumerable GetValues(object owner) => List(owner);
    }

    public class PrimaryRelatedCollection : RelatedCollection { }

    public class RelatedDictionary : Relation
    {
        public void AddValue(object owner, object key, object value) => ((IDictionary)GetValue(owner))[key] = value;
    }

    /// <summary>A parameter of a model method.</summary>
    public class ParameterMapping : NavigatableItem { }

    public class EnumeratorParameterMapping : ParameterMapping { }

    /// <summary>A parameter that takes a stored entity, given by its identifier.</summary>
    public class DynamicEnumeratorParameterMapping : ParameterMapping { }

    /// <summary>
    /// A method of an entity type marked [ModelMethod]: an instance method; a static method whose
    /// first parameter takes one entity of the type (a collection instance method) or a query of
    /// them (a method on many); or another static method (a global method).
    /// </summary>
    public class MethodMapping : NavigatableItem
    {
        private readonly bool _takesTarget;

        internal MethodMapping(Class owner, MethodInfo method)
        {
            Owner = owner;
            MethodInfo = method;
            Name = method.Name;
            Label = method.Name;
            ContentType = method.ReturnType;
            var first = method.GetParameters().FirstOrDefault()?.ParameterType;
            IsInstance = !method.IsStatic;
            IsCollectionInstanceMethod = method.IsStatic && first == owner.ContentType;
            bool multiple = method.IsStatic && first != null && typeof(IQueryable).IsAssignableFrom(first);
            IsGlobalMethod = method.IsStatic && !IsCollectionInstanceMethod && !multiple;
            _takesTarget = IsCollectionInstanceMethod || multiple;
            InvokedMessage = method.GetCustomAttribute<CALRIBEX.ASF.Model.Attribute.ModelMethodAttribute>(true).Message;
        }

        public MethodInfo MethodInfo { get; }
        public bool IsInstance { get; }
        public bool IsGlobalMethod { get; }
        public bool IsCollectionInstanceMethod { get; }
        public string InvokedMessage { get; }

        private IEnumerable<ParameterInfo> Parameters => MethodInfo.GetParameters().Skip(_takesTarget ? 1 : 0);

        /// <summary>A parameter by name, or a property of a parameter's type ("parameter.Property").</summary>
        public NavigatableItem NavigateTo(string path)
        {
            var segments = path.Split('.');
            var parameter = Parameters.FirstOrDefault(p => string.Equals(p.Name, segments[0], StringComparison.OrdinalIgnoreCase));
            if (parameter == null) throw new PathNotFoundException(path);
            if (segments.Length > 1) return MappingStore.GetMapping(parameter.ParameterType).NavigateTo(string.Join(".", segments.Skip(1)));
            var type = parameter.ParameterType;
            ParameterMapping mapping = type.IsEnum ? new EnumeratorParameterMapping()
                : typeof(IEntity).IsAssignableFrom(type) ? new DynamicEnumeratorParameterMapping()
                : new ParameterMapping();
            mapping.Name = parameter.Name;
            mapping.Label = parameter.Name;
            mapping.ContentType = ValueItem.ContentTypeOf(type);
            return mapping;
        }

        /// <summary>Calls the method on the target (an entity or a query) with the named values.</summary>
        public object Invoke(object target, Dictionary<string, object> values)
        {
            var arguments = Parameters.Select(p =>
            {
                var entry = values.FirstOrDefault(v => string.Equals(v.Key, p.Name, StringComparison.OrdinalIgnoreCase));
                var value = entry.Value;
                if (value == null) return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                var type = Nullable.GetUnderlyingType(p.ParameterType) ?? p.ParameterType;
                if (type.IsEnum) return Enum.ToObject(type, value);
                return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }).ToList();
            if (_takesTarget)
            {
                var first = MethodInfo.GetParameters()[0].ParameterType;
                if (target is IQueryable query && first.IsGenericType)
                {
                    target = typeof(Queryable).GetMethod("Cast").MakeGenericMethod(first.GetGenericArguments()[0]).Invoke(null, new object[] { query });
                }
                arguments.Insert(0, target);
            }
            try
            {
                return MethodInfo.Invoke(MethodInfo.IsStatic ? null : target, arguments.ToArray());
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }

    public class PathNotFoundException : Exception
    {
        public PathNotFoundException(string path) : base("Path not found: " + path) { }
    }

    [DataContract]
    public class VirtualEnvironment
    {
        [DataMember] public string Label { get; set; }
        [DataMember] public string PathText { get { return Path?.ToString(); } set { } }
        public CALRIBEX.ASF.Path Path { get; set; }
    }

    /// <summary>The entity types of the loaded application model.</summary>
    public static partial class MappingStore
    {
        private static List<Type> _types;
        private static readonly Dictionary<Type, Class> _mappings = new Dictionary<Type, Class>();

        /// <summary>The entity types of the model, then the framework's own.</summary>
        internal static List<Type> Types
        {
            get
            {
                if (_types == null)
                {
                    var names = ConfigurationManager.AppSettings["CALRIBEX.ASF.Model"] ?? "";
                    _types = names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(n => Assembly.Load(n.Trim()))
                        .Concat(new[] { typeof(MappingStore).Assembly })
                        .SelectMany(a => a.GetTypes())
                        .Where(t => t.IsClass && typeof(IEntity).IsAssignableFrom(t))
                        .ToList();
                }
                return _types;
            }
        }

        private static IEnumerable<Type> ModelTypes => Types.Where(t => t.Assembly != typeof(MappingStore).Assembly);

        public static Class GetMapping(Type type)
        {
            lock (_mappings)
            {
                Class mapping;
                if (!_mappings.TryGetValue(type, out mapping)) _mappings[type] = mapping = new Class(type);
                return mapping;
            }
        }

        /// <summary>The mapping of the class with that name (the first segment of a path).</summary>
        public static Class GetMapping(string name)
        {
            var type = Types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            if (type == null) throw new PathNotFoundException(name);
            return GetMapping(type);
        }

        public static IEnumerable<Class> GetModel() => ModelTypes.Where(t => !t.IsAbstract).Select(GetMapping).ToList();

        public static bool IsTypeLoaded(Type type) => type == typeof(object) || Types.Any(t => type.IsAssignableFrom(t));

        public static bool IsTypeLoadedAndHasAccess(Type type) => IsTypeLoaded(type) && Security.AuthenticationManager.CurrentAccount != null;

        /// <summary>Whether a property of a loaded type holds values of this type.</summary>
        public static bool IsPrimaryTypeMapped(Type type)
        {
            return ModelTypes.SelectMany(t => t.GetProperties()).Any(p => (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) == type);
        }

        public static IEnumerable<Type> GetPackages()
        {
            return ModelTypes.Select(t => t.Assembly).Distinct().SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && typeof(Workflow.IPackage).IsAssignableFrom(t)).ToList();
        }

        public static VirtualEnvironment GetVirtualEnvironment(CALRIBEX.ASF.Path path)
        {
            return new VirtualEnvironment { Label = path.ToString(), Path = path };
        }
    }
}

namespace CALRIBEX.ASF.Workflow
{
    public interface IPackage
    {
        void Apply();
    }
}

namespace CALRIBEX.ASF.Resources
{
    using CALRIBEX.ASF.Mapping;

    public static class ResourceTranslator
    {
        public static string GetTitle(CALRIBEX.ASF.Mapping.Mapping item) => item?.Label ?? item?.Name;
        public static string GetDescription(CALRIBEX.ASF.Mapping.Mapping item) => item?.Label ?? item?.Name;
    }
}
