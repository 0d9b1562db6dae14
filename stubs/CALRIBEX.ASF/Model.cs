// Stand-in for the CALRIBEX.ASF framework's entity model: the entity contract, an in-memory entity
// store with flush and rollback, and the exceptions the product catches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CALRIBEX.ASF.Model
{
    public interface IEntity
    {
        Guid ID { get; set; }

        /// <summary>The order in which entities were first stored.</summary>
        long Index { get; set; }
    }

    public class ObjectNotFoundException : Exception
    {
        public ObjectNotFoundException(string message) : base(message) { }
    }

    public class ModelException : Exception
    {
        public ModelException(string message) : base(message) { }
    }

    /// <summary>An image reference such as "library:Resources/x.png[24,24](0,0)".</summary>
    [DataContract]
    public class Icon
    {
        [DataMember]
        public string Url { get; set; }

        public static implicit operator Icon(string url)
        {
            return url == null ? null : new Icon { Url = url };
        }

        public override string ToString() => Url;
    }

    /// <summary>
    /// Holds the entities in memory. A request works on copies of the stored entities; Flush
    /// writes back the copies it loaded, the entities it saved and its deletes, and Rollback drops
    /// them all.
    /// </summary>
    public static class EntityStore
    {
        private static readonly object _lock = new object();
        private static long _lastIndex;
        private static readonly Dictionary<Guid, IEntity> _stored = new Dictionary<Guid, IEntity>();
        [ThreadStatic] private static Dictionary<Guid, IEntity> _saved;
        [ThreadStatic] private static HashSet<Guid> _deleted;
        [ThreadStatic] private static Dictionary<Guid, IEntity> _working;

        private static Dictionary<Guid, IEntity> Saved => _saved ?? (_saved = new Dictionary<Guid, IEntity>());
        private static Dictionary<Guid, IEntity> Working => _working ?? (_working = new Dictionary<Guid, IEntity>());

        /// <summary>
        /// The request's copy of a stored entity: its lists and dictionaries are copied too, and an entity
        /// it reaches through a relation is the request's copy as well, so that Flush writes it and Rollback drops it.
        /// </summary>
        private static IEntity WorkingCopy(IEntity stored)
        {
            IEntity copy;
            if (Working.TryGetValue(stored.ID, out copy)) return copy;
            copy = (IEntity)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(stored, null);
            Working[stored.ID] = copy;
            foreach (var field in Fields(copy.GetType()))
            {
                var value = field.GetValue(copy);
                var type = value?.GetType();
                if (type != null && type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                {
                    field.SetValue(copy, Replace(Activator.CreateInstance(type, value), Reached));
                }
                else if (value is IEntity entity)
                {
                    field.SetValue(copy, Reached(entity));
                }
            }
            return copy;
        }

        /// <summary>What a relation reaches during the request: the entity it saved, the copy of the stored one, or else the entity itself.</summary>
        private static IEntity Reached(IEntity entity)
        {
            IEntity found;
            if (Saved.TryGetValue(entity.ID, out found)) return found;
            lock (_lock) _stored.TryGetValue(entity.ID, out found);
            return found != null ? WorkingCopy(found) : entity;
        }
        private static HashSet<Guid> Deleted => _deleted ?? (_deleted = new HashSet<Guid>());

        internal static void Clear()
        {
            lock (_lock) _stored.Clear();
            Rollback();
        }

        internal static void Save(IEntity entity)
        {
            if (entity.ID == Guid.Empty) entity.ID = Guid.NewGuid();
            if (entity.Index == 0) entity.Index = System.Threading.Interlocked.Increment(ref _lastIndex);
            Deleted.Remove(entity.ID);
            Saved[entity.ID] = entity;
        }

        internal static void Delete(IEntity entity)
        {
            Saved.Remove(entity.ID);
            Deleted.Add(entity.ID);
        }

        private static IEnumerable<IEntity> All()
        {
            List<IEntity> stored;
            lock (_lock) stored = _stored.Values.ToList();
            return stored.Where(e => !Deleted.Contains(e.ID) && !Saved.ContainsKey(e.ID)).Select(WorkingCopy).Concat(Saved.Values);
        }

        public static IEntity Load(Guid id)
        {
            IEntity entity;
            if (Saved.TryGetValue(id, out entity)) return entity;
            if (Deleted.Contains(id)) return null;
            lock (_lock)
            {
                if (!_stored.TryGetValue(id, out entity)) return null;
            }
            return WorkingCopy(entity);
        }

        public static IEntity Load(Guid? id)
        {
            return id.HasValue ? Load(id.Value) : null;
        }

        public static IEntity Load(object id)
        {
            return id is Guid guid ? Load(guid) : Load(new Guid(id.ToString()));
        }

        public static object Load(Guid id, Type type)
        {
            var entity = Load(id);
            return entity != null && type.IsInstanceOfType(entity) ? entity : null;
        }

        public static object Load(Guid? id, Type type)
        {
            return id.HasValue ? Load(id.Value, type) : null;
        }

        public static T Load<T>(Guid id)
        {
            return (T)Load(id, typeof(T));
        }

        public static IQueryable Query(Type type)
        {
            var items = All().Where(type.IsInstanceOfType).OrderBy(e => e.ID).ToList();
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var item in items) list.Add(item);
            return QueryStore.AsStoreQuery(Queryable.AsQueryable((System.Collections.IEnumerable)list));
        }

        public static IQueryable<T> Query<T>()
        {
            return (IQueryable<T>)Query(typeof(T));
        }

        /// <summary>The type the entity is stored as.</summary>
        public static Type GetStoreType(Guid id)
        {
            return Load(id)?.GetType();
        }

        /// <summary>The entity of the same type that lies the given number of places away, in identifier order.</summary>
        private static IEntity Sibling(IEntity entity, int step, bool wrap)
        {
            var items = All().Where(e => e.GetType() == entity.GetType()).OrderBy(e => e.ID).ToList();
            var index = items.FindIndex(e => e.ID == entity.ID) + step;
            if (index >= 0 && index < items.Count) return items[index];
            return wrap && items.Count > 0 ? items[(index + items.Count) % items.Count] : null;
        }

        public static IEntity Next(IEntity entity, bool wrap) => Sibling(entity, 1, wrap);

        public static IEntity Previous(IEntity entity, bool wrap) => Sibling(entity, -1, wrap);

        public static void Flush()
        {
            Flush(true);
        }

        public static void Flush(bool clear)
        {
            lock (_lock)
            {
                foreach (var id in Deleted) _stored.Remove(id);
                // Like a unit of work: every entity the request loaded is written back, with the new ones it saved.
                var written = Working.Values.Where(w => !Deleted.Contains(w.ID) && !Saved.ContainsKey(w.ID)).Concat(Saved.Values).ToList();
                foreach (var entity in written)
                {
                    IEntity stored;
                    if (_stored.TryGetValue(entity.ID, out stored) && stored != entity && stored.GetType() == entity.GetType())
                    {
                        // The stored object keeps its identity, so other entities that refer to it see the change.
                        foreach (var field in Fields(entity.GetType()))
                        {
                            field.SetValue(stored, field.GetValue(entity));
                        }
                    }
                    else
                    {
                        _stored[entity.ID] = entity;
                    }
                }
                // The written entities refer to the request's copies; each relation is pointed at the one stored entity.
                foreach (var stored in written.Select(e => _stored[e.ID]).Distinct())
                {
                    foreach (var field in Fields(stored.GetType()))
                    {
                        field.SetValue(stored, Stored(field.GetValue(stored)));
                    }
                }
            }
            Rollback();
        }

        private static IEnumerable<System.Reflection.FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        /// <summary>The stored entity of a reference, or the value with each entity in its list or dictionary replaced so.</summary>
        private static object Stored(object value)
        {
            return Replace(value, entity => _stored.TryGetValue(entity.ID, out var stored) ? stored : entity);
        }

        /// <summary>The replacement of a reference, or the value with each entity in its list or dictionary replaced.</summary>
        private static object Replace(object value, Func<IEntity, IEntity> replace)
        {
            if (value is IEntity entity) return replace(entity);
            if (value is System.Collections.IList list && !(value is Array))
            {
                for (int i = 0; i < list.Count; i++) list[i] = Replace(list[i], replace);
            }
            else if (value is System.Collections.IDictionary dictionary)
            {
                foreach (var key in dictionary.Keys.Cast<object>().ToList()) dictionary[key] = Replace(dictionary[key], replace);
            }
            return value;
        }

        public static void Rollback()
        {
            Saved.Clear();
            Deleted.Clear();
            Working.Clear();
        }
    }

    public static partial class EntityHelper
    {
        public static void Save(IEntity entity)
        {
            EntityStore.Save(entity);
        }

        public static void Delete(IEntity entity)
        {
            EntityStore.Delete(entity);
        }
    }
}

