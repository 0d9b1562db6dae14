/*
 * Checks two endpoints that need a signed-in caller: the QR code image of a stored entity, whose
 * link is taken from the profile context, and the API entry, which allows only GET. Anonymous
 * clients get 401 from both.
 */
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    [Collection("site")]
    public class QRCodeAndApiTests
    {
        private readonly InstalledSite _site;

        public QRCodeAndApiTests(InstalledSite site)
        {
            _site = site;
        }

        [Fact]
        public void QRCodeOfAStoredEntityDecodesToItsCode()
        {
            using (var browser = _site.SignIn())
            {
                var context = Browser.Text(browser.Call("profileservice", "GetContext", "{\"path\":\"" + InstalledSite.Ada + "\"}"));
                // The regex takes the QRCodeUrl value out of the context JSON, and the Replace
                // undoes the escaped slashes before the link is fetched.
                var url = Regex.Match(context, "\"QRCodeUrl\":\"([^\"]+)\"").Groups[1].Value.Replace("\\/", "/");
                var response = browser.Get(url);
                Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
                // The PNG bytes are loaded into a bitmap and read with ZXing; the code decodes to
                // Ada's bare id, a0a0.
                using (var image = new Bitmap(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result)))
                {
                    Assert.Equal("00000000-0000-0000-0000-00000000a0a0", new ZXing.BarcodeReader().Decode(image).Text);
                }
                // An id with no stored object gives 404 rather than an image.
                Assert.Equal(HttpStatusCode.NotFound, browser.Get("QR/00000000-0000-0000-0000-00000000beef").StatusCode);
            }
            using (var anonymous = _site.Site.NewClient())
            {
                Assert.Equal(HttpStatusCode.Unauthorized, anonymous.Get("QR/00000000-0000-0000-0000-00000000a0a0").StatusCode);
            }
        }

        [Fact]
        public void ApiEntryAnswersGetOnlyAndOnlyToASignedInCaller()
        {
            using (var browser = _site.SignIn())
            {
                Assert.Equal(HttpStatusCode.OK, browser.Get("api/lanvaro/").StatusCode);
                // A POST to the same entry is refused with 405.
                Assert.Equal(HttpStatusCode.MethodNotAllowed, browser.Post("api/lanvaro/", new StringContent("")).StatusCode);
            }
            using (var anonymous = _site.Site.NewClient())
            {
                Assert.Equal(HttpStatusCode.Unauthorized, anonymous.Get("api/lanvaro/").StatusCode);
            }
        }
    }
}
