/*
 * Extends the view response with a serializable list of widget data.
 */
using CALRIBEX.LANVARO.UI.Widget;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALRIBEX.LANVARO.UI.View
{  
    [DataContract]
    public class WidgetViewResponseData : ViewResponseData
    {
        [DataMember]
        public List<WidgetData> Data { get; set; }
    }
}
