/*
 * Mails one attachment to the e-mail addresses of the listed items. Only the first entry of
 * Attachments is used. A DynamicAttachment is rendered from a document attached to the class
 * behind BindingPath; any other attachment is read from the file store as a StaticAttachment. Each
 * distinct address gets one queued message with Subject, Body and the file; the transaction's
 * targets are not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Web;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Communication.Email;
using CALRIBEX.ASF.Model.FileStore;

namespace CALRIBEX.LANVARO.Service.SOAP {
  [DataContract]
  public class SendAttachmentChangeSet : ChangeSet {
    [DataMember]
    public string BindingPath {
      get;
      set;
    }
    [DataMember]
    public string Subject {
      get;
      set;
    }

    [DataMember]
    public string Body {
      get;
      set;
    }

    [DataMember]
    public List<Attachment> Attachments {
      get;
      set;
    }

    [DataMember]
    public List<Guid> Items {
      get;
      set;
    }
    public override void Apply(Transaction transaction, TransactionResult result) {
      if (Items != null) {
        var attachment = Attachments.FirstOrDefault();
        // Records the addresses already queued, so an address shared by several items, or repeated
        // on one item, gets a single mail.
        var addresses = new List<string>();
        foreach (var item in Items) {
          var mailable = EntityStore.Load(item) as IMailable;
          if (mailable != null) {
            var emailAddresses = mailable.GetEmailAddresses();
            if (emailAddresses != null) {
              foreach (var emailAddress in emailAddresses) {
                byte[] bytes = null;
                string fileName = null;
                // The attachment is rendered or loaded again for every address, inside the address
                // loop.
                if (attachment is DynamicAttachment) {
                  var fileData = attachment as DynamicAttachment;
                  var pointer = ASF.ContentPointer.Parse(this.BindingPath);
                  pointer.CheckAuthorization();
                  var dataitem = EntityStore.Load(pointer.Identifier);
                  // The document is matched by its int ID among the documents attached to the
                  // binding's navigation class. It is then rendered against the entity that
                  // BindingPath identifies.
                  var doc = pointer.NavigationClass.AttachedDocuments.Where(i => i.ID == fileData.ID).FirstOrDefault();
                  bytes = doc.Render(dataitem);
                  fileName = doc.FileName;
                }
                else {
                  var fileData = attachment as StaticAttachment;
                  ASF.ContentPointer.Parse(fileData.ID.ToString()).CheckAuthorization();
                  var file = EntityStore.Load<FileInformation>(fileData.ID);
                  bytes = file.GetData();
                  fileName = file.FileName;
                }
                // A null render or file result sends nothing for that address and leaves it
                // unmarked, so a later occurrence of the address is tried again.
                if (bytes != null && !addresses.Contains(emailAddress.Address)) {
                  MailQueue.Queue("", emailAddress.Address, Subject, Body, DateTime.Now, bytes, fileName);
                  addresses.Add(emailAddress.Address);
                }
              }
            }
          }
        }
      }
    }
  }
}
