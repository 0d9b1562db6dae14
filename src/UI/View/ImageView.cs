/*
 * Serves a collection view that turns query results into image items for the client. Validate
 * admits a pointer only when its navigation class names a default media group, GetContext hands
 * out fresh settings, and GetData runs the request's query and builds one item per entity. Each
 * item gets an artwork URL sized by width 250, an HTML summary when the entity can write one, and
 * its ID and text. The data contract classes below carry requests and responses, including grid
 * view shapes that ImageView itself never reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Web.UI;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.UI;
using CALRIBEX.ASF.UI.View;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.View
{
    [CollectionView(typeof(object), Label = "ImageView", Priority = 1, Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](8,17)", RequestDataType = typeof(ImageViewRequestData), ResponseDataType = typeof(ImageViewResponseData))]
    [EmbeddedCssFile("View/ImageView.css")]
    [ScriptReference("~/Scripts/View/ImageView.js", Order = 2)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.ImageView")]
    public class ImageView : View<ImageViewRequestData, ImageViewResponseData>
    {
        public override bool Validate(ContentPointer pointer)
        {
            // Null and empty both fail, so a navigation class without a default media group makes
            // this view invalid for the pointer.
            return !String.IsNullOrEmpty(pointer.NavigationClass.DefaultMediaGroup);
        }

        public override object GetContext(ContentPointer pointer)
        {
            // A new settings object is built on every call, so nothing is shared between pointers
            // or requests.
            return new ImageViewSettings();
        }

        public override ImageViewResponseData GetData(ImageViewRequestData request)
        {
            var data = new ImageViewResponseData();

            data.Items = new List<ImageItem>();

            // The query is scoped by the current application pointer, not by anything in the
            // request; request.Query supplies only the query settings.
            var queryResults = QueryStore.GetQuery(ApplicationContext.Current.Pointer, request.Query);

            // A null result still returns a response with an empty, non-null item list.
            if (queryResults == null)
            {
                return data;
            }
            string srcUrl;
            ImageItem item;
            foreach (IEntity entity in queryResults)
            {
                // The width-250 alternate size becomes Url; Thumbnail is never set here and stays
                // null.
                srcUrl = entity.GetDefaultArtworkUrlInfo().GetAlternateSizeByWidth(250);
                item = new ImageItem();
                item.Url = srcUrl;
                // Entities that are not summary providers leave Summary null.
                if (entity is ISummaryProvider)
                {
                    var summaryProvider = entity as ISummaryProvider;
                    // The summary HTML is rendered into an in-memory string through an
                    // HtmlTextWriter, then read back with ToString.
                    StringWriter stringWriter = new StringWriter();
                    HtmlTextWriter writer = new HtmlTextWriter(stringWriter);
                    try
                    {
                        summaryProvider.WriteSummary(writer);
                        item.Summary = stringWriter.ToString();
                    }
                    catch (Exception ex)
                    {
                        // A failing summary is logged under the item's type and swapped for a
                        // resource message, so one bad entity does not stop the rest of the list.
                        Logging.TraceError(item.GetType(), ex);
                        item.Summary = CALRIBEX.ASF.Resources.ExceptionMessage.FailedToGenerateSummary;
                    }

                }
                item.ID = entity.ID.ToString();
                item.Text = entity.ToString();
                data.Items.Add(item);
            }
            return data;
        }
    }

    #region support class

    [DataContract]
    public class ImageViewRequestData : ViewRequestData
    {
        [DataMember]
        public QuerySettings Query { get; set; }
    }

    [DataContract]
    public class ImageViewResponseData : ViewResponseData
    {
        [DataMember]
        public List<ImageItem> Items { get; set; }
    }

    [DataContract]
    public class ImageItem
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Thumbnail { get; set; }

        [DataMember]
        public string Summary { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Text { get; set; }
    }

    /// <summary>
    /// The grid request pairs a query with the column names to output; the response adds a virtual
    /// item count and start index for paging.
    /// </summary>
    [DataContract]
    public class GridViewRequestData : ViewRequestData
    {
        [DataMember]
        public List<string> OutputColumns { get; set; }

        [DataMember]
        public QuerySettings Query { get; set; }
    }

    [DataContract]
    public class GridViewResponseData : ViewResponseData
    {
        [DataMember]
        public List<EntityData> Items { get; set; }

        [DataMember]
        public long VirtualItemCount { get; set; }

        [DataMember]
        public int StartIndex { get; set; }
    }

    #endregion
}
