// Stand-in application model: a calendar and its appointments.
using System;
using System.Collections.Generic;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Scheduling;

namespace ApplicationModel
{
    public class Calendar : Entity, IReadOnlyCalendar
    {
        public string Name { get; set; }
        public List<Appointment> Appointments { get; set; } = new List<Appointment>();

        public override string ToString() => Name;
    }

    public class Appointment : Entity, IReadOnlyCalendarItem
    {
        public string Subject { get; set; }
        public DateTime StartDate { get; set; }

        public override string ToString() => Subject;
    }
}
