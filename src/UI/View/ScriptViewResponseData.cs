/*
 * Defines plain data classes for script view items, categories and notes. ScriptViewItem keeps its
 * notes in a list and names its kind through a ScriptViewItemType value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace CALRIBEX.LANVARO.UI.View
{
    /// <summary>
    /// Lists two subclasses so the data contract serializer can handle them wherever a
    /// ScriptViewItem is expected.
    /// </summary>
    [KnownType(typeof(ScriptViewHeaderItem))]
    [KnownType(typeof(ScriptViewContentItem))]
    public class ScriptViewItem
    {
        public System.Collections.Generic.List<ScriptViewItemNote> Notes { get; set; }
        public string EntityPath { get; set; }
        public Guid ID { get; set; }
        public ScriptViewItemType Type { get; set; }

        public int Duration { get; set; }
        public string Name { get; set; }

    }

    public class ScriptViewCategory
    {
        public Guid ID { get; set; }
        public string Label { get; set; }
    }

    public class ScriptViewItemNote
    {
        public Guid ID { get; set; }
        public string Text { get; set; }

    }
}
