/*
 * A data contract carrying a view's name and type as two serializable strings.
 */
using System.Runtime.Serialization;

namespace CALRIBEX.LANVARO.Service
{
    [DataContract]
    public class ViewSetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }
    }
}
