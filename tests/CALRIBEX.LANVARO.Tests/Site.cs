/*
 * The Site class lays out a temporary site folder with Web.config and the assemblies. It writes an
 * nginx configuration that listens on two loopback ports and passes every request to
 * fastcgi-mono-server4 over FastCGI, starts both servers, and polls until a resource is served.
 * Browser wraps an HttpClient that keeps cookies and does not follow redirects, and it reads a
 * page's input fields so it can post the page back. When a source address is given,
 * SourceBoundHandler takes the place of the usual handler and writes raw HTTP/1.0 from a socket
 * bound to that address. InstalledSite runs the install wizard and the first package once, and
 * SiteCollection shares that site as an xUnit collection fixture. Server output is collected for
 * the error shown when the site does not start, and Dispose stops both servers with TERM and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    /// <summary>
    /// A site laid out as the start command does, served by fastcgi-mono-server4 behind nginx on
    /// 127.0.0.1, with a fresh App_Data.
    /// </summary>
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// Replaced by each call to StartFastCgi, so it always refers to the current application
        /// server.
        /// </summary>
        private Process _fastcgi;
        private Process _nginx;
        /// <summary>
        /// Stays the same for the site's lifetime because nginx.conf names it. Restarts reuse it.
        /// </summary>
        private readonly int _fastcgiPort;

        /// <summary>What the servers printed, shown when the site does not start.</summary>
        private readonly System.Text.StringBuilder _output = new System.Text.StringBuilder();

        public Site()
        {
            // The GUID gives each Site its own folder, and with it its own App_Data.
            Root = Path.Combine(Path.GetTempPath(), "lanvaro-site-" + Guid.NewGuid().ToString("N"));
            var bin = Path.Combine(Root, "bin");
            Directory.CreateDirectory(bin);
            Directory.CreateDirectory(Path.Combine(Root, "logs"));
            // The test output folder holds the assemblies, and Web.config sits in its site
            // subfolder. The assemblies go into bin under Root.
            var output = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(output, "site", "Web.config"), Path.Combine(Root, "Web.config"));
            foreach (var name in new[] { "CALRIBEX.LANVARO.dll", "CALRIBEX.ASF.dll", "ApplicationModel.dll", "QRCoder.dll", "System.Linq.Dynamic.Core.dll" })
            {
                File.Copy(Path.Combine(output, name), Path.Combine(bin, name));
            }
            Port = FreePort();
            RemotePort = FreePort();
            _fastcgiPort = FreePort();
            // The pid file, error log and temp paths all point under Root/logs, so nginx writes
            // nothing outside the site folder. Both ports are served by the same location. Braces
            // are doubled because this is an interpolated string.
            File.WriteAllText(Path.Combine(Root, "nginx.conf"), $@"worker_processes 1;
pid {Root}/logs/nginx.pid;
error_log {Root}/logs/nginx-error.log;
events {{ worker_connections 64; }}
http {{
    access_log off;
    client_body_temp_path {Root}/logs;
    fastcgi_temp_path {Root}/logs;
    server {{
        listen 127.0.0.1:{Port};
        listen 127.0.0.1:{RemotePort};
        root {Root};
        location / {{
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO """";
            fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:{_fastcgiPort};
        }}
    }}
}}");
            // The application server starts first. nginx runs with "daemon off" so that the
            // started process stays the master, which Dispose can stop with TERM.
            StartFastCgi();
            _nginx = Start("nginx", $"-c {Root}/nginx.conf -g \"daemon off;\"");
            WaitUntilServing();
        }

        public string Root { get; }
        public int Port { get; }

        /// <summary>A second port whose callers come from <see cref="RemoteAddress"/>, an address that is not loopback.</summary>
        public int RemotePort { get; }

        /// <summary>
        /// NewRemoteClient adds this address to lo before using it.
        /// </summary>
        public static readonly IPAddress RemoteAddress = IPAddress.Parse("10.213.0.5");
        public Uri Url => new Uri($"http://127.0.0.1:{Port}/");

        /// <summary>
        /// Port 0 lets the OS choose a free loopback port. The listener is closed at once so a
        /// server can bind that port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Both output streams are read line by line into _output. The handlers run on other
        /// threads, so appending takes a lock. The two Mono environment variables are set for every
        /// process started here, nginx included.
        /// </summary>
        private Process Start(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_URI_DOTNETRELATIVEORABSOLUTE"] = "true";
            var process = Process.Start(info);
            DataReceivedEventHandler keep = (sender, e) => { if (e.Data != null) lock (_output) _output.AppendLine(file + ": " + e.Data); };
            process.OutputDataReceived += keep;
            process.ErrorDataReceived += keep;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private void StartFastCgi()
        {
            // Maps the virtual root to Root and listens on the fixed FastCGI port, logging errors
            // only.
            _fastcgi = Start("fastcgi-mono-server4", $"/applications=/:{Root} /socket=tcp:127.0.0.1:{_fastcgiPort} /loglevels=Error");
        }

        /// <summary>
        /// Polls up to 120 times at 500 ms, about a minute, until the favicon resource returns 200.
        /// If the application server has exited, it is started again on any round. If it is still
        /// running at round 60, about 30 seconds in, it is killed and started again. Blocking calls
        /// wrap errors in AggregateException, so the inner message is kept as the last answer.
        /// </summary>
        private void WaitUntilServing()
        {
            string last = "no answer";
            for (int i = 0; i < 120; i++)
            {
                // An application server that died or hangs at its start (seen once on a new
                // machine) is started again.
                if (_fastcgi.HasExited || i == 60)
                {
                    if (!_fastcgi.HasExited) _fastcgi.Kill();
                    _fastcgi.WaitForExit();
                    StartFastCgi();
                }
                try
                {
                    using (var client = NewClient())
                    {
                        var status = client.Get("resources/CALRIBEX.LANVARO/favicon.ico").StatusCode;
                        if (status == HttpStatusCode.OK) return;
                        last = status.ToString();
                    }
                }
                catch (AggregateException e) { last = e.InnerException.Message; }
                Thread.Sleep(500);
            }
            var log = Path.Combine(Root, "logs", "nginx-error.log");
            // The lock stops output handlers from appending while the message is built. The nginx
            // error log is added when it exists.
            lock (_output) throw new InvalidOperationException($"The site did not start ({last}).\n{_output}{(File.Exists(log) ? File.ReadAllText(log) : "")}");
        }

        /// <summary>Stops the application server and starts it again on the same folder.</summary>
        public void Restart()
        {
            // Sends TERM through the kill command and waits up to 10 seconds. The new server uses
            // the same Root and FastCGI port, so App_Data and nginx.conf still apply.
            Process.Start("kill", "-TERM " + _fastcgi.Id).WaitForExit();
            _fastcgi.WaitForExit(10000);
            StartFastCgi();
            WaitUntilServing();
        }

        public Browser NewClient() => new Browser(Url);

        /// <summary>A client whose requests come from another machine's address (added to lo for the test).</summary>
        public Browser NewRemoteClient()
        {
            // "replace" adds the address or leaves it as it is, so calling this more than once
            // does not fail on an existing address.
            Process.Start("ip", "addr replace " + RemoteAddress + "/32 dev lo").WaitForExit();
            return new Browser(new Uri($"http://127.0.0.1:{RemotePort}/"), RemoteAddress);
        }

        public IEnumerable<string> Mails()
        {
            var folder = Path.Combine(Root, "App_Data", "mail");
            // Returns an empty list before any mail has created the folder. The list is built
            // eagerly so the files are read now.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.eml").OrderBy(f => f).Select(File.ReadAllText).ToList() : new List<string>();
        }

        /// <summary>
        /// Stops nginx and then the application server, waiting up to 10 seconds for each. An
        /// IOException while deleting the folder is ignored.
        /// </summary>
        public void Dispose()
        {
            // TERM lets nginx stop its workers too.
            foreach (var process in new[] { _nginx, _fastcgi })
            {
                Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                process.WaitForExit(10000);
            }
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>A client that keeps cookies, does not follow redirects and posts WebForms back.</summary>
    public sealed class Browser : IDisposable
    {
        private readonly HttpClient _client;

        /// <summary>
        /// Without a source, a normal handler is used with auto-redirect and decompression turned
        /// off, so tests see 302 responses and their Location. With a source, SourceBoundHandler
        /// sends through the same cookie container.
        /// </summary>
        public Browser(Uri url, IPAddress source = null)
        {
            Cookies = new CookieContainer();
            HttpMessageHandler handler = source == null
                ? new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false, AutomaticDecompression = DecompressionMethods.None }
                : (HttpMessageHandler)new SourceBoundHandler(source, Cookies);
            _client = new HttpClient(handler) { BaseAddress = url };
        }

        public CookieContainer Cookies { get; }

        /// <summary>
        /// The value of the Authorization cookie for the base address, or null when there is none.
        /// </summary>
        public string Authorization => Cookies.GetCookies(_client.BaseAddress)["Authorization"]?.Value;

        /// <summary>
        /// Headers are added without validation. The call blocks on Result, so failures surface as
        /// AggregateException.
        /// </summary>
        public HttpResponseMessage Get(string path, params KeyValuePair<string, string>[] headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            foreach (var header in headers) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            return _client.SendAsync(request).Result;
        }

        public HttpResponseMessage Post(string path, HttpContent content) => _client.PostAsync(path, content).Result;

        /// <summary>Calls an operation of an AJAX service with a JSON object of its parameters.</summary>
        public HttpResponseMessage Call(string service, string operation, string json = "{}")
        {
            return Post($"service/{service}.svc/{operation}", new StringContent(json, System.Text.Encoding.UTF8, "application/json"));
        }

        public static string Text(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

        /// <summary>Posts the page back with its hidden and text fields, the given values and the button (or link) pressed.</summary>
        public HttpResponseMessage PostBack(string path, string page, string control, bool isLink = false, params string[] values)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
            {
                var type = Regex.Match(input.Value, "type=\"([^\"]*)\"").Groups[1].Value;
                var name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                if (type == "hidden" || type == "text" || type == "password")
                {
                    fields[name] = WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                }
            }
            for (int i = 0; i < values.Length; i += 2) fields[values[i]] = values[i + 1];
            if (isLink)
            {
                fields["__EVENTTARGET"] = control;
                fields["__EVENTARGUMENT"] = "";
            }
            else
            {
                fields[control] = "x";
            }
            return Post(path, new FormUrlEncodedContent(fields));
        }

        public void Dispose() => _client.Dispose();
    }

    /// <summary>Sends each request (HTTP/1.0) from a socket bound to the given source address, keeping cookies.</summary>
    internal sealed class SourceBoundHandler : HttpMessageHandler
    {
        private readonly IPAddress _source;
        private readonly CookieContainer _cookies;

        public SourceBoundHandler(IPAddress source, CookieContainer cookies)
        {
            _source = source;
            _cookies = cookies;
        }

        /// <summary>
        /// Binds the local end of the connection to the source address on any port, then writes the
        /// request line, Host, Cookie and, when there is a body, Content-Type and Content-Length.
        /// HTTP/1.0 without keep-alive lets the server close the connection, so CopyTo reads the
        /// whole response. The text is split at the first blank line, and the status code is the
        /// second word of the status line. Set-Cookie values are stored in the container, and
        /// headers that HttpResponseMessage refuses are added to the content headers.
        /// </summary>
        protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = request.RequestUri;
            using (var client = new TcpClient(new IPEndPoint(_source, 0)))
            {
                client.Connect(uri.Host, uri.Port);
                var body = request.Content?.ReadAsByteArrayAsync().Result ?? new byte[0];
                var head = new System.Text.StringBuilder($"{request.Method} {uri.PathAndQuery} HTTP/1.0\r\nHost: {uri.Authority}\r\n");
                var cookie = _cookies.GetCookieHeader(uri);
                if (cookie.Length > 0) head.Append($"Cookie: {cookie}\r\n");
                if (request.Content != null) head.Append($"Content-Type: {request.Content.Headers.ContentType}\r\nContent-Length: {body.Length}\r\n");
                head.Append("\r\n");
                var stream = client.GetStream();
                var bytes = System.Text.Encoding.ASCII.GetBytes(head.ToString());
                stream.Write(bytes, 0, bytes.Length);
                stream.Write(body, 0, body.Length);
                var raw = new MemoryStream();
                stream.CopyTo(raw);
                var text = System.Text.Encoding.UTF8.GetString(raw.ToArray());
                var split = text.IndexOf("\r\n\r\n");
                var lines = text.Substring(0, split).Split(new[] { "\r\n" }, StringSplitOptions.None);
                var response = new HttpResponseMessage((HttpStatusCode)int.Parse(lines[0].Split(' ')[1])) { Content = new StringContent(text.Substring(split + 4)) };
                foreach (var line in lines.Skip(1))
                {
                    var name = line.Substring(0, line.IndexOf(':'));
                    var value = line.Substring(name.Length + 1).Trim();
                    if (name.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase)) _cookies.SetCookies(uri, value);
                    if (!response.Headers.TryAddWithoutValidation(name, value)) response.Content.Headers.TryAddWithoutValidation(name, value);
                }
                return System.Threading.Tasks.Task.FromResult(response);
            }
        }
    }

    /// <summary>One site for the tests of a collection, installed with an administrator.</summary>
    public sealed class InstalledSite : IDisposable
    {
        public const string User = "admin";
        public const string Password = "Secret123";

        /// <summary>
        /// Installs into the database "lanvaro" as admin, then runs package 0 for the whole
        /// collection.
        /// </summary>
        public InstalledSite()
        {
            Site = new Site();
            using (var browser = Site.NewClient())
            {
                Install(browser, "lanvaro");
                ApplyPackage(browser, 0);
            }
        }

        public const string Ada = "Person.00000000-0000-0000-0000-00000000a0a0";
        public const string Research = "Department.00000000-0000-0000-0000-00000000d001";
        public const string Lab = "Department.00000000-0000-0000-0000-00000000d002";

        /// <summary>Executes the package listed at the index on the execute page (0: SamplePeople).</summary>
        public static HttpResponseMessage ApplyPackage(Browser browser, int index)
        {
            var page = Browser.Text(browser.Get("administration/execute"));
            var package = Regex.Match(page, "name=\"ctlPackages\\$" + index + "\" value=\"([^\"]+)\"").Groups[1].Value;
            return browser.PostBack("administration/execute", page, "ctlUpdate", false, "ctlPackages$" + index, package);
        }

        public Site Site { get; }

        /// <summary>Runs the install wizard through its three steps; returns the submit's answer.</summary>
        public static HttpResponseMessage Install(Browser browser, string database, string user = User)
        {
            var page = Browser.Text(browser.Get("administration/install"));
            page = Browser.Text(browser.PostBack("administration/install", page, "ctlNext", false,
                "ctlUserName", user, "ctlPassword", Password, "ctlEmail", user + "@example.org"));
            page = Browser.Text(browser.PostBack("administration/install", page, "ctlNext2", false,
                "ctlDBServer", "127.0.0.1", "ctlDBDatabaseName", database, "ctlDBUsername", "sa", "ctlDBPassword", "pw"));
            return browser.PostBack("administration/install", page, "ctlSubmit", false,
                "ctlMailServer", "localhost", "ctlMailServerFrom", "site@example.org");
        }

        /// <summary>A browser signed in through the sign-in page.</summary>
        public Browser SignIn(string user = User, string password = Password)
        {
            var browser = Site.NewClient();
            var page = Browser.Text(browser.Get("signin"));
            var response = browser.PostBack("signin", page, "btnSignin", false, "txtSigninUserName", user, "txtSigninPassword", password);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return browser;
        }

        public void Dispose() => Site.Dispose();
    }

    /// <summary>
    /// xUnit creates one InstalledSite for all classes in the "site" collection and disposes it
    /// after they finish.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<InstalledSite> { }
}
