// Stand-in application model: packages that the administration applies.
using System;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Workflow;

namespace ApplicationModel
{
    /// <summary>Adds the sample people.</summary>
    public class SamplePeople : IPackage
    {
        public static readonly Guid AdaID = new Guid("00000000-0000-0000-0000-00000000a0a0");

        public void Apply()
        {
            EntityHelper.Save(new Person { ID = AdaID, Name = "Ada", BirthDate = new DateTime(1815, 12, 10) });
        }
    }

    /// <summary>Adds a person, then fails; nothing of it may be kept.</summary>
    public class BrokenImport : IPackage
    {
        public static readonly Guid GhostID = new Guid("00000000-0000-0000-0000-00000000dead");

        public void Apply()
        {
            EntityHelper.Save(new Person { ID = GhostID, Name = "Ghost" });
            throw new InvalidOperationException("The import file is missing.");
        }
    }
}
