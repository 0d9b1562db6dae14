/*
 * Maps exceptions thrown by a WCF service to HTTP status codes and sends every exception to a
 * shared logging handler. Used as a service behavior, it installs itself as the only error handler
 * on each channel dispatcher when the host builds its dispatch runtime. For a failing call, WCF
 * first calls ProvideFault to shape the response and then HandleError to record the exception.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

using System.Net;

using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.Service.Security.Behavior 
{
    public class HttpErrorsAttribute : Attribute, IServiceBehavior, IErrorHandler 
    {
        #region IErrorHandler Members

        /// <summary>
        /// The catch-all method for handling all exceptions that bubble to the service layer.
        /// </summary>
        public bool HandleError(Exception error)
        {
            CALRIBEX.ASF.Diagnostics.ExceptionHandler.Handle(typeof(HttpErrorsAttribute), error);
            // Returning true tells WCF the error is handled, so the session and instance context
            // are not aborted.
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // Current is null outside a web-programming context, so each branch checks it before
            // setting a status.
            WebOperationContext ctx = WebOperationContext.Current;

            //Customize the HTTP Response based on the type of exception thrown
            if (error is NotAuthorizedException)
            {
                // The first matching test wins, so an exception that passes more than one test
                // gets the earlier code.
                if (ctx != null) ctx.OutgoingResponse.StatusCode = HttpStatusCode.Forbidden;
            }
            else if (error is SecurityException)
            {
                if (ctx != null) ctx.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
            }
            else if (error is ObjectNotFoundException) 
            {
                // Any other exception leaves the status code and the default fault message
                // unchanged.
                if (ctx != null) ctx.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
            }
        }
        #endregion

        #region IServiceBehavior Members

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            //Apply Error Trapping to all dispatchers.
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                // Clearing first makes this the only handler, replacing any that were registered
                // earlier.
                dispatcher.ErrorHandlers.Clear();
                dispatcher.ErrorHandlers.Add(this);
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {

        }

        #endregion
    }


}
