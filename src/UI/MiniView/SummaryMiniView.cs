/*
 * Shows a content's summary text. GetData returns null for instances without ISummaryProvider and
 * otherwise pairs GetSummary's result with the localized summary label.
 */
using System;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.Resource;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.MiniView
{
    [EmbeddedCssFile("MiniView/SummaryMiniView.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.SummaryMiniView")]
    [DetailMiniView(typeof(ISummaryProvider), "Samenvatting", Priority = -99, ResponseType = typeof(SummaryMiniViewData))]
    [ScriptReference("~/Scripts/MiniView/SummaryMiniView.js", Order = 6)]
    public class SummaryMiniView : MiniView
    {
        public override MiniViewData GetData(global::CALRIBEX.ASF.ContentPointer pointer, Object instance)
        {
            var summary = instance as ISummaryProvider;
            if (summary == null)
                return null;

            // The summary string is passed through as returned, including null.
            return new SummaryMiniViewData { Label = StaticText.Summary, Summary = summary.GetSummary() };
        }
    }

    /// <summary>
    /// Also the base of the scheduler mini view's data type.
    /// </summary>
    public class SummaryMiniViewData : MiniViewData
    {
        public String Summary
        {
            get;
            set;
        }
    }
}
