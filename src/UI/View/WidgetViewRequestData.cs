/*
 * Extends the view request with a list of relation contexts. Each context is a pair of serialized
 * strings, a type and a path.
 */
using CALRIBEX.LANVARO.UI.Widget;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALRIBEX.LANVARO.UI.View
{    
    [DataContract]
    public class WidgetViewRequestData : ViewRequestData
    {
        [DataMember]
        public List<WidgetRelationContext> Relations { get; set; }
    }

    [DataContract]
    public class WidgetRelationContext
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Path { get; set; }
    }
}
