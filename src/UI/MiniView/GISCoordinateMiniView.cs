/*
 * Builds the location mini view for GIS objects. Validate admits stored contents whose type is not
 * a path provider. GetData turns the instance's point location and area bounds into degree
 * coordinates. The point comes from either the writable or the read-only coordinate provider
 * interface, and the writable one is checked first. An area carries its bounds and, if the
 * instance supplies one, an HTML color. Null or empty coordinates leave Marker unset.
 */
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.LANVARO.Resource;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.View;
using System; 
using System.Drawing;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.LANVARO.UI.MiniView
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.GISCoordinateMiniView")]
    [ScriptReference("~/Scripts/MiniView/GISCoordinateMiniView.js", Order = 6)]
    [EmbeddedCssFile("MiniView/GISCoordinateMiniView.css")]
    [DetailMiniView(typeof(IGISObject), "Lokatie", Priority = -100, ResponseType = typeof(GISCoordinateMiniViewData))]
    public class GISCoordinateMiniView : MiniView
    {
        public override Boolean Validate(global::CALRIBEX.ASF.ContentPointer pointer)
        {
            // Returns false for any content type implementing IGISPathProvider, whatever its
            // storage state.
            if (pointer.NavigationClass.ContentType.Inherits<IGISPathProvider>())
                return false;

            return pointer.IsStored;
        }

        public override MiniViewData GetData(global::CALRIBEX.ASF.ContentPointer pointer, System.Object instance)
        {
            var data = new GISCoordinateMiniViewData();
            data.Label = StaticText.Location;

            // If the instance implements both provider interfaces, only the writable Location is
            // read.
            if (instance is IGISCoordinateProvider)
            {
                var single = instance as IGISCoordinateProvider;

                Coordinate coord = single.Location;

                if (coord != null)
                {
                    if (!coord.IsEmpty)
                    {
                        data.Marker = coord.ToDegree();
                    }
                }
            }
            else if (instance is IReadonlyGISCoordinateProvider)
            {
                var single = instance as IReadonlyGISCoordinateProvider;

                Coordinate coord = single.GetLocation();

                if (coord != null)
                {
                    if (!coord.IsEmpty)
                    {
                        data.Marker = coord.ToDegree();
                    }
                }
            }

            // The area check is independent of the marker branch, so the data may carry a marker,
            // an area, both or neither.
            if (instance is IGISAreaProvider)
            {
                var area = instance as IGISAreaProvider;
                data.Area = new Area();
                data.Area.Items = new System.Collections.Generic.List<Coordinate>();

                var bounds = area.GetBounds();
                // Each bound is converted to degrees in order, so the area's point order follows
                // GetBounds.
                foreach (Coordinate c in bounds)
                {
                    data.Area.Items.Add(c.ToDegree());
                }

                if (instance is IColorProvider)
                {
                    var color = instance as IColorProvider;
                    var c = color.GetColor(); 
                    data.Area.Color = c.ToHtmlColor(); 
                }
            }

            return data;
        }
    }

    /// <summary>
    /// Marker and Area stay null when the instance supplies no usable point or no area.
    /// </summary>
    public class GISCoordinateMiniViewData : MiniViewData
    {
        public Coordinate Marker
        {
            get;
            set;
        }

        public Area Area
        {
            get;
            set;
        } 
    }
}
