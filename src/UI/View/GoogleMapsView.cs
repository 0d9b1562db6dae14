/*
 * Registers a map view for GIS objects and for area providers, and adds the Google Maps JavaScript
 * API script to the page head, with an API key from app settings when one is set. Validate accepts
 * every collection pointer. For an instance pointer, it loads the entity and resolves the working
 * instance along the navigation path. It then accepts area providers, path providers, or point
 * providers that return at least one point. GetContext returns null.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;

using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Attribute;

using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.GIS;

namespace CALRIBEX.LANVARO.UI.View
{
    public class GoogleMapsReferenceAttribute : CALRIBEX.LANVARO.UI.Control.Attribute.IncludedScriptReferenceAttribute
    {
        public GoogleMapsReferenceAttribute()
            : base()
        {
            this.AddToHead = true;
            // A missing or empty setting gives the URL with no key query; otherwise the key is
            // placed into the key parameter.
            string keystring = ConfigurationManager.AppSettings["Google.Maps.APIKey"];

            if (string.IsNullOrEmpty(keystring))
            {
                Resource =
                string.Format("https://maps.googleapis.com/maps/api/js", keystring);
            }
            else
            {
                Resource =
                string.Format("https://maps.googleapis.com/maps/api/js?key={0}", keystring);
            }
        }
    }

    [CollectionView("GoogleMap", typeof(IGISObject), Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](6,30)", Priority = 1, Label = "MapView")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.GoogleMapsView")]
    [ScriptReference("~/Scripts/View/GoogleMapsView.js", Order = 2)]
    [ScriptReference("~/Scripts/Prototype/google-maps-marker-cluserer.js", Order = 3)]
    [GoogleMapsReference]
    [EmbeddedCssFile("View/GoogleMapsView.css")]
    [DetailView("GoogleMap", typeof(IGISAreaProvider), Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](6,30)", Priority = 1, Label = "MapView")]
    public class GoogleMapsView : View
    {
        public override object GetContext(ASF.ContentPointer pointer)
        {
            return null;
        }

        private bool ValidateInstanceData(ASF.ContentPointer pointer)
        {
            // An empty identifier is rejected before any entity load is tried.
            if (pointer.IsEmptyIdentifier) return false;

            object obj = CALRIBEX.ASF.Model.EntityStore.Load(pointer.Identifier);

            // The type checks below test this resolved instance, not the loaded root entity.
            obj = pointer.Mapping.GetWorkingInstance(obj, pointer.NavigationPath, true);

            // Area and path providers pass without checking their data; only point providers must
            // actually yield content.
            if (obj is IGISAreaProvider)
            {
                return true;
            }

            if (obj is IGISPathProvider)
            {
                return true;
            }

            if (obj is IGISPOISProvider)
            {
                IGISPOISProvider poisprovider = obj as IGISPOISProvider;
                var pois = poisprovider.GetPOIS();

                // A null list or an empty one falls through to false.
                if (pois != null && (pois).Count() > 0) return true;
            }
            return false;
        }


        private bool ValidateCollectionData(ASF.ContentPointer pointer)
        {
            return true;
        }

        public override bool Validate(ASF.ContentPointer pointer)
        {
            if (pointer.IsCollectionPointer) return ValidateCollectionData(pointer);
            else return ValidateInstanceData(pointer);
        }
    }
}
