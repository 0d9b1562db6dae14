/*
 * Invokes the model method MethodName beneath the transaction's binding path and turns its return
 * value into something the client can act on. Apply picks one of four styles from the
 * MethodMapping flags: global with no instance, collection instance on the entity at the
 * identifier, non-instance over the query for the binding path, or single instance on the value at
 * the entity path. Each style builds its arguments with GetDictionary, which converts raw client
 * values by their target's type. Fields of complex parameters are gathered into newly created
 * objects. The return value may become a page link, a dropped file or a redirect to an entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.Xaml;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  [DataContract]
  public class InvokeChangeSet2 : ChangeSet
  {
    [DataMember]
    public String MethodName {get;set;}

    /// <summary>
    /// The method receives the whole IQueryable for the binding path as its input, so one call
    /// covers all matching objects.
    /// </summary>
    private object InvokeMulti(ContentPointer pointer, Transaction transaction, TransactionResult result)
    {

      ContentPointer targetPointer = ContentPointer.Parse(transaction.BindingPath);


      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;
      Dictionary<string, object> dictionary = GetDictionary(methodMapping);

      IQueryable targets = QueryStore.GetQuery(targetPointer);

      return methodMapping.Invoke(targets, dictionary);
    }

    private Dictionary<string, object> GetDictionary(MethodMapping method)
    {
      Dictionary<string, object> dictionary = new Dictionary<string, object>();

      foreach (Change change in this.Values)
      {
        if (change.Value != null)
        {
          NavigatableItem mapping = method.NavigateTo(change.Path);
          // A ValueItem is a field of a complex parameter, and the path before the last dot names
          // that parameter: address.Street and address.City both fill one instance of the parent
          // class, stored under address.
          if (mapping is ValueItem)
          {
            ValueItem vi = mapping as ValueItem;

            int position = change.Path.LastIndexOf('.');
            String path = change.Path.Substring(0, position);

            // The parameter object is created on first use; the field values themselves never
            // enter the dictionary.
            if (!dictionary.ContainsKey(path))
            {
              Class con = vi.Parent;
              dictionary.Add(path, Activator.CreateInstance(con.ContentType));
            }


            object entity = dictionary[path];
            vi.SetValue(entity, change.Value);
            continue;
          }
          else if (mapping is DynamicEnumeratorParameterMapping)
          {
            if (change.Value != null)
            {
              Guid id = new Guid(change.Value.ToString());
              change.Value = EntityStore.Load(id);
            }
          }
          else if (mapping is EnumeratorParameterMapping)
          {
            change.Value = int.Parse(change.Value.ToString());
          }
          else if (mapping.ContentType == typeof(DateTime))
          {
            if (change.Value != null)
            {
              change.Value = DateTime.Parse(change.Value.ToString());
            }
          }
          else if (mapping.ContentType == typeof(Guid))
          {
            change.Value = Guid.Parse(change.Value.ToString());
          }
          else if (mapping.ContentType == typeof(Byte))
          {
            if (change.Value != null)
            {
              change.Value = FileStore.Read(change.Value.ToString());
            }
          }
          else if (mapping.ContentType != change.Value.GetType())
          {
            change.Value = Convert.ChangeType(change.Value, mapping.ContentType);
          }
        }

        // Null values skip all conversion and are added as null.
        dictionary.Add(change.Path, change.Value);
      }


      return dictionary;
    }

    private object InvokeGlobal(ContentPointer pointer, Transaction transaction, TransactionResult result)
    {

      ContentPointer targetPointer = ContentPointer.Parse(transaction.BindingPath);


      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;
      Dictionary<string, object> dictionary = GetDictionary(methodMapping);

      // Global methods run with a null instance.
      return methodMapping.Invoke(null, dictionary);
    }

    private object InvokeCollectionSingle(ContentPointer pointer, Transaction transaction, TransactionResult result)
    {
      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;
      Dictionary<string, object> dictionary = GetDictionary(methodMapping);

      object input = null;

      // A missing or empty identifier leaves input null, and the method is invoked without an
      // instance.
      if (pointer.HasIdentifier && !pointer.IsEmptyIdentifier)
      {
        input = EntityStore.Load(pointer.Identifier);
      }

      return methodMapping.Invoke(input, dictionary);
    }

    private object InvokeSingle(ContentPointer pointer, Transaction transaction, TransactionResult result)
    {
      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;
      Dictionary<string, object> dictionary = GetDictionary(methodMapping);

      object input = null;

      if (pointer.HasIdentifier && !pointer.IsEmptyIdentifier)
      {
        input = EntityStore.Load(pointer.Identifier);
      }

      // The instance is the value found at the entity path under the loaded entity, not the entity
      // itself.
      input = pointer.Mapping.GetValue(input, pointer.EntityPath, true);

      return methodMapping.Invoke(input, dictionary);
    }

    public override void Apply(Transaction transaction, TransactionResult result)
    {
      // The method pointer is derived from the transaction's binding path plus MethodName, so
      // authorization is checked on the method.
      ContentPointer pointer = ContentPointer.Parse(transaction.BindingPath, AuthorizationLevel.Invocate).GetPointer(MethodName);
      pointer.CheckAuthorization(true);

      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;
      object response = null;
      // Flags are tested in this order, so a global method is never treated as a collection or
      // instance method.
      if (methodMapping.IsGlobalMethod)
      {
        response = this.InvokeGlobal(pointer, transaction, result);
      }
      else if (methodMapping.IsCollectionInstanceMethod)
      {
        response = this.InvokeCollectionSingle(pointer, transaction, result);
      }
      else if (!methodMapping.IsInstance)
      {
        response = InvokeMulti(pointer, transaction, result);
      }
      else
      {
        response = InvokeSingle(pointer, transaction, result);
      }

      result.Message = methodMapping.InvokedMessage;

      // A Uri return opens a page, a byte[] is dropped as a file, a FileDropInfo is already a
      // file, and an IEntity redirects to its ID.
      if (response is Uri)
      {
        Uri uri = response as Uri;
        result.Url = uri.ToString();
        result.UrlType = UriType.Page;
      }

      if (response is byte[])
      {
        var responseAtt = methodMapping.MethodInfo.GetCustomAttribute<CALRIBEX.ASF.Model.Attribute.ModelMethodBinaryResponseAttribute>(false);
        if (responseAtt == null)
        {
          // This exception leaves Commit before the entity store is flushed.
          throw new ModelException("Filename is not set for byte[] response. Please add the attribute [ModelMethodBinaryResponse] to the method.");
        }
        FileDropInfo dropInfo = FileStore.Drop(response as byte[], responseAtt.FileName);

        result.Url = dropInfo.Url;
        result.UrlType = UriType.File;
      }

      if (response is FileDropInfo)
      {
        FileDropInfo dropInfo = response as FileDropInfo;
        result.Url = dropInfo.Url;
        result.UrlType = UriType.File;

        // Returning here means a FileDropInfo response skips the IEntity check.
        return;
      }

      if (response is IEntity)
      {
        IEntity e = response as IEntity;
        result.Url = e.ID.ToString();
        result.UrlType = UriType.Redirect;
      }
    }

    [DataMember]
    public List<Change> Values {get;set;}
  }
}
