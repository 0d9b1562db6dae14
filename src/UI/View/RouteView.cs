/*
 * Provides a map detail view for objects that supply a GIS path and lets the client edit the
 * route. GetData reads the working object at the request pointer and fills markers from its points
 * of interest and a path with coordinates, waypoints, distance, color and edit flags, depending on
 * which provider interfaces it implements. Coordinates are converted with ToDegree before they are
 * sent. Commit writes the submitted waypoints back through IGISUpdatablePathProvider and saves the
 * object. The remaining classes are serializable data contracts for responses, commits, map areas
 * and markers.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.FileStore;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Model.Scheduling;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.View;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Schema;

namespace CALRIBEX.LANVARO.UI.View
{
  [DetailView(typeof(IGISPathProvider), CommitDataType = typeof(RouteViewCommitData), ResponseDataType = typeof(RouteViewResponse), Priority = 1, Label = "MapView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](1,19)")]
  [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.RouteView")]
  [GoogleMapsReference]
  [ScriptReference("~/Scripts/View/RouteView.js", Order = 2)]
  [ScriptReference("~/Scripts/Prototype/google-maps-marker-cluserer.js", Order = 3)]
  [EmbeddedCssFile("View/RouteView.css")]
  public class RouteView : MutatableView<ViewRequestData, RouteViewResponse, RouteViewCommitData>
  {
    public override Object GetContext(ContentPointer pointer)
    {
      // No view context is provided; the view works only from the pointer's working object.
      return null;
    }
    public override RouteViewResponse GetData(ViewRequestData request)
    {
      var workingValue = request.Pointer.GetWorkingObject();
      var data = new RouteViewResponse();
      data.Markers = new List<Marker>();
      var poisProvider = workingValue as IGISPOISProvider;
      // The marker and path sections are independent: an object implementing neither interface
      // yields an empty marker list and a null Path.
      if (poisProvider != null)
      {
        var POIS = poisProvider.GetPOIS();

        if (POIS != null)
          foreach (var POI in POIS)
          {
            var coordinate = POI.GetLocation();
            // Points of interest without a location, or with an empty one, get no marker.
            if (coordinate != null && !coordinate.IsEmpty)
            {
              var marker = new Marker();
              var iconProvider = POI as IIconProvider;
              // Without an icon provider, the marker's Image stays null.
              if (iconProvider != null)
                marker.Image = iconProvider.GetIcon();
              marker.Label = POI.ToString();
              marker.ID = POI.ID;
              marker.Coordinate = coordinate.ToDegree();
              data.Markers.Add(marker);
            }
          }
      }
      var pathProvider = workingValue as IGISPathProvider;
      if (pathProvider != null)
      {
        var path = pathProvider.GetPath();
        // A null path leaves data.Path null, so the client receives markers only.
        if (path != null)
        {
          data.Path = new GISPath();

          var updatablePathProvider = workingValue as IGISUpdatablePathProvider;
          if (updatablePathProvider != null)
          {
            // Always true inside this branch, because updatablePathProvider is non-null only when
            // the working object is an IGISUpdatablePathProvider.
            data.Path.IsEditable = workingValue is IGISUpdatablePathProvider;
            // When the object cannot update its path, RouteType keeps its default value and
            // IsEditable stays false.
            data.Path.RouteType = updatablePathProvider.GetPathType();
          }

          data.Path.ID = pathProvider.ID;
          data.Path.Label = pathProvider.ToString();
          data.Path.Path = new List<Coordinate>();
          data.Path.Waypoints = new List<Coordinate>();
          if (path.Path != null)
            foreach (var item in path.Path)
              data.Path.Path.Add(item.ToDegree());
          // The distance is computed over the full converted Path list, not over the waypoints.
          data.Path.Distance = data.Path.Path.GetDistance();
          if (path.Waypoints != null)
            foreach (var item in path.Waypoints)
              data.Path.Waypoints.Add(item.ToDegree());

          if (workingValue is IColorProvider)
          {
            var colorProvider = workingValue as IColorProvider;
            // The color is set only for an IColorProvider and otherwise stays null.
            data.Path.Color = colorProvider.GetColor().ToHtmlColor();
          }
        }
      }

      return data;
    }
    public override void Commit(ContentPointer pointer, RouteViewCommitData data)
    {
      // The working object must implement IGISUpdatablePathProvider; otherwise the as-cast yields
      // null and SetPath throws NullReferenceException.
      var pathProvider = pointer.GetWorkingObject() as IGISUpdatablePathProvider;
      // The waypoints are passed on as the client sent them; only GetData applies ToDegree.
      pathProvider.SetPath(data.Waypoints);
      pathProvider.Save();
    }
  }
  public class RouteViewCommitData : ViewCommitData
  {
    /// <summary>
    /// The edited waypoints from the client, handed unchanged to SetPath.
    /// </summary>
    public List<Coordinate> Waypoints { get; set; }
  }
  [DataContract]
  public class RouteViewResponse : ViewResponseData
  {
    [DataMember]
    public GISPath Path { get; set; }
    [DataMember]
    public List<Marker> Markers { get; set; }
  }
  [DataContract]
  public class Area
  {
    [DataMember]
    public string Color { get; set; }
    [DataMember]
    public Guid? ID { get; set; }
    [DataMember]
    public string Label { get; set; }
    [DataMember]
    public bool IsEditable { get; set; }
    [DataMember]
    public List<Coordinate> Items { get; set; }
  }

  [DataContract]
  public class GISPath
  {
    /// <summary>
    /// Computed by GetDistance over Path in GetData.
    /// </summary>
    [DataMember]
    public double Distance { get; set; }
    [DataMember]
    public bool IsEditable { get; set; }
    [DataMember]
    public GISPathType RouteType { get; set; }
    [DataMember]
    public string Color { get; set; }
    [DataMember]
    public Guid? ID { get; set; }
    [DataMember]
    public string Label { get; set; }
    /// <summary>
    /// Path carries every route coordinate, while Waypoints carries only the points that Commit
    /// sends back through SetPath.
    /// </summary>
    [DataMember]
    public List<Coordinate> Path { get; set; }
    [DataMember]
    public List<Coordinate> Waypoints { get; set; }
  }
  [DataContract]
  public class Marker
  {
    [DataMember]
    public string Label { get; set; }
    [DataMember]
    public CALRIBEX.ASF.Model.Icon Image { get; set; }
    [DataMember]
    public Guid? ID { get; set; }
    [DataMember]
    public Coordinate Coordinate { get; set; }
  }

  [DataContract]
  public class GoogleMapsViewResponseData : ViewResponseData
  {
    [DataMember]
    public List<Area> Areas { get; set; }
    [DataMember]
    public List<Marker> Markers { get; set; }
  }

  [DataContract]
  public class GoogleMapsViewCommitData : ViewCommitData
  {
    [DataMember]
    public List<Area> Areas { get; set; }
  }

}
