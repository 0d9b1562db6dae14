/*
 * Registers a map widget for Coordinate values on detail pages that needs Query authorization. It
 * loads the Leaflet map library as well as its own script and stylesheet.
 */
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Prototype/leaflet.js", Order = 2),ScriptReference("~/Scripts/Widget/OpenStreetMapWidget.js", Order = 1), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.OpenStreetMapWidget"), DetailWidget("OpenStreetMap", AuthorizationLevel.Query, typeof(Coordinate)), EmbeddedCssFile("Widget/OpenStreetMapWidget.css")]
    public class OpenStreetMapWidget : WidgetControl
    {
    }
}
