/*
 * Defines the WCF data contracts a client sends to edit stored entities, and the contracts used to
 * report results back. ChangeSet is the abstract base, and its KnownType list lets the serializer
 * build the concrete subclass named on the wire. Most Apply overrides follow the same steps: parse
 * a binding path into a ContentPointer at write level, check authorization once, load each target
 * entity, resolve the working instance, change a collection or artwork, then save. Change and
 * ArrayPrimaryAddChangeSet turn JSON date strings that landed in untyped Object members back into
 * DateTime values after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.IO;

using CALRIBEX.ASF;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.LANVARO.Service.SOAP
{
    // Change
    [DataContract]
    public class Change
    {
        [DataMember]
        public String Path { get; set; }
        /// <summary>
        /// OldValue has no DataMember attribute, so the data contract serializer neither writes nor
        /// reads it; OnDeserialized still passes whatever it holds through the date check.
        /// </summary>
        public Object OldValue { get; set; }
        [DataMember]
        public Object Value { get; set; }

        /// <summary>
        /// Shared static serializer typed to DateTime, used only to parse the JSON date wire form
        /// that CheckDeserializedObject rebuilds.
        /// </summary>
        private static readonly System.Runtime.Serialization.Json.DataContractJsonSerializer DateTimeDeserializer
            = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(DateTime));

        /// <summary>
        /// An Object member gets no type hint, so a JSON date arrives as a plain string; this turns
        /// such strings into DateTime and returns anything else, including null, unchanged.
        /// </summary>
        private Object CheckDeserializedObject(Object item)
        {
            if (item is string text && text.StartsWith("/Date(") && text.EndsWith(")/"))
            {
                // Example: "/Date(1000)/" loses its last character to give "/Date(1000)", then
                // gets wrapped as a quoted JSON string with escaped slashes, \/Date(1000)\/, which
                // is the form DataContractJsonSerializer reads as a DateTime.
                string substr = text.Substring(0, text.Length - 1);
                string newvalue = "\"\\" + substr + "\\/\"";
                return (DateTime)DateTimeDeserializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(newvalue)));
            }
            return item;
        }
        /// <summary>
        /// Runs after every data member is filled, so Value already holds its raw deserialized
        /// content when it is converted.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext ctx)
        {
            OldValue = CheckDeserializedObject(this.OldValue);
            Value = CheckDeserializedObject(Value);
        }
    }

    // ChangeResult
    [DataContract]
    public class ChangeResult
    {
        public ChangeResult ()
	    {
	    }

	    /// <summary>
	    /// Convenience constructor for building a per-path result message in one step.
	    /// </summary>
	    public ChangeResult(String path, String message)
	    {
            this.Path = path;
            this.Message = message;
	    }

        [DataMember]
        public String Path { get; set; }
        [DataMember]
        public String Message { get; set; }
    }

    // ChangeSet
    [DataContract]
    [KnownType(typeof(InvokeChangeSet))]
    [KnownType(typeof(InvokeChangeSet2))]
    [KnownType(typeof(DeleteChangeSet))]
    [KnownType(typeof(ArrayPrimaryAddChangeSet))]
    [KnownType(typeof(SendAttachmentChangeSet))]
    [KnownType(typeof(ArrayMoveChangeSet))]
    [KnownType(typeof(Operation.TaskPlannerOperation))]
    [KnownType(typeof(MultipleInvokeChangeSet))]
    [KnownType(typeof(AttachmentAddChangeSet))]
    [KnownType(typeof(AttachmentDeleteChangeSet))]
    [KnownType(typeof(ArtworkChangeSet))]
    [KnownType(typeof(Operation.SchedulerChangeSet))]
    [KnownType(typeof(IndexChangeChangeSet))]
    [KnownType(typeof(DictionaryChangeSet))]
    [KnownType(typeof(ArtworkDeleteChangeSet))]
    [KnownType(typeof(UpdateChangeSet))]
    [KnownType(typeof(ImageCreateCutout))]
    [KnownType(typeof(ViewCommitChangeSet))]
    [KnownType(typeof(ArrayAddChangeSet))]
    [KnownType(typeof(VideoChangeSet))]
    public abstract class ChangeSet
    {
        /// <summary>
        /// Applies this change to the entities named by the transaction; the change sets in this
        /// file read Targets or BindingPath from the transaction and leave result untouched.
        /// </summary>
        public abstract void Apply(Transaction transaction, TransactionResult result);
    }

    public class ChangeSetIssue
    {
        public String Path { get; set; }
        public String Message { get; set; }
    }

    [DataContract]
    public class ChangeSetResult
    {
        // holds results of a changeset
        // binding path points to object on server containging the item applied to
        // IsSuccess is whether the entire changeset is a success
        // Changes holds a result for each change within the changeset.
        [DataMember]
        public string BindingPath { get; set; }
        /// <summary>
        /// Starts true, so a result counts as a success until some code sets IsSuccess to false.
        /// </summary>
        bool _isSuccess = true;
        [DataMember]
        public bool IsSuccess
        {
            get { return _isSuccess; }
            set { _isSuccess = value; }
        }
        [DataMember]
        public List<ChangeResult> Changes {get; set;}
        [DataMember]
        public String ID { get; set; }
        [DataMember]
        public String Label { get; set; }
        [DataMember]
        public String Message { get; set; }
    }

    [DataContract]
    public class ArrayChangeSetItem
    {
        [DataMember]
        public Guid ID { get; set; }
        /// <summary>
        /// Read by ArrayAddChangeSet as an insert index, where any value of -1 or less means
        /// append, and by ArrayMoveChangeSet as the destination index.
        /// </summary>
        [DataMember]
        public int Position { get; set; }
    }

    [DataContract]
    public class ArrayPrimaryAddChangeSet : ChangeSet
    {
        // Adds and removes values in the primary related collection
        // at the bindingpath of each target

        [DataMember]
        public String BindingPath { get; set; }
        [DataMember]
        public List<Object> Add { get; set; }
        [DataMember]
        public List<Object> Remove { get; set; }

        /// <summary>
        /// Same JSON date conversion as in Change, applied here to each element of Add and Remove.
        /// </summary>
        static readonly private System.Runtime.Serialization.Json.DataContractJsonSerializer DateTimeDeserializer
            = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(DateTime));

        private Object CheckDeserializedObject(Object item)
        {
            if (item is string text && text.StartsWith("/Date(") && text.EndsWith(")/"))
            {
                string substr = text.Substring(0, text.Length - 1);
                string newvalue = "\"\\" + substr + "\\/\"";
                return (DateTime)DateTimeDeserializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(newvalue)));
            }
            return item;
        }
        /// <summary>
        /// Builds new lists instead of replacing elements while enumerating. A null Add or Remove
        /// stays null, and Apply then skips that step.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext ctx)
        {
            if (Add != null)
            {
                List<Object> newadd = new List<object>();
                foreach (Object o in Add)
                {
                    var newo = CheckDeserializedObject(o);
                    newadd.Add(newo);
                }
                Add = newadd;

            }
            if (Remove != null)
            {
                List<Object> newremove = new List<object>();
                foreach (Object o in Remove)
                {
                    var newo = CheckDeserializedObject(o);
                    newremove.Add(newo);
                }
                Remove = newremove;
            }
        }
        /// <summary>
        /// Uses this change set's own BindingPath, not the transaction's. Authorization is checked
        /// once before the target loop, and each target is saved after its changes.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            ContentPointer cp = ContentPointer.Parse(this.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization();
            foreach (Guid target in transaction.Targets)
            {
                IEntity i = EntityStore.Load(target);
                // BindingPath must point at a primary related collection; otherwise coll is null
                // and the first AddValue or RemoveValue call throws.
                var coll = cp.NavigationMapping as ASF.Mapping.PrimaryRelatedCollection;
                var working = cp.Mapping.GetWorkingInstance(i, cp.NavigationPath);

                // Adds run before removes, so a value listed in both Add and Remove ends up
                // removed.
                if (Add != null)
                {
                    foreach (var itemToAdd in Add)
                    {
                        coll.AddValue(working, itemToAdd);
                    }
                }

                if (Remove != null)
                {
                    foreach (var item in Remove)
                    {
                        coll.RemoveValue(working, item);
                    }
                }

                // A working instance that is an entity is saved itself; otherwise it belongs to
                // the loaded entity, so saving i persists the change.
                if (working is IEntity)
                {
                    var wEntity = working as IEntity;
                    ASF.Model.EntityHelper.Save(wEntity);
                }
                else
                {
                    ASF.Model.EntityHelper.Save(i);
                }
            }

        }
    }

    // ArrayAddChangeSet
    // implements adding a list of objects (by ID) to a related collection
    [DataContract]
    public class ArrayAddChangeSet : ChangeSet
    {
        [DataMember]
        public String BindingPath { get; set; }
        [DataMember]
        // Items add objects from ID to have a new relationship
        public List<ArrayChangeSetItem> Items { get; set; }
        /// <summary>
        /// For each target, loads every listed item by ID and places it in the related collection,
        /// then saves the root entity i once per target.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            // parse out bind path. The BindingPath authorization is only checked once.

            ContentPointer cp = ContentPointer.Parse(this.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization();
            foreach (Guid target in transaction.Targets)
            {
                var i = ASF.Model.EntityStore.Load(target);

                var working = cp.Mapping.GetWorkingInstance(i, cp.NavigationPath);
                var coll = cp.NavigationMapping as ASF.Mapping.RelatedCollection;

                // Items are applied in list order, so a later Position is interpreted against the
                // collection as already changed by earlier items.
                foreach (ArrayChangeSetItem acsi in this.Items)
                {
                    var subject = ASF.Model.EntityStore.Load(acsi.ID);
                    // add item at position or at the end of the list
                    if (acsi.Position > -1)
                    {
                        // Example: Position 0 inserts at index 0, while Position -1 fails the test
                        // and falls through to AddValue.
                        coll.InsertValue(working, subject, acsi.Position);
                    }
                    else
                    {
                        coll.AddValue(working, subject);
                    }
                }
                // After all manipulations of the collection item, save it again.
                ASF.Model.EntityHelper.Save(i);
            }
        }
    }
    // ArrayMoveChangeSet
    // implements moving an item in an ordered related collection to a new position
    [DataContract]
    public class ArrayMoveChangeSet : ChangeSet
    {
        [DataMember]
        public String BindingPath { get; set; }
        [DataMember]
        public List<ArrayChangeSetItem> Items { get; set; }
        /// <summary>
        /// Same flow as ArrayAddChangeSet, but each listed entity is moved to its Position instead
        /// of added; the root entity is saved per target afterward.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            ContentPointer cp = ContentPointer.Parse(this.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization();

            foreach (Guid target in transaction.Targets)
            {
                var i = ASF.Model.EntityStore.Load(target);

                var working = cp.Mapping.GetWorkingInstance(i, cp.NavigationPath);
                var coll = cp.NavigationMapping as ASF.Mapping.RelatedCollection;

                foreach (ArrayChangeSetItem acsi in this.Items)
                {
                    var subject = ASF.Model.EntityStore.Load(acsi.ID);
                    coll.MoveValue(working, subject, acsi.Position);
                }
                // save again because move does not save on its own
                ASF.Model.EntityHelper.Save(i);
            }
        }
    }

    [DataContract]
    public class ArtworkChangeSet : ChangeSet
    {
        [DataMember]
        public List<Artwork> Locations { get; set; }
        [DataMember]
        public String GroupName { get; set; }


        /// <summary>
        /// Uses the transaction's BindingPath and adds every file in Locations as artwork under
        /// GroupName on each target's working instance.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            ContentPointer cp = ContentPointer.Parse(transaction.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization(true);

            if (transaction.Targets != null)
            {
                foreach (Guid target in transaction.Targets)
                {
                    foreach (Artwork a in this.Locations)
                    {
                        // The file is read again for every target, so the file at each Location
                        // must stay readable until the whole target loop finishes.
                        byte[] file = ASF.Model.FileStore.FileStore.Read(a.Location);
                        var i = ASF.Model.EntityStore.Load(target);
                        var working = cp.Mapping.GetWorkingInstance(i, cp.NavigationPath) as IEntity;
                        ASF.Model.FileStore.FileStore.ArtworkStore.AddArtwork(working, this.GroupName, a.FileName, file);
                    }
             }
                // The source files are deleted only after every target has received them.
                foreach (Artwork a in this.Locations)
                {
                    ASF.Model.FileStore.FileStore.Delete(a.Location);
                }
            }
            else
            {
                // The throw only fires when Locations has at least one entry; with null Targets
                // and an empty Locations the call does nothing.
                foreach (Artwork a in this.Locations)
                {
                    throw new NotSupportedException("Artwork requires a target.");
                }
            }
        }
    }
    [DataContract]
    public class ArtworkDeleteChangeSet : ChangeSet
    {
        [DataMember]
        public List<int> ImageIDS { get; set; }
        [DataMember]
        public String GroupName { get; set; }

        /// <summary>
        /// Deletes only artwork indices that the working instance already owns in GroupName; any
        /// other requested ID is skipped silently.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            ContentPointer cp = ContentPointer.Parse(transaction.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization(true);

            // Example: owned indices [3, 5] and ImageIDS [5, 7] delete only artwork 5.
            var owned = ASF.Model.EntityHelper.GetArtworkUrlInfo(cp.GetWorkingInstance() as IEntity, this.GroupName).Select(i => i.Index).ToList();
            foreach (int a in this.ImageIDS)
            {
                if (owned.Contains(a))
                {
                    ASF.Model.FileStore.FileStore.ArtworkStore.Delete(a);
                }
            }
        }
    }
    [DataContract]
    public class DictionaryChangeSetItem
    {
        [DataMember]
        public Object Key { get; set; }
        [DataMember]
        public Object Value { get; set; }
    }

    [DataContract]
    public class DictionaryChangeSet : ChangeSet
    {
        [DataMember]
        public String BindingPath { get; set; }
        [DataMember]
        public List<DictionaryChangeSetItem> Items { get; set; }
        /// <summary>
        /// Works on the single entity identified by the transaction's BindingPath, not on
        /// transaction.Targets, and saves it once after all items are added.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            ContentPointer cp = ContentPointer.Parse(transaction.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization(true);

            IEntity i = ASF.Model.EntityStore.Load(cp.Identifier);
            var coll = cp.NavigationMapping as ASF.Mapping.RelatedDictionary;

            foreach (DictionaryChangeSetItem item in this.Items)
            {
                // Each key's string form must parse as a Guid, or Guid.Parse throws a
                // FormatException before any save happens.
                var subject = ASF.Model.EntityStore.Load(Guid.Parse(item.Key.ToString()));
                coll.AddValue(i, subject, item.Value);
            }
            ASF.Model.EntityHelper.Save(i);
        }
    }

    // Create a new record of an image on the image record
    public class ImageCreateCutout : ChangeSet
    {
        [DataMember]
        public String GroupName { get; set; }
        [DataMember]
        public Guid ImageID { get; set; }
        [DataMember]
        public decimal X { get; set; }
        [DataMember]
        public decimal Y { get; set; }
        [DataMember]
        public decimal Width { get; set; }
        [DataMember]
        public decimal Height { get; set; }

        /// <summary>
        /// Records a cutout rectangle for an existing image in GroupName on the working entity,
        /// passing the navigation class's content type and the entity ID.
        /// </summary>
        public override void Apply(Transaction transaction, TransactionResult result)
        {
            ContentPointer cp = ContentPointer.Parse(transaction.BindingPath, ASF.Security.AuthorizationLevel.Write);
            cp.CheckAuthorization(true);

            object o = cp.GetWorkingInstance();

            // Does nothing when the binding path resolves to something that is not an entity.
            if (o is IEntity)
            {
                var i = o as IEntity;
                // Casting decimal to int truncates toward zero, so X = 10.7 is sent as 10 and
                // Width = -0.5 is sent as 0.
                ASF.Model.FileStore.FileStore.ArtworkStore.UpdateArtwork(cp.NavigationClass.ContentType, i.ID,
                    this.GroupName, this.ImageID, (int)this.Width, (int)this.Height, (int)this.X, (int)this.Y);
            }
        }
    }
    
    /// <summary>
    /// Pairs an entity ID with an integer index as a serializable data contract.
    /// </summary>
    [DataContract]
    public class IndexChangeItem
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public int Index { get; set; }
    }
}
