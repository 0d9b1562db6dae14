/*
 * A data contract that groups three collections for transfer: the class mappings, the navigation
 * structure items and the virtual environments, each one included by the serializer as a
 * DataMember.
 */
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Data;
using CALRIBEX.ASF.Service;
using CALRIBEX.LANVARO.Service;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace CALRIBEX.LANVARO.Application.Handler
{
    [DataContract]
    public class Model
    {
        [DataMember]
        public IEnumerable<Class> Mappings { get; set; }
        [DataMember]
        public IEnumerable<NavigationStructureItem> NavigationStructure { get; set; }
        [DataMember]
        public IEnumerable<VirtualEnvironment> VirtualMappings { get; set; }
    }
}
