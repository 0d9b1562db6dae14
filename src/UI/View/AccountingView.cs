/*
 * Defines the accounting detail view for debitor objects and the data contract that carries its
 * booking data to the client. The view has no server logic. Its attributes register the script,
 * the client type name, the stylesheet and a radio-button dependency, and they add the detail view
 * entry with priority 2.
 */
using System.Runtime.Serialization;
using System.Web.UI;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Common;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF.Model.Attribute;
using CALRIBEX.ASF.Model.Online.MarketPlace;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.ASF.Resources;
using CALRIBEX.ASF.Model.Accounting;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;
namespace CALRIBEX.LANVARO.UI.View
{
    [DataContract]
    public class AccountingViewData : ViewResponseData
    {

        /// <summary>
        /// Marked DataMember, so the booking data is included when the response is serialized.
        /// </summary>
        [DataMember]
        public DebitorBookingData Data { get; set; }

     
    }



    [ScriptReference("~/Scripts/View/AccountingView.js", Order = 2), ScriptDescriptor("CALRIBEX.LANVARO.UI.View.AccountingView"), DetailView("Accounting", typeof(IDebitor), Priority = 2, Artwork="library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](1,25)"), EmbeddedCssFile("View/AccountingView.css"), DependentType(typeof(RadioButton))]
    public class AccountingView : View
    {
      

    }

  
}
