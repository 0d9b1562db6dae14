/*
 * Defines the wire contract for editing a task planner and applies it. Each transaction target is
 * loaded, its pointer is checked for mutate rights, and its planner is fetched. SetPositions then
 * applies every max-amount setting first and the plan steps after, and the planner is saved. The
 * plan list is polymorphic: add, remove and update steps share an empty base type, so the
 * serializer needs KnownType to restore the concrete step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.CRM.Planning.Tasks;

namespace CALRIBEX.LANVARO.Service.SOAP.Operation {
  [DataContract]
  public class TaskPlannerPosition {
    [DataMember]
    public Guid TaskID {
      get;
      set;
    }
    [DataMember]
    public int MaxAmount {
      get;
      set;
    }
  }

  /// <summary>
  /// The KnownType list lets the data contract serializer accept the three step subclasses wherever
  /// a TaskPlannerPlan is declared. A new step type needs an entry here and a branch in
  /// SetPositions; a step matching no branch is passed over.
  /// </summary>
  [KnownType(typeof(TaskPlannerAddPlan))]
  [KnownType(typeof(TaskPlannerRemovePlan))]
  [KnownType(typeof(TaskPlannerUpdatePlan))]
  [DataContract]
  public class TaskPlannerPlan {
  }

  [DataContract]
  public class TaskPlannerAddPlan : TaskPlannerPlan {
    [DataMember]
    public DateTime? StartDate {
      get;
      set;
    }
    [DataMember]
    public DateTime? EndDate {
      get;
      set;
    }
    [DataMember]
    public Guid TaskID {
      get;
      set;
    }
    [DataMember]
    public Guid EntityID {
      get;
      set;
    }
  }

  [DataContract]
  public class TaskPlannerRemovePlan : TaskPlannerPlan {
    [DataMember]
    public Guid PositionID {
      get;
      set;
    }
  }

  [DataContract]
  public class TaskPlannerUpdatePlan : TaskPlannerPlan {
    [DataMember]
    public Guid PositionID {
      get;
      set;
    }
    [DataMember]
    public DateTime? StartDate {
      get;
      set;
    }
    [DataMember]
    public DateTime? EndDate {
      get;
      set;
    }
  }

  [DataContract]
  public class TaskPlannerOperation : ChangeSet {
    [DataMember]
    public List<TaskPlannerPosition> NeededPositions {
      get;
      set;
    }
    [DataMember]
    public List<TaskPlannerPlan> Plan {
      get;
      set;
    }
    public override void Apply(Transaction transaction, TransactionResult result) {
      foreach (var t in transaction.Targets) {
        var entity = EntityStore.Load(t);
        var pointer = ASF.ContentPointer.Parse(t.ToString(), ASF.Security.AuthorizationLevel.Mutate);
        pointer.CheckAuthorization(true);
        var planner = TaskPlanner.GetPlanner(entity);
        this.SetPositions(planner);
        EntityHelper.Save(planner);
      }
    }
    /// <summary>
    /// A null list is skipped, so a change set may carry only amount caps or only plan steps. Steps
    /// run in list order against the same planner instance.
    /// </summary>
    private void SetPositions(TaskPlanner planner) {
      if (this.NeededPositions != null) {
        foreach (var np in this.NeededPositions)
          planner.SetMaxAmount(np.TaskID, np.MaxAmount);
      }
      if (this.Plan != null) {
        foreach (var o in this.Plan) {
          if (o is TaskPlannerAddPlan) {
            var p = o as TaskPlannerAddPlan;
            // Without a start date, the two-argument AddPosition overload is used, and EndDate is
            // ignored even if it is set.
            if (p.StartDate != null)
              planner.AddPosition(p.TaskID, p.EntityID, p.StartDate, p.EndDate);
            else
              planner.AddPosition(p.TaskID, p.EntityID);
          }
          else if (o is TaskPlannerRemovePlan) {
            var p = o as TaskPlannerRemovePlan;
            planner.RemovePosition(p.PositionID);
          }
          else if (o is TaskPlannerUpdatePlan) {
            var p = o as TaskPlannerUpdatePlan;
            // A missing start date is replaced by the current local time. An update without
            // StartDate therefore reschedules the position to start now and keeps the given
            // EndDate.
            if (p.StartDate != null)
              planner.UpdateSchedule(p.PositionID, p.StartDate.Value, p.EndDate);
            else
              planner.UpdateSchedule(p.PositionID, DateTime.Now, p.EndDate);
          }
        }
      }
    }
  }
}
