/*
 * Builds organisation-chart data from the items a query returns, each treated as an ITreeItem with
 * at most one parent. GetData runs the query at the request pointer and passes each result to
 * AddItem. AddItem converts the item to an OrgChartItem and then walks up its parent chain, so
 * superiors outside the query result are included. A dictionary keyed by ID, shared across calls,
 * prevents duplicates and stops the walk at an ancestor already added. Unlike the family diagram,
 * every collected item is returned, including roots with no children.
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
  public class OrgChartViewData : ViewResponseData
  {
    public List<OrgChartItem> Items { get; set; }
  }
  public class OrgChartItem
  {
    public Guid ID { get; set; }
    public List<Guid> Parents { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string Image { get; set; }
    public string OptimizedImage { get; set; }
  }
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.OrgChartView")]
  [CollectionView(typeof(ITreeItem), Label = "OrgchartView", ResponseDataType = typeof(OrgChartViewData), Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](2,30)")]
  [DependentType(typeof(Control.OrganisationChart))]
  [ScriptReference("~/Scripts/View/OrgChartView.js", Order = 1)]
  public class OrgChartView : View<ViewRequestData, OrgChartViewData>
  {
    private void AddItem(Dictionary<Guid, OrgChartItem> items, ITreeItem item)
    {
      // An ID already present ends the walk, e.g. two siblings that share a parent add that parent
      // only once.
      if (!items.ContainsKey(item.ID))
      {
        var parent = item.GetParent();
        var dItem = new OrgChartItem();
        dItem.Title = item.ToString();
        var desc = item as IDescriptionItem;
        if (desc != null)
        {
          dItem.Description = desc.GetDescription();
        }
        else
        {
          var summaryProvider = item as ISummaryProvider;
          if(summaryProvider!=null)
          dItem.Description = summaryProvider.GetSummary();
        }
        var urls = CALRIBEX.ASF.Model.EntityHelper.GetDefaultArtworkUrlInfo(item);
        dItem.Image = urls.GetAlternateSize(100, 100);
        dItem.OptimizedImage = urls.Optimized;
        dItem.ID = item.ID;
        dItem.Parents = new List<Guid>();
        if (parent != null)
          dItem.Parents.Add(parent.ID);
        // The item is stored before its parent is visited, so a parent chain that loops back
        // terminates.
        items.Add(item.ID, dItem);
        if (parent != null)
          AddItem(items, parent);
      }
    }

    public override OrgChartViewData GetData(ViewRequestData request)
    {
      var response = new OrgChartViewData();
      response.Items = new List<OrgChartItem>();
      var result = QueryStore.GetQuery(request.Pointer);
      var items = new Dictionary<Guid, OrgChartItem>();
      // Each result is cast to ITreeItem, so a result of another type throws InvalidCastException.
      foreach (ITreeItem res in result)
      {
        AddItem(items, res);
      }
      response.Items = items.Values.ToList();
      return response;
    }
  }
}
