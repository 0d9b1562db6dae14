// Stand-in for the CALRIBEX.ASF framework: the module API that the product registers its routes
// with, and the host that serves them (an IHttpModule named in Web.config, plus a handler factory).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.UI;
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.API.Handler;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.ASF.Module.Endpoint
{
    public enum EndpointSecurer
    {
        Anonymous,
        Secured,
        SecuredWithRedirectToLogin,
        APISecured,
    }
}

namespace CALRIBEX.ASF.Module
{
    /// <summary>One registered handler; paths and extensions are added to it.</summary>
    public class Registration
    {
        internal Registration(Type handlerType, EndpointSecurer securer, bool reusable)
        {
            HandlerType = handlerType;
            Securer = securer;
            Reusable = reusable;
        }

        internal Type HandlerType { get; }
        internal EndpointSecurer Securer { get; }
        internal bool Reusable { get; }
        internal object Instance { get; set; }

        /// <summary>For an embedded page: its virtual path ("~/{embedded path}").</summary>
        internal string EmbeddedPath { get; set; }

        /// <summary>A path ending in '/' is a prefix; "{name}" stands for one segment.</summary>
        public Registration AddPath(string path)
        {
            Router.AddPath(path, this);
            return this;
        }

        public Registration AddExtension(string extension)
        {
            Router.Extensions[extension.TrimStart('.').ToLowerInvariant()] = this;
            return this;
        }
    }

    public abstract class Module
    {
        protected abstract void Initialize();

        internal void Start()
        {
            Initialize();
        }

        protected Registration RegisterHandler<T>(EndpointSecurer securer, bool reusable)
        {
            return new Registration(typeof(T), securer, reusable);
        }

        protected void SetDefaultPathHandler<T>(EndpointSecurer securer)
        {
            Router.Default = new Registration(typeof(T), securer, false);
        }

        /// <summary>Serves the page whose markup is embedded in T's assembly at embeddedPath.</summary>
        protected void RegisterEmbeddedAspxHandler<T>(string route, EndpointSecurer securer, string embeddedPath) where T : Page
        {
            EmbeddedContent.Register(typeof(T).Assembly, embeddedPath);
            var registration = new Registration(typeof(T), securer, false) { EmbeddedPath = "~/" + embeddedPath };
            Router.AddPath(route, registration);
        }

        /// <summary>Makes embedded markup (a user control) reachable at "~/{embeddedPath}".</summary>
        protected void RegisterEmbeddedContent(Assembly assembly, string embeddedPath)
        {
            EmbeddedContent.Register(assembly, embeddedPath);
        }

        protected void RegisterAjaxService<T>(string path)
        {
            Router.AddPath(path.TrimEnd('/') + "/", new Registration(typeof(AjaxServiceHandler<T>), EndpointSecurer.Anonymous, true));
        }

        protected void RegisterModule<T>() where T : Module, new()
        {
            new T().Start();
        }

        /// <summary>The formats belong to the host's entity store API, which the stand-in does not serve.</summary>
        protected void RegisterEntityStoreFormat<T>(string name)
        {
        }
    }

    internal static class Router
    {
        private static readonly List<KeyValuePair<Regex, Registration>> _exact = new List<KeyValuePair<Regex, Registration>>();
        private static readonly List<KeyValuePair<Regex, Registration>> _prefixes = new List<KeyValuePair<Regex, Registration>>();
        internal static readonly Dictionary<string, Registration> Extensions = new Dictionary<string, Registration>();
        internal static Registration Default;

        internal static void AddPath(string path, Registration registration)
        {
            var pattern = "^" + Regex.Escape(path).Replace(@"\{", "{").Replace("{format}", "[^/]+");
            pattern = Regex.Replace(pattern, @"\{[^}]*}", "[^/]+");
            bool prefix = path.EndsWith("/");
            var entry = new KeyValuePair<Regex, Registration>(new Regex(pattern + (prefix ? "" : "$"), RegexOptions.IgnoreCase), registration);
            (prefix ? _prefixes : _exact).Add(entry);
        }

        /// <summary>Exact paths first, then the longest prefix, then the extension, then the default.</summary>
        internal static Registration Resolve(string path, out string remainder)
        {
            remainder = "";
            foreach (var entry in _exact)
            {
                if (entry.Key.IsMatch(path)) return entry.Value;
            }
            Registration best = null;
            int length = -1;
            foreach (var entry in _prefixes)
            {
                var match = entry.Key.Match(path);
                if (match.Success && match.Length > length)
                {
                    best = entry.Value;
                    length = match.Length;
                }
            }
            if (best != null)
            {
                remainder = path.Substring(length);
                return best;
            }
            remainder = path;
            var extension = System.IO.Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
            Registration byExtension;
            if (extension.Length > 0 && Extensions.TryGetValue(extension, out byExtension)) return byExtension;
            return Default;
        }
    }
}

