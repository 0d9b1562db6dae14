namespace CALRIBEX.LANVARO.Application.Compressor
{
    public class GZipCompressor
    {
        /// <summary>
        /// Wraps the response filter in a compressing stream that matches the client's
        /// Accept-Encoding header and sets Content-Encoding to match. A null context or a missing
        /// header leaves the response uncompressed.
        /// </summary>
        public static void Compress(System.Web.HttpContext context)
        {
            if (context == null)
            {
                return;
            }
            string acceptEncoding = context.Request.Headers["Accept-Encoding"];
            if (string.IsNullOrEmpty(acceptEncoding))
            {
                return;
            }
            // gzip is checked first, so it wins when the client accepts both encodings.
            if (acceptEncoding.IndexOf("gzip", System.StringComparison.OrdinalIgnoreCase) > -1)
            {
                context.Response.Filter = new System.IO.Compression.GZipStream(context.Response.Filter, System.IO.Compression.CompressionMode.Compress);
                context.Response.AppendHeader("Content-Encoding", "gzip");
                return;
            }
            // Reached only when gzip is not accepted; with neither encoding the response goes out
            // as it is.
            if (acceptEncoding.IndexOf("deflate", System.StringComparison.OrdinalIgnoreCase) > -1)
            {
                context.Response.Filter = new System.IO.Compression.DeflateStream(context.Response.Filter, System.IO.Compression.CompressionMode.Compress);
                context.Response.AppendHeader("Content-Encoding", "deflate");
            }
        }
    }
}
namespace CALRIBEX.LANVARO.Module
{
    /// <summary>
    /// Serves the OAuth pages under "uas/oauth/" and the embedded authorize page.
    /// </summary>
    public class AuthenticationEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.OAuth2ServiceHandler>("uas/oauth/", true, true);
            RegisterEmbeddedContent(typeof(CALRIBEX.LANVARO.Pages.Oauth2Authorize).Assembly, "Web/Pages/OAuth2/Oauth2Authorize.aspx");
        }
    }
    public class APIEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.APIHandler>("api/", true, false);
        }
    }
    public class AdminUIEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            RegisterEmbeddedContent(typeof(CALRIBEX.LANVARO.Pages.Administration.Controls.Authentication).Assembly, "Pages/Administration/Controls/Authentication.ascx");
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.Index>("administration/", "Pages/Administration/Index.aspx", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.LANVARO_Install>("administration/install", "Pages/Administration/LANVARO_Install.aspx", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.Database_Update>("administration/update", "Pages/Administration/Database_Update.aspx", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.ExecutePackages>("administration/execute", "Pages/Administration/ExecutePackages.aspx", false, true);
        }
    }
    /// <summary>
    /// Registers the AJAX services, asset handlers, media and file stores, embedded resources and
    /// the sign-in page. HtmlHandler handles any path that is not registered here.
    /// </summary>
    public class UIEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            RegisterAjaxService<CALRIBEX.LANVARO.Service.SOAP.DataStoreService>("service/datastoreservice.svc");
            RegisterAjaxService<CALRIBEX.LANVARO.Service.ProfileService>("service/profileservice.svc");
            RegisterStaticPathHandler<CALRIBEX.LANVARO.Application.Handler.JavascriptHandler>("assets/javascript", false);
            RegisterStaticPathHandler<CALRIBEX.LANVARO.Application.Handler.ModelDataHandler>("assets/model", false);
            RegisterStaticPathHandler<CALRIBEX.LANVARO.Application.Handler.ConfigurationDataHandler>("assets/configuration", false);
            RegisterPathHandler<CALRIBEX.LANVARO.Service.QRCodeHandler>("QR/", true, false);
            RegisterExtensionHandler<CALRIBEX.LANVARO.Application.Handler.CssHandler>("mxcss", false, false);
            SetDefaultPathHandler<CALRIBEX.LANVARO.Application.Handler.HtmlHandler>();
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.MediaHandler>("mediastore/", true, true);
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.FileStoreHandler>("filestore/", true, true);
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.FileStorePackageHandler>("package/", true, true);
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.EmbeddedResourceHandler>("resources/", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Signin>("signin", "Pages/Signin.aspx", true, true);
        }
    }
}
namespace CALRIBEX.LANVARO.Application.Handler
{
    public partial class EmbeddedResourceHandler : System.Web.IHttpHandler
    {
        private static System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> _assemblies = new System.Collections.Generic.Dictionary<string, System.Reflection.Assembly>();
        private static object _cacheSyncLock = new object();
        private static object _assembliesSyncLock = new object();
        private static object _modifiedDateSyncLock = new object();
        private static System.Collections.Generic.Dictionary<System.Reflection.Assembly, System.DateTime?> _modifiedDateCache = new System.Collections.Generic.Dictionary<System.Reflection.Assembly, System.DateTime?>();

