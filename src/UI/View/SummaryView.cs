/*
 * Declares two summary views that share one client type and script. SummaryView is a detail view
 * for ISummaryable content that needs a stored pointer. EnvironmentSummaryView is a collection
 * view that needs an unstored pointer. Because their IsStored checks are opposite, at most one of
 * them validates for any pointer.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Annotation;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Model.Dashboard;
using CALRIBEX.ASF.Model.Core;
using CALRIBEX.LANVARO.UI.Component;

namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.SummaryView")]
    [ScriptReference("~/Scripts/View/SummaryView.js", Order = 1)]   
    [DetailView("", typeof(ISummaryable), HasOwnContext = true, Priority = 1, Label = "SummaryView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](5,15)")]
    public class SummaryView : View
    {
      /// <summary>
      /// Shows only for a stored entity opened directly. Any navigation path, such as a related
      /// collection, rejects it.
      /// </summary>
      public override bool Validate(ContentPointer pointer)
      {
          return pointer.IsStored && !pointer.HasNavigationPath;
      }
    }

    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.SummaryView")]
    [ScriptReference("~/Scripts/View/SummaryView.js", Order = 1)]    
    [CollectionView("", typeof(object), Priority = 1, Label = "SummaryView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](5,15)")]
    public class EnvironmentSummaryView : View
    {
        /// <summary>
        /// Needs a dashboard provider for the entity type. For example, an unstored pointer to a
        /// type without a provider fails the check.
        /// </summary>
        public override bool Validate(ContentPointer pointer)
        {            
            return !pointer.IsStored && ModelStore.HasDashboardProvider(pointer.EntityType);
        }
    }
}
