/*
 * Calls the model method named by the change set's binding path, passing parameter values from
 * Values. After Invocate authorization is checked, each value is converted by the kind of
 * parameter mapping its path reaches. Dynamic enumerator values are Guids loaded as entities,
 * enumerator values become ints, and other values pass unchanged. The method runs on the value at
 * the entity path of a stored entity, or with a null instance otherwise, and its message goes into
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Xaml;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  [DataContract]
  public class InvokeChangeSet : ChangeSet
  {
    [DataMember]
    public String BindingPath { get; set; }

    public override void Apply(Transaction transaction, TransactionResult result)
    {
      ContentPointer pointer = ContentPointer.Parse(this.BindingPath, AuthorizationLevel.Invocate);
      pointer.CheckAuthorization(true);

      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;
      Dictionary<string, object> dictionary = new Dictionary<string, object>();

      foreach (Change change in this.Values)
      {
        NavigatableItem mapping = methodMapping.NavigateTo(change.Path);
        if (mapping is DynamicEnumeratorParameterMapping)
        {
          if (change.Value != null)
          {
            Guid id = new Guid(change.Value.ToString());
            change.Value = EntityStore.Load(id);
          }
        }
        else if (mapping is EnumeratorParameterMapping)
        {
          if (change.Value != null)
          {
            // A value of "3" becomes the int 3; a non-numeric string throws FormatException.
            change.Value = int.Parse(change.Value.ToString());
          }
        }

        // Dictionary.Add throws on a repeated path, so each parameter may appear only once in
        // Values.
        dictionary.Add(change.Path, change.Value);
      }

      if (pointer.IsStored)
      {
        object input = EntityStore.Load(pointer.Identifier);
        input = pointer.Mapping.GetValue(input, pointer.EntityPath);
        methodMapping.Invoke(input, dictionary);
      } else
      {
        methodMapping.Invoke(null, dictionary);
      }

      result.Message = methodMapping.InvokedMessage;
    }

    [DataMember]
    public List<Change> Values { get; set; }
  }
}
