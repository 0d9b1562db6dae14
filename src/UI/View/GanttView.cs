/*
 * Turns the results of the query at the request pointer into Gantt bars, in query order. Each
 * result yields one GanttItem holding its ID, its ToString title, and its start and end dates.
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
using System.Linq.Expressions;
using System.Web;

namespace CALRIBEX.LANVARO.UI.View
{
  public class GanttViewData : ViewResponseData
  {
    public List<GanttItem> Items { get; set; }
  }
  public class GanttItem
  {
    public Guid ID { get; set; }
    public string Title { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
  }
  [DependentType(typeof(Control.GanttControl))]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.GanttView")]
  [ScriptReference("~/Scripts/View/GanttView.js", Order = 1)]
  public class GanttView : View
  {
    /// <summary>
    /// The declared return type is the base ViewResponseData; the instance is always a
    /// GanttViewData.
    /// </summary>
    public override ViewResponseData GetData(ViewRequestData request)
    {
      var response = new GanttViewData();
      response.Items = new List<GanttItem>();
      var result = QueryStore.GetQuery(request.Pointer);
      // Each element is cast to ICalendarItem, so a result of another type throws
      // InvalidCastException.
      foreach (ICalendarItem res in result)
      {
        var dataItem = new GanttItem();
        dataItem.ID = res.ID;
        dataItem.Title = res.ToString();
        dataItem.StartDate = res.StartDate;
        dataItem.EndDate = res.EndDate;
        response.Items.Add(dataItem);
      }
      return response;
    }
  }
}
