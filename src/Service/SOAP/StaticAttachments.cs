/*
 * Attachment references sent by clients: a static one names a stored file by Guid, and a dynamic
 * one names an attached document by int.
 */
using System;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Model.FileStore;

namespace CALRIBEX.LANVARO.Service.SOAP {
  [KnownType(typeof(StaticAttachment))]
  [KnownType(typeof(DynamicAttachment))]
  public class Attachment { }

  public class StaticAttachment : Attachment {
    public Guid ID {
      get;
      set;
    }
  }

  public class DynamicAttachment : Attachment {
    public int ID {
      get;
      set;
    }
  }
}
