/*
 * Wires the main web application into the framework on initialization. It registers two AJAX
 * services, handlers for script, model, configuration and stylesheet assets, and an HTML handler.
 * That HTML handler serves both as the default path handler and for .htm files. The module also
 * registers anonymous media, file and embedded resource stores, a QR handler, the sign-in page and
 * the administration pages. The HTML endpoints use the security variant that redirects to login.
 * The method ends by registering APIModule, so the API routes are set up alongside these.
 */
using CALRIBEX.ASF.API.Handler;
using CALRIBEX.ASF.Model.Attribute.Entity;
using CALRIBEX.ASF.Module;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.ASF.Web.Handler;
using CALRIBEX.ASF.Web.Login;
using CALRIBEX.LANVARO.Application.Handler;
using CALRIBEX.LANVARO.Pages;
using CALRIBEX.LANVARO.Pages.Administration;
using CALRIBEX.LANVARO.Pages.Administration.Controls;
using CALRIBEX.LANVARO.Service;
using System;
using System.ServiceModel;
using System.Web;

namespace CALRIBEX.LANVARO.Module
{
    /// <summary>
    /// <seealso cref="CALRIBEX.ASF.Module.Module"/>
    /// </summary>
    public class LANVAROModule : CALRIBEX.ASF.Module.Module
    {

        /// <summary>
        /// Initializes this instance of the module
        /// </summary>
        protected override void Initialize()
        {
            this.RegisterAjaxService<ProfileService>("service/profileservice.svc");
            this.RegisterAjaxService<CALRIBEX.LANVARO.Service.SOAP.DataStoreService>("service/datastoreservice.svc");
            this.RegisterHandler<JavascriptHandler>(EndpointSecurer.Secured, false).AddPath("assets/javascript");
            this.RegisterHandler<ModelDataHandler>(EndpointSecurer.Secured, false).AddPath("assets/model");
            this.RegisterHandler<ConfigurationDataHandler>(EndpointSecurer.Secured, false).AddPath("assets/configuration");
            this.RegisterHandler<CssHandler>(EndpointSecurer.Secured, false).AddPath("Resources/CALRIBEX.LANVARO/App_Themes/Default/lanvaro.css");
            this.SetDefaultPathHandler<CALRIBEX.LANVARO.Application.Handler.HtmlHandler>(EndpointSecurer.SecuredWithRedirectToLogin);
            this.RegisterHandler<MediaHandler>(EndpointSecurer.Anonymous, true).AddPath("mediastore/");
            this.RegisterHandler<FileStoreHandler>(EndpointSecurer.Anonymous, true).AddPath("filestore/");
            this.RegisterHandler<EmbeddedResourceHandler>(EndpointSecurer.Anonymous, true).AddPath("resources/");
            this.RegisterHandler<QRCodeHandler>(EndpointSecurer.Secured, true).AddPath("QR/");
            // Sign-in is anonymous, so callers redirected there by SecuredWithRedirectToLogin can
            // reach it.
            this.RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Signin>("signin", EndpointSecurer.Anonymous, "Pages/Signin.aspx");
            this.RegisterHandler<CALRIBEX.LANVARO.Application.Handler.HtmlHandler>(EndpointSecurer.SecuredWithRedirectToLogin, true).AddExtension("htm");

            this.RegisterEmbeddedContent(typeof(Authentication).Assembly, "Pages/Administration/Controls/Authentication.ascx");
            // The administration pages are registered anonymous at the endpoint level. The install
            // page applies its own check in OnInit, answering 404 unless the application is
            // unconfigured or the request is local.
            this.RegisterEmbeddedAspxHandler<Index>("administration/", EndpointSecurer.Anonymous, "Pages/Administration/Index.aspx");
            this.RegisterEmbeddedAspxHandler<LANVARO_Install>("administration/install", EndpointSecurer.Anonymous, "Pages/Administration/LANVARO_Install.aspx");
            this.RegisterEmbeddedAspxHandler<Database_Update>("administration/update", EndpointSecurer.Anonymous, "Pages/Administration/Database_Update.aspx");
            this.RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.ExecutePackages>("administration/execute", EndpointSecurer.Anonymous, "Pages/Administration/ExecutePackages.aspx");
            // Pulls in APIModule, whose handlers and formats are declared in that class.
            this.RegisterModule<APIModule>();


        }
    }
}
