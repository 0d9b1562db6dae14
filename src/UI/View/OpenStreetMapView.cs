/*
 * Offers a map collection view for GIS objects and decides whether a given pointer has anything to
 * show on the map. Validate branches on the pointer kind. Collection pointers are always accepted.
 * A single-object pointer is accepted only if its loaded entity, resolved along the navigation
 * path, provides an area, a path or at least one point of interest. GetContext sends no extra
 * settings to the client.
 */
using System;
using System.Linq;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Model.Common;
using System.Web.UI;

namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptReference("~/Scripts/View/OpenStreetMapView.js", Order = 1), ScriptReference("~/Scripts/Prototype/leaflet.markercluster.js", Order = 3), ScriptReference("~/Scripts/Prototype/leaflet.js", Order = 2), ScriptReference("~/Scripts/Prototype/leaflet.polyline.encoded.js",Order=4), ScriptDescriptor("CALRIBEX.LANVARO.UI.View.OpenStreetMapView"), CollectionView("GoogleMap", typeof(IGISObject), Label = "MapView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](6,30)", Priority = 1), EmbeddedCssFile("View/OpenStreetMapView.css")]
    public class OpenStreetMapView : View
    {
        

        public override object GetContext(ContentPointer pointer)
        {
            return null;
        }

        /// <summary>
        /// Fails for an empty identifier before any load. Otherwise it loads the root entity and
        /// walks the navigation path to the object actually shown.
        /// </summary>
        private bool ValidateInstanceData(ContentPointer pointer)
        {
            if (pointer.IsEmptyIdentifier)
                return false;
            object instance = EntityStore.Load(pointer.Identifier);
            instance = pointer.Mapping.GetWorkingInstance(instance, pointer.NavigationPath, true);
            if (instance is IGISAreaProvider)
            {
                return true;
            }
            else if (instance is IGISPathProvider)
            {
                return true;
            }
            else if (instance is IGISPOISProvider)
            {
                // A points-of-interest provider passes only when GetPOIS returns a non-null,
                // non-empty sequence. An empty or null result falls through to false.
                var pois = (instance as IGISPOISProvider).GetPOIS();
                if (pois != null && pois.Count()>0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool ValidateCollectionData(ContentPointer pointer)
        {
            return true;
        }

        public override bool Validate(ContentPointer pointer)
        {
            if (pointer.IsCollectionPointer)
            {
                return ValidateCollectionData(pointer);
            }
            else
            {
                return ValidateInstanceData(pointer);
            }
        }
    }
}