namespace CALRIBEX.ASF.Model
{
    /// <summary>An entity whose form is built at run time.</summary>
    public interface IDynamicClass
    {
        string GetConformationText();
    }
}

namespace CALRIBEX.ASF.Model
{
    /// <summary>An entity that can write its own QR code.</summary>
    public interface IQRGenerator
    {
        void WriteQR(CALRIBEX.ASF.Serialization.QR.IQRWriter writer);
    }

    public interface ISummaryProvider
    {
        string GetSummary();
        void WriteSummary(System.Web.UI.HtmlTextWriter writer);
    }

    /// <summary>Reads a value of an entity as text.</summary>
    public static class ValueRetriever
    {
        public static string GetStringValue(object instance, string name)
        {
            var value = CALRIBEX.ASF.Mapping.MappingStore.GetMapping(instance.GetType()).GetValue(instance, name);
            return value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Turns a value into one that the JSON serializer can write; a data contract becomes its JSON.</summary>
    public static class ValueConverter
    {
        public static object ToSerializationValue(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value is decimal || value is DateTime || value is Guid) return value;
            if (value is Enum) return Convert.ToInt32(value);
            if (value is IEntity entity) return entity.ID;
            if (value.GetType().IsDefined(typeof(DataContractAttribute), false))
            {
                var json = new System.IO.MemoryStream();
                new System.Runtime.Serialization.Json.DataContractJsonSerializer(value.GetType()).WriteObject(json, value);
                return System.Text.Encoding.UTF8.GetString(json.ToArray());
            }
            return value.ToString();
        }
    }
}

namespace CALRIBEX.ASF.Model.Attribute
{
    /// <summary>On a related type: it is not offered as a view of its own.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class NonViewableAttribute : System.Attribute { }

