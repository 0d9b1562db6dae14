/*
 * Generic base for views that pair a typed request with a typed response. The explicit
 * IView.GetData casts the untyped request to TRequest and forwards it to the overridable typed
 * GetData. The defaults accept every pointer, supply no context and return no data, so subclasses
 * override only what they need.
 */
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Utility;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.MiniView;
using System;

namespace CALRIBEX.LANVARO.UI.View
{
    /// <summary>
    /// The class that provides the data, which visualized by Model.Viewer.MiniView
    /// </summary>
    public abstract class View<TRequest, TResponse> : JavascriptControl, IView, IContextProvider
        where TRequest : ViewRequestData
        where TResponse : ViewResponseData
    {
        public virtual Boolean Validate(global::CALRIBEX.ASF.ContentPointer pointer, IMiniView miniviewType)
        {
            return true;
        }

        public virtual Boolean Validate(global::CALRIBEX.ASF.ContentPointer pointer)
        {
            return true; 
        }

        #region Basic implementation of the view class

        public virtual object GetContext(global::CALRIBEX.ASF.ContentPointer pointer)
        {
            return null;
        }

        #endregion
        public virtual TResponse GetData(TRequest request)
        {
            return null;
        }

        ViewResponseData IView.GetData(ViewRequestData request)
        {
            // The cast throws InvalidCastException when a request of another type arrives.
            return GetData((TRequest)request);
        }
        public static void Initialize()
        {
        }
    }
}
