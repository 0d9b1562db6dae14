namespace CALRIBEX.LANVARO.Application.Handler
{
    public partial class EmbeddedResourceHandler
    {
        public void ProcessRequest(System.Web.HttpContext context)
        {
            context.Response.ContentType = GetContentType(System.IO.Path.GetExtension(context.Request.Url.AbsolutePath));
            Write(context);
        }
    }
}
