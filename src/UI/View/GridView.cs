/*
 * Builds the column settings for the table collection view. GetContext takes columns from the
 * profile list GridView.OutputColumns when one exists. Otherwise it uses every property marked
 * with DefaultOutputAttribute. Each column must pass the Visible authorization check. When the
 * view is opened through a related property, that back-reference is left out. GridViewSettings and
 * GridColumn hold the result handed to the client.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Annotation;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Resources;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.View.Customizer;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.GridView")]
    [ScriptReference("~/Scripts/View/GridView.js", Order = 2)]
    [EmbeddedCssFile("View/GridView.css")]
    [CollectionView("Table", typeof(object), Priority = 0, Label = "GridView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](10,17)")]
    [DependentType(typeof(Grid))]
    [DependentType(typeof(GridCustomizer))]
    public class GridView : View
    {
        /// <summary>
        /// Returns a new GridViewSettings each call. ActivePaths keeps the order of the profile
        /// list or of AllItems.
        /// </summary>
        public override object GetContext(ContentPointer pointer)
        {
            var settings = new GridViewSettings();
            settings.ActivePaths = new List<GridColumn>();
            // Stays null when the navigation mapping is not a ValueItem; both branches then skip
            // the related-property exclusion.
            var mappingItem = pointer.NavigationMapping as ValueItem;

            // Requires NavigationMapping to be a Mapping; the direct cast throws otherwise.
            settings.HasSummary = (((CALRIBEX.ASF.Mapping.Mapping)pointer.NavigationMapping).ContentType.Inherits<ISummaryProvider>());

            // Without a profile, or when the profile has no such list, columns is null and the
            // default-output branch runs. A non-null but empty list yields no columns at all.
            var columns = CALRIBEX.ASF.Application.HasProfile ?
                CALRIBEX.ASF.Application.Profile.GetListInHierargy(pointer, "GridView.OutputColumns") : null;

            if (columns != null)
            {
                foreach (var column in columns)
                {
                    try
                    {
                        // Resolves the path first: an unknown path throws PathNotFoundException,
                        // which the catch below swallows, so the column is just skipped.
                        var tempItem = pointer.NavigationClass.NavigateTo((CALRIBEX.ASF.Path)column);

                        if (!pointer.IsAuthorized(AuthorizationLevel.Visible, (CALRIBEX.ASF.Path)column))
                            continue;

                        // Example: opened through a related ValueItem whose RelatedProperty is
                        // Owner, a profile list of Name and Owner keeps only Name.
                        if (mappingItem == null || !mappingItem.IsRelated || mappingItem.RelatedProperty != tempItem)
                            settings.ActivePaths.Add(new GridColumn(ResourceTranslator.GetTitle(tempItem), column));
                    }
                    catch (CALRIBEX.ASF.Mapping.PathNotFoundException) { }
                }
            }
            else
            {
                IEnumerable<ValueItem> items;

                // Applies the same back-reference exclusion as the profile branch, here as a
                // filter on AllItems.
                if (mappingItem != null && mappingItem.IsRelated)
                    items = pointer.NavigationClass.AllItems().Where(i => i != mappingItem.RelatedProperty && i.PropertyInfo.IsDefinedInChain<DefaultOutputAttribute>());
                else
                    items = pointer.NavigationClass.AllItems().Where(i => i.PropertyInfo.IsDefinedInChain<DefaultOutputAttribute>());

                foreach (var item in items)
                {
                    // Authorizes by item.Name as a path, and also uses that name as the column
                    // path.
                    if (pointer.IsAuthorized(AuthorizationLevel.Visible, (CALRIBEX.ASF.Path)item.Name))
                        settings.ActivePaths.Add(new GridColumn(ResourceTranslator.GetTitle(item), item.Name));
                }
            }

            
            return settings;
        }        
    }

    /// <summary>
    /// Carries the grid context to the client: the ordered columns and whether the content type
    /// provides summaries.
    /// </summary>
    public class GridViewSettings
    {
        private List<GridColumn> _activePaths = new List<GridColumn>();
        public List<GridColumn> ActivePaths        
        {
            get { return _activePaths; }
            // Accepts null, replacing the list the field starts with.
            set { _activePaths = value; }
        }

        public bool HasSummary { get; set; }
    }

    public class GridColumn
    {
        /// <summary>
        /// Leaves Label and Path null until they are set.
        /// </summary>
        public GridColumn()
        {
        }

        public GridColumn(string label, string path)
        {
            Label = label;
            Path = path;
        }
        
        public string Label { get; set; }
        public string Path { get; set; }
    }
}
