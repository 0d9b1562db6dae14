/*
 * Deletes the selected objects named by a binding path, in one of two modes chosen by Apply. If
 * the path navigates to a related collection, each selected entity is removed from that collection
 * on every transaction target, and the target is saved. Otherwise each selected entity, or the
 * entity its navigation path points to, is deleted and logged to the entity history. Selection
 * items arrive as objects and are turned into Guids through their string form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Xaml;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  [DataContract]
  public class DeleteChangeSet : ChangeSet
  {
    [DataMember]
    public List<object> Selection { get; set; }

    [DataMember]
    public String BindingPath { get; set; }
    public void ApplyList(Transaction transaction, TransactionResult result, ContentPointer pointer)
    {
      foreach (Guid g in transaction.Targets)
      {
        // Delete authorization is checked for each target whose collection is changed.
        ContentPointer p = ContentPointer.Parse(g.ToString(), AuthorizationLevel.Delete);
        p.CheckAuthorization();

        IEntity entity = EntityStore.Load(g);
        RelatedCollection collection = pointer.NavigationMapping as RelatedCollection;

        // The working instance is the object at the navigation path inside the target; it owns the
        // collection the items are removed from.
        object wo = pointer.Mapping.GetWorkingInstance(entity, pointer.NavigationPath, false);
        foreach (object selection in Selection)
        {
          Guid id = new Guid(selection.ToString());
          IEntity selected = EntityStore.Load(id);

          collection.RemoveValue(wo, selected);
        }

        // Each target is saved once, after all selected items have been removed from it.
        EntityHelper.Save(entity);
      }
    }

    public override void Apply(Transaction transaction, TransactionResult result)
    {
      ContentPointer pointer = ContentPointer.Parse(this.BindingPath, AuthorizationLevel.Delete);

      if (pointer.NavigationMapping is RelatedCollection)
      {
        ApplyList(transaction, result, pointer);

        return;
      }

      ApplyRoot(transaction, result, pointer);
    }

    public void ApplyRoot(Transaction transaction, TransactionResult result, ContentPointer pointer)
    {
      foreach (var item in Selection)
      {
        Guid g = new Guid(item.ToString());

        ContentPointer ownP = ContentPointer.Parse(item.ToString(), AuthorizationLevel.Delete);
        ownP.CheckAuthorization();

        IEntity deleted = EntityStore.Load(g);
        // With a navigation path, only the referenced object is deleted: the reference is cleared
        // and the owner saved first, then the referenced value is deleted if it is an entity.
        if (pointer.NavigationPath != Path.Empty)
        {
          object deletedProperty = pointer.Mapping.GetValue(deleted, pointer.NavigationPath);
          pointer.Mapping.SetValue(deleted, pointer.NavigationPath, null);
          EntityHelper.Save(deleted);
          if (deletedProperty is IEntity)
          {
            IEntity toDelete = deletedProperty as IEntity;
            EntityHelper.Delete(toDelete);
            this.LogDelete(toDelete);
          }

        }
        else
        {
          EntityHelper.Delete(deleted);
          this.LogDelete(deleted);
        }
      }
      // Set only after the loop, so it signals deletion when every selected item was processed;
      // ApplyList leaves it unset.
      result.IsDeleted = true;
    }

    void LogDelete(IEntity entity)
    {
      EntityHistory.LogDelete(entity);
    }
  }
}
