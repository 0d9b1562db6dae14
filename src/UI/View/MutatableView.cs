/*
 * Base for views that accept edits: the non-generic Commit casts the commit data to TCommit and
 * forwards it, so data of another type throws InvalidCastException.
 */
using CALRIBEX.ASF;
using System.Web;

namespace CALRIBEX.LANVARO.UI.View
{
  public partial interface IMutatableView : IView
  {
  }
  public abstract class MutatableView<TRequest, TResponse, TCommit> : View<TRequest, TResponse>, IMutatableView, IView,IViewScriptProvider
    where TRequest : ViewRequestData
    where TResponse : ViewResponseData
    where TCommit:ViewCommitData
  {
    public abstract void Commit(ContentPointer pointer, TCommit data);

    void IMutatableView.Commit(ContentPointer pointer, ViewCommitData data)
    {
      this.Commit(pointer, (TCommit)data);
    }
  }
}
