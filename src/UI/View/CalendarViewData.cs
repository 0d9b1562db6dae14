/*
 * Data carriers for a calendar view response: a flag for whether the calendar may be edited, plus
 * items that each have an optional ID, a title, a start date and an optional end date.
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
  public class CalendarViewData : ViewResponseData
  {
    public Boolean IsEditable { get; set; }
    public List<CalendarItem> Items { get; set; }
  }
  public class CalendarItem
  {
    public Guid? ID { get; set; }
    public string Title { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime? EndDate { get; set; }
  }
}