        /// <summary>
        /// Per-application dictionary of resource bytes keyed by the request's absolute path, kept
        /// in the ASP.NET cache under "EmbeddedResourceCache". If the entry is missing, a new empty
        /// dictionary is stored and returned, so every resource is loaded again after that.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, byte[]> Cache
        {
            get
            {
                System.Collections.Generic.Dictionary<string, byte[]> cache = System.Web.HttpContext.Current.Cache["EmbeddedResourceCache"] as System.Collections.Generic.Dictionary<string, byte[]>;
                if (cache == null)
                {
                    cache = new System.Collections.Generic.Dictionary<string, byte[]>();
                    Cache = cache;
                }
                return cache;
            }
            set
            {
                System.Web.HttpContext.Current.Cache["EmbeddedResourceCache"] = value;
            }
        }

        /// <summary>
        /// The segment after the resources URL names the assembly, and the rest is the resource
        /// name with '/' replaced by '.'. For example, with "/app/Resources/" as the resources URL,
        /// "/app/Resources/My.Lib/images/a.png" gives assembly "My.Lib" and resource
        /// "images.a.png".
        /// </summary>
        private System.IO.Stream GetResourceStream(System.Web.HttpContext context)
        {
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrl("Resources/");
            string relativePath = context.Request.Url.AbsolutePath.Substring(resourcesUrl.Length);
            int separatorIndex = relativePath.IndexOf('/');
            // A path with no second segment names no resource, so there is nothing to serve.
            if (separatorIndex == -1)
            {
                return null;
            }
            System.Reflection.Assembly assembly = GetAssembly(context);
            string resourceName = relativePath.Substring(separatorIndex + 1).Replace('/', '.');
            if (assembly != null)
            {
                return System.Reflection.MemberInfoExtensionHelper.GetEmbeddedResource(assembly, resourceName);
            }
            return null;
        }

        /// <summary>
        /// Looks up referenced assemblies by their full name as it appears in the first path
        /// segment. The result is cached per name for the life of the process.
        /// </summary>
        private System.Reflection.Assembly GetAssembly(System.Web.HttpContext context)
        {
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrl("Resources/");
            string relativePath = context.Request.Url.AbsolutePath.Substring(resourcesUrl.Length);
            int separatorIndex = relativePath.IndexOf('/');
            if (separatorIndex == -1)
            {
                return null;
            }
            string assemblyName = relativePath.Substring(0, separatorIndex);
            if (!_assemblies.ContainsKey(assemblyName))
            {
                lock (_assembliesSyncLock)
                {
                    // Checked again under the lock because another request may have added this
                    // name while this one waited.
                    if (!_assemblies.ContainsKey(assemblyName))
                    {
                        System.Collections.Generic.IEnumerable<System.Reflection.Assembly> referencedAssemblies = System.Linq.Enumerable.Cast<System.Reflection.Assembly>(System.Web.Compilation.BuildManager.GetReferencedAssemblies());
                        System.Reflection.Assembly assembly = System.Linq.Enumerable.FirstOrDefault(referencedAssemblies, a => System.Reflection.MemberInfoExtensionHelper.GetFullName(a) == assemblyName);
                        // A null result is stored too, so an unknown name never triggers another
                        // scan of the referenced assemblies.
                        _assemblies.Add(assemblyName, assembly);
                    }
                }
            }
            if (!_assemblies.ContainsKey(assemblyName))
            {
                return null;
            }
            return _assemblies[assemblyName];
        }

