// Stand-in for the CALRIBEX.ASF framework's own handlers. They are host features that this
// stand-in does not provide: each answers 501 Not Implemented.
using System.Web;

namespace CALRIBEX.ASF.Web.Handler
{
    public abstract class HostFeatureHandler : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            context.Response.StatusCode = 501;
        }
    }

    public class MediaHandler : HostFeatureHandler { }
    public class FileStoreHandler : HostFeatureHandler { }
}

namespace CALRIBEX.ASF.API.Handler
{
    using CALRIBEX.ASF.Web.Handler;

    public class ExportAPI : HostFeatureHandler { }
    public class ModelStoreAPI : HostFeatureHandler { }
    public class ArtworkStoreAPI : HostFeatureHandler { }
    public class AttachmentStoreAPI : HostFeatureHandler { }
    public class EntityStoreAPI : HostFeatureHandler { }
    public class MetaDataAPI : HostFeatureHandler { }
}

namespace CALRIBEX.ASF.Web.Login
{
    using CALRIBEX.ASF.Web.Handler;

    public class OAuth2AuthenticationServiceHandler : HostFeatureHandler { }
    public class FormsAuthenticationAPI : HostFeatureHandler { }
}

namespace CALRIBEX.ASF.API.Handler.Builtin
{
    public class KeyValueFormatHandler { }
    public class TabularFormatHandler { }
    public class GeoFormatHandler { }
    public class CalendarFormatHandler { }
    public class GalleryFormatHandler { }
    public class ObjectTreeFormatHandler { }
    public class ExtendedObjectTreeFormatHandler { }
    public class FinancialDataFormatHandler { }
    public class SummaryFormatHandler { }
    public class HierarchialFormatHandler { }
    public class DynamicFormApiHandler { }
    public class ListIndexHandler { }
    public class CheckedListHandler { }
}
