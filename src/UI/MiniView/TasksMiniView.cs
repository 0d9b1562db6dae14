/*
 * Builds the tasks mini view. Validate checks that the model store has loaded both the planner and
 * the plannable types. GetData fills a TaskMiniViewData with the period-based flag, the calendar
 * item's start date, and the needed and filled positions from the entity's task planner. Filling
 * stops at the first missing piece, so null or unsaved entities and entities without a planner
 * still return the flag and label.
 */
using System;
using CALRIBEX.LANVARO.UI.MiniView;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.LANVARO.UI.Attribute;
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
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.MiniView.Data;

namespace CALRIBEX.LANVARO.UI.MiniView
{
    [EmbeddedCssFile("MiniView/TasksMiniView.css")]
    [EmbeddedCssFile("Template/RequiredTasksSelector.css")]
    [ScriptReference("~/Scripts/Template/RequiredTasksSelector.js", Order = 2)]
    [DetailMiniView(typeof(ITaskable), "Taken",  ResponseType = typeof(TaskMiniViewData))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.TasksMiniView")]
    [ScriptReference("~/Scripts/MiniView/TasksMiniView.js", Order = 1)]
    public class TasksMiniView : MiniView
    {
        public override Boolean Validate(global::CALRIBEX.ASF.ContentPointer pointer)
        {
            //1. Check if the ModelStore is supporting properties with TaskPlanner
            return ModelStore.IsTypeLoaded<TaskPlanner>() && ModelStore.IsTypeLoaded<IPlannable>();
        }

        public override MiniViewData GetData(global::CALRIBEX.ASF.ContentPointer pointer, Object instance)
        {
            IEntity entity = instance as IEntity;

            var minidata = new TaskMiniViewData();

            // Computed before the entity check, so it is present even for unsaved or non-entity
            // instances.
            minidata.IsTimeBasedTasks = pointer.NavigationClass.ContentType.Inherits<IPeriodBasedTaskable>()
                && !pointer.NavigationClass.ContentType.Inherits<IReadOnlyCalendarItem>() ;

            minidata.Label = "Taken";

            // Null entities and entities with an empty ID stop here, with no date, planner ID or
            // positions.
            if (entity == null || entity.ID == Guid.Empty)
                return minidata;

            if (instance is IReadOnlyCalendarItem)
            {
                var calendarItem = instance as IReadOnlyCalendarItem;
                if (calendarItem != null)
                {
                    minidata.TaskDate = calendarItem.StartDate;
                }

                
            }
            var planner = TaskPlanner.GetPlanner(entity);


            // Without a planner, TaskPlannerID stays Guid.Empty and both position lists stay null.
            if (planner == null)
                return minidata;

            minidata.TaskPlannerID = planner.ID;

            minidata.NeededPositions = planner.GetNeededPositions();
            minidata.FilledPositions = planner.GetPlan();




            return minidata;
        }


    }
}
