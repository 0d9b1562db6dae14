/*
 * Gathers, for one content pointer, what describes where it sits: breadcrumb, navigation
 * structure, next and previous neighbours, permissions, available views and the related
 * environments reachable from it. GetContext holds the only logic. It reads the entity store,
 * mapping store, security and application contexts and fills a fresh EnvironmentContext, while the
 * other classes here are plain data carriers. Order matters inside it: the entity is loaded before
 * the breadcrumb and related paths use it, and the view list is filled before the preferred view
 * is looked up in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Utility;
using CALRIBEX.ASF.Resources;
using System.Runtime.Serialization;

namespace CALRIBEX.LANVARO.Service
{
    /// <summary>
    /// One entry of RelatedPaths. ViewType is set only on view entries, and Category only on
    /// relation entries.
    /// </summary>
    public class RelatedEnvironment
    {
        public string Path
        {
            get;
            set;
        }

        public Icon Artwork
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string ViewType
        {
            get;
            set;
        }

        public string Category
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Path may end in "?" plus a query string.
    /// </summary>
    public class BreadCrumbPart
    {
        public BreadCrumbPart()
        {
        }

        public BreadCrumbPart(string label, string path)
        {
            this.Label = label;
            this.Path = path;
        }
        public string Label
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }
    }

    /// <summary>
    /// GetContext sets only NextID and PreviousID, and only when a neighbour exists. FirstID and
    /// LastID are not filled there.
    /// </summary>
    public class NavigationContext
    {
        public Guid? NextID
        {
            get;
            set;
        }

        public Guid? PreviousID
        {
            get;
            set;
        }

        public Guid? FirstID
        {
            get;
            set;
        }

        public Guid? LastID
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Lets the data-contract serializer accept an EnvironmentPermission instance in a member
    /// declared with a more general type, such as Permissions.
    /// </summary>
    [KnownType(typeof(EnvironmentPermission))]
    public class EnvironmentContext
    {
        /// <summary>
        /// Stays null until GetContext assigns a ViewContext.
        /// </summary>
        private ViewContext _view;

        /// <summary>
        /// Deze property interessant, hier kan namelijk uit worden opgemaakt welke permissions er zijn, zo weet je of de iser iets mag doen
        /// </summary>

        public CALRIBEX.ASF.Security.ISecurityProfile Permissions
        {
            get;
            set;
        }



        /// <summary>
        /// GetContext puts at most two parts here: the environment, then the stored entity.
        /// </summary>
        public List<BreadCrumbPart> BreadCrumb
        {
            get;
            set;
        }

        public List<CALRIBEX.ASF.NavigationStructureItem> NavigationStructure
        {
            get;
            set;
        }

        /// <summary>
        /// Zoek een context object aan de hand van een gegeven pointer
        /// </summary>
        public static EnvironmentContext GetContext(CALRIBEX.ASF.ContentPointer pointer)
        {
            // A new context is built on every call. Nothing is cached.
            EnvironmentContext context = new EnvironmentContext();

            context.BreadCrumb = new List<BreadCrumbPart>();
            context.NavigationStructure = new List<ASF.NavigationStructureItem>();
            context.NavigationStructure.AddRange(SecurityContext.GetNavigationStructure(pointer));

            IEntity entity = null;

            // The entity is loaded only for stored pointers and stays null otherwise. Every later
            // use of it sits behind an IsStored check.
            if (pointer.IsStored)
            {
                entity = EntityStore.Load(pointer.Identifier);
            }
            string label;
            ASF.Path path;
            if (pointer.IsVirtualEnvironment)
            {
                var ve = MappingStore.GetVirtualEnvironment(pointer.EnvironmentPath);
                label = ve.Label;
                path = ve.Path;
            }
            else
            {
                //deze property omdat we soms op een item staan zonder identifier
                var classmapping = pointer.Mapping;
                // Walks up the base mappings to the first one with an insert path. With mapping B
                // deriving from A, where only A has an insert path, label and path come from A. If
                // none has an insert path, the pointer's own mapping is used.
                while (classmapping != null && classmapping.HasInsertPath == false)
                {
                    classmapping = classmapping.BaseMapping;
                }
                if (classmapping == null)
                {
                    classmapping = pointer.Mapping;
                }

                //bij geen geassocceerd entity is die breadcrumb onzin zo af en toe, maar dan toch iets pakken zodat het al enigzins klopt
                label = (classmapping as CALRIBEX.ASF.Mapping.Mapping).Label;
                path = classmapping.GetFullPath();
            }
            var pp = path.ToString();

            // The query string is kept on the breadcrumb link after a "?".
            if (string.IsNullOrEmpty(pointer.QueryString) == false)
            {
                context.BreadCrumb.Add(new BreadCrumbPart(label, pp + "?" + pointer.QueryString));
            }
            else
            {
                context.BreadCrumb.Add(new BreadCrumbPart(label, pp));
            }

            // The second crumb needs a stored pointer with a non-empty identifier. Its label is
            // entity.ToString(), and its path is the first crumb's path plus "." plus the
            // identifier.
            if (pointer.IsStored && pointer.HasIdentifier && pointer.IsEmptyIdentifier==false)
            {
                context.BreadCrumb.Add(new BreadCrumbPart(entity.ToString(), pp + "." + pointer.Identifier));

                // Navigation is non-null from its field initializer, so the IDs can be set
                // directly.
                var next = CALRIBEX.ASF.Model.EntityStore.Next(entity,false);
                var previous = CALRIBEX.ASF.Model.EntityStore.Previous(entity,false);

                if (next != null)
                {
                    context.Navigation.NextID = next.ID;
                }
                if (previous != null)
                {
                    context.Navigation.PreviousID = previous.ID;
                }
            }

            var ro = MappingStore.GetModel();

            // Taken from the current permission context, not derived from the pointer.
            context.Permissions = CALRIBEX.ASF.Security.PermissionContext.Current.AuthorizationContext;

            //en nog de views
            context.View = new ViewContext();

            context.View.IsCollectionView = pointer.IsCollectionPointer;

            // Must run before the preferred-view lookup below, which searches this list.
            context.View.Types = ApplicationContext.Current.Controls.GetViews(pointer);

            //klaarmaken
            context.Path = pointer.ToString();

            if (pointer.IsStored == true)
            {
                // Uses the mapping of the loaded entity's runtime type, not the pointer's path.
                context.EntityPath = entity.GetType().GetMapping().Path.ToString();
            }

            // A QR URL is produced only for a single stored item whose navigation class passes the
            // Inherits<IQRGenerator> check. The Ticks value makes the URL differ each time a
            // context is built.
            if (pointer.IsStored && pointer.IsCollectionPointer==false && pointer.NavigationClass.Type.Inherits<IQRGenerator>())
            {
                context.QRCodeUrl = string.Format("QR/{0}?t={1}", pointer.Identifier, DateTime.Now.Ticks);
            }

            string viewType = null;
            // The preference is read only when a profile exists, with separate keys for collection
            // and detail views.
            if (ASF.Application.HasProfile)
            {
                if (pointer.IsCollectionPointer)
                {
                    viewType = CALRIBEX.ASF.Application.Profile.GetValueInHierargy(pointer, "ViewManager.PreferredCollectionView");
                }
                else
                {
                    viewType = CALRIBEX.ASF.Application.Profile.GetValueInHierargy(pointer, "ViewManager.PreferredDetailView");
                }
            }

            // Matching is by the Type string. With no preference or no match, ActiveIndex stays 0,
            // the first view.
            if (viewType != null)
            {
                var vc = context.View.Types.Where(i => i.Type == viewType).FirstOrDefault();
                if (vc != null)
                {
                    context.View.ActiveIndex = context.View.Types.IndexOf(vc);
                }
            }

            // For a stored pointer the list starts with a "BasisInformatie" entry pointing at the
            // pointer itself, followed by qualifying relations and then context views.
            if (pointer.IsStored)
            {
                context.RelatedPaths = new List<RelatedEnvironment>();
                string thispath;

                if (pointer.HasIdentifier)
                {
                    // The environment path, plus "." and the identifier when there is one.
                    thispath = string.Format("{0}.{1}", pointer.EnvironmentPath, pointer.Identifier);
                }
                else
                {
                    thispath = pointer.EnvironmentPath.ToString();
                }

                // e is rebuilt from the entity's store type and ID. Relations and context views
                // below therefore come from that store path's mapping, not from the pointer's
                // mapping.
                var st = EntityStore.GetStoreType(entity.ID);

                var e = ASF.ContentPointer.Parse(st.GetPath().ToString() + "." + entity.ID.ToString());

                var a = new RelatedEnvironment()
                {
                    Label = "BasisInformatie",
                    Description = ResourceTranslator.GetDescription(pointer.Mapping),
                };
                if (pointer.HasIdentifier)
                {
                    a.Path = string.Format("{0}.{1}", pointer.EnvironmentPath, pointer.Identifier);
                }
                else
                {
                    a.Path = pointer.EnvironmentPath.ToString();
                }
                a.Artwork = pointer.Mapping.Artwork;
                context.RelatedPaths.Add(a);


                //composities
                foreach (Relation r in e.Mapping.Relations)
                {
                    // A relation qualifies when it is a composition collection or has an insert
                    // path. It also needs Active authorization on its pointer and a context type
                    // other than "MiniViewListFlagsContent".
                    if (r.MappingType == ASF.Mapping.MappingType.CompositionCollection || r.HasInsertPath == true)
                    {
                        string arLbl = null, arDesc = null;
                        Icon arArt = null;

                        if (e.GetPointer(r.Name).IsAuthorized(AuthorizationLevel.Active) && r.ContextType != "MiniViewListFlagsContent")
                        {
                            arLbl = ResourceTranslator.GetTitle(r);
                            arDesc = ResourceTranslator.GetDescription(r);
                            arArt = r.Artwork;

                            var b = new RelatedEnvironment();
                            b.Label = arLbl;
                            b.Description = arDesc;
                            b.Artwork = arArt;
                            // The path is thispath plus "." plus the relation name, and Category
                            // takes the relation's insert path.
                            b.Path = string.Format("{0}.{1}", thispath, r.Name);
                            b.Category = r.InsertPath;

                            context.RelatedPaths.Add(b);
                        }
                    }
                }

                //weergaven
                var types = ApplicationContext.Current.Controls.GetContextViews(e);
                // Each context view gets the same Path as the base entry and differs from it only
                // by ViewType.
                foreach (var item in types)
                {
                    ASF.ContentPointer.Parse(thispath);

                    RelatedEnvironment r = new RelatedEnvironment();
                    r.Label = item.Label;
                    r.ViewType = item.Type;
                    r.Artwork = item.Artwork;
                    r.Description = ResourceTranslator.GetDescription(pointer.Mapping);

                    if (pointer.HasIdentifier)
                    {
                        r.Path = string.Format("{0}.{1}", pointer.EnvironmentPath, pointer.Identifier);
                    }
                    else
                    {
                        r.Path = pointer.EnvironmentPath.ToString();
                    }
                    context.RelatedPaths.Add(r);
                }
            }
            else
            {
                // For a pointer that is not stored, related paths exist only when the mapping has
                // root relations. Otherwise RelatedPaths stays null.
                if (pointer.Mapping.RootRelations.Count > 0)
                {
                    context.RelatedPaths = new List<RelatedEnvironment>();

                    var root = new RelatedEnvironment();
                    root.Label = pointer.Mapping.Label;
                    root.Description = ResourceTranslator.GetDescription(pointer.Mapping);
                    root.Artwork = pointer.Mapping.Artwork;
                    root.Path = pointer.EnvironmentPath.ToString();
                    context.RelatedPaths.Add(root);

                    foreach (var r in pointer.Mapping.RootRelations)
                    {
                        var re = new RelatedEnvironment();
                        re.Label = r.Label;
                        re.Description = ResourceTranslator.GetDescription(r);
                        re.Artwork = r.Artwork;
                        // Each root relation's path is the root path plus "." plus the relation
                        // name.
                        re.Path = root.Path + "." + (r as  Relation).Name;
                        context.RelatedPaths.Add(re);
                    }
                }
            }


            return context;
        }

        public ViewContext View
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
            }
        }

        private List<string> _breadCrumb = new List<string>();


        /// <summary>
        /// Starts non-null so GetContext can assign IDs without creating it.
        /// </summary>
        private NavigationContext _navigation = new NavigationContext();
        public NavigationContext Navigation
        {
            get
            {
                return _navigation;
            }
            set
            {
                _navigation = value;
            }
        }

        /// <summary>
        /// Null unless the pointer is stored or its mapping has root relations.
        /// </summary>
        public List<RelatedEnvironment> RelatedPaths
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public string EntityPath
        {
            get;
            set;
        }

        public string QRCodeUrl
        {
            get;
            set;
        }

        /// <summary>
        /// GetContext leaves this unset and writes pointer.ToString() into Path instead.
        /// </summary>
        public string Pointer
        {
            get;
            set;
        }
    }

    public class EnvironmentPointer
    {
        public string ID
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }


        public string Description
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

    public class ModulePointer
    {
        public string Label
        {
            get;
            set;
        }

        public string NavigationPath
        {
            get;
            set;
        }
    }

    /// <summary>
    /// ActiveIndex is a position in Types and defaults to 0.
    /// </summary>
    public class ViewContext
    {
        public List<ViewConfiguration> Types
        {
            get
            {
                return _types;
            }
            set
            {
                _types = value;
            }
        }

        /// <summary>
        /// Starts empty, but GetContext replaces it with the list from GetViews.
        /// </summary>
        private List<ViewConfiguration> _types = new List<ViewConfiguration>();

        public int ActiveIndex
        {
            get;
            set;
        }

        public bool IsCollectionView
        {
            get;
            set;
        }
    }
}
