/*
 * Builds a registry of UI controls by reflection when constructed, and answers queries about which
 * controls fit a content pointer. Construction runs Configure, which adds a fixed list of
 * framework types and then every view and mini-view type from loaded assemblies marked with
 * ViewAssemblyAttribute. Add(Type) handles each type once, filters it through DoAdd against
 * MappingStore, and recursively adds its dependent and base types. It then files the type into
 * lists of frameworks, views, widgets, value controls and mini-views. Query methods filter those
 * lists by view kind, content type inheritance and priority, and build settings that carry client
 * type names taken from ScriptDescriptorAttribute. The static data-type helpers read through
 * ApplicationContext.Current.Controls, so that instance must already exist.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Resources;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.Resource;
using CALRIBEX.LANVARO.Service;
using CALRIBEX.LANVARO.UI;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Framework;
using CALRIBEX.LANVARO.UI.View;
using CALRIBEX.LANVARO.UI.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CALRIBEX.LANVARO
{
    public class ControlConfiguration
    {
        /// <summary>
        /// Mini-view types already handled by AddMiniView, kept to skip repeats and exposed through
        /// MiniViewTypes.
        /// </summary>
        private List<Type> _miniViewTypes = new List<Type>();
        /// <summary>
        /// Non-abstract Framework subclasses without duplicates, in the order Add first accepted
        /// them.
        /// </summary>
        public IEnumerable<System.Type> FrameworkTypes { get { return _frameworkTypes; } }
        public IEnumerable<System.Type> MiniViewTypes { get { return _miniViewTypes; } }
        private List<Type> _frameworkTypes = new List<Type>();
        /// <summary>
        /// Assemblies of accepted types, keyed by GetFullName, so each assembly is stored once
        /// however many of its types are accepted.
        /// </summary>
        private Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Distinct response types of mini-views, handed out as copies by GetMiniViewDataTypes.
        /// </summary>
        private List<Type> _miniviewDataTypes = new List<Type>();
        /// <summary>
        /// Distinct request and response types of registered views; nulls are never stored.
        /// </summary>
        private List<Type> _viewDataTypes = new List<Type>();
        /// <summary>
        /// Distinct commit types of registered views; nulls are never stored.
        /// </summary>
        private List<Type> _commitViewDataTypes = new List<Type>();
        /// <summary>
        /// Every type Add has seen, whether accepted or rejected. It stops repeat work, and it ends
        /// the recursion when dependent or base types lead back to a type already in progress.
        /// </summary>
        private List<Type> _processedTypes = new List<Type>();
        private List<MiniViewConfigurationItem> _miniViews = new List<MiniViewConfigurationItem>();
        private List<ViewConfigurationItem> _views = new List<ViewConfigurationItem>();
        private List<WidgetConfigurationItem> _widgets = new List<WidgetConfigurationItem>();
        /// <summary>
        /// Client type names of editable value controls for each data type they handle. One data
        /// type can collect names from several controls.
        /// </summary>
        private Dictionary<Type, List<string>> _valueControls = new Dictionary<Type, List<string>>();
        private Dictionary<Type, List<string>> _readOnlyValueControls = new Dictionary<Type, List<string>>();

        /// <summary>
        /// Only assemblies that contributed an accepted type are known here; any other name gives
        /// null.
        /// </summary>
        public Assembly GetAssembly(string name)
        {
            if (_assemblies.ContainsKey(name))
            {
                return _assemblies[name];
            }
            return null;
        }

        public IEnumerable<Assembly> GetAssemblies()
        {
            return _assemblies.Values;
        }

        /// <summary>
        /// The whole reflection scan runs here, so every query method below works on what existed
        /// at construction time.
        /// </summary>
        public ControlConfiguration()
        {
            Configure();
        }

        /// <summary>
        /// Reads the current application's instance rather than this one, so it can be used as a
        /// static provider callback.
        /// </summary>
        public static IEnumerable<Type> GetMiniViewDataTypes(ICustomAttributeProvider provider)
        {
            return ApplicationContext.Current.Controls.GetMiniViewDataTypes();
        }

        /// <summary>
        /// The request and response types of the registered views, for the serializer.
        /// </summary>
        public static IEnumerable<Type> GetViewDataTypes(ICustomAttributeProvider provider)
        {
            // ToList hands out a snapshot, so later registrations and changes made by the caller
            // do not affect each other.
            return ApplicationContext.Current.Controls._viewDataTypes.ToList();
        }

        /// <summary>
        /// The commit types of the registered views, for the serializer.
        /// </summary>
        public static IEnumerable<Type> GetCommitViewDataTypes(ICustomAttributeProvider provider)
        {
            return ApplicationContext.Current.Controls._commitViewDataTypes.ToList();
        }

        public Type GetViewType(string clientType)
        {
            // The first registered view with that client name wins; an unknown name gives null.
            return _views.Where(i => i.JavascriptType == clientType).Select(i => i.Type).FirstOrDefault();
        }

        /// <summary>
        /// Framework types are added first, so they come ahead in FrameworkTypes of any framework
        /// reached later through view assemblies.
        /// </summary>
        private void Configure()
        {
            Add(typeof(JQueryFramework));
            Add(typeof(AjaxFramework));
            Add(typeof(TestFramework));
            Add(typeof(ApplicationManager));
            Add(typeof(ToolTipFramework));
            Add(typeof(ApplicationManager));

            // Only assemblies already loaded into the current AppDomain are scanned. The marker
            // attribute is checked directly on each assembly.
            foreach (Assembly i in AppDomain.CurrentDomain.GetAssemblies().Where(i => i.IsDefined(typeof(ViewAssemblyAttribute), false)))
            {
                Add(i);
            }
        }

        /// <summary>
        /// Each matching type goes through Add(Type), which applies the mapping filter and pulls in
        /// dependencies and base types.
        /// </summary>
        private void Add(Assembly assembly)
        {
            // Views and mini-views are taken from an assembly. Other types enter only as
            // dependent or base types.
            foreach (Type i in assembly.GetTypes().Where(i => i.Inherits<IView>() || i.Inherits<CALRIBEX.LANVARO.UI.MiniView.IMiniView>()))
            {
                Add(i);
            }
        }

        /// <summary>
        /// Keeps FrameworkTypes free of duplicates while preserving first-seen order.
        /// </summary>
        private void AddFramework(Type t)
        {
            if (!_frameworkTypes.Contains(t))
            {
                _frameworkTypes.Add(t);
            }
        }

        /// <summary>
        /// Decides whether a type is accepted. The first attribute kind found, in the order checked
        /// below, decides, and a type with none of them is accepted. For example, a type with both
        /// ViewAttribute and DetailWidgetAttribute is judged by ViewAttribute alone.
        /// </summary>
        private bool DoAdd(Type t)
        {
            // A value control is accepted when its data type is object or is mapped as a primary
            // type in MappingStore.
            if (t.IsDefined(typeof(ValueControlAttribute), false))
            {
                // The first attribute returned decides the outcome; later ValueControlAttributes
                // on the same type are not looked at.
                foreach (ValueControlAttribute ii in t.GetCustomAttributes<ValueControlAttribute>(false))
                {
                    if (ii.Type == typeof(object) || MappingStore.IsPrimaryTypeMapped(ii.Type))
                    {
                        return true;
                    }
                    return false;
                }
            }
            else if (t.IsDefined(typeof(ViewAttribute), false))
            {
                // Accepted if at least one ViewAttribute names a loaded type. For example,
                // attributes for types A (loaded) and B (not loaded) give true.
                return t.GetCustomAttributes<ViewAttribute>(false).Where(i => MappingStore.IsTypeLoaded(i.Type)).Count() > 0;
            }
            else if (t.IsDefined(typeof(DetailWidgetAttribute), false))
            {
                DetailWidgetAttribute attribute = t.GetCustomAttribute<DetailWidgetAttribute>(false);
                // A detail widget with no Type is accepted outright. Collection widgets and
                // mini-views have no such case and pass their Type straight to the checks.
                if (attribute.Type == null)
                {
                    return true;
                }
                // A Type of object marks a generic control that is not tied to any mapped type, so
                // it skips the MappingStore check.
                if (attribute.Type == typeof(object) || MappingStore.IsTypeLoaded(attribute.Type))
                {
                    return true;
                }
                return false;
            }
            else if (t.IsDefined(typeof(CollectionWidgetAttribute), false))
            {
                CollectionWidgetAttribute attribute = t.GetCustomAttribute<CollectionWidgetAttribute>(false);
                if (attribute.Type == typeof(object) || MappingStore.IsTypeLoaded(attribute.Type))
                {
                    return true;
                }
                return false;
            }
            else if (t.IsDefined(typeof(DetailMiniViewAttribute), false))
            {
                DetailMiniViewAttribute attribute = t.GetCustomAttribute<DetailMiniViewAttribute>(false);
                if (attribute.Type == typeof(object) || MappingStore.IsTypeLoaded(attribute.Type))
                {
                    return true;
                }
                return false;
            }
            else if (t.IsDefined(typeof(CollectionMiniViewAttribute), false))
            {
                CollectionMiniViewAttribute attribute = t.GetCustomAttribute<CollectionMiniViewAttribute>(false);
                if (attribute.Type == typeof(object) || MappingStore.IsTypeLoaded(attribute.Type))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks the type as processed before filtering it. A rejected type is therefore never
        /// reconsidered, even when another accepted type later names it as a dependency or base.
        /// </summary>
        public void Add(Type t)
        {
            if (_processedTypes.Contains(t))
            {
                return;
            }
            _processedTypes.Add(t);

            // A rejected type contributes nothing: no assembly, dependents, base type or list
            // entries.
            if (!DoAdd(t))
            {
                return;
            }

            // The assembly is recorded only for accepted types, so GetAssemblies lists just
            // assemblies that supply registered controls.
            string name = t.Assembly.GetFullName();
            if (!_assemblies.ContainsKey(name))
            {
                _assemblies.Add(name, t.Assembly);
            }
            if (t.IsDefined(typeof(DependentTypeAttribute), true))
            {
                // Dependent types are added in ascending Order of their attributes, and within one
                // attribute in Types order. This sets the order in which they reach the lists.
                foreach (DependentTypeAttribute depType in t.GetCustomAttributes<DependentTypeAttribute>(false).OrderBy(x => x.Order))
                {
                    foreach (Type i in depType.Types)
                    {
                        Add(i);
                    }
                }
            }
            // The base chain is walked up to, but not including, object. Base types are filed
            // before this type, so a base view precedes a derived view of equal priority in
            // _views; HideBaseViews in GetViews relies on that order.
            if (t.BaseType != null && t.BaseType != typeof(object))
            {
                Add(t.BaseType);
            }
            // Only concrete Framework subclasses are listed, so abstract intermediate bases
            // reached through the base chain are left out.
            if (!t.IsAbstract && t.Inherits<Framework>())
            {
                AddFramework(t);
            }
            // These checks are independent, so one type can land in several lists.
            if (t.IsDefined(typeof(ViewAttribute), false))
            {
                AddView(t);
            }
            if (t.IsDefined(typeof(WidgetAttribute), false))
            {
                AddWidget(t);
            }
            if (t.IsDefined(typeof(ValueBaseControlAttribute), false))
            {
                AddValueControl(t);
            }
            if (t.IsDefined(typeof(MiniViewAttribute), false))
            {
                AddMiniView(t);
            }
        }

        /// <summary>
        /// Uses the first view with that client name; an unknown name gives false rather than an
        /// error.
        /// </summary>
        public bool IsCollectionView(string type)
        {
            ViewConfigurationItem item = _views.Where(i => i.JavascriptType == type).FirstOrDefault();
            if (item == null)
            {
                return false;
            }
            return item.ViewType == CALRIBEX.LANVARO.UI.View.ViewType.Collection;
        }

        /// <summary>
        /// Same lookup as IsCollectionView but tests for the detail kind; an unknown name gives
        /// false.
        /// </summary>
        public bool IsDetailView(string type)
        {
            ViewConfigurationItem item = _views.Where(i => i.JavascriptType == type).FirstOrDefault();
            if (item == null)
            {
                return false;
            }
            return item.ViewType == CALRIBEX.LANVARO.UI.View.ViewType.Detail;
        }

        /// <summary>
        /// True when some collection widget's entity type is t or, per Inherits, one t derives
        /// from.
        /// </summary>
        public bool HasCollectionWidget(Type t)
        {
            return _widgets.Where(i => i.DataType == CALRIBEX.LANVARO.UI.View.ViewType.Collection && t.Inherits(i.EntityType)).Count() > 0;
        }

        /// <summary>
        /// Detail counterpart of HasCollectionWidget, used by GetWidgetPaths for single related
        /// classes.
        /// </summary>
        public bool HasDetailWidget(Type t)
        {
            return _widgets.Where(i => i.DataType == CALRIBEX.LANVARO.UI.View.ViewType.Detail && t.Inherits(i.EntityType)).Count() > 0;
        }

        /// <summary>
        /// Each ViewAttribute on the type becomes its own item, so one control can supply several
        /// views. An attribute whose Type is not loaded is skipped even when DoAdd accepted the
        /// type through another attribute. Only the detail and collection kinds are handled, and
        /// the type must carry ScriptDescriptorAttribute because its ClientTypeName is read
        /// directly.
        /// </summary>
        private void AddView(Type t)
        {
            foreach (ViewAttribute i in t.GetCustomAttributes<ViewAttribute>(false))
            {
                if (i is DetailViewAttribute)
                {
                    DetailViewAttribute ii = i as DetailViewAttribute;
                    if (MappingStore.IsTypeLoaded(ii.Type))
                    {
                        ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                        ViewConfigurationItem item = new ViewConfigurationItem(ii.Name, t, ii.Type, sda.ClientTypeName,
                            UI.View.ViewType.Detail, ii.Priority, ii.HasOwnContext);
                        item.Label = ii.Label;
                        item.Artwork = ii.Artwork;
                        item.HideBaseViews = ii.HideBaseViews;
                        _views.Add(item);
                        AddViewDataTypes(ii);
                    }
                }
                else if (i is CollectionViewAttribute)
                {
                    CollectionViewAttribute ii = i as CollectionViewAttribute;
                    if (MappingStore.IsTypeLoaded(ii.Type))
                    {
                        ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                        ViewConfigurationItem item = new ViewConfigurationItem(ii.Name, t, ii.Type, sda.ClientTypeName,
                            UI.View.ViewType.Collection, ii.Priority, ii.HasOwnContext);
                        item.HideBaseViews = ii.HideBaseViews;
                        item.Label = ii.Label;
                        item.Artwork = ii.Artwork;
                        _views.Add(item);
                        AddViewDataTypes(ii);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the serializer data types of one view attribute. Each type is stored once and
        /// nulls are ignored.
        /// </summary>
        private void AddViewDataTypes(ViewAttribute attribute)
        {
            foreach (Type type in new[] { attribute.RequestDataType, attribute.ResponseDataType })
            {
                if (type != null && !_viewDataTypes.Contains(type))
                {
                    _viewDataTypes.Add(type);
                }
            }
            if (attribute.CommitDataType != null && !_commitViewDataTypes.Contains(attribute.CommitDataType))
            {
                _commitViewDataTypes.Add(attribute.CommitDataType);
            }
        }

        private MethodInfo GetMethod<T>(System.Linq.Expressions.Expression<Action<T>> method)
        {
            return null;
        }

        private MethodInfo GetMethod<T>(System.Linq.Expressions.Expression<Action> method)
        {
            return null;
        }

        /// <summary>
        /// The detail attribute is checked first, so a type marked as both a detail and a
        /// collection mini-view is registered only as detail. ScriptDescriptorAttribute must be
        /// present because its ClientTypeName is read directly.
        /// </summary>
        private void AddMiniView(Type t)
        {
            if (_miniViewTypes.Contains(t))
            {
                return;
            }
            _miniViewTypes.Add(t);
            if (t.IsDefined(typeof(DetailMiniViewAttribute), false))
            {
                DetailMiniViewAttribute attribute = t.GetCustomAttribute<DetailMiniViewAttribute>(false);
                ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                MiniViewConfigurationItem item = new MiniViewConfigurationItem(attribute.Label, t, attribute.Type,
                                    sda.ClientTypeName, CALRIBEX.LANVARO.UI.View.ViewType.Detail, attribute.Priority);
                _miniViews.Add(item);
                // The response type is collected for the serializer through GetMiniViewDataTypes;
                // a null or repeated type is not added.
                if (attribute.ResponseType != null && !_miniviewDataTypes.Contains(attribute.ResponseType))
                {
                    _miniviewDataTypes.Add(attribute.ResponseType);
                }
            }
            else if (t.IsDefined(typeof(CollectionMiniViewAttribute), false))
            {
                CollectionMiniViewAttribute attribute = t.GetCustomAttribute<CollectionMiniViewAttribute>(false);
                ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                MiniViewConfigurationItem item = new MiniViewConfigurationItem(attribute.Label, t, attribute.Type,
                                    sda.ClientTypeName, CALRIBEX.LANVARO.UI.View.ViewType.Collection, attribute.Priority);
                _miniViews.Add(item);
                if (attribute.ResponseType != null && !_miniviewDataTypes.Contains(attribute.ResponseType))
                {
                    _miniviewDataTypes.Add(attribute.ResponseType);
                }
            }
        }

        /// <summary>
        /// The guard is on the control type. A type with both widget attributes gives two items,
        /// one per kind, since both checks below run.
        /// </summary>
        private void AddWidget(Type t)
        {
            if (_widgets.Where(i => i.ControlType == t).Count() > 0)
            {
                return;
            }
            if (t.IsDefined(typeof(DetailWidgetAttribute), false))
            {
                DetailWidgetAttribute w = t.GetCustomAttribute<DetailWidgetAttribute>(false);
                ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                WidgetConfigurationItem item = new WidgetConfigurationItem(w.Name, w.SupportedActions, t, w.Type, sda.ClientTypeName, UI.View.ViewType.Detail, w.IsWritable);
                _widgets.Add(item);
            }
            if (t.IsDefined(typeof(CollectionWidgetAttribute), false))
            {
                CollectionWidgetAttribute w = t.GetCustomAttribute<CollectionWidgetAttribute>(false);
                ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                WidgetConfigurationItem item = new WidgetConfigurationItem(w.Name, w.SupportedActions, t, w.Type, sda.ClientTypeName, UI.View.ViewType.Collection, w.IsWritable);
                _widgets.Add(item);
            }
        }

        /// <summary>
        /// Reached for any ValueBaseControlAttribute type. Editable and read-only registrations are
        /// read separately, so one control can appear in both maps.
        /// </summary>
        private void AddValueControl(Type t)
        {
            if (t.IsDefined(typeof(ValueControlAttribute), false))
            {
                ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                foreach (ValueControlAttribute attr in t.GetCustomAttributes<ValueControlAttribute>(false))
                {
                    if (!_valueControls.ContainsKey(attr.Type))
                    {
                        _valueControls.Add(attr.Type, new List<string>());
                    }
                    // Each attribute adds the control's client name under its own data type, so
                    // one control can serve several data types.
                    _valueControls[attr.Type].Add(sda.ClientTypeName);
                }
            }

            if (t.IsDefined(typeof(ReadonlyValueControlAttribute), false))
            {
                ScriptDescriptorAttribute sda = t.GetCustomAttribute<ScriptDescriptorAttribute>(false);
                foreach (ReadonlyValueControlAttribute attr in t.GetCustomAttributes<ReadonlyValueControlAttribute>(false))
                {
                    if (!_readOnlyValueControls.ContainsKey(attr.Type))
                    {
                        _readOnlyValueControls.Add(attr.Type, new List<string>());
                    }
                    _readOnlyValueControls[attr.Type].Add(sda.ClientTypeName);
                }
            }
        }

        /// <summary>
        /// Returns null in three cases: the navigation path goes through a mapping that is not a
        /// Relation; a non-root relation has an insert path; or no widget matches. The label comes
        /// from the translator for the navigation mapping.
        /// </summary>
        public WidgetSetting GetWidget(ContentPointer pointer, ASF.Path path, bool isRootWidget)
        {
            NavigatableItem relation = pointer.NavigationMapping;
            if (pointer.HasNavigationPath)
            {
                Relation r = pointer.NavigationMapping as Relation;
                if (r == null || (!isRootWidget && r.HasInsertPath))
                {
                    return null;
                }
            }
            WidgetSetting setting = new WidgetSetting();
            setting.Path = path.ToString();
            setting.Label = ResourceTranslator.GetTitle(pointer.NavigationMapping);
            setting.CategoryName = pointer.NavigationMapping.CategoryName;
            // The category falls back to the title of pointer.Mapping when the navigation mapping
            // has none.
            if (string.IsNullOrEmpty(setting.CategoryName))
            {
                setting.CategoryName = ResourceTranslator.GetTitle(pointer.Mapping);
            }
            // The widget kind follows the relation kind: collection widgets for RelatedCollection,
            // detail widgets otherwise.
            if (relation is RelatedCollection)
            {
                List<string> items = GetCollectionWidget(pointer);
                if (items.Count > 0)
                {
                    // Takes the first entry, the one GetCollectionWidget ordered first.
                    setting.Widget = items[0];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                List<string> items = GetDetailWidget(pointer);
                if (items.Count > 0)
                {
                    setting.Widget = items[0];
                }
                else
                {
                    return null;
                }
            }
            return setting;
        }

        /// <summary>
        /// Collects collection widgets whose entity type the content type inherits. They are
        /// ordered by ascending AmountOfBaseClasses between the two, so the smallest count comes
        /// first.
        /// </summary>
        private List<string> GetCollectionWidget(ContentPointer pointer)
        {
            List<string> items = new List<string>();
            foreach (WidgetConfigurationItem item in _widgets.Where(i => i.DataType == CALRIBEX.LANVARO.UI.View.ViewType.Collection
                && pointer.NavigationMapping.ContentType.Inherits(i.EntityType)).OrderBy(i => pointer.NavigationMapping.ContentType.AmountOfBaseClasses(i.EntityType)))
            {
                items.Add(item.JavascriptType);
            }
            return items;
        }

        /// <summary>
        /// Detail counterpart of GetCollectionWidget with the same ordering.
        /// </summary>
        private List<string> GetDetailWidget(ContentPointer pointer)
        {
            List<string> items = new List<string>();
            foreach (WidgetConfigurationItem item in _widgets.Where(i => i.DataType == CALRIBEX.LANVARO.UI.View.ViewType.Detail
                && pointer.NavigationMapping.ContentType.Inherits(i.EntityType)).OrderBy(i => pointer.NavigationMapping.ContentType.AmountOfBaseClasses(i.EntityType)))
            {
                items.Add(item.JavascriptType);
            }
            return items;
        }

        /// <summary>
        /// Lists the paths that should get a widget. The empty path, standing for the class's own
        /// user-defined properties, comes first when any of them is authorized. After it come
        /// readable relations whose mapping has properties and which have a widget of their kind.
        /// </summary>
        private List<ASF.Path> GetWidgetPaths(ContentPointer pointer)
        {
            List<ASF.Path> fields = new List<ASF.Path>();
            if (pointer.NavigationClass.HasUserDefinedProperties && pointer.IsAnyAuthorized())
            {
                fields.Add(String.Empty);
            }
            foreach (Relation relation in pointer.NavigationClass.Relations)
            {
                if (relation is IRelatedMapping)
                {
                    if (((IRelatedMapping)relation).Mapping.Properties.Count > 0 &&
                        pointer.IsAuthorized(AuthorizationLevel.Read, relation.Name))
                    {
                        if (relation.MappingType == MappingType.RelatedCollection && HasCollectionWidget(relation.ContentType))
                        {
                            fields.Add(relation.Name);
                        }
                        else if (relation.MappingType == MappingType.RelatedClass && HasDetailWidget(relation.ContentType))
                        {
                            fields.Add(relation.Name);
                        }
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Lists every registered view whose content type is loaded and accessible, with no
        /// pointer-based filtering or validation.
        /// </summary>
        public List<ViewSetting> GetViews()
        {
            List<ViewSetting> settings = new List<ViewSetting>();

            foreach (ViewConfigurationItem item in _views)
            {
                if (MappingStore.IsTypeLoadedAndHasAccess(item.ContentType))
                {
                    ViewSetting setting = new ViewSetting();
                    setting.Name = item.Name;
                    setting.Type = item.JavascriptType;
                    settings.Add(setting);
                }
            }
            return settings;
        }

        /// <summary>
        /// Control types of all mini-views in registration order.
        /// </summary>
        public IEnumerable<Type> GetMiniViews()
        {
            return from i in _miniViews select i.Type;
        }

        /// <summary>
        /// The mini-views of the pointer's kind for its type that accept the pointer within the
        /// view, by priority.
        /// </summary>
        public IEnumerable<MiniViewConfiguration> GetMiniViews(ContentPointer pointer, IView view)
        {
            // A collection pointer selects collection mini-views; any other pointer selects detail
            // ones.
            CALRIBEX.LANVARO.UI.View.ViewType viewType = pointer.IsCollectionPointer ? CALRIBEX.LANVARO.UI.View.ViewType.Collection : CALRIBEX.LANVARO.UI.View.ViewType.Detail;

            // ToList materializes the result now, so MiniView.Validate runs once per call rather
            // than on each enumeration.
            return _miniViews
                .Where(i => i.ViewType == viewType && pointer.NavigationClass.ContentType.Inherits(i.ContentType) && CALRIBEX.LANVARO.UI.MiniView.MiniView.Validate(view, i.Type, pointer))
                .OrderBy(i => i.Priority)
                .Select(i => new MiniViewConfiguration() { Type = i.JavascriptType, Label = i.Label, ControlType = i.Type })
                .ToList();
        }

        public IEnumerable<ViewConfigurationItem> ViewConfiguration
        {
            get
            {
                return _views;
            }
        }

        public IEnumerable<MiniViewConfigurationItem> MiniViewConfiguration
        {
            get
            {
                return _miniViews;
            }
        }

        /// <summary>
        /// An empty or null name means the default view. Otherwise the first view with that name is
        /// returned, or null when none matches.
        /// </summary>
        public ViewConfiguration GetView(ContentPointer pointer, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return GetDefaultView(pointer);
            }
            return GetViews(pointer).Where(i => i.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// The default is the first entry of GetViews, which is the lowest-priority-value view left
        /// after limits and HideBaseViews; it is null when none qualifies.
        /// </summary>
        public ViewConfiguration GetDefaultView(ContentPointer pointer)
        {
            List<ViewConfiguration> configs = GetViews(pointer);
            return configs.FirstOrDefault();
        }

        /// <summary>
        /// limitTypes holds view names. They come from a ValueItem's ContextType, or otherwise from
        /// the module item's types; when neither is set, every candidate view is allowed.
        /// </summary>
        public List<ViewConfiguration> GetViews(ContentPointer pointer)
        {
            List<string> limitTypes = new List<string>();
            if (pointer.NavigationMapping is ValueItem)
            {
                ValueItem i = pointer.NavigationMapping as ValueItem;
                if (!string.IsNullOrEmpty(i.ContextType))
                {
                    limitTypes.Add(i.ContextType);
                }
            }
            else if (pointer.NavigationClass.ModuleItem != null && pointer.NavigationClass.ModuleItem.Types != null)
            {
                foreach (ModuleItemType type in pointer.NavigationClass.ModuleItem.Types)
                {
                    limitTypes.Add(type.Type);
                }
            }
            Type contentType = pointer.NavigationClass.ContentType;
            CALRIBEX.LANVARO.UI.View.ViewType curViewType = CALRIBEX.LANVARO.UI.View.ViewType.Detail;
            if (pointer.IsCollectionPointer)
            {
                curViewType = CALRIBEX.LANVARO.UI.View.ViewType.Collection;
            }

            // Candidates match the pointer's kind, have a content type the pointer's type
            // inherits, and are sorted by ascending Priority. The query is deferred and enumerated
            // twice below.
            var result = from i in _views
                         where i.ViewType == curViewType &&
                         contentType.Inherits(i.ContentType)
                         orderby i.Priority ascending
                         select i;

            List<ViewConfiguration> viewCfgs = new List<ViewConfiguration>();

            // If no candidate's name is in the limit, the limit is dropped so all candidates show
            // instead of none. For example, limit {"Map"} with candidates "Grid" and "List" yields
            // both.
            if (limitTypes.Count > 0)
            {
                int count = 0;
                foreach (ViewConfigurationItem item in result)
                {
                    if (limitTypes.Contains(item.Name))
                    {
                        count++;
                    }
                }
                if (count == 0)
                {
                    limitTypes.Clear();
                }
            }

            foreach (ViewConfigurationItem item in result)
            {
                if ((limitTypes.Count <= 0 || limitTypes.Contains(item.Name)) &&
                    item.View.Validate(pointer))
                {
                    // A HideBaseViews view removes everything collected before it. For example,
                    // with priorities 1, 2 and 3 where view 2 hides, the result is views 2 and 3.
                    if (item.HideBaseViews)
                    {
                        viewCfgs.Clear();
                    }
                    ViewConfiguration viewCfg = new ViewConfiguration();
                    viewCfg.Name = item.Name;
                    viewCfg.HasOwnContext = item.HasOwnContext;
                    if (!String.IsNullOrEmpty(item.Label))
                    {
                        // Label is a key into StaticText resources; when the key is empty or has
                        // no resource, the control type's name is used.
                        viewCfg.Label = StaticText.ResourceManager.GetString(item.Label);
                    }
                    if (String.IsNullOrEmpty(viewCfg.Label))
                    {
                        viewCfg.Label = item.Type.Name;
                    }
                    viewCfg.Artwork = item.Artwork;
                    // Settings come from the view's own GetContext, evaluated per pointer on every
                    // call.
                    viewCfg.Settings = item.View.GetContext(pointer);
                    viewCfg.Type = item.JavascriptType;
                    viewCfgs.Add(viewCfg);
                }
            }
            return viewCfgs;
        }

        /// <summary>
        /// Only views that declare their own context.
        /// </summary>
        public List<ViewConfiguration> GetContextViews(ContentPointer pointer)
        {
            return GetViews(pointer, true);
        }

        /// <summary>
        /// Same as GetViews(pointer), except it also filters on HasOwnContext equal to contextViews
        /// and has no fallback. If the limit names match no candidate, the result is empty.
        /// </summary>
        public List<ViewConfiguration> GetViews(ContentPointer pointer, bool contextViews)
        {
            List<string> limitTypes = new List<string>();
            if (pointer.NavigationMapping is ValueItem)
            {
                ValueItem i = pointer.NavigationMapping as ValueItem;
                if (!string.IsNullOrEmpty(i.ContextType))
                {
                    limitTypes.Add(i.ContextType);
                }
            }
            else if (pointer.NavigationClass.ModuleItem != null && pointer.NavigationClass.ModuleItem.Types != null)
            {
                foreach (ModuleItemType type in pointer.NavigationClass.ModuleItem.Types)
                {
                    limitTypes.Add(type.Type);
                }
            }
            Type contentType = pointer.NavigationClass.ContentType;
            CALRIBEX.LANVARO.UI.View.ViewType curViewType = CALRIBEX.LANVARO.UI.View.ViewType.Detail;
            if (pointer.IsCollectionPointer)
            {
                curViewType = CALRIBEX.LANVARO.UI.View.ViewType.Collection;
            }

            var result = from i in _views
                         where i.ViewType == curViewType &&
                         i.HasOwnContext == contextViews &&
                         contentType.Inherits(i.ContentType)
                         orderby i.Priority ascending
                         select i;

            List<ViewConfiguration> viewCfgs = new List<ViewConfiguration>();

            foreach (ViewConfigurationItem item in result)
            {
                if ((limitTypes.Count <= 0 || limitTypes.Contains(item.Name)) &&
                    item.View.Validate(pointer))
                {
                    if (item.HideBaseViews)
                    {
                        viewCfgs.Clear();
                    }
                    ViewConfiguration viewCfg = new ViewConfiguration();
                    viewCfg.Name = item.Name;
                    viewCfg.HasOwnContext = item.HasOwnContext;
                    if (!String.IsNullOrEmpty(item.Label))
                    {
                        viewCfg.Label = StaticText.ResourceManager.GetString(item.Label);
                    }
                    if (String.IsNullOrEmpty(viewCfg.Label))
                    {
                        viewCfg.Label = item.Type.Name;
                    }
                    viewCfg.Artwork = item.Artwork;
                    viewCfg.Settings = item.View.GetContext(pointer);
                    viewCfg.Type = item.JavascriptType;
                    viewCfgs.Add(viewCfg);
                }
            }
            return viewCfgs;
        }

        /// <summary>
        /// Builds widget settings for each path from GetWidgetPaths. Mini-view content and
        /// non-viewable related types are skipped. Only the root path may use a relation with an
        /// insert path.
        /// </summary>
        public List<WidgetSetting> GetWidgets(ContentPointer pointer)
        {
            List<ASF.Path> paths = GetWidgetPaths(pointer);
            List<WidgetSetting> settings = new List<WidgetSetting>();
            foreach (ASF.Path path in paths)
            {
                var subPointer = pointer.GetPointer(path);
                ValueItem v = subPointer.NavigationMapping as ValueItem;
                // Compares against a fixed context name; such paths are left to mini-views and get
                // no widget here.
                if (v != null && v.ContextType == "MiniViewContent")
                {
                    continue;
                }
                if (v is IRelatedMapping && ((IRelatedMapping)v).Mapping.ContentType.IsDefined<NonViewableAttribute>(false))
                {
                    continue;
                }
                WidgetSetting setting = GetWidget(subPointer, path, path == ASF.Path.Empty);
                if (setting != null)
                {
                    // ContainerIndex alternates by how many settings are already kept, so skipped
                    // paths do not break the pattern. For example, three kept widgets get 0, 1 and
                    // 0.
                    if (settings.Count % 2 == 0)
                    {
                        setting.ContainerIndex = 0;
                    }
                    else
                    {
                        setting.ContainerIndex = 1;
                    }
                    settings.Add(setting);
                }
            }
            return settings;
        }

        /// <summary>
        /// Widgets whose control type carries DetailWidgetAttribute, converted without pointer
        /// context.
        /// </summary>
        public List<WidgetSetting> GetDetailWidgets()
        {
            return GetWidgets(_widgets.Where(i => i.ControlType.IsDefined<DetailWidgetAttribute>(false)));
        }

        /// <summary>
        /// Widgets whose control type carries CollectionWidgetAttribute, converted without pointer
        /// context.
        /// </summary>
        public List<WidgetSetting> GetCollectionWidgets()
        {
            return GetWidgets(_widgets.Where(i => i.ControlType.IsDefined<CollectionWidgetAttribute>(false)));
        }

        /// <summary>
        /// Converts registered widgets to settings. ContentTypeName is the assembly-qualified name,
        /// an empty string for object, and left unset when EntityType is null.
        /// </summary>
        private List<WidgetSetting> GetWidgets(IEnumerable<WidgetConfigurationItem> items)
        {
            List<WidgetSetting> settings = new List<WidgetSetting>();
            foreach (WidgetConfigurationItem item in items)
            {
                WidgetSetting setting = new WidgetSetting();
                setting.Widget = item.JavascriptType;
                setting.Name = item.Name;
                setting.SupportedActions = item.SupportedActions;
                setting.Type = item.ControlType;
                setting.IsWritable = item.IsWritable;
                if (item.EntityType != null)
                {
                    if (item.EntityType != typeof(object))
                    {
                        setting.ContentTypeName = item.EntityType.AssemblyQualifiedName;
                    }
                    else
                    {
                        setting.ContentTypeName = "";
                    }
                }
                settings.Add(setting);
            }
            return settings;
        }

        /// <summary>
        /// Every registered widget of both kinds, in registration order.
        /// </summary>
        public List<WidgetSetting> GetWidgets()
        {
            return GetWidgets(_widgets);
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the registry's list.
        /// </summary>
        public List<Type> GetMiniViewDataTypes()
        {
            return _miniviewDataTypes.ToList();
        }

        /// <summary>
        /// Builds one configuration per data type with all client names registered for it.
        /// </summary>
        public List<ValueControlConfiguration> GetValueControls()
        {
            List<ValueControlConfiguration> configs = new List<ValueControlConfiguration>();
            foreach (KeyValuePair<Type, List<string>> i in _valueControls)
            {
                configs.Add(new ValueControlConfiguration(i.Value, i.Key));
            }
            return configs;
        }

        /// <summary>
        /// Read-only counterpart of GetValueControls, built the same way from the read-only map.
        /// </summary>
        public List<ValueControlConfiguration> GetReadonlyValueControls()
        {
            List<ValueControlConfiguration> configs = new List<ValueControlConfiguration>();
            foreach (KeyValuePair<Type, List<string>> i in _readOnlyValueControls)
            {
                configs.Add(new ValueControlConfiguration(i.Value, i.Key));
            }
            return configs;
        }
    }
}