    /// <summary>On a relation: where the client shows it.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RelationAttribute : System.Attribute
    {
        public string ContextType { get; set; }
    }

    /// <summary>On a property: shown as a column when no columns were chosen.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultOutputAttribute : System.Attribute { }

    /// <summary>On a method of an entity type: the method is offered to the user.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ModelMethodAttribute : System.Attribute
    {
        /// <summary>The message shown after the method ran.</summary>
        public string Message { get; set; }
    }

    /// <summary>On a model method or a binary property: its byte[] value is a file with this name.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ModelMethodBinaryResponseAttribute : System.Attribute
    {
        public string FileName { get; set; }
    }
}

namespace CALRIBEX.ASF.Serialization.QR
{
    public interface IQRWriter
    {
        void Write(string code);
    }
}

namespace CALRIBEX.ASF.Resources
{
    /// <summary>Translated texts; the stand-in has none, so a key is its own text.</summary>
    public class ResourceManager
    {
        public static ResourceManager Title { get; } = new ResourceManager();

        public string GetResource(string key) => key;
    }
}

namespace CALRIBEX.ASF.Mapping
{
    public static class MappingExtensions
    {
        public static Class GetMapping(this Type type) => MappingStore.GetMapping(type);

        public static CALRIBEX.ASF.Path GetPath(this Type type) => MappingStore.GetMapping(type).Path;
    }
}
