/*
 * Declares the default detail view that lists widgets for a pointer. It depends on
 * RelatedDataViewer and ToolBar. Validate and GetContext each ask the current application's
 * controls for the widgets, so the view validates only when that list is non-empty.
 * DetailViewSettings carries the list to the client.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Annotation;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Component;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Widget;
using System.Collections.Generic;
using CALRIBEX.ASF.Model.Path.Dynamic;

namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.WidgetView")]
    [ScriptReference("~/Scripts/View/WidgetView.js", Order = 1)]
    [EmbeddedCssFile("View/WidgetView.css")]
    [DetailView("", typeof(object), Priority = 0, Label = "WidgetView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](5,16)")]
    [DependentType(typeof(RelatedDataViewer))]
    [DependentType(typeof(ToolBar))]
    [WidgetTypes]
    public class WidgetView : View
    {
        public override object GetContext(ContentPointer pointer)
        {
            var settings = new DetailViewSettings();

            // Replaces the settings' initial empty list with the fetched list.
            settings.ActivePaths = ApplicationContext.Current.Controls.GetWidgets(pointer);

            return settings;
        }

        public override bool Validate(ContentPointer pointer)
        {
            // Requires at least one widget; a pointer with none hides this view.
            return ApplicationContext.Current.Controls.GetWidgets(pointer).Count > 0;
        }
    }

    /// <summary>
    /// Holds the widget settings for the detail view; the setter accepts null.
    /// </summary>
    public class DetailViewSettings
    {
        private List<WidgetSetting> _activePaths = new List<WidgetSetting>();
        public List<WidgetSetting> ActivePaths
        {
            get { return _activePaths; }
            set { _activePaths = value; }
        }
    }
}
