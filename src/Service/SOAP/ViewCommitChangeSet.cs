/*
 * Passes view-submitted data to the named view to commit. The view type is resolved by name, and
 * an unknown name throws. A fresh instance, cast to IMutatableView, commits Data against the
 * pointer parsed from BindingPath; the transaction's targets and result are unused.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;
using CALRIBEX.ASF;
using CALRIBEX.LANVARO.UI.View;

namespace CALRIBEX.LANVARO.Service.SOAP {
  [DataContract]
  public class ViewCommitChangeSet : ChangeSet {
    [DataMember]
    public ViewCommitData Data {
      get;
      set;
    }

    [DataMember]
    public string BindingPath {
      get;
      set;
    }

    [DataMember]
    public string ViewName {
      get;
      set;
    }
    public override void Apply(Transaction transaction, TransactionResult result) {
      var contentPointer = ContentPointer.Parse(this.BindingPath);
      var type = ApplicationContext.Current.Controls.GetViewType(this.ViewName);
      if (type == null)
        throw new Exception("Unknown type.");
      var instance = (IMutatableView) Activator.CreateInstance(type);
      instance.Commit(contentPointer, this.Data);
    }
  }
}
