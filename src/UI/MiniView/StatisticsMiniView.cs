/*
 * Builds a statistics panel for a stored content item by asking the mapping store for that item's
 * statistics over the last month. Each statistic becomes an item that pairs its name with a Google
 * Chart line-chart URL. Validate returns true only for stored pointers that have statistics.
 * GetData and GetUrl share one date range, and each statistic's chart data is computed from the
 * entity loaded again for it.
 */
using System;
using System.Collections.Generic;

using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Statistics;
using CALRIBEX.ASF.Model.Statistics.Charting;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;


namespace CALRIBEX.LANVARO.UI.MiniView
{
    public class StatisticsMiniViewDataItem
    {
        public string Label { get; set; }
        public string Url { get; set;}
    }

    public class StatisticsMiniViewData : MiniViewData
    {
        public List<StatisticsMiniViewDataItem> Items { get; set; }
    }

    [ScriptReference("~/Scripts/MiniView/StatisticsMiniView2.js", Order = 6)]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.StatisticsMiniView")]
    [EmbeddedCssFile("MiniView/StatisticsMiniView.css")]
    [DetailMiniView(typeof(object), "Statistics", Priority = 100, ResponseType = typeof(StatisticsMiniViewData))]
    public class StatisticsMiniView : MiniView
    {
        public override MiniViewData GetData(ContentPointer pointer, object instance)
        {
            var endDate = DateTime.Today;
            // Starts one calendar month before today; AddMonths clamps the day to the shorter
            // month's last day.
            var startDate = endDate.AddMonths(-1);
            var result = new StatisticsMiniViewData();

            result.Label = Resource.StaticText.Statistics;
            result.Items = new List<StatisticsMiniViewDataItem>();

            var statistics = MappingStore.GetStatistics(pointer, startDate, endDate);
            foreach (var statistic in statistics)
            {
                var item = new StatisticsMiniViewDataItem();
                item.Label = statistic.Name;
                // The same range is passed so the chart covers exactly the queried period.
                item.Url = GetUrl(pointer, statistic, startDate, endDate);
                result.Items.Add(item);
            }

            return result;
        }

        private string GetUrl(ContentPointer pointer, IEntityStatistic statistic, DateTime startDate, DateTime endDate)
        {            
            var entity = EntityStore.Load(pointer.Identifier);
            var chartData = statistic.GetData(entity, startDate, endDate);
            return GoogleChart.ToChart(ChartType.LineChart, chartData);
        }

        public override bool Validate(ContentPointer pointer)
        {
            // Because && short-circuits, HasStatistics is never queried for unsaved pointers.
            return pointer.IsStored && MappingStore.HasStatistics(pointer);
        }        
    }
}
