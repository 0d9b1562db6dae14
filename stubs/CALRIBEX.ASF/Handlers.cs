// Stand-in for the CALRIBEX.ASF framework's own handlers. Most are host features that this
// stand-in does not provide: each of those answers 501 Not Implemented. FileStoreHandler serves
// the stand-in's file store.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;

namespace CALRIBEX.ASF.Web.Handler
{
    public abstract class HostFeatureHandler : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            context.Response.StatusCode = 501;
        }
    }

    public class MediaHandler : HostFeatureHandler { }

    /// <summary>
    /// Serves the file store: GET "filestore/{key}/{name}" (scaled with ?w= and ?h= for images),
    /// "filestore/attachments/{owner}.zip", "filestore/Model/{Class}/{id}/{property}?filename={name}" (a binary property), "filestore/?id={pointer}&amp;docid={id}&amp;c=dynamicattachment";
    /// POST stores the uploaded file (the first form file, else the body) and answers its key.
    /// </summary>
    public class FileStoreHandler : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            var request = context.Request;
            var response = context.Response;
            if (request.HttpMethod == "POST")
            {
                if (Security.AuthenticationManager.CurrentAccount == null)
                {
                    response.StatusCode = 401;
                    return;
                }
                var input = request.Files.Count > 0 ? request.Files[0].InputStream : request.InputStream;
                var data = new MemoryStream();
                input.CopyTo(data);
                response.ContentType = "text/plain";
                response.Write(Model.FileStore.FileStore.Drop(data.ToArray(), "upload").Key);
                return;
            }
            var rest = request.Path.Substring(request.Path.IndexOf("/filestore/", StringComparison.OrdinalIgnoreCase) + "/filestore/".Length);
            var parts = rest.Split('/');
            byte[] bytes;
            string name, type = null;
            if (request.QueryString["c"] == "dynamicattachment")
            {
                var pointer = ContentPointer.Parse(request.QueryString["id"]);
                pointer.CheckAuthorization();
                var document = pointer.NavigationClass.AttachedDocuments.First(d => d.ID.ToString() == request.QueryString["docid"]);
                bytes = document.Render(pointer.GetWorkingInstance());
                name = document.FileName;
            }
            else if (parts.Length > 2 && parts[0] == "Model")
            {
                var pointer = ContentPointer.Parse(string.Join(".", parts.Skip(1)));
                pointer.CheckAuthorization();
                bytes = (byte[])pointer.GetWorkingInstance() ?? new byte[0];
                name = string.IsNullOrEmpty(request.QueryString["filename"]) ? parts.Last() : request.QueryString["filename"];
            }
            else if (parts.Length == 2 && parts[0] == "attachments")
            {
                var zip = new MemoryStream();
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    foreach (var file in Model.FileStore.FileStore.AttachmentStore.Get(new Guid(System.IO.Path.GetFileNameWithoutExtension(parts[1]))))
                    {
                        using (var entry = archive.CreateEntry(file.FileName).Open())
                        {
                            var content = file.GetData();
                            entry.Write(content, 0, content.Length);
                        }
                    }
                }
                bytes = zip.ToArray();
                name = parts[1];
            }
            else if (parts.Length == 2 && Model.FileStore.FileStore.Exists(parts[0]))
            {
                bytes = Model.FileStore.FileStore.Read(parts[0]);
                name = Uri.UnescapeDataString(parts[1]);
                int width, height;
                bool hasWidth = int.TryParse(request.QueryString["w"], out width), hasHeight = int.TryParse(request.QueryString["h"], out height);
                if (hasWidth || hasHeight)
                {
                    bytes = Scale(bytes, width, height);
                    type = "image/png";
                }
            }
            else
            {
                response.StatusCode = 404;
                return;
            }
            response.ContentType = type ?? MimeMapping.GetMimeMapping(name);
            response.AppendHeader("Content-Disposition", "inline; filename=\"" + name + "\"");
            response.BinaryWrite(bytes);
        }

        /// <summary>The image at the width (and height, else in proportion), as PNG.</summary>
        private static byte[] Scale(byte[] image, int width, int height)
        {
            using (var source = new Bitmap(new MemoryStream(image)))
            {
                if (height <= 0) height = Math.Max(1, source.Height * width / source.Width);
                if (width <= 0) width = Math.Max(1, source.Width * height / source.Height);
                using (var scaled = new Bitmap(source, width, height))
                using (var output = new MemoryStream())
                {
                    scaled.Save(output, ImageFormat.Png);
                    return output.ToArray();
                }
            }
        }
    }
}

namespace CALRIBEX.ASF.API.Handler
{
    using CALRIBEX.ASF.Web.Handler;

    public class ExportAPI : HostFeatureHandler { }
    public class ModelStoreAPI : HostFeatureHandler { }
    public class ArtworkStoreAPI : HostFeatureHandler { }
    public class AttachmentStoreAPI : HostFeatureHandler { }
    public class EntityStoreAPI : HostFeatureHandler { }
    public class MetaDataAPI : HostFeatureHandler { }
}

namespace CALRIBEX.ASF.Web.Login
{
    using CALRIBEX.ASF.Web.Handler;

    public class OAuth2AuthenticationServiceHandler : HostFeatureHandler { }
    public class FormsAuthenticationAPI : HostFeatureHandler { }
}

namespace CALRIBEX.ASF.API.Handler.Builtin
{
    public class KeyValueFormatHandler { }
    public class TabularFormatHandler { }
    public class GeoFormatHandler { }
    public class CalendarFormatHandler { }
    public class GalleryFormatHandler { }
    public class ObjectTreeFormatHandler { }
    public class ExtendedObjectTreeFormatHandler { }
    public class FinancialDataFormatHandler { }
    public class SummaryFormatHandler { }
    public class HierarchialFormatHandler { }
    public class DynamicFormApiHandler { }
    public class ListIndexHandler { }
    public class CheckedListHandler { }
}
