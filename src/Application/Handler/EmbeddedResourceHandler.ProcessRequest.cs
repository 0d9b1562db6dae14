/*
 * Sets the response content type from the URL's file extension, then writes the cached resource.
 */
using System.IO;
using System.Web;

namespace CALRIBEX.LANVARO.Application.Handler
{
    public partial class EmbeddedResourceHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = GetContentType(Path.GetExtension(context.Request.Url.AbsolutePath));
            Write(context);
        }
    }
}
