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
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrlPath("Resources/");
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
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrlPath("Resources/");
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
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrlPath("Resources/");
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
