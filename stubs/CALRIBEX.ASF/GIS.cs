// Stand-in for the CALRIBEX.ASF framework's geographic model types.
using System.Runtime.Serialization;

namespace CALRIBEX.ASF.Model.GIS
{
    [DataContract]
    public class Coordinate
    {
        [DataMember] public double Latitude { get; set; }
        [DataMember] public double Longitude { get; set; }

        public bool IsEmpty => Latitude == 0 && Longitude == 0;

        public Coordinate ToDegree() => this;
    }
}
