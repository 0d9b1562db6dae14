// Stand-in for the CALRIBEX.ASF framework's model contracts: the interfaces an application's
// entities implement to take part in views and mini-views, and the framework's own planning,
// scheduling and statistics types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Model.GIS;

namespace CALRIBEX.ASF.Model
{
    /// <summary>Paging and a search text for a query.</summary>
    [DataContract]
    public class QuerySettings
    {
        [DataMember] public string Querystring { get; set; }
        [DataMember] public int Amount { get; set; }
        [DataMember] public int StartIndex { get; set; }
    }

    [DataContract]
    public class KeyValueItem
    {
        [DataMember] public string Key { get; set; }
        [DataMember] public string Value { get; set; }
    }

    public interface ITreeItem : IEntity
    {
        ITreeItem GetParent();
    }

    public interface IFamilyTreeItem : IEntity
    {
        IEnumerable<IFamilyTreeItem> GetParents();
    }

    public interface IDescriptionItem
    {
        string GetDescription();
    }

    public interface IIconProvider
    {
        Icon GetIcon();
    }

    public interface IColorProvider
    {
        System.Drawing.Color GetColor();
    }
}

namespace CALRIBEX.ASF.Model.GIS
{
    public enum GISPathType
    {
        Route,
        Line,
    }

    public interface IGISObject { }

    public interface IGISAreaProvider : IGISObject
    {
        IEnumerable<Coordinate> GetBounds();
    }

    public class GISPath
    {
        public IEnumerable<Coordinate> Path { get; set; }
        public IEnumerable<Coordinate> Waypoints { get; set; }
    }

    public interface IGISPathProvider : IGISObject
    {
        Guid ID { get; }
        GISPath GetPath();
    }

    public interface IGISUpdatablePathProvider : IGISPathProvider
    {
        GISPathType GetPathType();
        void SetPath(List<Coordinate> path);
        void Save();
    }

    public interface IReadonlyGISCoordinateProvider : IGISObject
    {
        Guid ID { get; }
        Coordinate GetLocation();
    }

    public interface IGISCoordinateProvider : IGISObject
    {
        Coordinate Location { get; }
    }

    public interface IGISPOISProvider : IGISObject
    {
        IEnumerable<IReadonlyGISCoordinateProvider> GetPOIS();
    }
}

