/*
 * Serves resources embedded in referenced assemblies under the application's Resources/ URL. The
 * first path segment names the assembly, and the rest, with '/' turned into '.', names the
 * resource. Each resource's bytes are read once and kept in a dictionary in the ASP.NET cache,
 * keyed by request path; assemblies and their build dates are kept in static dictionaries. Write
 * loads any missing entry and sets Last-Modified. It then sends the bytes, compresses if
 * configured and ends the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.LANVARO.Application.Compressor;
using CALRIBEX.LANVARO.Config;

namespace CALRIBEX.LANVARO.Application.Handler
{
    public partial class EmbeddedResourceHandler : IHttpHandler
    {
        /// <summary>
        /// Maps the assembly segment of the URL to the referenced assembly whose GetFullName()
        /// equals it exactly; a miss is stored as null.
        /// </summary>
        private static Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// One lock per shared dictionary; callers check outside the lock and again inside it
        /// before adding.
        /// </summary>
        private static object _cacheSyncLock = new object();
        private static object _assembliesSyncLock = new object();
        private static object _modifiedDateSyncLock = new object();
        private static Dictionary<Assembly, DateTime?> _modifiedDateCache = new Dictionary<Assembly, DateTime?>();

        /// <summary>
        /// Reads the dictionary from HttpContext.Current.Cache, creating and storing a new one when
        /// it is absent or was removed; this needs a current HTTP context.
        /// </summary>
        internal static Dictionary<string, byte[]> Cache
        {
            get
            {
                Dictionary<string, byte[]> cache = HttpContext.Current.Cache["EmbeddedResourceCache"] as Dictionary<string, byte[]>;
                if (cache == null)
                {
                    cache = new Dictionary<string, byte[]>();
                    Cache = cache;
                }
                return cache;
            }
            set
            {
                HttpContext.Current.Cache["EmbeddedResourceCache"] = value;
            }
        }

        private Stream GetResourceStream(HttpContext context)
        {
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrlPath("Resources/");
            // Assumes the path begins with the Resources/ URL; for
            // ".../Resources/Asm/Scripts/app.js" the assembly segment is "Asm" and the rest is
            // "Scripts/app.js".
            string relativePath = context.Request.Url.AbsolutePath.Substring(resourcesUrl.Length);
            int separatorIndex = relativePath.IndexOf('/');
            if (separatorIndex == -1)
            {
                return null;
            }
            Assembly assembly = GetAssembly(context);
            // Slashes become dots, the way embedded resource names separate folders;
            // "Scripts/app.js" becomes "Scripts.app.js".
            string resourceName = relativePath.Substring(separatorIndex + 1).Replace('/', '.');
            if (assembly != null)
            {
                return assembly.GetEmbeddedResource(resourceName);
            }
            return null;
        }

        private Assembly GetAssembly(HttpContext context)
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
                    if (!_assemblies.ContainsKey(assemblyName))
                    {
                        IEnumerable<Assembly> referencedAssemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>();
                        Assembly assembly = referencedAssemblies.FirstOrDefault(a => a.GetFullName() == assemblyName);
                        // Added even when null, so an unknown name is searched for only once.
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

        private DateTime? GetModifiedDate(HttpContext context)
        {
            string resourcesUrl = CALRIBEX.ASF.Application.GetUrlPath("Resources/");
            string relativePath = context.Request.Url.AbsolutePath.Substring(resourcesUrl.Length);
            int separatorIndex = relativePath.IndexOf('/');
            if (separatorIndex == -1)
            {
                return null;
            }
            Assembly assembly = GetAssembly(context);
            if (assembly == null)
            {
                return null;
            }
            // The build date is computed once per assembly; the stored value is never null, so a
            // null result comes only from the early returns.
            if (!_modifiedDateCache.ContainsKey(assembly))
            {
                lock (_modifiedDateSyncLock)
                {
                    if (!_modifiedDateCache.ContainsKey(assembly))
                    {
                        DateTime buildDate = assembly.GetBuildDate();
                        _modifiedDateCache.Add(assembly, buildDate);
                    }
                }
            }
            return _modifiedDateCache[assembly];
        }

        private void Write(HttpContext context)
        {
            // Keyed by the full request path, so each distinct URL is loaded once; the second
            // check under the lock keeps two requests from adding the same key, which
            // Dictionary.Add would reject by throwing.
            if (!Cache.ContainsKey(context.Request.Url.AbsolutePath))
            {
                lock (_cacheSyncLock)
                {
                    if (!Cache.ContainsKey(context.Request.Url.AbsolutePath))
                    {
                        // Throws a 404 HttpException when no resource stream is found, leaving
                        // nothing cached for that path.
                        LoadEmbeddedStream(context);
                    }
                }
            }
            DateTime? modifiedDate = GetModifiedDate(context);
            byte[] content = Cache[context.Request.Url.AbsolutePath];
            if (modifiedDate.HasValue)
            {
                context.Response.Cache.SetLastModified(modifiedDate.Value);
            }
            context.Response.OutputStream.Write(content, 0, content.Length);
            if (LANVAROConfiguration.Current.UseCompression)
            {
                GZipCompressor.Compress(context);
            }
            // Response.End stops the request by throwing ThreadAbortException, so nothing after
            // this call runs.
            context.Response.End();
        }

        private void LoadEmbeddedStream(HttpContext context)
        {
            using (Stream stream = GetResourceStream(context))
            {
                if (stream != null)
                {
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    Cache.Add(context.Request.Url.AbsolutePath, buffer);
                }
                else
                {
                    this.TraceWarning("The url '{0}' was requested, but no stream was found to the resource.", context.Request.Url);
                    throw new HttpException(404, string.Empty);
                }
            }
        }

        private string GetContentType(string extension)
        {
            // Matched on the lower-cased extension; an unlisted extension, or none, gives
            // application/unknown.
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
        /// True lets ASP.NET reuse one instance; the handler keeps its state in static fields and
        /// the cache, not in instance fields.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }
    }
}
