// Stand-in for the CALRIBEX.ASF framework: the request context that handlers are given, and the
// handler bases (UIHandler, APIHandler) that the product derives from.
using System;
using System.Web;

namespace CALRIBEX.ASF.API.Request
{
    [Flags]
    public enum APIMethod
    {
        None = 0,
        GET = 1,
        POST = 2,
        Get = GET,
    }
}

namespace CALRIBEX.ASF.API
{
    using CALRIBEX.ASF.API.Request;

    public interface IAPIRequest
    {
        /// <summary>The part of the path below the registered route.</summary>
        string RequestPath { get; }
        APIMethod Method { get; }
        string GetValue(string name);
    }

    public interface IAPIResponse
    {
        void WriteBinary(byte[] data, string contentType);
    }

    public interface IAPIContext
    {
        IAPIRequest Request { get; }
        IAPIResponse Response { get; }
        HttpContext HttpContext { get; }
    }

    internal class APIContext : IAPIContext, IAPIRequest, IAPIResponse
    {
        public APIContext(HttpContext context, string requestPath)
        {
            HttpContext = context;
            RequestPath = requestPath;
        }

        public HttpContext HttpContext { get; }
        public IAPIRequest Request => this;
        public IAPIResponse Response => this;
        public string RequestPath { get; }

        public APIMethod Method
        {
            get
            {
                APIMethod method;
                return Enum.TryParse(HttpContext.Request.HttpMethod, true, out method) ? method : APIMethod.None;
            }
        }

        public string GetValue(string name)
        {
            return HttpContext.Request.QueryString[name] ?? HttpContext.Request.Form[name];
        }

        public void WriteBinary(byte[] data, string contentType)
        {
            HttpContext.Response.ContentType = contentType;
            if (data.Length > 0) HttpContext.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}

namespace CALRIBEX.ASF.Module.Endpoint
{
    using CALRIBEX.ASF.API;

    /// <summary>A handler for pages and assets of the user interface.</summary>
    public abstract class UIHandler
    {
        public abstract void ProcessRequest(IAPIContext context);

        public virtual DateTime? GetContentLastModified(IAPIContext context)
        {
            return null;
        }
    }
}

namespace CALRIBEX.ASF.API.Handler
{
    using CALRIBEX.ASF.API.Request;

    /// <summary>A handler of the API: answers the methods it supports and refuses others (405).</summary>
    public abstract class APIHandler
    {
        protected abstract void ProcessRequestInternal(IAPIContext context);

        public virtual APIMethod GetSupportedMethods(IAPIContext context)
        {
            return APIMethod.GET;
        }

        public void ProcessRequest(IAPIContext context)
        {
            if ((GetSupportedMethods(context) & context.Request.Method) == APIMethod.None)
            {
                context.HttpContext.Response.StatusCode = 405;
                return;
            }
            ProcessRequestInternal(context);
        }
    }
}
