/*
 * Declares a desktop application that adds no members to ViewApplication; everything it
 * contributes is stated through attributes naming three dependent controls, three embedded style
 * sheets, two scripts and a script descriptor.
 */
using System.Web.UI;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.UI.Application;
using CALRIBEX.ASF.UI.View;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Attribute;

namespace CALRIBEX.LANVARO.UI.Application
{
    /// <summary>
    /// The Order values are not in source sequence (3, 1, 6); C# gives attribute order no
    /// guaranteed meaning, so only these numbers rank the dependencies against each other.
    /// </summary>
    [DependentType(typeof(ToolBar), Order = 3)]
    [DependentType(typeof(ListControl), Order = 1)]
    [DependentType(typeof(SearchControl), Order = 6)]
    [EmbeddedCssFile("Application/LANVARODesktop.css")]
    [EmbeddedCssFile("Application/LANVARODesktop.ListControl.css")]
    [EmbeddedCssFile("Control/AdvertisementControl.css")]
    [ScriptReference("~/Scripts/Application/LANVARO2Desktop.js", Order = 3)]
    [ScriptReference("~/Scripts/Control/AdvertisementControl.js", Order = 4)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Application.LANVARO2Desktop")]
    public class LANVARO2Desktop : ViewApplication
    {
    }
}
