/*
 * Removes attachments, identified by Guid, from every entity in the transaction's Targets, after
 * checking Modify authorization on the transaction's binding path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.Xaml;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  [DataContract]
  public class AttachmentDeleteChangeSet : ChangeSet
  {
    [DataMember]
    public List<Guid> Files { get; set; }
    [DataMember]
    public List<object> Targets { get; set; }

    public override void Apply(Transaction transaction, TransactionResult result)
    {
      ContentPointer pointer = ContentPointer.Parse(transaction.BindingPath, AuthorizationLevel.Modify);
      pointer.CheckAuthorization();

      // Each attachment id in Files is deleted from each target, so two targets and three ids give
      // six Delete calls.
      foreach (Guid g in transaction.Targets)
      {
        foreach (Guid file in Files)
        {
          FileStore.AttachmentStore.Delete(g, file);
        }
      }
    }
  }
}
