// Stand-in application model: a customer, a debitor whose form is built at run time and whose
// collection has a dashboard.
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Accounting;
using CALRIBEX.ASF.Model.Dashboard;

namespace ApplicationModel
{
    public class Customer : Entity, IDebitor, IDynamicClass, IDashboardProvider
    {
        public string Name { get; set; }

        /// <summary>Shown when the customer's form is sent.</summary>
        public string ConfirmationText { get; set; }

        public string GetConformationText() => ConfirmationText;

        public override string ToString() => Name;
    }
}
