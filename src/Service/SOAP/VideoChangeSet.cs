/*
 * Sets a video ID on every transaction target. Mutate rights are checked once, on the
 * transaction's binding path. The video property for GroupName is looked up on that path's content
 * type, then written to each loaded target, which is saved.
 */
using System.Runtime.Serialization;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.FileStore;

namespace CALRIBEX.LANVARO.Service.SOAP {
  [DataContract]
  public class VideoChangeSet : ChangeSet {
    [DataMember]
    public string GroupName {
      get;
      set;
    }

    [DataMember]
    public string VideoID {
      get;
      set;
    }
    public override void Apply(Transaction transaction, TransactionResult result) {
      var pointer = ASF.ContentPointer.Parse(transaction.BindingPath, ASF.Security.AuthorizationLevel.Mutate);
      pointer.CheckAuthorization(true);
      foreach (var target in transaction.Targets) {
        var path = MediaStore.GetVideoProperty(pointer.NavigationClass.ContentType, this.GroupName);
        var item = EntityStore.Load(target);
        pointer.NavigationClass.SetValue(item, path, this.VideoID);
        EntityHelper.Save(item);
      }
    }
  }
}
