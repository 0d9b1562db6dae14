/*
 * Four endpoint modules each override Register to bind URL path prefixes, one file extension, AJAX
 * service addresses and embedded pages or controls to handler types from this assembly and the ASF
 * web library. Each Register only calls registration helpers on the EndpointModule base and keeps
 * no state of its own. The boolean arguments pass straight to those base helpers, which decide
 * what they mean.
 */
namespace CALRIBEX.LANVARO.Module
{
    public class AuthenticationEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.OAuth2ServiceHandler>("uas/oauth/", true, true);
            // The assembly is found through the Oauth2Authorize type, and the resource path is
            // looked up inside that assembly, under Web/Pages rather than the Pages folder used by
            // the other modules.
            RegisterEmbeddedContent(typeof(CALRIBEX.LANVARO.Pages.Oauth2Authorize).Assembly, "Web/Pages/OAuth2/Oauth2Authorize.aspx");
        }
    }
    public class APIEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            // Same handler call as the OAuth prefix above, but with false as the second flag.
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.APIHandler>("api/", true, false);
        }
    }
    public class AdminUIEndpointModule : CALRIBEX.ASF.Module.Endpoint.EndpointModule
    {
        protected override void Register()
        {
            // The control is registered as embedded content only, not bound to a URL here.
            RegisterEmbeddedContent(typeof(CALRIBEX.LANVARO.Pages.Administration.Controls.Authentication).Assembly, "Pages/Administration/Controls/Authentication.ascx");
            // The administration prefix and its three subpaths each map to their own page class,
            // and all four pass the same false, true flag pair.
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.Index>("administration/", "Pages/Administration/Index.aspx", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.LANVARO_Install>("administration/install", "Pages/Administration/LANVARO_Install.aspx", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.Database_Update>("administration/update", "Pages/Administration/Database_Update.aspx", false, true);
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Administration.ExecutePackages>("administration/execute", "Pages/Administration/ExecutePackages.aspx", false, true);
        }
    }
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
            // Matched by the mxcss extension rather than by a path prefix.
            RegisterExtensionHandler<CALRIBEX.LANVARO.Application.Handler.CssHandler>("mxcss", false, false);
            SetDefaultPathHandler<CALRIBEX.LANVARO.Application.Handler.HtmlHandler>();
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.MediaHandler>("mediastore/", true, true);
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.FileStoreHandler>("filestore/", true, true);
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.FileStorePackageHandler>("package/", true, true);
            RegisterPathHandler<CALRIBEX.ASF.Web.Handler.EmbeddedResourceHandler>("resources/", false, true);
            // Unlike the administration pages, the sign-in page passes true as its first flag.
            RegisterEmbeddedAspxHandler<CALRIBEX.LANVARO.Pages.Signin>("signin", "Pages/Signin.aspx", true, true);
        }
    }
}