namespace CALRIBEX.ASF.Web
{
    using CALRIBEX.ASF.Module;

    /// <summary>
    /// The host: starts the framework and the modules named in the appSetting
    /// "CALRIBEX.ASF.Modules" (assembly-qualified names separated by ';') once.
    /// </summary>
    public class HostModule : IHttpModule
    {
        private static readonly object _lock = new object();
        private static bool _started;

        public void Init(HttpApplication application)
        {
            // Changes that a request leaves unflushed are not carried into the next one.
            application.BeginRequest += (sender, e) => CALRIBEX.ASF.Model.EntityStore.Rollback();
            lock (_lock)
            {
                if (_started) return;
                CALRIBEX.ASF.Application.Initialize();
                HostingEnvironment.RegisterVirtualPathProvider(new EmbeddedContent());
                var names = ConfigurationManager.AppSettings["CALRIBEX.ASF.Modules"] ?? "";
                foreach (var name in names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var module = (CALRIBEX.ASF.Module.Module)Activator.CreateInstance(Type.GetType(name.Trim(), true));
                    CALRIBEX.ASF.Application.ApplicationAssembly = module.GetType().Assembly;
                    module.Start();
                }
                _started = true;
            }
        }

        public void Dispose() { }
    }

    /// <summary>Named in Web.config for every path: hands the request to the handler registered for it.</summary>
    public class RouteHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            var path = context.Request.AppRelativeCurrentExecutionFilePath.Substring(2) + context.Request.PathInfo;
            string remainder;
            var registration = Router.Resolve(path, out remainder);
            if (registration == null) return new StatusHandler(404);

            bool signedIn = AuthenticationManager.CurrentAccount != null;
            switch (registration.Securer)
            {
                case EndpointSecurer.SecuredWithRedirectToLogin:
                    if (!signedIn) return new RedirectHandler(CALRIBEX.ASF.Application.GetSigninUrl(context.Request.RawUrl));
                    break;
                case EndpointSecurer.Secured:
                case EndpointSecurer.APISecured:
                    if (!signedIn) return new StatusHandler(401);
                    break;
            }

            if (registration.EmbeddedPath != null)
            {
                return (IHttpHandler)BuildManager.CreateInstanceFromVirtualPath(registration.EmbeddedPath, typeof(Page));
            }
            var handler = registration.Reusable
                ? registration.Instance ?? (registration.Instance = Activator.CreateInstance(registration.HandlerType))
                : Activator.CreateInstance(registration.HandlerType);
            if (handler is IHttpHandler httpHandler) return httpHandler;
            return new ContextHandler(handler, remainder);
        }

        public void ReleaseHandler(IHttpHandler handler) { }
    }

    internal class ContextHandler : IHttpHandler
    {
        private readonly object _handler;
        private readonly string _path;

        public ContextHandler(object handler, string path)
        {
            _handler = handler;
            _path = path;
        }

        public bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            var apiContext = new APIContext(context, _path);
            if (_handler is UIHandler ui)
            {
                var modified = ui.GetContentLastModified(apiContext);
                if (modified.HasValue)
                {
                    var lastModified = modified.Value.ToUniversalTime();
                    lastModified = lastModified.AddTicks(-(lastModified.Ticks % TimeSpan.TicksPerSecond));
                    DateTime since;
                    if (DateTime.TryParse(context.Request.Headers["If-Modified-Since"], null, System.Globalization.DateTimeStyles.AdjustToUniversal, out since) && since >= lastModified)
                    {
                        context.Response.StatusCode = 304;
                        return;
                    }
                    context.Response.Cache.SetLastModified(lastModified);
                }
                ui.ProcessRequest(apiContext);
            }
            else
            {
                ((APIHandler)_handler).ProcessRequest(apiContext);
            }
        }
    }

    internal class StatusHandler : IHttpHandler
    {
        private readonly int _status;
        public StatusHandler(int status) { _status = status; }
        public bool IsReusable => true;
        public void ProcessRequest(HttpContext context) { context.Response.StatusCode = _status; }
    }

    internal class RedirectHandler : IHttpHandler
    {
        private readonly string _url;
        public RedirectHandler(string url) { _url = url; }
        public bool IsReusable => false;
        public void ProcessRequest(HttpContext context) { context.Response.Redirect(_url, false); }
    }
}
