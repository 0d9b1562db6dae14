/*
 * Provides the tree collection view for ITreeItem content and the hierarchy node data it works
 * with. Nodes link to their parent by ParentID and can also hold children in Items.
 * TreeSelectionData wraps a list of nodes as view response data.
 */
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Template;
using System;
using System.Collections.Generic;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.LANVARO.UI.View
{
    /// <summary>
    /// Forms a tree node; it can be placed by ParentID in a flat list or nested through Items.
    /// </summary>
    public class HierarchyItem
    {
        public Guid ID { get; set; }

        /// <summary>
        /// Null marks a root node.
        /// </summary>
        public Guid? ParentID { get; set; }

        public string Title { get; set; }

        public bool Selectable { get; set; }

        public bool IsSelected { get; set; }

        public List<HierarchyItem> Items { get; set; }
    }

    public class TreeSelectionData : ViewResponseData
    {
        public List<HierarchyItem> Items { get; set; }
    }


    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.TreeSelectionView")]
    [ScriptReference("~/Scripts/View/TreeSelectionView.js", Order = 1)]
    [EmbeddedCssFile("View/TreeSelectionView.css")]
    [CollectionView("Tree", typeof(ITreeItem), Priority = 10, Label = "TreeSelectionView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](8,9)")]
    [DependentType(typeof(CALRIBEX.LANVARO.UI.Control.Input.TreeView))]
    public class TreeSelectionView : View
    {       
        /// <summary>
        /// Turns one tree item into a selectable, unselected node with an empty child list. The
        /// title comes from ToString, and the parent's ID is copied when a parent exists.
        /// </summary>
        private HierarchyItem GetItem(ITreeItem item)
        {
            var parent = item.GetParent();
            
            var tItem = new HierarchyItem();
            tItem.Selectable = true;  
            tItem.Items = new List<HierarchyItem>();         
            tItem.ID = item.ID;
            tItem.Title = item.ToString();

            // A null parent leaves ParentID null, so the node counts as a root.
            if(parent != null)
            {
                tItem.ParentID = parent.ID;
            }

            return tItem;
        }
    }
}
