using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.LANVARO
{
    /// <summary>
    /// The selected columns of one entity, as the grids and lists of the client show them.
    /// </summary>
    [DataContract]
    public class EntityData
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public Dictionary<string, string> Values { get; set; }
    }

    public static class EntityDataExtension
    {
        /// <summary>
        /// The values of the given column paths of the entity; a column that is not there throws.
        /// </summary>
        public static EntityData Select(this IEntity entity, List<string> columns)
        {
            EntityData data = new EntityData();
            data.ID = entity.ID;
            data.Label = entity.ToString();
            data.Values = new Dictionary<string, string>();

            Class mapping = entity.GetType().GetMapping();
            foreach (string column in columns ?? new List<string>())
            {
                object value = mapping.GetValue(entity, column);
                data.Values[column] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return data;
        }
    }
}
