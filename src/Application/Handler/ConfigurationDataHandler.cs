/*
 * Serves a script that creates the CALRIBEX.LANVARO namespace if absent and assigns
 * CALRIBEX.LANVARO.Configuration an object literal whose members are each serialized on their own
 * with DataContractJsonSerializer and joined by hand.
 */
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.Service;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;

namespace CALRIBEX.LANVARO.Application.Handler
{
    /// <summary>
    /// The client configuration: the value controls, read-only controls, views and widgets of the
    /// registry and the configured URLs, as CALRIBEX.LANVARO.Configuration.
    /// </summary>
    public class ConfigurationDataHandler : UIHandler
    {
        /// <summary>
        /// Shared with ModelDataHandler so both scripts can load in either order; each '||' keeps
        /// an existing object instead of replacing it.
        /// </summary>
        internal const string ClientNamespace = "window.CALRIBEX = window.CALRIBEX || {}; CALRIBEX.LANVARO = CALRIBEX.LANVARO || {};\n";

        public override void ProcessRequest(IAPIContext context)
        {
            ControlConfiguration controls = ApplicationContext.Current.Controls;
            LANVAROConfiguration configuration = LANVAROConfiguration.Current;

            ControlContext controlContext = new ControlContext();
            controlContext.Items = controls.GetValueControls();
            controlContext.ReadOnlyItems = controls.GetReadonlyValueControls();

            string json = "{" + string.Join(",",
                Member("Controls", controlContext),
                Member("Views", controls.GetViews()),
                Member("Widgets", controls.GetWidgets()),
                Member("SslWarningDetailsUrl", configuration.SslWarningDetailsUrl),
                Member("PrivacyPolicyUrl", configuration.PrivacyPolicyUrl),
                Member("ManualUrl", configuration.ManualUrl),
                Member("TermsOfServiceUrl", configuration.TermsOfServiceUrl),
                Member("SupportUrl", configuration.SupportUrl),
                Member("ReleaseNotesUrl", configuration.ReleaseNotesUrl),
                Member("ProductUrl", configuration.ProductUrl),
                Member("Copyright", configuration.Copyright)) + "}";

            // The bytes carry no byte order mark, since Encoding.UTF8.GetBytes does not add one.
            context.Response.WriteBinary(Encoding.UTF8.GetBytes(ClientNamespace + "CALRIBEX.LANVARO.Configuration = " + json + ";"), "text/javascript");
        }

        /// <summary>
        /// Serializes the value with a serializer for its runtime type, or for object when it is
        /// null, and prefixes the quoted name; the name is not escaped, so it must already be valid
        /// inside a JSON string.
        /// </summary>
        private static string Member(string name, object value)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                new DataContractJsonSerializer(value == null ? typeof(object) : value.GetType()).WriteObject(memoryStream, value);
                return "\"" + name + "\":" + Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }
    }
}
