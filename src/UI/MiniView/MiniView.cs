/*
 * Base class for mini-views, with a static registry holding one shared instance of each mini-view
 * type. The static constructor fills the registry from the application's control list on first use
 * of MiniView. The static GetData asks the application which mini-view configurations apply to a
 * pointer and view. It then collects each instance's data for the pointer's working instance and
 * drops null results. Subclasses override the instance GetData and Validate.
 */
using System; 
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Framework;
using CALRIBEX.LANVARO.UI.View;

namespace CALRIBEX.LANVARO.UI.MiniView {
  [EmbeddedCssFile("MiniView/MiniView.css")]
  [EmbeddedCssFile("MiniView/MiniView.ToolBar.css")]
  [ScriptReference("~/Scripts/MiniView/MiniView.js", Order = 6)]
  public abstract class MiniView: JavascriptControl, IMiniView {
    #region Static constructor
    ///<summary>This dictionary contains instances of all miniviews.</summary>
    private static Dictionary<Type, MiniView> _miniViews = new Dictionary<Type, MiniView>();

    /// <summary>
    /// Gets all subclasses mini-views and store them in the dictionary.
    /// </summary>    
    static MiniView() {
      Initialize();
    }
    #endregion

    public MiniView() {
    }

    public virtual MiniViewData GetData(ContentPointer pointer, object instance) {
      return null;
    }

    public virtual bool Validate(ContentPointer pointer) {
      return true;
    }

    public static bool Validate(IView view, Type miniviewType, ContentPointer pointer) {
      // Both the mini-view's own check and the view's check must pass; an unregistered type counts
      // as invalid.
      if (_miniViews.ContainsKey(miniviewType)) {
        var miniview = _miniViews[miniviewType];
        bool isValid=miniview.Validate(pointer);
        if(isValid) 
          return view.Validate(pointer, miniview);
      }
      return false;
    }

    /// <summary>
    /// Entries are added with Dictionary.Add, so calling this again after the static constructor
    /// throws on the first type that is already registered.
    /// </summary>
    public static void Initialize() {
      var miniviewTypes = ApplicationContext.Current.Controls.GetMiniViews();
      foreach (var type in miniviewTypes) {
        var instance=(MiniView)Activator.CreateInstance(type);
        _miniViews.Add(type, instance);
      }
    }
    /// <summary>
    /// Calculates the miniview data for the specified content pointer.
    /// </summary>
    public static List<MiniViewData> GetData(ContentPointer pointer, IView view) {
      var data=new List<MiniViewData>();
      var instance=pointer.GetWorkingInstance();
      var configurations=ApplicationContext.Current.Controls.GetMiniViews(pointer, view);
      foreach (var configuration in configurations) {
        // The indexer throws if a configuration names a type that the registry lacks.
        var miniview=_miniViews[configuration.ControlType];
        var miniviewData=miniview.GetData(pointer, instance);
        if(miniviewData!=null) {
          // The client-side type name comes from the configuration and overwrites any value the
          // mini-view set.
          miniviewData.JavascriptType=configuration.Type;
          data.Add(miniviewData);
        }
      }
      return data;
    }
  }
}
