/*
 * Applies a list of change sets as one unit against the entity store. Commit gives each change set
 * the same Transaction, for its BindingPath and Targets, and one shared TransactionResult for
 * messages, URLs and flags. Afterwards the store is flushed if IsSuccess is still true, or rolled
 * back otherwise.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  public class TransactionResult
  {
    public List<ChangeSetResult> Result { get; set; }
    public List<ChangeSetIssue> Issues { get; set; }

    public bool IsDeleted { get; set; }

    public string Url { get; set; }
    public UriType UrlType { get; set; }
    public string Message { get; set; }
    public Boolean IsSuccess { get; set; }
  }
  public class Transaction
  {
    public TransactionResult Commit()
    {
      TransactionResult result = new TransactionResult();
      result.Result = new List<ChangeSetResult>();
      result.IsSuccess = true;
      try
      {
        foreach (ChangeSet set in this.Changes)
        {
          set.Apply(this, result);

        }

        // Nothing is flushed until every change set has applied, so changes from earlier sets are
        // persisted only together with later ones.
        if (result.IsSuccess)
        {
          EntityStore.Flush(true);
        } else
        {
          EntityStore.Rollback();
        }

        return result;
      }
      catch (ValidationErrorsException ve)
      {
        // Validation failures are returned as per-property issues in a failed result instead of
        // being thrown.
        result.IsSuccess = false;
        result.Issues = new List<ChangeSetIssue>();
        foreach (ValidationIssue issue in ve.Result)
        {
          ChangeSetIssue csi = new ChangeSetIssue();
          csi.Path = issue.PropertyName;
          csi.Message = issue.Reason;

          result.Issues.Add(csi);
        }
        return result;
      }
      catch (CRUDActionNotifyFailedException ex)
      {
        // Notification failures roll back pending changes before the exception reaches the caller.
        EntityStore.Rollback();
        throw ex;
      }
    }

    public String BindingPath { get; set; }
    public List<Guid> Targets { get; set; }
    public List<ChangeSet> Changes { get; set; }
  }
}
