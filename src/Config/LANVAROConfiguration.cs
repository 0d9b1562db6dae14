using CALRIBEX.ASF.Config;
using CALRIBEX.ASF.Config.Attribute;
using System.Web;
using System.Xml.Serialization;

namespace CALRIBEX.LANVARO.Config
{
    /// <summary>
    /// Configures the application
    /// </summary>
    [ConfigurationRoot("lanvaro")]
    [XmlRoot("lanvaro")]
    public class LANVAROConfiguration
    {
        /// <summary>
        /// Cache behind Current; null until the first read, then reused.
        /// </summary>
        private static LANVAROConfiguration _current;

        /// <summary>
        /// constr
        /// </summary>
        public LANVAROConfiguration()
            : base()
        {
            // Defaults: compression, combining and preloading are on; minification and the
            // insecure-connection warning are off. An instance made here keeps these values for
            // any property that is not set afterward.
            UseCompression = true;
            MinifyResources = false;
            ShowWarningWhenNotSecure = false;
            CombineResources = true;
            EnablePreloading = true;
        }

        public static LANVAROConfiguration Current
        {
            get
            {
                // Current does not reload once a value is cached, so every later read returns the
                // same instance.
                if (_current == null)
                {
                    _current = Configuration.Load<LANVAROConfiguration>();
                }
                return _current;
            }
        }

        [XmlElement("useCompression")]
        public bool UseCompression { get; set; }

        [XmlElement("minifyResources")]
        public bool MinifyResources { get; set; }

        [XmlElement("backgroundColor")]
        public string BackgroundColor { get; set; }

        [XmlElement("accentBackgroundColor")]
        public string AccentBackgroundColor { get; set; }

        [XmlElement("foregroundColor")]
        public string ForegroundColor { get; set; }

        [XmlElement("uiColor")]
        public string UIColor { get; set; }

        [XmlElement("uiAccentColor")]
        public string UIAccentColor { get; set; }

        [XmlElement("accentForegroundColor")]
        public string AccentForegroundColor { get; set; }

        [XmlElement("showWarningWhenNotSecure")]
        public bool ShowWarningWhenNotSecure { get; set; }

        [XmlElement("sslWarningDetailsUrl")]
        public string SslWarningDetailsUrl { get; set; }

        [XmlElement("combineResources")]
        public bool CombineResources { get; set; }

        [XmlElement("enablePreloading")]
        public bool EnablePreloading { get; set; }

        [XmlElement("privacyPolicyUrl")]
        public string PrivacyPolicyUrl { get; set; }

        [XmlElement("manualUrl")]
        public string ManualUrl { get; set; }

        [XmlElement("termsOfServiceUrl")]
        public string TermsOfServiceUrl { get; set; }

        [XmlElement("supportUrl")]
        public string SupportUrl { get; set; }

        [XmlElement("releaseNotesUrl")]
        public string ReleaseNotesUrl { get; set; }

        [XmlElement("productUrl")]
        public string ProductUrl { get; set; }

        [XmlElement("copyright")]
        public string Copyright { get; set; }
    }
}
