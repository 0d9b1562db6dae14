/*
 * Builds the "Bestanden" detail mini-view, which lists the files attached to an entity. GetData
 * fills an AttachmentMiniViewData with whether uploads are allowed. For stored entities it adds
 * the mailing-list recipients, a download-all link, the class's attached documents as dynamic
 * read-only files and the stored attachments as mutable static files. Validate decides whether the
 * mini-view applies at all. The remaining classes are the shape returned to the client script.
 */
using System.Collections.Generic;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Communication;
using CALRIBEX.ASF.Model.Communication.Email;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.Organization;
using CALRIBEX.ASF.Model.Person;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF;
using CALRIBEX.LANVARO.Resource;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Framework;

namespace CALRIBEX.LANVARO.UI.MiniView {
  [EmbeddedCssFile("Component/AttachmentMailer.css")]
  [ScriptReference("~/Scripts/MiniView/AttachmentMiniView.js", Order = 6)]
  [ScriptReference("~/Scripts/Component/AttachmentMailer.js", Order = 6)]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.AttachmentMiniView")]
  [DetailMiniView(typeof(object), "Bestanden", Priority = 1000, ResponseType=typeof(AttachmentMiniViewData))]
  [DependentType(typeof(FileDropFramework))]
  public class AttachmentMiniView: MiniView {
    public override MiniViewData GetData(ContentPointer pointer, object instance) {
      var data=new AttachmentMiniViewData();
      data.Recepients=new List<RecepientData>();
      // Uploading is allowed only when the FileInformation model is loaded and the content type
      // implements IAttachmentStore; this is the same test as the first half of Validate.
      data.IsMutatable=ModelStore.IsTypeLoaded<FileInformation>()&&pointer.NavigationClass.ContentType.Inherits<IAttachmentStore>();
      data.Label = StaticText.AttachedFiles;

      // Only when the pointer is stored, add recepients, files and download link.
      if (pointer.IsStored) {
        // Check if the instance is a mailable list
        if (instance is IMailingList) {
          var mailingList=instance as IMailingList;
          if (mailingList != null) {
            var recepients=mailingList.GetReceipients();
            // Check if there are recepentinfo collected.
            if (recepients != null) {
              // CanSendMail turns on as soon as the list returns a non-null recipient collection,
              // even an empty one; null recipients inside it are skipped.
              data.CanSendMail = true;
              foreach (var recepient in recepients) {
                if(recepient!=null) {
                  var recepientData=new RecepientData();
                  recepientData.ID=recepient.ID;
                  recepientData.Category="jaja";
                  recepientData.Name=recepient.ToString();
                  data.Recepients.Add(recepientData);
                }
              }
            }
          }
        }
        // Set the download link
        data.DownloadLink = FileStore.AttachmentStore.GetDownloadAllLink(pointer.Identifier.Value);
        data.Files = new List<AttachmentData>();
        if (pointer.IsStored) {
          foreach (var doc in pointer.NavigationClass.AttachedDocuments) {
            var zippedDoc=new AttachmentData();
            zippedDoc.ID=doc.ID;
            zippedDoc.IsDynamic=true;
            zippedDoc.Name=doc.Name;
            // Builds a relative file-store URL from the pointer text, the document ID, a fixed
            // dynamicattachment marker and the URI-escaped file name.
            zippedDoc.Url="filestore/?id="+pointer.ToString()+"&docid="+doc.ID+"&c=dynamicattachment&n="+System.Uri.EscapeDataString(doc.FileName);
            zippedDoc.GroupName = doc.GroupName;
            zippedDoc.IsMutatable=false;
            data.Files.Add(zippedDoc);
          }
        }

        // Add all files to the media object
        var attachments = FileStore.AttachmentStore.Get(pointer.Identifier.Value);
        // Static attachments follow the dynamic documents in Files and are marked mutable, unlike
        // the dynamic ones.
        foreach (var attachment in attachments) {
          var mediaFile=new AttachmentData();
          mediaFile.ID=attachment.ID;
          mediaFile.IsDynamic = false;
          mediaFile.Name = attachment.FileName;
          mediaFile.Url = attachment.Url;
          mediaFile.IsMutatable=true;
          data.Files.Add(mediaFile);
        }
      }
      // An empty file list hides the mini-view (null) unless the pointer can mutate. For example,
      // a stored entity with no files and a read-only pointer returns null. An unstored pointer
      // leaves Files null, so CanMutate alone decides the result.
      if(data.Files==null||data.Files.Count==0) {
        if(!pointer.CanMutate)
          return null;
      }
      return data;
    }
    /// <summary>
    /// The mini-view applies when attachments can be stored for the type, or when a stored pointer
    /// has at least one attached document. Because &amp;&amp; binds tighter than ||, these two
    /// conditions are alternatives.
    /// </summary>
    public override bool Validate(ContentPointer pointer) {
      return ModelStore.IsTypeLoaded<FileInformation>()&&pointer.NavigationClass.ContentType.Inherits<IAttachmentStore>()||
          (pointer.IsStored && pointer.NavigationClass.AttachedDocuments.Count>0);
    }
  }
  /// <summary>
  /// ID is object because it holds a document's ID for dynamic entries and an attachment's ID for
  /// static ones.
  /// </summary>
  public class AttachmentData {
    public object ID {
      get;
      set;
    }
    public bool IsDynamic {
      get;
      set;
    }
    public string Url {
      get;
      set;
    }
    public string Name {
      get;
      set;
    }
    public string GroupName {
      get;
      set;
    }
    public bool IsMutatable {
      get;
      set;
    }
  }

  public class RecepientData {
    public System.Guid ID {
      get;
      set;
    }
    public string Name {
      get;
      set;
    }
    public string Category {
      get;
      set;
    }
  }

  public class MiniViewData {
    public string JavascriptType {
      get;
      set;
    }
    public string Label {
      get;
      set;
    }
  }

  public class AttachmentMiniViewData: MiniViewData {
    public List<AttachmentData> Files {
      get;
      set;
    }
    public bool CanSendMail {
      get;
      set;
    }
    public List<RecepientData> Recepients {
      get;
      set;
    }
    public string DownloadLink {
      get;
      set;
    }
    public bool IsMutatable {
      get;
      set;
    }
  }
}
