/*
 * Carries the tasks mini view's response: the task planner's ID, the start date of a calendar
 * item, whether the content type takes period-based tasks, and the planner's needed and filled
 * positions.
 */
using System;
using System.Collections.Generic;
using CALRIBEX.LANVARO.UI.MiniView;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.CRM.Planning.Tasks;
using CALRIBEX.ASF.Model.ModelViewer;
using CALRIBEX.LANVARO.UI.Widget;
using CALRIBEX.ASF.Model.Scheduling;
using CALRIBEX.ASF.Model.CRM.Planning;
using CALRIBEX.LANVARO.UI.View;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.ASF.Model.Saturn.Data.Models.Account;
using CALRIBEX.ASF.Model.Saturn.Planning;
using CALRIBEX.ASF.Model.Planning;


namespace CALRIBEX.LANVARO.UI.MiniView.Data
{
        public class TaskMiniViewData : MiniViewData
        {
            public Guid TaskPlannerID { get; set; }
            public String QueryPointerString { get; set; }
            /// <summary>
            /// Null when the instance is not a read-only calendar item.
            /// </summary>
            public DateTime? TaskDate { get; set; }
            /// <summary>
            /// True only for period-based taskables that are not read-only calendar items, and set
            /// even when no entity is found.
            /// </summary>
            public Boolean IsTimeBasedTasks { get; set; }

            public List<NeededPosition> NeededPositions { get; set; }
            public List<Position> FilledPositions { get; set; }
        }
    
}