        /// <summary>
        /// Returns the assembly's build date for use as the Last-Modified value, or null when the
        /// path has no assembly segment or the assembly is not found. The date is computed once per
        /// assembly.
        /// </summary>
        private System.DateTime? GetModifiedDate(System.Web.HttpContext context)
        {
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrl("Resources/");
            string relativePath = context.Request.Url.AbsolutePath.Substring(resourcesUrl.Length);
            int separatorIndex = relativePath.IndexOf('/');
            if (separatorIndex == -1)
            {
                return null;
            }
            System.Reflection.Assembly assembly = GetAssembly(context);
            if (assembly == null)
            {
                return null;
            }
            if (!_modifiedDateCache.ContainsKey(assembly))
            {
                lock (_modifiedDateSyncLock)
                {
                    if (!_modifiedDateCache.ContainsKey(assembly))
                    {
                        System.DateTime buildDate = System.Reflection.MemberInfoExtensionHelper.GetBuildDate(assembly);
                        _modifiedDateCache.Add(assembly, buildDate);
                    }
                }
            }
            return _modifiedDateCache[assembly];
        }

        /// <summary>
        /// Serves one embedded resource: the bytes are loaded once per request path, then written
        /// with the assembly's build date as the last-modified time. Response.End stops the request
        /// here, so nothing runs after this method.
        /// </summary>
        private void Write(System.Web.HttpContext context)
        {
            // Checked again inside the lock so that two requests for the same path don't both load
            // the resource and collide on Cache.Add.
            if (!Cache.ContainsKey(context.Request.Url.AbsolutePath))
            {
                lock (_cacheSyncLock)
                {
                    if (!Cache.ContainsKey(context.Request.Url.AbsolutePath))
                    {
                        LoadEmbeddedStream(context);
                    }
                }
            }
            System.DateTime? modifiedDate = GetModifiedDate(context);
            byte[] content = Cache[context.Request.Url.AbsolutePath];
            if (modifiedDate.HasValue)
            {
                context.Response.Cache.SetLastModified(modifiedDate.Value);
            }
            context.Response.OutputStream.Write(content, 0, content.Length);
            // Compression is set up only after the content is written and only when the
            // configuration enables it.
            if (CALRIBEX.LANVARO.Config.LANVAROConfiguration.Current.UseCompression)
            {
                CALRIBEX.LANVARO.Application.Compressor.GZipCompressor.Compress(context);
            }
            context.Response.End();
        }

        /// <summary>
        /// Reads the whole resource into memory and adds it under the request path. A missing
        /// assembly or resource is logged and ends the request with 404, and nothing is cached for
        /// that path.
        /// </summary>
        private void LoadEmbeddedStream(System.Web.HttpContext context)
        {
            using (System.IO.Stream stream = GetResourceStream(context))
            {
                if (stream != null)
                {
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    Cache.Add(context.Request.Url.AbsolutePath, buffer);
                }
                else
                {
                    CALRIBEX.ASF.Diagnostics.LoggingExtension.TraceWarning<EmbeddedResourceHandler>(this, "The url '{0}' was requested, but no stream was found to the resource.", new object[] { context.Request.Url });
                    // Thrown inside the cache lock, so the lock is released as the exception
                    // leaves; the next request for this path will try again.
                    throw new System.Web.HttpException(404, string.Empty);
                }
            }
        }

        /// <summary>
        /// Maps a file extension to a MIME type without regard to case. Any extension not listed
        /// gets "application/unknown".
        /// </summary>
        private string GetContentType(string extension)
        {
            switch (extension.ToLower())
            {
                case ".css":
                    return "text/css";
                case ".jpg":
                    return "image/jpeg";
                case ".gif":
                    return "image/gif";
                case ".png":
                    return "image/png";
                case ".htm":
                    return "text/html";
                case ".html":
                    return "text/html";
                case ".json":
                    return "application/json";
                case ".js":
                    return "text/javascript";
                case ".woff":
                    return "application/font-woff";
                default:
                    return "application/unknown";
            }
        }

        /// <summary>
        /// One instance can serve many requests, since all shared state is static and guarded by
        /// the locks above.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }
    }
}
namespace CALRIBEX.LANVARO.Service.SOAP
{
    /// <summary>
    /// Artwork record exchanged by the web service; both members are serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class Artwork
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Location { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public string FileName { get; set; }
    }
}
