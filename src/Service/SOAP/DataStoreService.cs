/*
 * Exposes the data-store operations of a WCF SOAP service that requires ASP.NET compatibility. The
 * operations commit transactions of change sets and load form data, views, mini views, CSV
 * exports, suggestions, paged key-value lists, tasks and selected entity columns. Most operations
 * start by parsing a path string into a ContentPointer. The pointer supplies the identifier,
 * mapping, navigation path and navigation class used to query EntityStore, QueryStore or
 * FileStore. View types are resolved by name through the application's control registry, and a new
 * instance is created for each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Model.CRM.Planning.Tasks;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF.Security.Behavior.Attribute;
using CALRIBEX.LANVARO.Service.Security.Behavior;
using CALRIBEX.LANVARO.UI.MiniView;
using CALRIBEX.LANVARO.UI.View;
using CALRIBEX.LANVARO.UI.Widget;
using Attribute = System.Attribute;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  /// <summary>
  /// Flat description of one task as returned by GetTasks.
  /// </summary>
  public class TaskInfo
  {
    public string CategoryName { get; set; }
    public string Name { get; set; }
    public Guid ID { get; set; }
  }

  /// <summary>
  /// Result of GetObjectData: the parsed pointer in string form plus the form values read from the
  /// loaded entity.
  /// </summary>
  public class ObjectDataResponse
  {
    public string Pointer { get; set; }
    public FormWidgetData Data { get; set; }  
  }

  [PermissionContext]
  [HttpErrors]
  [ServiceContractAttribute(Namespace = "")]
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
  public class DataStoreService
  {
    /// <summary>
    /// Delegates to Transaction.Commit, which applies each change set in order and then flushes or
    /// rolls back the entity store.
    /// </summary>
    [ServiceKnownType("GetCommitViewDataTypes", typeof(ControlConfiguration))]
    [OperationContract]
    public TransactionResult Commit(Transaction set)
    {
      return set.Commit();
    }

    [OperationContract]
    public ObjectDataResponse GetObjectData(String path)
    {
      ObjectDataResponse response = new ObjectDataResponse();

      ContentPointer pointer = ContentPointer.Parse(path);

      IEntity e = EntityStore.Load(pointer.Identifier);
      response.Data = FormWidgetData.GetValues(pointer, e);
      response.Pointer = pointer.ToString();

      return response;
    }

    [ServiceKnownType("GetViewDataTypes", typeof(ControlConfiguration))]
    [OperationContract]
    public ViewResponseData GetViewData(ViewRequestData request)
    {
      // An unknown view name yields null here and is reported as an error before
      // Activator.CreateInstance is reached.
      Type t = ApplicationContext.Current.Controls.GetViewType(request.ViewName);

      if (t == null)
      {
        throw new Exception("Unknown type.");
      }

      IView view = (IView)Activator.CreateInstance(t);
      return view.GetData(request);
    }

    [OperationContract]
    public virtual String Export(String path, String quicksearchString, List<String> properties)
    {
      ContentPointer pointer = ContentPointer.Parse(path);

      // When the caller names no columns, the export uses every navigation-class property for
      // which IsDefinedInChain<DefaultOutputAttribute> holds.
      if (properties == null || properties.Count == 0)
      {
        properties = new List<string>();

        foreach (Property item in pointer.NavigationClass.Properties)
        {
          if (item.PropertyInfo.IsDefinedInChain<DefaultOutputAttribute>())
          {
            properties.Add(item.Name);
          }
        }
      }

      IQueryable query = QueryStore.GetQuery(pointer);

      if (!string.IsNullOrEmpty(quicksearchString))
      {
        query = query.QuickSearch(quicksearchString);
      }


      // The CSV is built from the filtered query and dropped into the file store as export.csv;
      // the caller gets the drop URL, not the data itself.
      byte[] data = query.ToCsvFile(properties.ToArray());

      FileDropInfo dropInfo = FileStore.Drop(data, "export.csv");
      return dropInfo.Url;
    }


    [OperationContract]
    [ServiceKnownType("GetMiniViewDataTypes", typeof(ControlConfiguration))]
    public List<MiniViewData> GetMiniViewData(String path, String viewName)
    {
      Type t = ApplicationContext.Current.Controls.GetViewType(viewName);
      if (t == null)
      {
        throw new Exception("Unknown type.");
      }
      IView view = Activator.CreateInstance(t) as IView;
      ContentPointer pointer = ContentPointer.Parse(path);

      return MiniView.GetData(pointer, view);
    }

    [OperationContract]
    public List<String> GetSuggestion(String path, QuerySettings settings)
    {
      ContentPointer pointer = ContentPointer.Parse(path);
      // nPath names the property suggestions come from; with nPath City and Querystring Ber,
      // entities whose City contains Ber are grouped by City, giving one row per distinct value
      // with a Key member.
      string nPath = pointer.NavigationPath.ToString();

      // A null Querystring becomes the empty string, which Contains matches for every non-null
      // value.
      var query = EntityStore.Query(pointer.Mapping.ContentType).Where(String.Format("{0}.Contains(@0)", nPath), settings.Querystring ?? String.Empty).
        GroupBy(nPath, "it").Select("new(it.Key)");

      List<String> result = new List<string>();
      foreach (var item in query)
      {
        // Grouped rows are dynamic objects, so Key is read through reflection; null keys are
        // skipped and do not count toward Amount.
        var value = item.GetType().GetProperty("Key").GetValue(item, null);
        if (value != null)
        {
          result.Add(value.ToString());
        }
        // The check follows the add, so at most Amount values are returned; an Amount of zero or
        // less stops after the first row.
        if (result.Count >= settings.Amount)
        {
          break;
        }
      }

      return result;
    }

    [OperationContract]
    public KeyValueResponse GetKeyValuePairs(String path, QuerySettings settings)
    {
      ContentPointer pointer = ContentPointer.Parse(path);

      var query = QueryStore.GetQuery(pointer, settings);

      // Sort order: a property flagged IsDefaultSortValue, in the mode of its
      // DefaultSortValueAttribute; otherwise Index ascending for IEntity types; otherwise the
      // query's own order.
      Property property = pointer.NavigationClass.Properties.Where((i) => i.IsDefaultSortValue).FirstOrDefault();
      if (property != null)
      {
        DefaultSortValueAttribute att = property.PropertyInfo.GetCustomAttribute<DefaultSortValueAttribute>(false);

        query = query.Ordering(property.Name, att.Mode);
      }
      else if (pointer.NavigationClass.ContentType.Inherits<IEntity>())
      {
        query = query.Ordering("Index", OrderByMode.Asc);
      }

      KeyValueResponse response = new KeyValueResponse();
      // The total is counted only for the first page; later pages get -1 instead of repeating the
      // count query.
      if (settings.StartIndex == 0)
      {
        response.VirtualItemCount = query.Count();
      }
      else
      {
        response.VirtualItemCount = -1;
      }

      // With StartIndex 40 and Amount 20, items 41 to 60 of the ordered query are returned.
      response.Items = query.Skip(settings.StartIndex).Take(settings.Amount).ToDictionary();
      return response;
    }

    [OperationContract]
    public List<TaskInfo> GetTasks()
    {
      List<TaskInfo> infos = new List<TaskInfo>();

      var resultQuery = from i in EntityStore.Query<TaskAlternate>() select i;

      foreach (TaskAlternate task in resultQuery)
      {
        TaskInfo info = new TaskInfo();
        // Reading Category.Name requires each task to have a Category.
        info.CategoryName = task.Category.Name;
        info.Name = task.Name;
        info.ID = task.ID;

        infos.Add(info);
      }

      return infos;
    }

    [OperationContract]
    public List<GridResponse> QueryByIds(List<String> outputColumns, List<Guid> ids)
    {
      var result = new List<GridResponse>();
      // Each id gets its own GridResponse holding one EntityData with only the requested columns;
      // a single missing id throws, so no partial list is returned.
      foreach (Guid id in ids)
      {
        var e = EntityStore.Load(id);
        if (e == null)
        {
          throw new Exception("Object does not exist.");
        }
        var entity = e.Select(outputColumns);
        GridResponse response = new GridResponse();
        response.Items = new List<EntityData>();
        response.Items.Add(entity);
        result.Add(response);
      }

      return result;
    }
  }
}
