// Stand-in for the CALRIBEX.ASF framework: the application (URLs, version, the site's saved
// configuration) and the configuration reader. What the product saves is kept under App_Data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using System.Xml.Serialization;
using CALRIBEX.ASF.Config.Attribute;

namespace CALRIBEX.ASF
{
    public partial class Application
    {
        private static ApplicationConfiguration _configuration;

        public static Application Current { get; } = new Application();

        /// <summary>The assembly of the application's module; its version is the running version.</summary>
        internal static Assembly ApplicationAssembly { get; set; }

        public static void Initialize()
        {
            Directory.CreateDirectory(DataPath);
        }

        /// <summary>The folder where the site keeps what must survive a restart.</summary>
        public static string DataPath
        {
            get
            {
                var root = HostingEnvironment.IsHosted ? HostingEnvironment.MapPath("~/") : AppDomain.CurrentDomain.BaseDirectory;
                return System.IO.Path.Combine(root, "App_Data");
            }
        }

        public static Version Version
        {
            get { return (ApplicationAssembly ?? typeof(Application).Assembly).GetName().Version; }
        }

        public static bool IsConfigured
        {
            get { return CALRIBEX.ASF.Model.EntityStoreAdministrator.IsConfigured; }
        }

        public static ApplicationConfiguration Configuration
        {
            get { return _configuration ?? (_configuration = ApplicationConfiguration.Load()); }
        }

        /// <summary>The site-rooted path of an application-relative URL; a rooted path stays as it is.</summary>
        public static string GetUrlPath(string url)
        {
            if (url.StartsWith("/") || url.Contains("://")) return url;
            var root = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return root.TrimEnd('/') + "/" + url.TrimStart('~', '/');
        }

        /// <summary>The absolute URL (scheme, host and port of the current request).</summary>
        public static string GetUrl(string url)
        {
            var request = HttpContext.Current.Request;
            return request.Url.GetLeftPart(UriPartial.Authority) + GetUrlPath(url);
        }

        public static string GetSigninUrl(string returnUrl)
        {
            var url = GetUrlPath("signin");
            return string.IsNullOrEmpty(returnUrl) ? url : url + "?returnUrl=" + HttpUtility.UrlEncode(returnUrl);
        }

        internal static T ReadData<T>(string name) where T : class
        {
            var file = System.IO.Path.Combine(DataPath, name);
            if (!File.Exists(file)) return null;
            using (var stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        internal static void WriteData<T>(string name, T value)
        {
            Directory.CreateDirectory(DataPath);
            using (var stream = File.Create(System.IO.Path.Combine(DataPath, name)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }

    /// <summary>The site's own settings, saved by the install wizard to App_Data/configuration.xml.</summary>
    [XmlRoot("configuration")]
    public class ApplicationConfiguration
    {
        private const string FileName = "configuration.xml";

        public AdministratorSettings Administrator { get; set; } = new AdministratorSettings();
        public MailServerSettings MailServer { get; set; } = new MailServerSettings();
        public string ConnectionString { get; set; }

        [XmlIgnore]
        public SecuritySettings Security { get; } = new SecuritySettings();

        internal static ApplicationConfiguration Load()
        {
            return Application.ReadData<ApplicationConfiguration>(FileName) ?? new ApplicationConfiguration();
        }

        public void Save()
        {
            Application.WriteData(FileName, this);
        }
    }

    public class AdministratorSettings
    {
        public string Email { get; set; }
        public string Whatsapp { get; set; }
    }

    public class MailServerSettings
    {
        public string From { get; set; }
        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class SecuritySettings
    {
        public IEnumerable<CALRIBEX.ASF.Security.PasswordRequirement> PasswordRequirements { get; } = CALRIBEX.ASF.Security.PasswordRequirement.Defaults;
    }
}

namespace CALRIBEX.ASF.Config.Attribute
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigurationRootAttribute : System.Attribute
    {
        public ConfigurationRootAttribute(string rootName)
        {
            RootName = rootName;
        }

        public string RootName { get; }
    }
}

namespace CALRIBEX.ASF.Config
{
    /// <summary>Reads a settings section of the site's Web.config, named by [ConfigurationRoot].</summary>
    public static class Configuration
    {
        public static T Load<T>() where T : new()
        {
            var root = typeof(T).GetCustomAttribute<ConfigurationRootAttribute>()?.RootName;
            var file = HostingEnvironment.IsHosted ? HostingEnvironment.MapPath("~/Web.config") : AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var document = new XmlDocument();
            document.Load(file);
            var section = root == null ? null : document.DocumentElement.SelectSingleNode(root);
            if (section == null) return new T();
            using (var reader = new XmlNodeReader(section))
            {
                return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(root)).Deserialize(reader);
            }
        }
    }
}
