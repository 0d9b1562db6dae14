/*
 * Drives the data-store web service of an installed site end to end. Each test signs in through
 * the shared InstalledSite fixture, posts JSON argument objects to named operations and checks
 * fragments of the JSON text that comes back. The Call helper requires HTTP 200, so the failure
 * cases call the browser directly to read the 500 status and error text. The checks lean on the
 * seeded data: the persons Ada, Anne and George with their ids, the departments and the
 * attachments. Because they match raw substrings, they also depend on the exact field order and
 * escaping the serializer writes.
 */
using System.Net;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    /// <summary>
    /// Tests in the "site" collection share one InstalledSite fixture, which xUnit passes to the
    /// constructor, and are not run in parallel with each other.
    /// </summary>
    [Collection("site")]
    public class DataStoreServiceTests
    {
        private readonly InstalledSite _site;

        public DataStoreServiceTests(InstalledSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Posts to the datastoreservice endpoint, fails the test unless the status is 200, then
        /// returns the body text for substring checks.
        /// </summary>
        private static string Call(Browser browser, string operation, string json)
        {
            var response = browser.Call("datastoreservice", operation, json);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Browser.Text(response);
        }

        [Fact]
        public void ObjectDataHoldsTheFormValuesOfTheEntity()
        {
            using (var browser = _site.SignIn())
            {
                // The argument's path is the entity's pointer; the answer lists path and value
                // pairs for the form fields and echoes that pointer.
                var data = Call(browser, "GetObjectData", "{\"path\":\"" + InstalledSite.Ada + "\"}");
                Assert.Contains("{\"Path\":\"Name\",\"Value\":\"Ada\"}", data);
                Assert.Contains("{\"Path\":\"Email\",\"Value\":\"ada@example.org\"}", data);
                Assert.Contains("\"Pointer\":\"" + InstalledSite.Ada + "\"", data);
            }
        }

        [Fact]
        public void ExportHandsOutTheCsvOfTheQuery()
        {
            using (var browser = _site.SignIn())
            {
                // Export answers with a link rather than the file: the body is {"d":"..."} with
                // JSON-escaped slashes.
                var url = Call(browser, "Export", "{\"path\":\"Person\",\"quicksearchString\":\"\",\"properties\":null}");
                // Substring(6, Length - 8) drops the six characters {"d":" in front and the two
                // characters "} at the end, and the Replace undoes the \/ escaping before the link
                // is fetched.
                var csv = Browser.Text(browser.Get(url.Substring(6, url.Length - 8).Replace("\\/", "/")));
                // With properties null the header is Name and BirthDate, fields are separated by
                // semicolons, and each row ends in a bare newline.
                Assert.StartsWith("Name;BirthDate\n", csv);
                Assert.Contains("Ada;12/10/1815 00:00:00\n", csv);

                // The quick search geo leaves only George, and the listed properties set the
                // columns; his empty e-mail gives an empty last field.
                url = Call(browser, "Export", "{\"path\":\"Person\",\"quicksearchString\":\"geo\",\"properties\":[\"Name\",\"Email\"]}");
                Assert.Equal("Name;Email\nGeorge;\n", Browser.Text(browser.Get(url.Substring(6, url.Length - 8).Replace("\\/", "/"))));
            }
        }

        [Fact]
        public void SuggestionsAndKeyValuePages()
        {
            using (var browser = _site.SignIn())
            {
                // Suggestions for Person.Name with the query A come back as a bare array under d,
                // Ada before Anne, and George is not among them.
                Assert.Equal("{\"d\":[\"Ada\",\"Anne\"]}", Call(browser, "GetSuggestion", "{\"path\":\"Person.Name\",\"settings\":{\"Querystring\":\"A\",\"Amount\":5,\"StartIndex\":0}}"));
                // George has no e-mail: an empty value matches nothing.
                Assert.Contains("\"ada@example.org\"", Call(browser, "GetSuggestion", "{\"path\":\"Person.Email\",\"settings\":{\"Querystring\":\"example\",\"Amount\":5,\"StartIndex\":0}}"));
                // A path with ?ID= narrows the pairs to that one id, so the count is 1 and the
                // single pair maps the id to Ada.
                var byId = Call(browser, "GetKeyValuePairs", "{\"path\":\"Person?ID=00000000-0000-0000-0000-00000000a0a0\",\"settings\":{\"Querystring\":\"\",\"Amount\":5,\"StartIndex\":0}}");
                Assert.Contains("\"Items\":[{\"Key\":\"00000000-0000-0000-0000-00000000a0a0\",\"Value\":\"Ada\"}],\"VirtualItemCount\":1", byId);
                // A first page of two out of three persons carries the full count, 3, and includes
                // Anne.
                var first = Call(browser, "GetKeyValuePairs", "{\"path\":\"Person\",\"settings\":{\"Querystring\":\"\",\"Amount\":2,\"StartIndex\":0}}");
                Assert.Contains("\"VirtualItemCount\":3", first);
                Assert.Contains("{\"Key\":\"00000000-0000-0000-0000-00000000a0a1\",\"Value\":\"Anne\"}", first);
                // From StartIndex 2 the count comes back as -1 instead of the total, and this page
                // holds Ada.
                var next = Call(browser, "GetKeyValuePairs", "{\"path\":\"Person\",\"settings\":{\"Querystring\":\"\",\"Amount\":2,\"StartIndex\":2}}");
                Assert.Contains("\"VirtualItemCount\":-1", next);
                Assert.Contains("\"Value\":\"Ada\"", next);
            }
        }

        [Fact]
        public void TasksAndQueryByIds()
        {
            using (var browser = _site.SignIn())
            {
                // GetTasks takes no arguments, hence the empty object; one of its entries carries
                // the category name Engines.
                Assert.Contains("{\"CategoryName\":\"Engines\",", Call(browser, "GetTasks", "{}"));
                // For each id, the requested output columns come back as key and value pairs in
                // the order they were asked for.
                var rows = Call(browser, "QueryByIds", "{\"outputColumns\":[\"Name\",\"Email\"],\"ids\":[\"00000000-0000-0000-0000-00000000a0a0\"]}");
                Assert.Contains("\"Values\":[{\"Key\":\"Name\",\"Value\":\"Ada\"},{\"Key\":\"Email\",\"Value\":\"ada@example.org\"}]", rows);
                // An id with no stored object fails the whole call with 500 and the message
                // "Object does not exist.", so this call bypasses the Call helper.
                var missing = browser.Call("datastoreservice", "QueryByIds", "{\"outputColumns\":[\"Name\"],\"ids\":[\"00000000-0000-0000-0000-00000000beef\"]}");
                Assert.Equal(HttpStatusCode.InternalServerError, missing.StatusCode);
                Assert.Contains("Object does not exist.", Browser.Text(missing));
            }
        }

        [Fact]
        public void ViewDataIsComputedFromTheEntities()
        {
            using (var browser = _site.SignIn())
            {
                // GetViewData picks the view by its full type name; in the family diagram of
                // Person, Ada's entry lists the ids a0a1 and a0a2 as parents, and a0a1 is Anne's
                // id.
                var family = Call(browser, "GetViewData", "{\"request\":{\"ViewName\":\"CALRIBEX.LANVARO.UI.View.FamilyDiagramView\",\"PointerString\":\"Person\"}}");
                Assert.Contains("\"Parents\":[\"00000000-0000-0000-0000-00000000a0a1\",\"00000000-0000-0000-0000-00000000a0a2\"],\"Title\":\"Ada\"", family);

                // In the org chart of Department, Lab has a single parent, the d001 id.
                var chart = Call(browser, "GetViewData", "{\"request\":{\"ViewName\":\"CALRIBEX.LANVARO.UI.View.OrgChartView\",\"PointerString\":\"Department\"}}");
                Assert.Contains("\"Parents\":[\"00000000-0000-0000-0000-00000000d001\"],\"Title\":\"Lab\"", chart);

                // The __type member, in the Name:#Namespace form of the WCF JSON serializer, makes
                // the request deserialize as ImageViewRequestData so its Query is read; the query
                // ann keeps Anne and drops Ada.
                var images = Call(browser, "GetViewData", "{\"request\":{\"__type\":\"ImageViewRequestData:#CALRIBEX.LANVARO.UI.View\",\"ViewName\":\"CALRIBEX.LANVARO.UI.View.ImageView\",\"PointerString\":\"Person\",\"Query\":{\"Querystring\":\"ann\",\"Amount\":10,\"StartIndex\":0}}}");
                Assert.Contains("\"Summary\":\"Anne, born 1792-05-17\",\"Text\":\"Anne\"", images);
                Assert.DoesNotContain("\"Text\":\"Ada\"", images);

                // The route view takes an entity pointer, here Lab, and returns a distance and the
                // path points as latitude and longitude pairs.
                var route = Call(browser, "GetViewData", "{\"request\":{\"ViewName\":\"CALRIBEX.LANVARO.UI.View.RouteView\",\"PointerString\":\"" + InstalledSite.Lab + "\"}}");
                Assert.Contains("\"Distance\":343.1", route);
                Assert.Contains("\"Path\":[{\"Latitude\":51.5,\"Longitude\":-0.12},{\"Latitude\":48.85,\"Longitude\":2.35}]", route);

                // An unknown view name is a server error, not an empty answer.
                Assert.Equal(HttpStatusCode.InternalServerError, browser.Call("datastoreservice", "GetViewData", "{\"request\":{\"ViewName\":\"Nope\",\"PointerString\":\"Person\"}}").StatusCode);
            }
        }

        [Fact]
        public void MiniViewDataOfEachMiniViewThatApplies()
        {
            using (var browser = _site.SignIn())
            {
                // For Ada in the widget view, each applicable mini view contributes: a map marker,
                // a video group, the summary text, an attachment link and the form mini view.
                var person = Call(browser, "GetMiniViewData", "{\"path\":\"" + InstalledSite.Ada + "\",\"viewName\":\"CALRIBEX.LANVARO.UI.View.WidgetView\"}");
                Assert.Contains("\"Marker\":{\"Latitude\":51.5,\"Longitude\":-0.12}", person);
                Assert.Contains("\"Videos\":[{\"GroupName\":\"Interview\"", person);
                Assert.Contains("\"Summary\":\"Ada, born 1815-12-10\"", person);
                // The attachment link is relative, and its slashes are JSON-escaped; it carries
                // the entity id, docid 1, the dynamicattachment category and the file name.
                Assert.Contains("\"Name\":\"Card\",\"Url\":\"filestore\\/?id=" + InstalledSite.Ada + "&docid=1&c=dynamicattachment&n=card.txt\"", person);
                Assert.Contains("CALRIBEX.LANVARO.UI.MiniView.FormMiniView", person);

                // A department yields other mini views, scheduler and tasks, plus a Members item
                // whose link is a Google Chart line-chart URL (cht=lc).
                var department = Call(browser, "GetMiniViewData", "{\"path\":\"" + InstalledSite.Research + "\",\"viewName\":\"CALRIBEX.LANVARO.UI.View.WidgetView\"}");
                Assert.Contains("\"JavascriptType\":\"CALRIBEX.LANVARO.UI.MiniView.SchedulerMiniView\"", department);
                Assert.Contains("\"JavascriptType\":\"CALRIBEX.LANVARO.UI.MiniView.TasksMiniView\"", department);
                Assert.Contains("\"Items\":[{\"Label\":\"Members\",\"Url\":\"https:\\/\\/chart.googleapis.com\\/chart?cht=lc", department);

                // Fetching that attachment link returns the card text, the same summary string the
                // mini view shows.
                Assert.Equal("Ada, born 1815-12-10", Browser.Text(browser.Get("filestore/?id=" + InstalledSite.Ada + "&docid=1&c=dynamicattachment&n=card.txt")));
            }
        }
    }
}
