/*
 * Declares a view manager that adds no members to its Manager base and states its needs through
 * attributes: tab strip, mini view and breadcrumb dependencies, six embedded style sheets, and
 * five scripts ordered 1, 2, 3, 4 and 6.
 */
using System;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Grammar;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.UI;
using CALRIBEX.ASF.UI.Adapter;
using CALRIBEX.ASF.UI.Content;
using CALRIBEX.ASF.UI.Settings;
using CALRIBEX.ASF.UI.View;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Component;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using AttrDependentType = CALRIBEX.LANVARO.UI.Attribute.DependentTypeAttribute;


namespace CALRIBEX.LANVARO.UI
{
    /// <summary>
    /// Only TabStrip sets an Order; the mini view and breadcrumb dependencies leave Order at the
    /// attribute's default.
    /// </summary>
    [AttrDependentType(typeof(TabStrip), Order = 1)]
    [AttrDependentType(typeof(MiniViewComponent))]
    [AttrDependentType(typeof(Control.BreadCrumb))]
    [EmbeddedCssFile("Manager/ViewManager.css")]
    [EmbeddedCssFile("Manager/ViewManager.ToolBar.css")]
    [EmbeddedCssFile("View/DetailView.css")]
    [EmbeddedCssFile("View/TaskBasedView.css")]
    [EmbeddedCssFile("View/View.css")]
    [EmbeddedCssFile("View/SplitView.css")]
    [ScriptReference("~/Scripts/ViewManager.js", Order = 1)]
    [ScriptReference("~/Scripts/View/View.js", Order = 2)]
    [ScriptReference("~/Scripts/View/MutatableView.js", Order = 3)]
    [ScriptReference("~/Scripts/View/DetailView.js", Order = 4)]
    [ScriptReference("~/Scripts/Control/ImageViewer.js", Order = 6)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ViewManager")]
    public class ViewManager : CALRIBEX.LANVARO.UI.Manager
    {

    }
}
