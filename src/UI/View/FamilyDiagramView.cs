/*
 * Builds family-tree diagram data from the items a query returns. GetData runs the query at the
 * request pointer and passes each result to AddItem. AddItem converts the item into a
 * FamilyDiagramItem and then recurses into all of its parents, so ancestors outside the query
 * result also appear. A shared dictionary keyed by ID prevents duplicates and stops recursion on
 * repeated ancestors. A shared list records every ID seen as a parent, and items with neither
 * parents nor children are dropped from the response.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Model.Scheduling;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Web;

namespace CALRIBEX.LANVARO.UI.View
{
  [DependentType(typeof(Control.FamilyChart))]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.FamilyDiagramView")]
  [CollectionView(typeof(IFamilyTreeItem), Label = "OrgchartView", ResponseDataType = typeof(FamilyDiagramViewData), Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](4,12)")]
  [ScriptReference("~/Scripts/View/FamilyDiagramView.js", Order = 1)]
  public class FamilyDiagramView : View<ViewRequestData, FamilyDiagramViewData>
  {
    /// <summary>
    /// Parents are fetched once and used both for the Parents ID list and for the recursion;
    /// IDescriptionItem takes precedence over ISummaryProvider for the description.
    /// </summary>
    private void AddItem(List<Guid> parentIDs, Dictionary<Guid, FamilyDiagramItem> items, IFamilyTreeItem item)
    {
      if (item != null && !items.ContainsKey(item.ID))
      {
        var parents = item.GetParents();
        var dItem = new FamilyDiagramItem();
        dItem.Title = item.ToString();
        dItem.Parents = new List<Guid>();
        if (parents != null)
          foreach (var parent in parents)
            dItem.Parents.Add(parent.ID);
        var desc = item as IDescriptionItem;
        if (desc != null)
        {
          dItem.Description = desc.GetDescription();
        }
        else
        {
          var summaryProvider = item as ISummaryProvider;
          if (summaryProvider != null)
            dItem.Description = summaryProvider.GetSummary();
        }
        var urls = CALRIBEX.ASF.Model.EntityHelper.GetDefaultArtworkUrlInfo(item);
        dItem.OptimizedImage = urls.Optimized;
        dItem.Image = urls.GetAlternateSize(100, 100);
        dItem.ID = item.ID;
        // The item is stored before recursing into its parents, so a path that leads back to it
        // stops at the ContainsKey check.
        items.Add(item.ID, dItem);
        if (parents != null)
          foreach (var parent in parents)
          {
            if (!parentIDs.Contains(parent.ID))
              parentIDs.Add(parent.ID);
            AddItem(parentIDs, items, parent);
          }
      }
    }

    public override FamilyDiagramViewData GetData(ViewRequestData request)
    {
      var response = new FamilyDiagramViewData();
      response.Items = new List<FamilyDiagramItem>();
      var parentIDs = new List<Guid>();
      var result = QueryStore.GetQuery(request.Pointer);
      var items = new Dictionary<Guid, FamilyDiagramItem>();
      // The foreach casts each result to IFamilyTreeItem, so a result of another type throws
      // InvalidCastException.
      foreach (IFamilyTreeItem res in result)
        AddItem(parentIDs, items, res);
      // Example: item A with no parents is dropped unless some item lists A as a parent, in which
      // case A's ID is in parentIDs and A is kept.
      response.Items = items.Values.Where(i => i.Parents.Count > 0 || parentIDs.Contains(i.ID)).ToList();
      return response;
    }
  }
}
