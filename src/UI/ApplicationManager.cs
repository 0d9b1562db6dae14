/*
 * Declares the page-level client control that pulls in the application's scripts, stylesheets and
 * dependent controls, and registers itself as the single instance for the current request. The
 * attribute list on the class gives the client framework the script files, embedded CSS files and
 * dependent control types to load, each with an Order value. Construction stores the instance in
 * the request's item dictionary so other code can reach it through Current. Creating a second one
 * in the same request throws.
 */
namespace CALRIBEX.LANVARO.UI
{
    using System;
    using System.ComponentModel;
    using System.Web;
    using System.Web.Hosting;
    using System.Web.UI;
    using CALRIBEX.ASF;
    using CALRIBEX.LANVARO.UI.Control.Attribute;
    using CALRIBEX.LANVARO.Config;
    using CALRIBEX.LANVARO.UI.Control;
    using CALRIBEX.LANVARO.UI.Attribute;
    using CALRIBEX.LANVARO.UI.Control.Input;
    using CALRIBEX.LANVARO.UI.Widget;
   
    

    // Several entries share an Order value, such as ModelStoreManager.js and ControlRegister.js at
    // 6. Entries with no Order fall back to whatever default the attribute defines.
    [
    ScriptDescriptor( "CALRIBEX.LANVARO.UI.ApplicationManager"),
    IncludedScriptReference("Service/ProfileService.svc/jsdebug", Order = 1),
    DependentType(typeof(NotificationCenter),Order = 4),
    DependentType(typeof(ListControl), Order = 5),
    DependentType(typeof(BreadCrumb), Order=10),
    DependentType(typeof(DatesSlider)),
    DependentType(typeof(ToolBar), Order = 6),
    DependentType(typeof(SearchControl),Order=7),
    DependentType(typeof(CompactCalendar)),
    DependentType(typeof(CALRIBEX.LANVARO.UI.Framework.RobotoFont), Order = 1),

    ScriptReference("~/Scripts/APIClient.js",Order=0),
    ScriptReference("~/Scripts/ContentPointer.js", Order = 4),
    ScriptReference("~/Scripts/ApplicationManager.js", Order = 5),
    ScriptReference("~/Scripts/ModelStoreManager.js", Order = 6),
    ScriptReference("~/Scripts/ControlRegister.js", Order = 6),
    ScriptReference("~/Scripts/WindowManager.js", Order = 7),
    ScriptReference("~/Scripts/Window.js", Order = 8),

    ScriptReference("~/Scripts/Control/DetailedList.js", Order = 9),
    ScriptReference("~/Scripts/View/View.js", Order = 9),

    ScriptReference("~/Scripts/Prototype/jquery.json.date-serialization.js", Order = 9),

    ScriptReference("~/Scripts/View/APIView.js", Order = 11),
    ScriptReference("~/Scripts/View/APICollectionView.js", Order = 12),

    ScriptReference("~/Scripts/View/DashboardView.js", Order = 13),

    ScriptReference("~/Scripts/MiniView/AttachmentsMiniView.js", Order = 14),
    ScriptReference("~/Scripts/MiniView/OrphanedSingleAttachmentMiniView.js", Order = 15),
    ScriptReference("~/Scripts/MiniView/OrphanedMultipleAttachmentMiniView.js", Order = 15),
    ScriptReference("~/Scripts/MiniView/MultipleImageMiniView.js", Order = 15),
    ScriptReference("~/Scripts/MiniView/SingleImageMiniView.js", Order = 16),
    ScriptReference("~/Scripts/MiniView/SingleAttachmentMiniView.js", Order = 16),
    ScriptReference("~/Scripts/MiniView/MultipleAttachmentMiniView.js", Order = 16),

    ScriptReference("~/Scripts/Control/ImageViewer.js", Order = 17),

    ScriptReference("~/Scripts/Component/ImageEditor.js", Order = 18),
    ScriptReference("~/Scripts/Prototype/jquery.Jcrop.min.js", Order = 19),
    EmbeddedCssFile( "MiniView/ImageMiniView.css"),
    EmbeddedCssFile( "MiniView/AttachmentsMiniView.css"),

    EmbeddedCssFile( "Component/YouTubeSearch.css"),
    EmbeddedCssFile( "Component/ImageEditor.css"),

    EmbeddedCssFile("Prototype/jquery.jcrop.css"),

    EmbeddedCssFile( "Control/DetailedList.css"),

    EmbeddedCssFile( "MiniView/ImageMiniView.css"),
    EmbeddedCssFile("MiniView/MiniView.ToolBar.css"),
    EmbeddedCssFile( "ApplicationManager.css"),
    EmbeddedCssFile( "LANVAROLoader.css"),
    EmbeddedCssFile( "View/View.css"),
    EmbeddedCssFile( "View/DetailView.css"),
    EmbeddedCssFile( "View/DashboardView.css"),
    EmbeddedCssFile( "View/TaskBasedView.css"),
    EmbeddedCssFile( "View/SummaryView.css") 
    ]
    public class ApplicationManager : JavascriptControl
    {
        // Starts as a fresh settings object, so Settings is non-null unless a caller assigns null.
        private ApplicationSettings _settings = new ApplicationSettings();

        // The persistence and designer attributes let the settings be written as an inner element
        // of the control's markup rather than as an attribute.
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Client")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ApplicationSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }


        // Looks up the instance for the current HTTP request in HttpContext.Items, keyed by the
        // ApplicationManager type, and returns null before one is constructed. It needs a live
        // HttpContext, since HttpContext.Current is dereferenced directly.
        public static ApplicationManager Current
        {
            get
            {
                return HttpContext.Current.Items[typeof(ApplicationManager)] as ApplicationManager;
            }
            private set
            {
                // Rejects a second registration within the same request. Items belongs to a single
                // request, so each new request starts with no instance.
                if (Current != null)
                {
                    throw new Exception("Only one Applicationmanager is allowed per page.");
                }
                HttpContext.Current.Items[typeof(ApplicationManager)] = value;
            }
        }

        // Registers the new instance as Current, so constructing a second one in one request
        // throws from the setter.
        public ApplicationManager()
        {
            Current = this;
        }

    }

    
}
