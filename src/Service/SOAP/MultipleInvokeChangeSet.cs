/*
 * Calls one model method separately on every object matched by a filtered query. The method and
 * its parameters come from BindingPath and Values, converted as in InvokeChangeSet: dynamic
 * enumerator Guids are loaded as entities and enumerator values become ints. The objects come from
 * TargetPath, narrowed by an optional Dynamic LINQ QueryString and an optional quick search.
 * Invocate authorization is checked once on the method path, not for each target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Runtime.Serialization;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Xaml;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  [DataContract]
  public class MultipleInvokeChangeSet : ChangeSet
  {
    [DataMember]
    public String BindingPath { get; set; }

    [DataMember]
    public string QueryString { get; set; }
    [DataMember]
    public string TargetPath { get; set; }
    [DataMember]
    public string QuickSearchString { get; set; }

    public override void Apply(Transaction transaction, TransactionResult result)
    {
      ContentPointer pointer = ContentPointer.Parse(this.BindingPath, AuthorizationLevel.Invocate);
      pointer.CheckAuthorization(true);

      MethodMapping methodMapping = pointer.NavigationMapping as MethodMapping;

      ContentPointer targetPointer = ContentPointer.Parse(this.TargetPath);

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
            change.Value = int.Parse(change.Value.ToString());
          }
        }

        dictionary.Add(change.Path, change.Value);
      }

      IQueryable targets = QueryStore.GetQuery(targetPointer);

      if (!string.IsNullOrEmpty(QueryString))
      {
        // QueryString is a Dynamic LINQ predicate string such as Status == 2; the quick search is
        // applied after it, and both narrow the same query.
        targets = targets.Where(this.QueryString);
      }

      if (!string.IsNullOrEmpty(QuickSearchString))
      {
        targets = targets.QuickSearch(this.QuickSearchString);
      }

      // The same parameter dictionary is passed to every call, so a loaded entity argument is
      // shared by all targets; with no matches the method never runs, but the message is still
      // set.
      foreach (object target in targets)
      {
        methodMapping.Invoke(target, dictionary);
      }

      result.Message = methodMapping.InvokedMessage;
    }

    [DataMember]
    public List<Change> Values { get; set; }
  }
}
