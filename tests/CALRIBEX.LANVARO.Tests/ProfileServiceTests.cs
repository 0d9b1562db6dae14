/*
 * Checks the profile web service of the installed site: account profiles, saved queries that are
 * added and deleted, output columns that reappear as the grid columns of a path, the criterion
 * catalogue, and the navigation context of collections and stored entities. As in the data-store
 * tests, each test signs in and posts a JSON argument object through the Call helper, which
 * insists on HTTP 200. It then matches raw fragments of the answer, so field order and escaping
 * matter. The context tests also read the configuration asset to see which views the model offers
 * for each path, and the last test shows that an anonymous caller is refused.
 */
using System.Net;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    [Collection("site")]
    public class ProfileServiceTests
    {
        private readonly InstalledSite _site;

        public ProfileServiceTests(InstalledSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Defaults the arguments to an empty JSON object for operations that take none.
        /// </summary>
        private static string Call(Browser browser, string operation, string json = "{}")
        {
            var response = browser.Call("profileservice", operation, json);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Browser.Text(response);
        }

        [Fact]
        public void AccountProfilesAreListed()
        {
            using (var browser = _site.SignIn())
            {
                Assert.Contains("{\"Email\":\"admin@example.org\",\"Name\":\"admin\"}", Call(browser, "GetAccountProfiles"));
            }
        }

        [Fact]
        public void SavedQueriesComeBackAndGoAfterDelete()
        {
            using (var browser = _site.SignIn())
            {
                // The test adds a saved query and removes it again; the final empty list holds
                // only if the signed-in profile has no other saved queries.
                Call(browser, "AddQuery", "{\"name\":\"born\",\"queryString\":\"BirthDate>1800\"}");
                Assert.Contains("{\"Name\":\"born\",\"QueryString\":\"BirthDate>1800\"}", Call(browser, "GetQueries"));
                Call(browser, "DeleteQuery", "{\"name\":\"born\"}");
                Assert.Equal("{\"d\":[]}", Call(browser, "GetQueries"));
            }
        }

        [Fact]
        public void OutputColumnsBecomeTheGridColumnsOfThePath()
        {
            using (var browser = _site.SignIn())
            {
                // Setting BirthDate as the only output column for Person makes it the single
                // active path in the context of Person.
                Call(browser, "SetOutputColumns", "{\"path\":\"Person\",\"outputColumns\":[\"BirthDate\"]}");
                var context = Call(browser, "GetContext", "{\"path\":\"Person\"}");
                Assert.Contains("\"ActivePaths\":[{\"Label\":\"BirthDate\",\"Path\":\"BirthDate\"}]", context);
            }
        }

        [Fact]
        public void CriteriaCarryTheirLabelsAndClientTypes()
        {
            using (var browser = _site.SignIn())
            {
                var criteria = Call(browser, "GetCriterions");
                // The whole serialized criterion is matched, from the label through the type code,
                // client types, mapping code and client-side type name, so a change in any field
                // or in their order fails the check.
                Assert.Contains("\"Label\":\"Maximaal aantal maanden\",\"Type\":2,\"Types\":[\"DateTime\"],\"MappingType\":0,\"TypeName\":\"CALRIBEX.LANVARO.UI.Control.Criterion.SmallerThenMonths\"", criteria);
                Assert.Contains("SimpleDataTypeCriterion", criteria);
            }
        }

        [Fact]
        public void ContextOfACollectionAndOfAStoredEntity()
        {
            using (var browser = _site.SignIn())
            {
                // The context of a collection path has a one-step breadcrumb, ApplicationModel
                // navigation entries for the model types, and a grid as its collection view.
                var collection = Call(browser, "GetContext", "{\"path\":\"Person\"}");
                Assert.Contains("\"BreadCrumb\":[{\"Label\":\"Person\",\"Path\":\"Person\"}]", collection);
                Assert.Contains("{\"Artwork\":null,\"Category\":\"ApplicationModel\",\"Label\":\"Person\",\"Path\":\"Person\"}", collection);
                Assert.Contains("{\"Artwork\":null,\"Category\":\"ApplicationModel\",\"Label\":\"Department\",\"Path\":\"Department\"}", collection);
                Assert.Contains("\"IsCollectionView\":true", collection);
                Assert.Contains("\"Type\":\"CALRIBEX.LANVARO.UI.View.GridView\"", collection);

                // A path made of type name, dot and id addresses a stored entity; its breadcrumb
                // shows the entity's label, Ada, and it opens in the widget view.
                var entity = Call(browser, "GetContext", "{\"path\":\"Person.00000000-0000-0000-0000-00000000a0a0\"}");
                Assert.Contains("{\"Label\":\"Ada\",\"Path\":\"Person.00000000-0000-0000-0000-00000000a0a0\"}", entity);
                Assert.Contains("\"IsCollectionView\":false", entity);
                Assert.Contains("\"Label\":\"BasisInformatie\"", entity);
                Assert.Contains("\"Type\":\"CALRIBEX.LANVARO.UI.View.WidgetView\"", entity);

                // A path that names no model type is a server error, read directly because Call
                // would fail on it.
                Assert.Equal(HttpStatusCode.InternalServerError, browser.Call("profileservice", "GetContext", "{\"path\":\"Nowhere\"}").StatusCode);
            }
        }

        [Fact]
        public void ContextOffersTheViewsOfTheModelContractsThatApply()
        {
            // Prefix shared by every view type check below.
            const string View = "\"Type\":\"CALRIBEX.LANVARO.UI.View.";
            using (var browser = _site.SignIn())
            {
                // The configuration asset lists each view by name and type; the dynamic form view
                // is listed with an empty name.
                var configuration = Browser.Text(browser.Get("assets/configuration"));
                Assert.Contains("{\"Name\":\"Accounting\"," + View + "AccountingView\"},{\"Name\":\"Calendar\"," + View + "CalendarView\"}", configuration);
                Assert.Contains("{\"Name\":\"\"," + View + "DynamicFormView\"}", configuration);

                // For the customer with id c001, the context carries the dynamic form settings,
                // tagged with their serializer type, and also offers the accounting view.
                var customer = Call(browser, "GetContext", "{\"path\":\"Customer.00000000-0000-0000-0000-00000000c001\"}");
                Assert.Contains("\"Settings\":{\"__type\":\"DynamicFormViewSettings:#CALRIBEX.LANVARO.UI.View\",\"ConfirmationText\":\"Thank you for your order.\"}," + View + "DynamicFormView\"", customer);
                Assert.Contains(View + "AccountingView\"", customer);
                // The customers' collection has a dashboard: the environment summary, which shares the summary's script type.
                Assert.Contains(View + "SummaryView\"", Call(browser, "GetContext", "{\"path\":\"Customer\"}"));
                Assert.DoesNotContain(View + "SummaryView\"", Call(browser, "GetContext", "{\"path\":\"Department\"}"));

                // A stored department, unlike the department collection, offers the summary and
                // the Google Maps views.
                var department = Call(browser, "GetContext", "{\"path\":\"" + InstalledSite.Research + "\"}");
                Assert.Contains(View + "SummaryView\"", department);
                Assert.Contains(View + "GoogleMapsView\"", department);

                // The calendar view is offered for the stored calendar ca01 and must be missing
                // for the other id checked next.
                Assert.Contains(View + "CalendarView\"", Call(browser, "GetContext", "{\"path\":\"Calendar.00000000-0000-0000-0000-00000000ca01\"}"));
                Assert.DoesNotContain(View + "CalendarView\"", Call(browser, "GetContext", "{\"path\":\"Calendar.00000000-0000-0000-0000-000000000000\"}"));
            }
        }

        [Fact]
        public void AnUnsignedCallIsRefused()
        {
            // The service refuses an unsigned caller with 403 Forbidden.
            using (var anonymous = _site.Site.NewClient())
            {
                Assert.Equal(HttpStatusCode.Forbidden, anonymous.Call("profileservice", "GetAccountProfiles").StatusCode);
            }
        }
    }
}
