// Stand-in application model: a person, the entity the views and services show.
using System;
using CALRIBEX.ASF.Model;

namespace ApplicationModel
{
    public class Person : IEntity
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public DateTime BirthDate { get; set; }

        public override string ToString() => Name;
    }
}
