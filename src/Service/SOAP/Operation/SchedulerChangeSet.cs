/*
 * Change set that writes one schedule (days, start, optional end, interval) onto every target of a
 * transaction. Each target is loaded, its pointer is checked for mutate rights, and then it
 * receives the same schedule; the result argument is not touched.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Scheduling;

namespace CALRIBEX.LANVARO.Service.SOAP.Operation {
  [DataContract]
  public class SchedulerChangeSet : ChangeSet {
    [DataMember]
    public DateTime StartDate {
      get;
      set;
    }

    [DataMember]
    public DateTime? EndDate {
      get;
      set;
    }

    [DataMember]
    public int Interval {
      get;
      set;
    }

    [DataMember]
    public DaysOfWeek Days {
      get;
      set;
    }

    public override void Apply(Transaction transaction, TransactionResult result) {
      foreach (var target in transaction.Targets) {
        var item = EntityStore.Load(target) as ISchedulable;
        var pointer = ASF.ContentPointer.Parse(target.ToString(), ASF.Security.AuthorizationLevel.Mutate);
        // Authorization is checked for each target before its schedule is set.
        pointer.CheckAuthorization(true);
        item.SetSchedule(Days, StartDate, EndDate, Interval);
      }
    }
  }
}
