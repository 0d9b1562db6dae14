// Stand-in for the CALRIBEX.ASF framework: serves markup embedded in an assembly (pages and user
// controls) to ASP.NET's compiler at "~/{embedded path}".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;

namespace CALRIBEX.ASF.Module
{
    internal class EmbeddedContent : VirtualPathProvider
    {
        private static readonly Dictionary<string, Tuple<Assembly, string>> _files = new Dictionary<string, Tuple<Assembly, string>>(StringComparer.OrdinalIgnoreCase);

        internal static void Register(Assembly assembly, string embeddedPath)
        {
            _files["~/" + embeddedPath] = Tuple.Create(assembly, assembly.GetName().Name + "." + embeddedPath.Replace('/', '.'));
        }

        private static Tuple<Assembly, string> Find(string virtualPath)
        {
            Tuple<Assembly, string> file;
            return _files.TryGetValue(VirtualPathUtility.ToAppRelative(virtualPath), out file)
                && file.Item1.GetManifestResourceInfo(file.Item2) != null ? file : null;
        }

        public override bool FileExists(string virtualPath)
        {
            return Find(virtualPath) != null || Previous.FileExists(virtualPath);
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            var file = Find(virtualPath);
            return file == null ? Previous.GetFile(virtualPath) : new EmbeddedFile(virtualPath, file.Item1, file.Item2);
        }

        public override CacheDependency GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
        {
            return Find(virtualPath) == null ? Previous.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart) : null;
        }

        private class EmbeddedFile : VirtualFile
        {
            private readonly Assembly _assembly;
            private readonly string _resource;

            public EmbeddedFile(string virtualPath, Assembly assembly, string resource) : base(virtualPath)
            {
                _assembly = assembly;
                _resource = resource;
            }

            public override Stream Open()
            {
                return _assembly.GetManifestResourceStream(_resource);
            }
        }
    }
}
