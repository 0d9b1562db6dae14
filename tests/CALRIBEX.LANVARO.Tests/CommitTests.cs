/*
 * Sends each kind of change set through the data-store service's Commit operation on the shared
 * installed site, then reads the outcome back through other data-store operations, the file store
 * and the site's mails. Commit wraps one or more change sets into a single transaction and checks
 * the status code; Data calls any operation by name. Summary pulls a single field out of the JSON
 * reply, Members pulls out the ordered member list, and NewPerson creates a person and returns its
 * id. Tests create their own people, so state left by other tests in the shared site doesn't
 * change what they assert.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    [Collection("site")]
    public class CommitTests
    {
        /// <summary>
        /// Type hints for the data contract JSON serializer: each __type is the type name followed
        /// by ":#" and its namespace. SOAP.Operation holds the scheduler and task planner types.
        /// </summary>
        private const string Soap = ":#CALRIBEX.LANVARO.Service.SOAP";
        private const string Operation = ":#CALRIBEX.LANVARO.Service.SOAP.Operation";
        /// <summary>
        /// Fixed ids of entities the site fixture holds; the member list asserts show Ada as a
        /// member of Research.
        /// </summary>
        private const string Ada = "00000000-0000-0000-0000-00000000a0a0";
        private const string Anne = "00000000-0000-0000-0000-00000000a0a1";
        private const string George = "00000000-0000-0000-0000-00000000a0a2";
        private const string Research = "00000000-0000-0000-0000-00000000d001";
        private const string Lab = "00000000-0000-0000-0000-00000000d002";
        private readonly InstalledSite _site;

        public CommitTests(InstalledSite site)
        {
            _site = site;
        }

        /// <summary>Commits a transaction; quotes may be written as ' in the change sets.</summary>
        private static string Commit(Browser browser, string bindingPath, string targets, string changes, HttpStatusCode status = HttpStatusCode.OK)
        {
            // Example: bindingPath "Person", targets "null" and changes C give
            // {"set":{"BindingPath":"Person","Targets":null,"Changes":[C]}}. The doubled braces
            // are literal braces, and since every ' turns into ", no value here can hold an
            // apostrophe.
            var json = $"{{'set':{{'BindingPath':'{bindingPath}','Targets':{targets},'Changes':[{changes}]}}}}".Replace('\'', '"');
            var response = browser.Call("datastoreservice", "Commit", json);
            // The default is OK; callers that expect a refusal pass another status, as the
            // transaction test does with 500 and 403.
            Assert.Equal(status, response.StatusCode);
            return Browser.Text(response);
        }

        private static string Data(Browser browser, string operation, string json)
        {
            return Browser.Text(browser.Call("datastoreservice", operation, json.Replace('\'', '"')));
        }

        private static string Summary(Browser browser, string id)
        {
            // Reads the Summary text of the person's WidgetView mini view, or gives an empty
            // string if the reply has no Summary field.
            return Regex.Match(Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"), "\"Summary\":\"([^\"]*)\"").Groups[1].Value;
        }

        private static string NewPerson(Browser browser, string name)
        {
            // Null targets with the binding path Person create a new person with the given name;
            // the id is read from the Url "Person.<id>" in the reply.
            var created = Commit(browser, "Person", "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person','Changes':[{'Path':'Name','Value':'" + name + "'}]}");
            return Regex.Match(created, "\"Url\":\"Person\\.([^\"]+)\"").Groups[1].Value;
        }

        [Fact]
        public void UpdateCreatesOrChangesAnEntityAndRefusesAnInvalidValue()
        {
            using (var browser = _site.SignIn())
            {
                // Dates use the /Date(ms)/ form, counting milliseconds from the Unix epoch,
                // negative before it: -5364662400000 ms is 62091 days back, the birth date the
                // summary below shows. The second change set adds a nickname to the same new
                // person in the same commit.
                var created = Commit(browser, "Person", "null",
                    "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person','Changes':[{'Path':'Name','Value':'Charles'},{'Path':'BirthDate','Value':'/Date(-5364662400000)/'}]}," +
                    "{'__type':'ArrayPrimaryAddChangeSet" + Soap + "','BindingPath':'Person.Nicknames','Add':['Babbage'],'Remove':[]}");
                Assert.Contains("\"IsSuccess\":true", created);
                // Creating an entity answers with UrlType 3; AddPerson below gives 2, and
                // ListNames, which returns a file, gives 1.
                Assert.Contains("\"UrlType\":3", created);
                var id = Regex.Match(created, "\"Url\":\"Person\\.([^\"]+)\"").Groups[1].Value;
                Assert.Contains("\"Items\":[\"Babbage\"]", Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));
                Assert.Equal("Charles, born 1800-01-01", Summary(browser, id));

                Commit(browser, "Person." + id, "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'Email','Value':'charles@example.org'}]}");
                Assert.Contains("{\"Path\":\"Email\",\"Value\":\"charles@example.org\"}", Data(browser, "GetObjectData", "{'path':'Person." + id + "'}"));

                var refused = Commit(browser, "Person." + id, "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'Email','Value':'other@example.org'},{'Path':'Name','Value':''}]}");
                // The whole change set is refused: the valid Email in it isn't kept either, as the
                // next assert shows, and the issue names the Name path.
                Assert.Contains("\"IsSuccess\":false,\"Issues\":[{\"Message\":\"A person has a name.\",\"Path\":\"Name\"}]", refused);
                Assert.Contains("{\"Path\":\"Email\",\"Value\":\"charles@example.org\"}", Data(browser, "GetObjectData", "{'path':'Person." + id + "'}"));
            }
        }

        [Fact]
        public void DeleteRemovesAnEntityOrAnItemOfAList()
        {
            using (var browser = _site.SignIn())
            {
                var id = NewPerson(browser, "Doomed");
                // A DeleteChangeSet at the collection path deletes the selected entities, and the
                // reply reports IsDeleted.
                Assert.Contains("\"IsDeleted\":true", Commit(browser, "Person", "null", "{'__type':'DeleteChangeSet" + Soap + "','BindingPath':'Person','Selection':['" + id + "']}"));
                Assert.DoesNotContain("Doomed", Data(browser, "GetKeyValuePairs", "{'path':'Person','settings':{'Querystring':'','Amount':100,'StartIndex':0}}"));

                var member = NewPerson(browser, "Intern");
                // Position -1 puts the new member at the end of Research's list.
                Commit(browser, "Department.Members", "['" + Research + "']", "{'__type':'ArrayAddChangeSet" + Soap + "','BindingPath':'Department.Members','Items':[{'ID':'" + member + "','Position':-1}]}");
                Assert.Contains("\"Text\":\"Intern\"", Members(browser));
                // A DeleteChangeSet at a list path takes the selected person out of Research's
                // members.
                Commit(browser, "Department." + Research + ".Members", "['" + Research + "']", "{'__type':'DeleteChangeSet" + Soap + "','BindingPath':'Department.Members','Selection':['" + member + "']}");
                Assert.DoesNotContain("\"Text\":\"Intern\"", Members(browser));
            }
        }

        [Fact]
        public void ChangesThroughARelationReachTheOneStoredEntity()
        {
            using (var browser = _site.SignIn())
            {
                var mother = NewPerson(browser, "Mum");
                var child = NewPerson(browser, "Kid");
                // The order matters: link the child to its mother, change the mother's email
                // through the child, then rename the mother directly.
                foreach (var change in new[] { new[] { child, "Mother", mother }, new[] { child, "Mother.Email", "mum@example.org" }, new[] { mother, "Name", "Mummy" } })
                {
                    Commit(browser, "Person." + change[0], "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + change[0] + "','Changes':[{'Path':'" + change[1] + "','Value':'" + change[2] + "'}]}");
                }
                var rows = Data(browser, "QueryByIds", "{'outputColumns':['Email','Mother.Name','Mother.Email'],'ids':['" + child + "']}");
                // The rename and the email set through the relation both show on the child's
                // Mother, while the child's own Email stays null, so the relation points at one
                // stored entity.
                Assert.Contains("\"Values\":[{\"Key\":\"Email\",\"Value\":null},{\"Key\":\"Mother.Name\",\"Value\":\"Mummy\"},{\"Key\":\"Mother.Email\",\"Value\":\"mum@example.org\"}]", rows);
            }
        }

        private static string Members(Browser browser)
        {
            var view = Data(browser, "GetViewData", "{'request':{'__type':'ImageViewRequestData:#CALRIBEX.LANVARO.UI.View','ViewName':'CALRIBEX.LANVARO.UI.View.ImageView','PointerString':'Department." + Research + ".Members','Query':{'Querystring':'','Amount':50,'StartIndex':0}}}");
            // Gives the member names in order, comma-joined, followed by the raw view JSON. The
            // ^-anchored patterns test the order, and Contains checks can also hit the JSON.
            return string.Join(",", Regex.Matches(view, "\"Text\":\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value)) + view;
        }

        [Fact]
        public void ListsTakeAddsMovesIndexChangesAndDictionaryEntries()
        {
            using (var browser = _site.SignIn())
            {
                var first = NewPerson(browser, "First");
                var second = NewPerson(browser, "Second");
                Commit(browser, "Department.Members", "['" + Research + "']", "{'__type':'ArrayAddChangeSet" + Soap + "','BindingPath':'Department.Members','Items':[{'ID':'" + first + "','Position':-1},{'ID':'" + second + "','Position':0}]}");
                // Position 0 puts Second first and -1 puts First last; ".*" allows other members
                // between Ada and First.
                Assert.Matches("^Second,Ada.*,First", Members(browser));

                Commit(browser, "Department.Members", "['" + Research + "']", "{'__type':'ArrayMoveChangeSet" + Soap + "','BindingPath':'Department.Members','Items':[{'ID':'" + second + "','Position':1}]}");
                // Moving Second to position 1 places it right after Ada.
                Assert.Matches("^Ada,Second", Members(browser));

                // IndexChangeChangeSet carries no binding path: the commit's path alone names the
                // list, and First goes to index 0.
                Commit(browser, "Department." + Research + ".Members", "null", "{'__type':'IndexChangeChangeSet" + Soap + "','Items':[{'ID':'" + first + "','Index':0}]}");
                Assert.Matches("^First,Ada,Second", Members(browser));

                // Lab's Parent is Research, so this move reaches Research's list through the
                // relation and puts Second first.
                Commit(browser, "Department.Parent.Members", "['" + Lab + "']", "{'__type':'ArrayMoveChangeSet" + Soap + "','BindingPath':'Department.Parent.Members','Items':[{'ID':'" + second + "','Position':0}]}");
                Assert.Matches("^Second,First,Ada", Members(browser));

                Commit(browser, "Person.Nicknames", "['" + first + "']", "{'__type':'ArrayPrimaryAddChangeSet" + Soap + "','BindingPath':'Person.Nicknames','Add':['One','Uno'],'Remove':[]}");
                Commit(browser, "Person.Nicknames", "['" + first + "']", "{'__type':'ArrayPrimaryAddChangeSet" + Soap + "','BindingPath':'Person.Nicknames','Add':[],'Remove':['One']}");
                // One and Uno are added in one commit and One is removed in the next, leaving only
                // Uno.
                Assert.Contains("\"Items\":[\"Uno\"]", Data(browser, "GetMiniViewData", "{'path':'Person." + first + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));

                Commit(browser, "Person." + first + ".Opinions", "null", "{'__type':'DictionaryChangeSet" + Soap + "','BindingPath':'Person.Opinions','Items':[{'Key':'" + second + "','Value':'kind'}]}");
                // The dictionary key is Second's id and shows as Second's name. First never got a
                // BirthDate, so its summary shows 0001-01-01.
                Assert.Equal("First, born 0001-01-01; finds Second kind", Summary(browser, first));
            }
        }

        [Fact]
        public void InvokedMethodsRunAndAnswerTheirMessageOrResult()
        {
            using (var browser = _site.SignIn())
            {
                var id = NewPerson(browser, "Agent");
                Commit(browser, "Person." + id, "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'BirthDate','Value':'/Date(946684800000)/'}]}");
                // InvokeChangeSet names the method at the end of its BindingPath, while
                // InvokeChangeSet2 below names it in MethodName and takes the object from the
                // commit's path. The two calls move the birth year back by 1 and then by 2, which
                // gives the 1997 asserted.
                var invoked = Commit(browser, "Person." + id, "null", "{'__type':'InvokeChangeSet" + Soap + "','BindingPath':'Person." + id + ".CelebrateBirthday','Values':[{'Path':'years','Value':1}]}");
                Assert.Contains("\"Message\":\"Birthday noted.\"", invoked);
                Commit(browser, "Person." + id, "null", "{'__type':'InvokeChangeSet2" + Soap + "','MethodName':'CelebrateBirthday','Values':[{'Path':'years','Value':2}]}");
                Assert.Equal("Agent, born 1997-01-01", Summary(browser, id));

                var added = Commit(browser, "Person", "null", "{'__type':'InvokeChangeSet2" + Soap + "','MethodName':'AddPerson','Values':[{'Path':'name','Value':'Mary'}]}");
                // AddPerson on the collection answers with its message, an empty Result and the
                // new person's Url with UrlType 2.
                Assert.Matches("\"Message\":\"Person added.\",\"Result\":\\[\\],\"Url\":\"Person\\.[0-9a-f-]{36}\",\"UrlType\":2", added);

                var file = Commit(browser, "Person", "null", "{'__type':'InvokeChangeSet2" + Soap + "','MethodName':'ListNames','Values':[]}");
                // The JSON escapes / as \/, which is undone before the URL is fetched; the file
                // lists names one per line and must include Mary, added above.
                var url = Regex.Match(file, "\"Url\":\"([^\"]+)\",\"UrlType\":1").Groups[1].Value.Replace("\\/", "/");
                Assert.Contains("Mary", Browser.Text(browser.Get(url)).Split('\n'));

                // Once the C# and JSON escapes are undone, the query reads Name == "Agent".
                // CelebrateBirthday runs with 10 years on each match, taking the birth year ten
                // further back.
                Commit(browser, "Person", "null", "{'__type':'MultipleInvokeChangeSet" + Soap + "','BindingPath':'Person.CelebrateBirthday','TargetPath':'Person','QueryString':'Name == \\\"Agent\\\"','QuickSearchString':null,'Values':[{'Path':'years','Value':10}]}");
                Assert.Equal("Agent, born 1987-01-01", Summary(browser, id));
            }
        }

        private static string Upload(Browser browser, byte[] data)
        {
            return Browser.Text(browser.Post("filestore/", new ByteArrayContent(data)));
        }

        [Fact]
        public void FilesAreAttachedCutMailedAndDeleted()
        {
            using (var browser = _site.SignIn())
            {
                var id = NewPerson(browser, "Filer");
                Commit(browser, "Person." + id, "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'Email','Value':'filer@example.org'}]}");
                var image = new MemoryStream();
                // A 40 by 20 PNG, used for the artwork and later as the photo.
                using (var bitmap = new System.Drawing.Bitmap(40, 20)) bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);

                // The upload's reply text is the key that change sets use to name the uploaded
                // file.
                var key = Upload(browser, image.ToArray());
                var other = NewPerson(browser, "Other filer");
                // With two targets, the same upload becomes a Default image of both people.
                Commit(browser, "Person." + id, "['" + id + "','" + other + "']", "{'__type':'ArtworkChangeSet" + Soap + "','GroupName':'Default','Locations':[{'Location':'" + key + "','FileName':'face.png'}]}");
                Assert.Contains("face.png", Data(browser, "GetMiniViewData", "{'path':'Person." + other + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));
                var views = Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}");
                // Reads the 32-hex key of the stored image here, and the ID of the first Default
                // image entry on the next line.
                var imageKey = Regex.Match(views, "\"Original\":\"filestore\\\\/([0-9a-f]{32})\\\\/face.png\"").Groups[1].Value;
                var imageIndex = Regex.Match(views, "\"Images\":\\[\\{\"GroupName\":\"Default\",\"ID\":(\\d+)").Groups[1].Value;
                // new Guid(imageKey) turns the 32-hex key into hyphenated form. The 10 by 8 cutout
                // at (5,5) replaces the file under the same key, as the size check shows.
                Commit(browser, "Person." + id, "null", "{'__type':'ImageCreateCutout" + Soap + "','GroupName':'Default','ImageID':'" + new Guid(imageKey) + "','X':5,'Y':5,'Width':10,'Height':8}");
                using (var cut = new System.Drawing.Bitmap(new MemoryStream(browser.Get("filestore/" + imageKey + "/face.png").Content.ReadAsByteArrayAsync().Result)))
                {
                    Assert.Equal(new System.Drawing.Size(10, 8), cut.Size);
                }
                // Deleting the image from the other person, with the same image ID, leaves this
                // person's copy, which must still name imageKey.
                Commit(browser, "Person." + other, "null", "{'__type':'ArtworkDeleteChangeSet" + Soap + "','GroupName':'Default','ImageIDS':[" + imageIndex + "]}");
                Assert.Contains(imageKey, Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));
                Commit(browser, "Person." + id, "null", "{'__type':'ArtworkDeleteChangeSet" + Soap + "','GroupName':'Default','ImageIDS':[" + imageIndex + "]}");
                Assert.Contains("\"Images\":[]", Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));

                var upload = Upload(browser, System.Text.Encoding.UTF8.GetBytes("notes"));
                // One attachment is added to two targets, so Ada's view lists it as well.
                Commit(browser, "Person." + id, "['" + id + "','" + Ada + "']", "{'__type':'AttachmentAddChangeSet" + Soap + "','Files':[{'Source':'" + upload + "','Name':'notes.txt'}],'Targets':null}");
                views = Data(browser, "GetMiniViewData", "{'path':'Person." + Ada + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}");
                Assert.Contains("\"IsDynamic\":false,\"IsMutatable\":true,\"Name\":\"notes.txt\"", views);
                views = Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}");
                // Group 1 is the attachment's id, group 2 its download URL.
                var file = Regex.Match(views, "\"ID\":\"([0-9a-f-]{36})\",\"IsDynamic\":false,\"IsMutatable\":true,\"Name\":\"notes.txt\",\"Url\":\"([^\"]+)\"");
                Assert.Equal("notes", Browser.Text(browser.Get(file.Groups[2].Value.Replace("\\/", "/"))));

                var mails = _site.Site.Mails().Count();
                // Mailing to two items sends two mails, one per person.
                Commit(browser, "Person." + id, "null", "{'__type':'SendAttachmentChangeSet" + Soap + "','BindingPath':'Person." + id + "','Subject':'Notes','Body':'Attached.','Attachments':[{'__type':'StaticAttachment" + Soap + "','ID':'" + file.Groups[1].Value + "'}],'Items':['" + id + "','" + Ada + "']}");
                var sent = _site.Site.Mails().Skip(mails).ToList();
                Assert.Equal(2, sent.Count);
                // "notes" is 5 bytes in UTF-8; the Attachment line matches the format
                // MailQueue.Queue writes.
                Assert.Contains(sent, m => m.Contains("To: filer@example.org") && m.Contains("Attachment: notes.txt (5 bytes)"));

                Commit(browser, "Person." + id, "['" + id + "']", "{'__type':'AttachmentDeleteChangeSet" + Soap + "','Files':['" + file.Groups[1].Value + "'],'Targets':null}");
                Assert.DoesNotContain("notes.txt", Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));

                // Setting Photo to an upload key stores that file as the person's photo.
                Commit(browser, "Person." + id, "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'Photo','Value':'" + Upload(browser, image.ToArray()) + "'}]}");
                var photo = Regex.Match(Data(browser, "GetObjectData", "{'path':'Person." + id + "'}"), "\"Url\":\"([^\"]+)\"").Groups[1].Value.Replace("\\/", "/");
                Assert.Equal(_site.Site.Url + "filestore/Model/Person/" + id + "/Photo?requestmode=download&filename=photo.png", photo);
                // The downloaded photo must equal the uploaded bytes exactly, so the photo is
                // stored unchanged.
                Assert.Equal(image.ToArray(), browser.Get(photo).Content.ReadAsByteArrayAsync().Result);

                // A VideoChangeSet records only a group name and a video id, which the view lists.
                Commit(browser, "Person." + id, "['" + id + "']", "{'__type':'VideoChangeSet" + Soap + "','GroupName':'Interview','VideoID':'v42'}");
                Assert.Contains("\"Videos\":[{\"GroupName\":\"Interview\",\"VideoID\":\"v42\"}]", Data(browser, "GetMiniViewData", "{'path':'Person." + id + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}"));
            }
        }

        [Fact]
        public void RouteScheduleAndTaskPlanAreCommitted()
        {
            using (var browser = _site.SignIn())
            {
                // InstalledSite.Lab is a binding path, not the Lab id above; the waypoints come
                // back as the route's Path.
                Commit(browser, InstalledSite.Lab, "null", "{'__type':'ViewCommitChangeSet" + Soap + "','BindingPath':'" + InstalledSite.Lab + "','ViewName':'CALRIBEX.LANVARO.UI.View.RouteView','Data':{'__type':'RouteViewCommitData:#CALRIBEX.LANVARO.UI.View','Waypoints':[{'Latitude':1,'Longitude':2},{'Latitude':1,'Longitude':3}]}}");
                Assert.Contains("\"Path\":[{\"Latitude\":1,\"Longitude\":2},{\"Latitude\":1,\"Longitude\":3}]", Data(browser, "GetViewData", "{'request':{'ViewName':'CALRIBEX.LANVARO.UI.View.RouteView','PointerString':'" + InstalledSite.Lab + "'}}"));

                // Plans a schedule with Interval 2 and Days 3, which the view reports as Interval
                // and DaysOfWeek; the task id is then read from the first ID that GetTasks
                // returns.
                Commit(browser, InstalledSite.Research, "['" + Research + "']", "{'__type':'SchedulerChangeSet" + Operation + "','StartDate':'/Date(1767225600000)/','Interval':2,'Days':3}");
                var task = Regex.Match(Data(browser, "GetTasks", "{}"), "\"ID\":\"([0-9a-f-]{36})\"").Groups[1].Value;
                // Asks for at most 2 people on the task and plans Anne for it, with no dates.
                Commit(browser, InstalledSite.Research, "['" + Research + "']", "{'__type':'TaskPlannerOperation" + Operation + "','NeededPositions':[{'TaskID':'" + task + "','MaxAmount':2}],'Plan':[{'__type':'TaskPlannerAddPlan" + Operation + "','TaskID':'" + task + "','EntityID':'" + Anne + "','StartDate':null,'EndDate':null}]}");
                var views = Data(browser, "GetMiniViewData", "{'path':'" + InstalledSite.Research + "','viewName':'CALRIBEX.LANVARO.UI.View.WidgetView'}");
                Assert.Contains("\"DaysOfWeek\":3,\"EndDate\":null,\"Interval\":2", views);
                Assert.Contains("\"NeededPositions\":[{\"Amount\":2,\"TaskID\":\"" + task + "\"}]", views);
                Assert.Contains("\"EntityID\":\"" + Anne + "\"", views);
            }
        }

        [Fact]
        public void AFailingChangeSetKeepsNothingOfTheTransactionAndAnonymousCommitsAreRefused()
        {
            using (var browser = _site.SignIn())
            {
                var id = NewPerson(browser, "Steady");
                var mother = NewPerson(browser, "Calm");
                Commit(browser, "Person." + id, "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'Mother','Value':'" + mother + "'}]}");
                // One valid update, partly through the Mother relation, plus an ArrayAddChangeSet
                // at a path that doesn't exist; the server answers 500.
                Commit(browser, "Person." + id, "['" + id + "']",
                    "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person." + id + "','Changes':[{'Path':'Name','Value':'Changed'},{'Path':'Mother.Email','Value':'new@example.org'}]}," +
                    "{'__type':'ArrayAddChangeSet" + Soap + "','BindingPath':'Person.Nowhere','Items':[]}", HttpStatusCode.InternalServerError);
                // Neither the name change nor the email set through the relation remains: the
                // failure discards the whole transaction.
                Assert.Contains("{\"Path\":\"Name\",\"Value\":\"Steady\"}", Data(browser, "GetObjectData", "{'path':'Person." + id + "'}"));
                Assert.Contains("{\"Key\":\"Mother.Email\",\"Value\":null}", Data(browser, "QueryByIds", "{'outputColumns':['Mother.Email'],'ids':['" + id + "']}"));
            }
            using (var anonymous = _site.Site.NewClient())
            {
                // Without signing in, a commit is refused with 403.
                Commit(anonymous, "Person", "null", "{'__type':'UpdateChangeSet" + Soap + "','BindingPath':'Person','Changes':[{'Path':'Name','Value':'Intruder'}]}", HttpStatusCode.Forbidden);
            }
        }
    }
}
