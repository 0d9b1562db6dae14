/*
 * Reorders entities within one related collection: it checks Configure-level authorization on the
 * binding path, loads the owning entity, takes each listed entity out and places it back at its
 * requested index or at the end, then saves the owner once.
 */
using System;
using System.Collections.Generic;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.ServiceModel.RestfulWcf;
using CALRIBEX.ASF.ServiceModel;
using CALRIBEX.ASF.ServiceModel.Syndication;
using System.Web;
using CALRIBEX.ASF.ServiceModel.RestfulWcf.Session;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF;
using CALRIBEX.ASF.ServiceModel.RestfulWcf.CloudSync;
using System.Runtime.Serialization;
using System.ServiceModel;
using CALRIBEX.ASF.ServiceModel.Files;
using CALRIBEX.ASF.Cloud.ServiceModel.Files;
using CALRIBEX.ASF.Cloud.ServiceModel.Matching;

namespace CALRIBEX.LANVARO.Service.SOAP
{
    [DataContract]
    public class IndexChangeChangeSet : ChangeSet
    {
        [DataMember]
        public List<IndexChangeItem> Items { get; set; }

        public override void Apply(Transaction transaction, TransactionResult result)
        {
            // security check
            var binding = ContentPointer.Parse(transaction.BindingPath, AuthorizationLevel.Configure);
            binding.CheckAuthorization(true);

            var model = EntityStore.Load(binding.Identifier);
            var coll = binding.NavigationMapping as RelatedCollection;

            var value = coll.GetValue(model);
            // The count is read once, before any moves, and is not updated inside the loop.
            var count = coll.GetCount(value);


            foreach (var p in Items)
            {
                var related = EntityStore.Load(p.ID);

                // The entity is taken out before being placed again, so its new position is set
                // fresh.
                coll.RemoveValue(model, related);

                // With count 3, index 2 gives 3 > 3, which is false, so the entity is inserted at
                // 2. Index 3 or more is appended.
                if (p.Index + 1 > count)
                {
                    coll.AddValue(model, related);
                }
                else
                {
                    coll.InsertValue(model, related, p.Index);
                }

            }

            // The owner is saved only after every item has been placed.
            EntityHelper.Save(model);


        }
    }
}
