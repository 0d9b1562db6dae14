/*
 * Produces the schedule mini view's data from an ISchedulable instance. The instance's schedule
 * settings, or the default settings when the instance is not schedulable or returns none, are
 * copied as the days flag value, interval, start date and end date. AdditionalDates is set to an
 * empty list.
 */
using CALRIBEX.ASF.Model.Scheduling;
using System;
using System.Collections.Generic;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Input;

namespace CALRIBEX.LANVARO.UI.MiniView
{
    [DetailMiniView(typeof(ISchedulable), "Schedule",ResponseType=typeof(SchedulerMiniViewData))]
    [ScriptReference("~/Scripts/MiniView/SchedulerMiniView.js", Order = 1)]
    [DependentType(typeof(FlagsControl2))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.SchedulerMiniView")]
    [EmbeddedCssFile("MiniView/SchedulerMiniView.css")]
    [DependentType(typeof(Expander))]
    public class SchedulerMiniView : MiniView
    {
        public override LANVARO.UI.MiniView.MiniViewData GetData(ASF.ContentPointer pointer, object instance)
        {
            ISchedulable scheduledObject = instance as ISchedulable;
            ScheduleSettings scheduleSettings = null; 
            
            if(scheduledObject != null)
             scheduleSettings = scheduledObject.GetSchedule();

            // This fallback means a non-schedulable instance still gets data built from the
            // defaults.
            if (scheduleSettings == null)
                scheduleSettings = ScheduleSettings.Default;

            var miniviewdata = new SchedulerMiniViewData();
            miniviewdata.Label = "Planning";

            // If Default is also null, only Label is set and the other fields keep their type
            // defaults.
            if (scheduleSettings != null)
            {
                // The day flags are sent as their combined integer value.
                miniviewdata.DaysOfWeek = (int)scheduleSettings.Days;
                miniviewdata.Interval = scheduleSettings.Interval;
                miniviewdata.StartDate = scheduleSettings.StartDate;
                miniviewdata.EndDate = scheduleSettings.EndDate;

                miniviewdata.AdditionalDates = new List<DateTime>();
            }

            return miniviewdata;
        }
    }

    /// <summary>
    /// Derives from the summary data, so it also has a Summary field, which GetData leaves unset.
    /// </summary>
    public class SchedulerMiniViewData : SummaryMiniViewData
    {
        public int DaysOfWeek { get; set; }
        public int Interval { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public List<DateTime> AdditionalDates { get; set; }
    }
}
