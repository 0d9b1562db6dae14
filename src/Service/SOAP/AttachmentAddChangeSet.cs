/*
 * Copies uploaded files into the attachment store of each target entity and then removes the
 * uploaded originals. Apply first checks Modify authorization on the transaction's binding path.
 * It then reads each file's bytes from its Source once for every Guid in the transaction's Targets
 * and adds them under the file's Name.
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
  public class File
  {
    public String Source { get; set; }
    public String Destination { get; set; }
    public String Name { get; set; }
  }

  [DataContract]
  public class AttachmentAddChangeSet : ChangeSet
  {
    [DataMember]
    public List<File> Files { get; set; }
    [DataMember]
    public List<object> Targets { get; set; }


    public override void Apply(Transaction transaction, TransactionResult result)
    {
      ContentPointer pointer = ContentPointer.Parse(transaction.BindingPath, AuthorizationLevel.Modify);
      pointer.CheckAuthorization(true);

      foreach (Guid g in transaction.Targets)
      {
        foreach (File f in Files)
        {
          byte[] file = FileStore.Read(f.Source);
          FileStore.AttachmentStore.Add(g, f.Name, file);
        }
      }
      // Sources are deleted only after every target has its copy, because each source is read
      // again for each target. With no targets the sources are still deleted, and nothing is
      // attached.
      foreach (File f in Files)
      {
        FileStore.Delete(f.Source);
      }
    }
  }
}
