/*
 * Declares the detail view for Script objects, with the base views hidden, together with the
 * response shape it sends: a title, a start date, categories and a flat list of items. Header and
 * content items share the ScriptViewItem base and are told apart by the Type value each
 * constructor sets.
 */
using System;
using System.Collections.Generic;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF.Model.Common;
using CALRIBEX.ASF.Model.Planning;

namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptReference("~/Scripts/View/ScriptView.js", Order = 2), ScriptDescriptor("CALRIBEX.LANVARO.UI.View.ScriptView"), DetailView("", typeof(Script), Priority = 1, HideBaseViews = true, Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](6,24)", Label = "ScriptView"), EmbeddedCssFile("View/ScriptView.css")]
    public class ScriptView : View
    {

    }

    public class ScriptViewResponse : ViewResponseData
    {
        public String Title { get; set; }
        public DateTime StartDate { get; set; }

        public List<ScriptViewCategory> Categories { get; set; }

        public List<ScriptViewItem> Items { get; set; }
    }

    public class ScriptViewHeaderItem : ScriptViewItem
    {
        public ScriptViewHeaderItem()
        {
            Type = ScriptViewItemType.Header;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Type is already Header before the
        /// other fields are filled.
        /// </summary>
        public ScriptViewHeaderItem(Guid id, String entityPath, String name, int duration) : this()
        {
            ID = id;
            EntityPath = entityPath;
            Duration = duration;
            Name=name;
        }
    }


    public class ScriptViewContentItem : ScriptViewItem
    {
        public ScriptViewContentItem()
        {
            Type = ScriptViewItemType.Item;
        }

        /// <summary>
        /// Follows the same pattern as the header item and adds the person. The chained constructor
        /// sets Type to Item.
        /// </summary>
        public ScriptViewContentItem(Guid id, String entityPath, String name, int duration, String person)
            : this()
        {
            ID = id;
            EntityPath = entityPath;
            Duration = duration;
            Name=name;
            Person = person;
        }

        public String Person { get; set; }
    }
}
