// Stand-in application model: packages that the administration applies.
using System;
using System.Collections.Generic;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.CRM.Planning.Tasks;
using CALRIBEX.ASF.Model.GIS;
using CALRIBEX.ASF.Workflow;

namespace ApplicationModel
{
    /// <summary>Adds the sample people, their department and the tasks it plans, a customer and a calendar.</summary>
    public class SamplePeople : IPackage
    {
        public static readonly Guid AdaID = new Guid("00000000-0000-0000-0000-00000000a0a0");
        public static readonly Guid AnneID = new Guid("00000000-0000-0000-0000-00000000a0a1");
        public static readonly Guid GeorgeID = new Guid("00000000-0000-0000-0000-00000000a0a2");
        public static readonly Guid ResearchID = new Guid("00000000-0000-0000-0000-00000000d001");
        public static readonly Guid LabID = new Guid("00000000-0000-0000-0000-00000000d002");
        public static readonly Guid CustomerID = new Guid("00000000-0000-0000-0000-00000000c001");
        public static readonly Guid CalendarID = new Guid("00000000-0000-0000-0000-00000000ca01");

        public void Apply()
        {
            var anne = new Person { ID = AnneID, Name = "Anne", BirthDate = new DateTime(1792, 5, 17), Email = "anne@example.org" };
            var george = new Person { ID = GeorgeID, Name = "George", BirthDate = new DateTime(1788, 1, 22) };
            var ada = new Person { ID = AdaID, Name = "Ada", BirthDate = new DateTime(1815, 12, 10), Email = "ada@example.org", Mother = anne, Father = george, Location = new Coordinate { Latitude = 51.5, Longitude = -0.12 } };
            var research = new Department { ID = ResearchID, Name = "Research", Members = new List<Person> { ada } };
            var lab = new Department { ID = LabID, Name = "Lab", Parent = research, Route = new List<Coordinate> { new Coordinate { Latitude = 51.5, Longitude = -0.12 }, new Coordinate { Latitude = 48.85, Longitude = 2.35 } } };
            var customer = new Customer { ID = CustomerID, Name = "Acme", ConfirmationText = "Thank you for your order." };
            var kickOff = new Appointment { Subject = "Kick-off", StartDate = new DateTime(2026, 1, 5, 9, 0, 0) };
            var calendar = new Calendar { ID = CalendarID, Name = "Office", Appointments = new List<Appointment> { kickOff } };
            foreach (var entity in new IEntity[] { anne, george, ada, research, lab, customer, kickOff, calendar })
            {
                EntityHelper.Save(entity);
            }
            EntityHelper.Save(new TaskAlternate { Name = "Analysis", Category = new TaskCategory { Name = "Engines" } });
        }
    }

    /// <summary>Adds a person, then fails; nothing of it may be kept.</summary>
    public class BrokenImport : IPackage
    {
        public static readonly Guid GhostID = new Guid("00000000-0000-0000-0000-00000000dead");

        public void Apply()
        {
            EntityHelper.Save(new Person { ID = GhostID, Name = "Ghost", BirthDate = new DateTime(1900, 1, 1) });
            throw new InvalidOperationException("The import file is missing.");
        }
    }
}
