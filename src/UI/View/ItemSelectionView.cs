/*
 * Registers a check-list collection view, labelled ItemSelectionView, for typeof(Object) with its
 * own context and priority 10. All of its behaviour lives in the referenced script.
 */
using System;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Model.Common;
using System.Web.UI;
namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptReference("~/Scripts/View/ItemSelectionView.js", Order = 1), ScriptDescriptor("CALRIBEX.LANVARO.UI.View.ItemSelectionView"), CollectionView("CheckList", typeof(Object), HasOwnContext = true,Label="ItemSelectionView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](8,9)", Priority = 10), EmbeddedCssFile("View/ItemSelectionView.css")]
    public class ItemSelectionView : View
    {
       
       
    }
}
