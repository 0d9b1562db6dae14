// Stand-in application model: the base of its entities; two objects of one entity are equal.
using System;
using CALRIBEX.ASF.Model;

namespace ApplicationModel
{
    public abstract class Entity : IEntity
    {
        public Guid ID { get; set; }
        public long Index { get; set; }

        public override bool Equals(object obj) => obj is IEntity other && other.GetType() == GetType() && ID != Guid.Empty && other.ID == ID;

        public override int GetHashCode() => ID.GetHashCode();
    }
}