namespace CALRIBEX.ASF.Model.Scheduling
{
    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
    }

    public class ScheduleSettings
    {
        public static ScheduleSettings Default => new ScheduleSettings { Days = DaysOfWeek.None, Interval = 1, StartDate = DateTime.Today };

        public DaysOfWeek Days { get; set; }
        public int Interval { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public interface ISchedulable : IEntity
    {
        ScheduleSettings GetSchedule();
        void SetSchedule(DaysOfWeek days, DateTime startDate, DateTime? endDate, int interval);
    }

    public interface ICalendarItem
    {
        Guid ID { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
    }

    public interface IReadOnlyCalendar { }

    public interface IReadOnlyCalendarItem
    {
        DateTime StartDate { get; }
    }
}

namespace CALRIBEX.ASF.Model.Planning
{
    /// <summary>A script document.</summary>
    public class Script : IEntity
    {
        public Guid ID { get; set; }
        public long Index { get; set; }
        public string Text { get; set; }
    }
}

namespace CALRIBEX.ASF.Model.Accounting
{
    [DataContract]
    public class DebitorBookingData
    {
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public decimal Amount { get; set; }
    }

    public interface IDebitor : IEntity { }
}

namespace CALRIBEX.ASF.Model.Dashboard
{
    public interface ISummaryable { }

    /// <summary>An entity type whose collection has a dashboard.</summary>
    public interface IDashboardProvider { }
}

namespace CALRIBEX.ASF.Model.Statistics
{
    public interface IEntityStatistic
    {
        string Name { get; }
        IEnumerable<KeyValuePair<DateTime, double>> GetData(IEntity entity, DateTime from, DateTime until);
    }
}

namespace CALRIBEX.ASF.Model.CRM.Planning.Tasks
{
    public interface ITaskable : IEntity { }
    public interface IPlannable : IEntity { }
    public interface IPeriodBasedTaskable : ITaskable { }

    public class TaskCategory
    {
        public string Name { get; set; }
    }

    /// <summary>A task that can be planned.</summary>
    public class TaskAlternate : IEntity
    {
        public Guid ID { get; set; }
        public long Index { get; set; }
        public string Name { get; set; }
        public TaskCategory Category { get; set; }
    }

    [DataContract]
    public class NeededPosition
    {
        [DataMember] public Guid TaskID { get; set; }
        [DataMember] public int Amount { get; set; }
    }

    [DataContract]
    public class Position
    {
        [DataMember] public Guid ID { get; set; }
        [DataMember] public Guid TaskID { get; set; }
        [DataMember] public Guid EntityID { get; set; }
        [DataMember] public DateTime? StartDate { get; set; }
        [DataMember] public DateTime? EndDate { get; set; }
    }

    /// <summary>The plan of one entity: how many of each task it needs and who fills them.</summary>
    public class TaskPlanner : IEntity
    {
        public Guid ID { get; set; }
        public long Index { get; set; }
        public Guid OwnerID { get; set; }
        public List<NeededPosition> Needed { get; set; } = new List<NeededPosition>();
        public List<Position> Plan { get; set; } = new List<Position>();

        public static TaskPlanner GetPlanner(IEntity entity)
        {
            var planner = EntityStore.Query<TaskPlanner>().FirstOrDefault(p => p.OwnerID == entity.ID);
            if (planner == null)
            {
                planner = new TaskPlanner { OwnerID = entity.ID };
                EntityHelper.Save(planner);
            }
            return planner;
        }

        public List<NeededPosition> GetNeededPositions() => Needed.ToList();

        public List<Position> GetPlan() => Plan.ToList();

        public void SetMaxAmount(Guid task, int amount)
        {
            Needed.RemoveAll(n => n.TaskID == task);
            if (amount > 0) Needed.Add(new NeededPosition { TaskID = task, Amount = amount });
            EntityHelper.Save(this);
        }

        public void AddPosition(Guid task, Guid entity) => AddPosition(task, entity, null, null);

        public void AddPosition(Guid task, Guid entity, DateTime? start, DateTime? end)
        {
            Plan.Add(new Position { ID = Guid.NewGuid(), TaskID = task, EntityID = entity, StartDate = start, EndDate = end });
            EntityHelper.Save(this);
        }

        public void RemovePosition(Guid position)
        {
            Plan.RemoveAll(p => p.ID == position);
            EntityHelper.Save(this);
        }

        public void UpdateSchedule(Guid position, DateTime start, DateTime? end)
        {
            var found = Plan.First(p => p.ID == position);
            found.StartDate = start;
            found.EndDate = end;
            EntityHelper.Save(this);
        }
    }
}

namespace CALRIBEX.ASF.Model.GIS
{
    public static class CoordinateExtension
    {
        /// <summary>The length of the path in kilometres (great-circle distance between points).</summary>
        public static double GetDistance(this IEnumerable<Coordinate> path)
        {
            double total = 0;
            Coordinate previous = null;
            foreach (var point in path)
            {
                if (previous != null)
                {
                    double ToRadians(double degrees) => degrees * Math.PI / 180;
                    var dLat = ToRadians(point.Latitude - previous.Latitude);
                    var dLon = ToRadians(point.Longitude - previous.Longitude);
                    var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(ToRadians(previous.Latitude)) * Math.Cos(ToRadians(point.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
                    total += 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
                }
                previous = point;
            }
            return total;
        }
    }
}

namespace CALRIBEX.ASF.Model.Statistics
{
    /// <summary>On an entity type: a statistic computed for each entity of it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EntityStatisticAttribute : System.Attribute
    {
        public EntityStatisticAttribute(Type statistic) { Statistic = statistic; }
        public Type Statistic { get; }
    }
}

namespace CALRIBEX.ASF.Model.Statistics.Charting
{
    public enum ChartType
    {
        LineChart,
    }

    /// <summary>Writes a chart as an image-chart URL.</summary>
    public static class GoogleChart
    {
        public static string ToChart(ChartType type, IEnumerable<KeyValuePair<DateTime, double>> data)
        {
            var points = data.OrderBy(p => p.Key).ToList();
            var values = string.Join(",", points.Select(p => p.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            var labels = string.Join("|", points.Select(p => p.Key.ToString("yyyy-MM-dd")));
            var max = points.Count == 0 ? 0 : points.Max(p => p.Value);
            return $"https://chart.googleapis.com/chart?cht=lc&chs=400x200&chds=0,{max.ToString(System.Globalization.CultureInfo.InvariantCulture)}&chd=t:{values}&chl={Uri.EscapeDataString(labels)}";
        }
    }
}

namespace CALRIBEX.ASF.Mapping
{
    using CALRIBEX.ASF.Model.Statistics;

    public static partial class MappingStore
    {
        public static IEnumerable<IEntityStatistic> GetStatistics(ContentPointer pointer, DateTime from, DateTime until)
        {
            return pointer.NavigationClass.ContentType.GetCustomAttributes(typeof(EntityStatisticAttribute), true)
                .Cast<EntityStatisticAttribute>()
                .Select(a => (IEntityStatistic)Activator.CreateInstance(a.Statistic))
                .ToList();
        }

        public static bool HasStatistics(ContentPointer pointer) => pointer.NavigationClass.ContentType.IsDefined(typeof(EntityStatisticAttribute), true);
    }
}
