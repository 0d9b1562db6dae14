/*
 * Locates stylesheets and scripts for the UI. ApplicationContext holds a single process-wide
 * instance, created by its static constructor, which exposes the control configuration and the
 * security context. It also opens resource streams from disk or from this assembly's manifest.
 * ResourceConfiguration walks the framework, view and mini-view types from that control
 * configuration, follows each type's dependent types and base types, and collects the script and
 * CSS attributes it finds into deduplicated lists. CssConfigurationItem and
 * ResourceConfigurationItem turn a collected entry into a manifest stream or a served URL, while
 * the remaining classes hold registration data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.View;

namespace CALRIBEX.LANVARO
{
    public class ApplicationContext
    {
        public static ApplicationContext Current { get; private set; }
        private static object _syncRoot = new Object();
        private static bool _isConfigured = false;

        private static Stream GetEmbeddedResourceStream(String path)
        {
            // The "~" is dropped but the slash is kept, so the leading slash becomes the dot that
            // separates the namespace prefix from the path.
            if (path.StartsWith("~/"))
            {
                path = path.Substring(1);
            }

            // replace / with .
            path = path.Replace('/', '.');

            // Paths given without "~/" or a leading slash get their separator dot here, so
            // "Scripts/app.js" and "/Scripts/app.js" both end as ".Scripts.app.js".
            if (!path.StartsWith("."))
            {
                path = String.Format(".{0}", path);
            }

            path = String.Format("CALRIBEX.LANVARO{0}", path);

            // Returns null when no manifest resource has the built name, for example
            // "~/Scripts/app.js" becomes "CALRIBEX.LANVARO.Scripts.app.js"; callers must handle a
            // null stream.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(path);
        }

        public static Stream GetResourceStream(String path)
        {
            // Needs a live request because it reads HttpContext.Current. A file on disk at the
            // mapped path takes precedence over an embedded resource with the same path, and the
            // caller owns the returned stream.
            String systemPath = System.Web.HttpContext.Current.Server.MapPath(path);

            if (File.Exists(systemPath))
            {
                return File.OpenRead(systemPath);
            }

            return GetEmbeddedResourceStream(path);
        }


        /// <summary>
        /// Each call builds a new instance and replaces Current; the static constructor makes the
        /// first call before any static member is used.
        /// </summary>
        internal static void Initialize()
        {
            Current = new ApplicationContext();
            Current.Configure();

            _isConfigured = true;
        }

        static ApplicationContext()
        {
            // Condtiionally initialize the Application Context if it has not
            // already been initialized.
            if (!_isConfigured)
            {
                lock (_syncRoot)
                {
                    if (!_isConfigured)
                    {
                        ApplicationContext.Initialize();
                    }
                }
            }
        }

        private void Configure()
        {
            // Controls is assigned only here, so it stays set for as long as this instance is
            // Current.
            Controls = new ControlConfiguration();
        }

        /// <summary>
        /// Builds a fresh configuration on every call rather than caching one, so the type checks
        /// made in Configure run again each time.
        /// </summary>
        public ResourceConfiguration GetResources()
        {
            var resources = new ResourceConfiguration();
            resources.Configure();

            return resources;
        }

        public IPermissionContext SecurityContext
        {
            get { return PermissionContext.Current; }
        }

        public ContentPointer Pointer
        {
            get
            {
                // Yields null both when there is no permission context and when its pointer is not
                // a ContentPointer.
                if (this.SecurityContext == null)
                {
                    return null;
                }

                return this.SecurityContext.Pointer as ContentPointer;
            }
        }

        public ControlConfiguration Controls { get; private set; }

        public CALRIBEX.ASF.Application Application
        {
            get { return CALRIBEX.ASF.Application.Current; }
        }
    }

    /// <summary>
    /// Populate with Configure or Add before reading the script and CSS collections; an instance
    /// only accumulates entries and never removes any.
    /// </summary>
    public class ResourceConfiguration
    {
        /// <summary>
        /// Leading segment of every embedded-script key. GetResourceUrl in
        /// ResourceConfigurationItem builds the same shape with a literal, so keys match served
        /// URLs.
        /// </summary>
        private const string RUN_URL = "Resources";
        private List<CssConfigurationItem> _css = new List<CssConfigurationItem>();
        private List<Type> _processedTypes = new List<Type>();
        private Dictionary<String, ResourceConfigurationItem> _embeddedScripts = new Dictionary<string, ResourceConfigurationItem>();
        private List<IncludedScript> _includedScripts = new List<IncludedScript>();

        public ControlConfiguration Controls
        {
            get
            {
                // Reading Current triggers ApplicationContext's static constructor if it has not
                // run yet.
                return ApplicationContext.Current.Controls;
            }
        }


        public IEnumerable<Assembly> GetCssAssemblies()
        {
            // Pairs with GetCss(Assembly): each assembly appears once, however many of its types
            // contributed CSS.
            return _css.Select(i => i.ControlType.Assembly).Distinct();
        }

        public void Configure()
        {
            foreach (var t in Controls.FrameworkTypes)
            {
                this.Add(t);
            }

            // This doesn't get registered with the control configuration so it has to be 
            // manually added.
            this.Add(typeof(ApplicationManager));

            // Views and mini views are included only when MappingStore.IsTypeLoadedAndHasAccess
            // returns true for their content type, and it is their control type that gets added.
            foreach (var v in Controls.ViewConfiguration)
            {
                if (MappingStore.IsTypeLoadedAndHasAccess(v.ContentType))
                {
                    this.Add(v.Type);
                }
            }

            foreach (var m in Controls.MiniViewConfiguration)
            {
                if (MappingStore.IsTypeLoadedAndHasAccess(m.ContentType))
                {
                    this.Add(m.Type);
                }
            }
        }

        public IEnumerable<ResourceConfigurationItem> EmbeddedScripts
        {
            get
            {
                return _embeddedScripts.Values;
            }
        }

        public IEnumerable<IncludedScript> IncludedScripts
        {
            get { return _includedScripts; }
        }

        private void AddScripts(Type t)
        {
            // Only the type's own script references are read; its base type adds its own, under
            // its own assembly, on its own visit.
            if (t.IsDefined<ScriptReferenceAttribute>(false))
            {
                // Ordered by each attribute's Order value, so lower values are registered first.
                foreach (ScriptReferenceAttribute attribute in t.GetCustomAttributes<ScriptReferenceAttribute>(false).OrderBy(x => x.Order))
                {
                    this.AddEmbeddedScript(t, attribute.Resource);
                }
            }

            if (t.IsDefined<IncludedScriptReferenceAttribute>(false))
            {
                foreach (IncludedScriptReferenceAttribute attribute in t.GetCustomAttributes<IncludedScriptReferenceAttribute>(true).OrderBy(x => x.Order))
                {
                    this.AddIncludedScript(attribute.Resource, attribute.AddToHead);
                }
            }
        }

        public void AddEmbeddedScript(Type type, String url)
        {
            if (url.StartsWith("~/"))
            {
                // Unlike GetEmbeddedResourceStream, both characters are dropped. For example,
                // "~/Scripts/grid.js" becomes "Scripts/grid.js" and the key becomes
                // "Resources/{name}/Scripts/grid.js", where name comes from GetQuickName on the
                // type's assembly.
                url = url.Substring(2);
            }

            var name = type.Assembly.GetQuickName();

            var runurl = $"{RUN_URL}/{name}/{url}";

            // The first type to register a key keeps it; a later type with the same assembly and
            // URL is ignored.
            if (_embeddedScripts.ContainsKey(runurl))
                return;
            

            var item = new ResourceConfigurationItem(type, url);

            _embeddedScripts.Add(runurl, item);
        }

        public void AddIncludedScript(String url, bool addToHead)
        {
            // Duplicates are found by exact string comparison of the URL, so the AddToHead value
            // from the first registration wins.
            if (_includedScripts.Where(i => i.Url == url).Count() > 0)
            {
                return;
            }

            IncludedScript script = new IncludedScript();
            script.Url = url;
            script.AddToHead = addToHead;
            _includedScripts.Add(script);
        }

        public void Add(Type t)
        {
            //skip already processed types
            if (_processedTypes.Contains(t))
            {
                // Returning here also ends cycles. If A depends on B and B on A, Add(A) marks A,
                // Add(B) marks B and calls Add(A), which returns at once, so B's scripts are
                // recorded before A's.
                return;
            }

            //mark the type processed, even though it has yet to be fully processed
            //use this list to protect for some circular dependency issues
            _processedTypes.Add(t);
      
            // Dependencies and base types are added before the type's own scripts and CSS. For
            // example, with A deriving from B and depending on C, C's included scripts land in the
            // list first, then B's, then A's.
            if (t.IsDefined<DependentTypeAttribute>(true))
            {
                foreach (var attribute in t.GetCustomAttributes<DependentTypeAttribute>(false).OrderBy(x => x.Order))
                {
                    foreach (var dependentType in attribute.Types)
                    {
                        this.Add(dependentType);
                    }
                }
            }

            // Stops at Object, so the walk covers every base class without reading attributes from
            // Object itself.
            if (t.BaseType != null && t.BaseType != typeof(Object))
            {
                this.Add(t.BaseType);
            }

            this.AddScripts(t);
            this.AddCss(t);
        }

        private void AddCss(Type t)
        {
            if (t.IsDefined<EmbeddedCssFileAttribute>(false))
            {
                foreach (EmbeddedCssFileAttribute attribute in t.GetCustomAttributes<EmbeddedCssFileAttribute>(false))
                {
                    // An entry is unique per type and location; two types naming the same location
                    // each get their own entry.
                    if (_css.Where(i => i.ControlType == t && i.Location == attribute.Location).Count() == 0)
                    {
                        CssConfigurationItem css = new CssConfigurationItem(t, attribute.Location);
                        _css.Add(css);
                    }
                }
            }
        }


        public IEnumerable<CssConfigurationItem> GetCss()
        {
            return this.GetCss(null);
        }
        public IEnumerable<CssConfigurationItem> GetCss(Assembly assembly)
        {
            if (assembly == null)
            {
                // Returns the live list itself, so later Add calls show up in the result.
                return _css;
            }

            return _css.Where(i => i.ControlType.Assembly == assembly);
        }
    }

    public class IncludedScript
    {
        public String Url { get; set; }
        public bool AddToHead { get; set; }
    }

    public class CssConfigurationItem
    {
        public CssConfigurationItem(Type controlType, String location)
        {
            this.ControlType = controlType;
            this.Location = location;
        }

        public Type ControlType { get; private set; }
        public String Location { get; private set; }

        public Stream GetStream()
        {
            // Cuts the assembly's full name at its first comma. For example, "Grid.Controls,
            // Version=..." gives "Grid.Controls", and with Location "grid/main.css" the resource
            // name is "Grid.Controls.App_Themes.Default.grid.main.css". Null comes back if no such
            // resource exists.
            var assemblyName = this.ControlType.Assembly.FullName.Remove(this.ControlType.Assembly.FullName.IndexOf(','));
            var resourceName = this.Location.Replace('/', '.');
            var resource = $"{assemblyName}.App_Themes.Default.{resourceName}";

            return this.ControlType.Assembly.GetManifestResourceStream(resource);
        }

    }

    public class ResourceConfigurationItem
    {
        public ResourceConfigurationItem(Type type, String url)
        {
            this.Type = type;
            this.Url = url;
        }

        public Type Type { get; private set; }
        public String Url { get; private set; }

        /// <summary>
        /// The application-relative URL at which EmbeddedResourceHandler serves the script.
        /// </summary>
        public String GetResourceUrl()
        {
            return $"Resources/{this.Type.Assembly.GetQuickName()}/{this.Url}";
        }
    }

    public class MiniViewConfigurationItem
    {
        public MiniViewConfigurationItem(string label, Type controlType, Type contentType, string javascriptType, ViewType viewType, int priority)
        {
            this.Label = label;
            this.Type = controlType;
            this.ContentType = contentType;
            this.JavascriptType = javascriptType;
            this.ViewType = viewType;
            this.Priority = priority;
        }

        public String Label { get; private set; }

        public String JavascriptType { get; private set; }
        public ViewType ViewType { get; private set; }
        public Type Type { get; private set; }
        public int Priority { get; private set; }
        public Type ContentType { get; private set; }
    }

    public class ViewConfigurationItem
    {
        public String Name { get; set; }
        public String Label { get; set; }
        public Icon Artwork { get; set; }
        public ViewConfigurationItem(String name, Type t, Type contentType, string javascriptType, ViewType type, bool hasOwnContext)
        {
            this.Name = name;
            // Creates the view once at registration, so t needs a public parameterless constructor
            // and must implement IContextProvider, or the cast throws.
            this.View = (IContextProvider)Activator.CreateInstance(t);
            this.Type = t;
            this.ContentType = contentType;
            this.ViewType = type;
            this.HasOwnContext = hasOwnContext;
            this.JavascriptType = javascriptType;
        }

        /// <summary>
        /// Priority stays 0 when the shorter constructor is used.
        /// </summary>
        public ViewConfigurationItem(String name, Type t, Type contentType, string javascriptType, ViewType type, int priority, bool hasOwnContext)
            : this(name, t, contentType, javascriptType, type, hasOwnContext)
        {
            this.Priority = priority;
        }

        public Boolean HideBaseViews { get; set; }
        public int Priority { get; private set; }
        public String JavascriptType { get; private set; }
        public Type Type { get; private set; }
        public Type ContentType { get; private set; }
        public bool HasOwnContext { get; private set; }
        public ViewType ViewType { get; private set; }
        public IContextProvider View { get; private set; }
    }

    /// <summary>
    /// Only SupportedActions can change after construction; the other values are set once.
    /// </summary>
    public class WidgetConfigurationItem
    {
        public WidgetConfigurationItem(String name, AuthorizationLevel supportedActions, Type controlType, 
            Type entityType, String javascriptType, ViewType dataType, Boolean isWritable)
        {
            this.Name = name;
            this.SupportedActions = supportedActions;
            this.EntityType = entityType;
            this.DataType = dataType;
            this.ControlType = controlType;
            this.JavascriptType = javascriptType;
            this.IsWritable = isWritable;
        }

        public AuthorizationLevel SupportedActions { get; set; }
        public String Name { get; private set; }
        public Boolean IsWritable { get; private set; }
        public ViewType DataType { get; private set; }
        public String JavascriptType { get; private set; }
        public Type ControlType { get; private set; }
        public Type EntityType { get; private set; }
    }
}
