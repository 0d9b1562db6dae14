using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.Service;
using System.Text;
using System.Web.Script.Serialization;

namespace CALRIBEX.LANVARO.Application.Handler
{
    /// <summary>
    /// The client configuration: the value controls, read-only controls, views and widgets of the
    /// registry and the configured URLs, as CALRIBEX.LANVARO.Configuration.
    /// </summary>
    public class ConfigurationDataHandler : UIHandler
    {
        internal const string ClientNamespace = "window.CALRIBEX = window.CALRIBEX || {}; CALRIBEX.LANVARO = CALRIBEX.LANVARO || {};\n";

        public override void ProcessRequest(IAPIContext context)
        {
            ControlConfiguration controls = ApplicationContext.Current.Controls;
            LANVAROConfiguration configuration = LANVAROConfiguration.Current;

            ControlContext controlContext = new ControlContext();
            controlContext.Items = controls.GetValueControls();
            controlContext.ReadOnlyItems = controls.GetReadonlyValueControls();

            string json = new JavaScriptSerializer().Serialize(new
            {
                Controls = controlContext,
                Views = controls.GetViews(),
                Widgets = controls.GetWidgets(),
                configuration.SslWarningDetailsUrl,
                configuration.PrivacyPolicyUrl,
                configuration.ManualUrl,
                configuration.TermsOfServiceUrl,
                configuration.SupportUrl,
                configuration.ReleaseNotesUrl,
                configuration.ProductUrl,
                configuration.Copyright,
            });

            context.Response.WriteBinary(Encoding.UTF8.GetBytes(ClientNamespace + "CALRIBEX.LANVARO.Configuration = " + json + ";"), "text/javascript");
        }
    }
}
