/*
 * Declares a detail widget named GoogleMaps for Coordinate values at authorization level RWO, with
 * its client script and embedded stylesheet; the class adds no members, so its behaviour comes
 * from WidgetControl and these attributes.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Core;
using CALRIBEX.ASF.Configuration;
using CALRIBEX.ASF.Session;
using CALRIBEX.ASF.Scene;
using CALRIBEX.ASF.Security;

using CALRIBEX.LANVARO.UI;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.ASF.Model.GIS;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.GoogleMapsWidget")]
    [EmbeddedCssFile("Widget/GoogleMapsWidget.css")]
    [ScriptReference("~/Scripts/Widget/GoogleMapsWidget.js", Order = 1)]
    [DetailWidget("GoogleMaps", AuthorizationLevel.RWO, typeof(Coordinate))]
    public class GoogleMapsWidget: WidgetControl
    {

    }
}
