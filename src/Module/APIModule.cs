/*
 * Registers the application's HTTP API with the framework when the module initializes. Nine
 * handlers are bound to URL path prefixes, each with an endpoint security level. The model store,
 * entity store and lanvaro endpoints use APISecured. Export, artwork, attachment, metadata and the
 * OAuth2 and forms authentication endpoints are anonymous. The module also exposes the embedded
 * OAuth2 authorize page and registers thirteen named entity store formats, each backed by a
 * builtin format handler.
 */
using CALRIBEX.ASF.API.Handler;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.ASF.Web.Handler;
using CALRIBEX.ASF.Web.Login;
using CALRIBEX.LANVARO.Pages;
using CALRIBEX.LANVARO.Service;
using System.ServiceModel;
using System.Web;
using System.Xml.Serialization;

namespace CALRIBEX.LANVARO.Module
{
    /// <summary>
    /// <seealso cref="CALRIBEX.ASF.Module.Module"/>
    /// </summary>
    public class APIModule : CALRIBEX.ASF.Module.Module
    {
        /// <summary>
        /// Initializes this instance of the module
        /// </summary>
        protected override void Initialize()
        {
            this.RegisterHandler<ExportAPI>(EndpointSecurer.Anonymous, true).AddPath("api/export/");
            this.RegisterHandler<ModelStoreAPI>(EndpointSecurer.APISecured, true).AddPath("api/mappingstore/");
            this.RegisterHandler<ArtworkStoreAPI>(EndpointSecurer.Anonymous, true).AddPath("api/artworkstore/");
            this.RegisterHandler<AttachmentStoreAPI>(EndpointSecurer.Anonymous, true).AddPath("api/attachmentstore/");
            // The {format} segment is a placeholder in this path; the names passed to
            // RegisterEntityStoreFormat below, such as "table" or "geo", are the registered entity
            // store format names.
            this.RegisterHandler<EntityStoreAPI>(EndpointSecurer.APISecured, true).AddPath("api/entitystore/{format}/");
            this.RegisterHandler<MetaDataAPI>(EndpointSecurer.Anonymous, true).AddPath("api/meta/");
            this.RegisterHandler<MXMSAPI>(EndpointSecurer.APISecured, true).AddPath("api/lanvaro/");
            // The authentication endpoints are anonymous, so a caller can reach them before
            // holding any credentials. The OAuth2 handler sits under uas/ rather than api/.
            this.RegisterHandler<OAuth2AuthenticationServiceHandler>(EndpointSecurer.Anonymous, true).AddPath("uas/oauth/");
            this.RegisterHandler<FormsAuthenticationAPI>(EndpointSecurer.Anonymous, true).AddPath("api/uas/forms/");

            // Makes the OAuth2 authorize page, stored in the assembly that contains
            // Oauth2Authorize, servable at that relative path.
            this.RegisterEmbeddedContent(typeof(Oauth2Authorize).Assembly, "Web/Pages/OAuth2/Oauth2Authorize.aspx");

            //formats
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.KeyValueFormatHandler>("keyvalue");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.TabularFormatHandler>("table");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.GeoFormatHandler>("geo");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.CalendarFormatHandler>("calendar");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.GalleryFormatHandler>("gallery");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.ObjectTreeFormatHandler>("entity");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.ExtendedObjectTreeFormatHandler>("extendedentity");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.FinancialDataFormatHandler>("financial");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.SummaryFormatHandler>("summary");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.HierarchialFormatHandler>("hierarchy");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.DynamicFormApiHandler>("dynamicform");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.ListIndexHandler>("listindex");
            this.RegisterEntityStoreFormat<CALRIBEX.ASF.API.Handler.Builtin.CheckedListHandler>("checkedlist");

        }
    }
}
