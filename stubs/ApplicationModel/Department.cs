// Stand-in application model: a department, for the organisation chart, schedules, task planning,
// statistics, routes and the area they cover, and a summary.
using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Model.CRM.Planning.Tasks;
using CALRIBEX.ASF.Model.Dashboard;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Model.Scheduling;
using CALRIBEX.ASF.Model.Statistics;

namespace ApplicationModel
{
    [EntityStatistic(typeof(MemberCount))]
    public class Department : Entity, ITreeItem, ISchedulable, ITaskable, IPlannable, IGISUpdatablePathProvider, IGISAreaProvider, ISummaryable
    {
        [DefaultSortValue]
        public string Name { get; set; }
        public Department Parent { get; set; }
        [Relation(ContextType = "MiniViewListFlagsContent")]
        public List<Person> Members { get; set; } = new List<Person>();
        public ScheduleSettings Schedule { get; set; }
        public List<Coordinate> Route { get; set; } = new List<Coordinate>();

        public ITreeItem GetParent() => Parent;

        public ScheduleSettings GetSchedule() => Schedule ?? ScheduleSettings.Default;

        public void SetSchedule(DaysOfWeek days, DateTime startDate, DateTime? endDate, int interval)
        {
            Schedule = new ScheduleSettings { Days = days, StartDate = startDate, EndDate = endDate, Interval = interval };
        }

        public GISPath GetPath() => new GISPath { Path = Route, Waypoints = Route.Count < 2 ? Route.ToList() : new List<Coordinate> { Route.First(), Route.Last() } };

        public GISPathType GetPathType() => GISPathType.Route;

        public void SetPath(List<Coordinate> path) => Route = path;

        /// <summary>The corners of the box around the route.</summary>
        public IEnumerable<Coordinate> GetBounds()
        {
            if (Route.Count == 0) return new Coordinate[0];
            return new[]
            {
                new Coordinate { Latitude = Route.Min(c => c.Latitude), Longitude = Route.Min(c => c.Longitude) },
                new Coordinate { Latitude = Route.Max(c => c.Latitude), Longitude = Route.Max(c => c.Longitude) },
            };
        }

        public void Save() => EntityHelper.Save(this);

        public override string ToString() => Name;
    }

    /// <summary>The number of members, once a day over the period.</summary>
    public class MemberCount : IEntityStatistic
    {
        public string Name => "Members";

        public IEnumerable<KeyValuePair<DateTime, double>> GetData(IEntity entity, DateTime from, DateTime until)
        {
            var count = ((Department)entity).Members.Count;
            for (var day = from.Date; day <= until.Date; day = day.AddDays(1))
            {
                yield return new KeyValuePair<DateTime, double>(day, count);
            }
        }
    }
}
