// Stand-in for the CALRIBEX.ASF framework's content pointers: "Class[.id][.relation[.id]…]",
// a path into the entity model, optionally with a query string.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.ASF
{
    public class Path
    {
        private readonly string _value;

        public Path(string value)
        {
            _value = (value ?? "").Trim('.');
        }

        public static Path Empty { get; } = new Path("");

        public IEnumerable<string> Segments => _value.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

        public static implicit operator Path(string value) => new Path(value);

        public static bool operator ==(Path a, Path b) => string.Equals(a?._value, b?._value, StringComparison.OrdinalIgnoreCase);

        public static bool operator !=(Path a, Path b) => !(a == b);

        public override bool Equals(object obj) => obj is Path p && this == p;

        public override int GetHashCode() => _value.ToLowerInvariant().GetHashCode();

        public override string ToString() => _value;
    }

    [DataContract]
    public class NavigationStructureItem
    {
        [DataMember] public string Label { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public Icon Artwork { get; set; }
        [DataMember] public string Category { get; set; }
    }

    public class ContentPointer
    {
        private ContentPointer(string path, AuthorizationLevel level)
        {
            var text = path ?? "";
            var query = text.IndexOf('?');
            if (query >= 0)
            {
                QueryString = text.Substring(query + 1);
                text = text.Substring(0, query);
            }
            var segments = new Path(text).Segments.ToList();
            if (segments.Count == 0) throw new PathNotFoundException(path);
            AccessMode = level;
            Guid id;
            if (Guid.TryParse(segments[0], out id))
            {
                // A bare identifier names a stored entity of any type.
                var entity = EntityStore.Load(id);
                if (entity == null) throw new PathNotFoundException(path);
                segments.Insert(0, MappingStore.GetMapping(entity.GetType()).Name);
            }
            Mapping = MappingStore.GetMapping(segments[0]);
            EnvironmentPath = segments[0];
            if (segments.Count > 1 && Guid.TryParse(segments[1], out id))
            {
                Identifier = id;
                segments.RemoveAt(1);
            }
            NavigationPath = string.Join(".", segments.Skip(1));
            NavigationMapping = HasNavigationPath ? Mapping.NavigateTo(NavigationPath) : Mapping;
            NavigationClass = NavigationMapping as Class ?? (NavigationMapping as IRelatedMapping)?.Mapping ?? Mapping;
        }

        public static ContentPointer Parse(string path) => new ContentPointer(path, AuthorizationLevel.Read);

        public static ContentPointer Parse(string path, AuthorizationLevel level) => new ContentPointer(path, level);

        public static ContentPointer Parse(string path, string sq, string q)
        {
            var pointer = Parse(path);
            pointer.QueryString = q ?? sq ?? pointer.QueryString;
            return pointer;
        }

        public AuthorizationLevel AccessMode { get; set; }
        public Class Mapping { get; }
        public Class NavigationClass { get; }
        public NavigatableItem NavigationMapping { get; }
        public Path EnvironmentPath { get; }
        public Path NavigationPath { get; }
        public Guid? Identifier { get; }
        public string QueryString { get; private set; }

        /// <summary>The navigation path to the entity worked on (without a method at its end).</summary>
        public Path EntityPath => NavigationMapping is MethodMapping ? string.Join(".", NavigationPath.Segments.Take(NavigationPath.Segments.Count() - 1)) : NavigationPath;
        public string FullPath => ToString();
        public Type EntityType => NavigationClass.ContentType;
        public bool HasIdentifier => Identifier.HasValue;
        public bool IsEmptyIdentifier => Identifier == Guid.Empty;
        public bool HasNavigationPath => NavigationPath != Path.Empty;
        public bool IsStored => HasIdentifier && !IsEmptyIdentifier && EntityStore.Load(Identifier.Value) != null;
        public bool IsStatic => false;
        public bool IsVirtualEnvironment => false;
        public bool CanMutate => IsAuthorized(AuthorizationLevel.Write);
        public bool IsCollectionPointer => !HasIdentifier || NavigationMapping is RelatedCollection;

        /// <summary>
        /// The entity the pointer names, followed along its navigation path; for a pointer without
        /// an identifier, a new entity of its class (to insert).
        /// </summary>
        public object GetWorkingInstance()
        {
            var root = HasIdentifier ? EntityStore.Load(Identifier.Value) : (IEntity)Activator.CreateInstance(Mapping.ContentType);
            if (root == null) return null;
            if (!HasIdentifier) root.SetDefaultValues();
            return HasNavigationPath ? Mapping.GetWorkingInstance(root, NavigationPath) : root;
        }

        public object GetWorkingObject() => GetWorkingInstance();

        public ContentPointer GetPointer(Path name) => Parse(ToString() + "." + name);

        /// <summary>A signed-in account may do everything; an anonymous one nothing.</summary>
        public bool IsAuthorized(AuthorizationLevel level) => AuthenticationManager.CurrentAccount != null;

        public bool IsAuthorized(AuthorizationLevel level, Path path) => IsAuthorized(level);

        public bool IsAnyAuthorized() => IsAuthorized(AuthorizationLevel.Read);

        public void CheckAuthorization() => CheckAuthorization(true);

        public void CheckAuthorization(bool throwWhenDenied)
        {
            if (!IsAuthorized(AccessMode) && throwWhenDenied) throw new NotAuthorizedException("Not authorized for " + this);
        }

        public override string ToString()
        {
            var text = Identifier.HasValue ? $"{EnvironmentPath}.{Identifier}" : EnvironmentPath.ToString();
            return HasNavigationPath ? text + "." + NavigationPath : text;
        }
    }
}
