/*
 * Response data for a family diagram view: a flat list of items, each linked to its parents by ID
 * and carrying a title, a description and two image strings.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace CALRIBEX.LANVARO.UI.View
{
    public class FamilyDiagramViewData : ViewResponseData
    {
        public List<FamilyDiagramItem> Items { get; set; }
    }

    public class FamilyDiagramItem
    {
        public Guid ID { get; set; }
        /// <summary>
        /// Entries refer to other items' ID values rather than holding item objects.
        /// </summary>
        public List<Guid> Parents { get; set; }
        public String Title { get; set; }
        public String Description { get; set; }

        /// <summary>
        /// The resized image
        /// </summary>
        public String Image { get; set; }

        /// <summary>
        /// The Original image
        /// </summary>
        public String OptimizedImage { get; set; }
    }

}
