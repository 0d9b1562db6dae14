/*
 * Serves a QR image for the content addressed by the request path. ProcessRequest turns the path
 * into a content pointer and sets its access mode from the HTTP method. It then checks
 * authorization and asks the working instance, which must implement IQRGenerator, to write its
 * code into a memory buffer that goes back as PNG. Unknown paths and instances without a generator
 * both end in a 404.
 */
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.ASF.Utility;
using System;
using System.Web;

namespace CALRIBEX.LANVARO.Service
{
    public class QRCodeHandler : UIHandler
    {
        /// <summary>
        /// Avoids a double slash at the site root: application path "/" gives "/QR/", and "/app"
        /// gives "/app/QR/".
        /// </summary>
        public static string LocalPath
        {
            get
            {
                if (HttpContext.Current.Request.ApplicationPath == "/")
                {
                    return "/QR/";
                }
                return string.Format("{0}/QR/", HttpContext.Current.Request.ApplicationPath);
            }
        }

        public override void ProcessRequest(IAPIContext context)
        {
            WriteQR(context, GetPointer(context));
        }

        private ASF.ContentPointer GetPointer(ASF.API.IAPIContext context)
        {
            var path = context.Request.RequestPath;
            // The trailing slash goes before slashes become dots, so "Shop/Orders/" turns into
            // "Shop.Orders" instead of ending in a dot.
            if (path.EndsWith("/")) path = path.Substring(0, path.Length - 1);
            path = path.Replace("/", ".");

            var sq = context.Request.GetValue("sq");
            var q = context.Request.GetValue("q");
            try
            {
                var pointer = ASF.ContentPointer.Parse(path, sq, q);

                // Local access is left alone. GET raises the mode to Read only for stored
                // pointers, POST sets Create, and other methods keep the parsed mode.
                if (pointer.AccessMode != ASF.Security.AuthorizationLevel.Local)
                {
                    switch (context.Request.Method)
                    {
                        case ASF.API.Request.APIMethod.GET:
                            if (pointer.IsStored)
                            {
                                pointer.AccessMode = ASF.Security.AuthorizationLevel.Read;
                            }
                            break;
                        case ASF.API.Request.APIMethod.POST:
                            pointer.AccessMode = ASF.Security.AuthorizationLevel.Create;
                            break;
                        default:
                            break;
                    }
                }

                return pointer;
            }
            catch (ASF.Mapping.PathNotFoundException ex)
            {
                // Only a missing path is turned into a 404. Other parse failures propagate
                // unchanged.
                throw new HttpException(404, ex.Message);
            }
        }

        private void WriteQR(IAPIContext context, ASF.ContentPointer pointer)
        {
            // Authorization is checked before the working instance is fetched.
            pointer.CheckAuthorization();
            var generator = pointer.GetWorkingInstance() as ASF.Model.IQRGenerator;
            if (generator == null)
            {
                throw new HttpException(404, "");
            }

            using (var stream = new System.IO.MemoryStream())
            {
                // The writer fills the buffer completely before its bytes are sent as image/png.
                generator.WriteQR(new TestQRCodeWriter(stream));
                context.Response.WriteBinary(stream.ToArray(), "image/png");
            }
        }
    }
}
