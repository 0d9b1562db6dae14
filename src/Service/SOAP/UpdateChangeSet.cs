/*
 * Applies a client-submitted list of property changes to the object a binding path points at, then
 * saves it and reports per-change errors. Apply parses BindingPath at Change authorization and
 * adds a ChangeSetResult to the transaction result. It then picks one of three targets: static
 * settings (no instance, saved through SettingsStore), a stored entity loaded by identifier or
 * newly created with defaults, or a working instance taken from the pointer. SetChanges walks
 * Changes in list order, converts each Value according to the mapping kind found at its Path, and
 * writes it through the navigation class. A change that throws is recorded in the result and the
 * loop moves on to the next change. For stored entities, LogChanges reads the OldValue that
 * SetChanges captured, so it must run after SetChanges.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Model.Scheduling;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Security.Principal;
using System.Web;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  [DataContract]
  public class UpdateChangeSet : ChangeSet
  {
    /// <summary>
    /// Parsed by ContentPointer.Parse in Apply and copied unchanged into the ChangeSetResult so the
    /// client can match the result to this set.
    /// </summary>
    [DataMember]
    public String BindingPath { get; set; }
    /// <summary>
    /// Applied in list order, so a later change to the same path overwrites an earlier one;
    /// SetChanges fills each change's OldValue, which LogChanges later reads.
    /// </summary>
    [DataMember]
    public List<Change> Changes { get; set; }
    /// <summary>
    /// workingObject is null when Apply handles a static binding, so every getter and setter call
    /// here then works on static members through the navigation class.
    /// </summary>
    private void SetChanges(Object workingObject, ChangeSetResult result, ContentPointer pointer)
    {
      foreach (Change change in this.Changes)
      {
        try
        {
          // Changes with an empty Path are skipped without any entry in the result.
          if (change.Path != Path.Empty)
          {
            // A plain cast, so an item at the path that is not a ValueItem throws here and is
            // reported through the catch as a failure of this change.
            var mapping = (ValueItem)pointer.NavigationClass.NavigateTo(change.Path);
            // The old value is read before any write so the history log can record the old and new
            // values.
            change.OldValue = pointer.NavigationClass.GetValue(workingObject, change.Path);
            var targetPointer = pointer.GetPointer(change.Path);
            // Authorization is checked per target path, not only on the binding path; if it
            // throws, only this change is reported as failed.
            targetPointer.CheckAuthorization(true);
            if (mapping is DynamicEnumerator)
            {
              if (change.Value == null)
                pointer.NavigationClass.SetValue(workingObject, change.Path, null);
              else
              {
                // The value must be Guid text; malformed text throws FormatException and becomes a
                // per-change error.
                var value = new Guid(change.Value.ToString());
                var entity = EntityStore.Load(value);
                pointer.NavigationClass.SetValue(workingObject, change.Path, entity);
              }
            }
            else if (mapping is EnumProperty)
            {
              // The text is parsed as an int, e.g. "3" gives 3; a null Value throws at ToString
              // and is reported as a failed change.
              var value = int.Parse(change.Value.ToString());
              pointer.NavigationClass.SetValue(workingObject, change.Path, value);
            }
            else if (mapping is RelatedItem)
            {
              var mappingItem = mapping as RelatedItem;
              if (change.Value == null)
                pointer.NavigationClass.SetValue(workingObject, change.Path, change.Value);
              else
              {
                Object value;
                // Convert.ChangeType cannot turn a String into a Guid because Guid is not
                // IConvertible, so Guid identifiers sent as text go through the Guid constructor.
                if (mappingItem.Mapping.Identifier.ContentType == typeof(Guid) && change.Value is String)
                {
                  value = new Guid(change.Value.ToString());
                }
                else
                  value = Convert.ChangeType(change.Value, mappingItem.Mapping.Identifier.ContentType);
                var entity = EntityStore.Load(value);
                pointer.NavigationClass.SetValue(workingObject, change.Path, entity);
              }
            }
            else
            {
              // The same path is navigated again to test for collection kinds; the checks below
              // decide between entity references and plain values.
              NavigatableItem item = pointer.NavigationClass.NavigateTo(change.Path);
              if (item is RelatedCollection)
              {
                RelatedCollection collection = item as RelatedCollection;
                // With an identifier, each element is a Guid string of an entity that is appended
                // to the existing collection without clearing it first.
                if (collection.Mapping.Identifier != null)
                {
                  foreach (String value in (change.Value as IEnumerable))
                  {
                    IEntity entity = EntityStore.Load(new Guid(value));
                    collection.AddValue(workingObject, entity);
                  }
                }
                else
                {
                  // Without an identifier, the collection is emptied and refilled, so the change
                  // replaces its whole contents.
                  Object instance = collection.GetValue(workingObject);
                  // Clear is looked up on the closed ICollection<T> interface built from the
                  // collection type's generic arguments, e.g. List<string> gives
                  // ICollection<string>.Clear.
                  MethodInfo mInfo = typeof(ICollection<>).MakeGenericType(collection.Type.GetGenericArguments()).GetMethod("Clear");
                  mInfo.Invoke(instance, null);
                  foreach (String value in (change.Value as IEnumerable))
                  {
                    Object itemValue = Convert.ChangeType(value, collection.Mapping.ContentType);
                    collection.AddValue(workingObject, itemValue);
                  }
                }
              }
              else
              {
                if (mapping.ContentType == typeof(byte))
                {
                  if (change.Value != null)
                  {
                    // For a byte content type, Value holds a file store key, and the bytes read
                    // for that key become the property value.
                    byte[] imageData = FileStore.Read(change.Value.ToString());
                    pointer.NavigationClass.SetValue(workingObject, change.Path, imageData);
                  }
                  else
                    pointer.NavigationClass.SetValue(workingObject, change.Path, null);
                }
                else if (mapping.ContentType == typeof(DateTime))
                {
                  if (change.Value != null)
                  {
                    // An unboxing cast: Value must already be a DateTime, and a string here throws
                    // InvalidCastException.
                    DateTime date = (DateTime)change.Value;
                    pointer.NavigationClass.SetValue(workingObject, change.Path, date);
                  }
                  else
                    pointer.NavigationClass.SetValue(workingObject, change.Path, null);
                }
                else if (mapping.ContentType == typeof(Type))
                {
                  Type value = null;
                  if (change.Value != null)
                  {
                    String path = change.Value.ToString();
                    // Value is a mapping path, and the stored value is that mapping's ContentType,
                    // not the path text.
                    var mapItem = MappingStore.GetMapping(path);
                    value = mapItem.ContentType;
                  }
                  pointer.NavigationClass.SetValue(workingObject, change.Path, value);
                }
                else if (mapping.ContentType == typeof(Color))
                {
                  Color value = Color.Empty;
                  if (change.Value != null)
                  {
                    // FromHtml accepts hex or named colors, e.g. "#FF0000" gives red; a null Value
                    // leaves Color.Empty.
                    value = ColorTranslator.FromHtml(change.Value.ToString());
                  }
                  pointer.NavigationClass.SetValue(workingObject, change.Path, value);
                }
                else if (mapping.ContentType == typeof(CultureInfo))
                {
                  CultureInfo value = null;
                  if (change.Value != null)
                  {
                    // Value is a culture name such as "en-US"; an unknown name throws and is
                    // reported for this change.
                    value = new CultureInfo(change.Value.ToString());
                  }
                  pointer.NavigationClass.SetValue(workingObject, change.Path, value);
                }
                else
                {
                  // This is the fallback for other types, e.g. "42" with an int content type gives
                  // 42; a null Value with a value-type target throws InvalidCastException.
                  Object value = Convert.ChangeType(change.Value, mapping.ContentType);
                  pointer.NavigationClass.SetValue(workingObject, change.Path, value);
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          // Once set to false, IsSuccess stays false for the rest of the set; each failure adds
          // its own entry with the path and the exception message.
          result.IsSuccess = false;
          var changeResult = new ChangeResult();
          changeResult.Path = change.Path;
          changeResult.Message = ex.Message;
          result.Changes.Add(changeResult);
        }
      }
    }
    /// <summary>
    /// Authorization is checked before the result entry is created, so a failed check adds nothing
    /// to result.
    /// </summary>
    public override void Apply(Transaction transaction, TransactionResult result)
    {
      var bindingPath = ContentPointer.Parse(this.BindingPath, AuthorizationLevel.Change);
      bindingPath.CheckAuthorization(true);
      var changeResult = new ChangeSetResult();
      changeResult.BindingPath = this.BindingPath;
      changeResult.Changes = new List<ChangeResult>();
      result.Result.Add(changeResult);
      // Parsed without an authorization level; it is used only in the stored branch to decide
      // which object's ID goes back to the client.
      var navigationPath = ContentPointer.Parse(transaction.BindingPath);
      if (bindingPath.IsStatic)
      {
        this.SetChanges(null, changeResult, bindingPath);
        SettingsStore.Save();
      }
      else if (bindingPath.IsStored)
      {
        var workingInstance = EntityStore.Load(bindingPath.Identifier, ((Mapping)bindingPath.Mapping).ContentType) as IEntity;
        bool isNew = false;
        if (workingInstance == null)
        {
          workingInstance = Activator.CreateInstance(((Class)bindingPath.NavigationClass).ContentType) as IEntity;
          // Defaults are set before the changes are applied, so the submitted values override
          // them.
          workingInstance.SetDefaultValues();
          isNew = true;
        }
        this.SetChanges(workingInstance, changeResult, bindingPath);
        // The save runs after all changes, including when some of them failed.
        workingInstance.Save();
        if (navigationPath.HasNavigationPath)
        {
          // When the transaction path navigates further, the nested object is saved and its ID is
          // returned; if it is null, ID stays unset.
          var navigationObject = navigationPath.Mapping.GetWorkingInstance(workingInstance, navigationPath.NavigationPath, false) as IEntity;
          if (navigationObject != null)
          {
            navigationObject.Save();
            changeResult.ID = navigationObject.ID.ToString();
          }
        }
        else
        {
          changeResult.ID = workingInstance.ID.ToString();
        }
        this.LogChanges(workingInstance);
        if (isNew)
        {
          // The client navigates to the new entity, e.g. full path "A.B" and ID x give "A.B.x".
          result.Url = String.Format("{0}.{1}", ((NavigatableItem)bindingPath.NavigationClass).GetFullPath(), workingInstance.ID);
          result.UrlType = UriType.Navigate;
        }
      }
      else
      {
        var workingInstance = bindingPath.GetWorkingInstance();
        this.SetChanges(workingInstance, changeResult, bindingPath);
        // Targets is replaced each time, so it ends up holding only this entity's ID, or stays
        // empty for a non-entity instance.
        transaction.Targets = new List<Guid>();
        if (workingInstance is IEntity)
        {
          var entity = workingInstance as IEntity;
          entity.Save();
          transaction.Targets.Add(entity.ID);
          changeResult.ID = entity.ID.ToString();
          // This branch logs a creation, not per-property changes.
          LogCreate(entity);
          // The URL is set only when the pointer's navigation class is its mapping itself.
          if (bindingPath.NavigationClass == bindingPath.Mapping)
          {
            result.Url = String.Format("{0}.{1}", ((NavigatableItem)bindingPath.NavigationClass).GetFullPath(), entity.ID);
            result.UrlType = UriType.Navigate;
          }
        }
        if (workingInstance != null)
          changeResult.Label = workingInstance.ToString();
      }
    }
    private void LogChanges(IEntity entity)
    {
      // One history entry is written per change in Changes, whether or not that change succeeded.
      foreach (var change in Changes)
      {
        EntityHistory.LogChange(entity, change.Path, change.OldValue, change.Value);
      }
    }
    private void LogCreate(IEntity entity)
    {
      EntityHistory.LogCreate(entity);
    }
  }
}
