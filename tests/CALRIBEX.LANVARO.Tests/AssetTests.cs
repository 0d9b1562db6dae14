/*
 * Checks the asset endpoints of the shared site: the script bundle, the model and configuration
 * scripts, and embedded resources. It also runs the JavaScript minifier directly on a memory
 * stream. The bundle test writes two script files into the deployed Scripts folder before asking
 * for the bundle, so those files stay in the site for later tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using CALRIBEX.LANVARO.Application.Compressor;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    [Collection("site")]
    public class AssetTests
    {
        private readonly InstalledSite _site;

        public AssetTests(InstalledSite site)
        {
            _site = site;
        }

        [Fact]
        public void ScriptBundleHoldsTheDeployedScriptsInTheRegistryOrder()
        {
            var scripts = Path.Combine(_site.Site.Root, "Scripts");
            Directory.CreateDirectory(Path.Combine(scripts, "Prototype"));
            // Written before the jQuery file, yet the bundle below lists jQuery first, so the
            // order does not come from the order of writing.
            File.WriteAllText(Path.Combine(scripts, "ApplicationManager.js"), "var applicationManager = 2;");
            File.WriteAllText(Path.Combine(scripts, "Prototype", "jquery-1.4.1.js"), "var jquery = 1;");
            using (var browser = _site.SignIn())
            {
                var response = browser.Get("assets/javascript");
                var bundle = Browser.Text(response);
                Assert.Equal("text/javascript", response.Content.Headers.ContentType.MediaType);
                // Each script ends with a newline in the bundle, even where its file has none.
                Assert.Equal("var jquery = 1;\nvar applicationManager = 2;\n", bundle);
            }
            using (var anonymous = _site.Site.NewClient())
            {
                // A client that has not signed in gets 401 for the bundle.
                Assert.Equal(HttpStatusCode.Unauthorized, anonymous.Get("assets/javascript").StatusCode);
            }
        }

        [Fact]
        public void ModelAndConfigurationAreScriptsUnderTheClientNamespace()
        {
            using (var browser = _site.SignIn())
            {
                var model = Browser.Text(browser.Get("assets/model"));
                Assert.Contains("CALRIBEX.LANVARO.Model = {\"Mappings\":[", model);
                Assert.Contains("\"NavigationStructure\":[", model);

                var configuration = Browser.Text(browser.Get("assets/configuration"));
                Assert.Contains("CALRIBEX.LANVARO.Configuration = {\"Controls\":{\"Items\":[", configuration);
                Assert.Contains("\"ReadOnlyItems\":[", configuration);
                Assert.Contains("CALRIBEX.LANVARO.UI.ValueControl.EnumControl", configuration);
                Assert.Contains("\"Views\":[", configuration);
                Assert.Contains("\"Widgets\":[", configuration);
                Assert.Contains("\"PrivacyPolicyUrl\":", configuration);
            }
        }

        [Fact]
        public void EmbeddedResourcesAreServedWithTypeDateAndCompression()
        {
            using (var browser = _site.Site.NewClient())
            {
                var response = browser.Get("resources/CALRIBEX.LANVARO/Scripts/PreLoader.js");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("text/javascript", response.Content.Headers.ContentType.MediaType);
                Assert.NotNull(response.Content.Headers.LastModified);
                Assert.Contains("var Preloader", Browser.Text(response));

                // Asking for gzip must give a gzip Content-Encoding on the same resource.
                var zipped = browser.Get("resources/CALRIBEX.LANVARO/Scripts/PreLoader.js", new KeyValuePair<string, string>("Accept-Encoding", "gzip"));
                Assert.Contains("gzip", zipped.Content.Headers.ContentEncoding);

                // An unknown file in a known assembly and a known path in an unknown assembly both
                // give 404.
                Assert.Equal(HttpStatusCode.NotFound, browser.Get("resources/CALRIBEX.LANVARO/Scripts/Missing.js").StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, browser.Get("resources/Unknown.Assembly/Scripts/PreLoader.js").StatusCode);
            }
        }

        [Fact]
        public void MinifierDropsCommentsAndIndentationButKeepsLiterals()
        {
            var source = "/* header */\n  var a = \"x // y\"; // note\n\n  var r = /a\\/b/g; var t = 'c /* d */';\n";
            var output = new MemoryStream();
            new JavaScriptMinifier().Minify(new MemoryStream(Encoding.UTF8.GetBytes(source)), output);
            Assert.Equal("var a = \"x // y\";\nvar r = /a\\/b/g; var t = 'c /* d */';\n", Encoding.UTF8.GetString(output.ToArray()));
        }
    }
}
