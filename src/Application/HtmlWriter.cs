/*
 * Collects the parts of an HTML page in memory (doctype choice, title, favicon, meta tags,
 * stylesheet and script URLs, and inline script text) and only writes them when Flush is called.
 * The Write and Set methods can be called in any order beforehand, since each one just records a
 * value. Flush then builds the whole document as one string and writes it, UTF-8 encoded, to the
 * stream given to the constructor. Inline scripts can optionally be minified with
 * Compressor.JavaScriptMinifier. Flush does not clear any of the collected state.
 */
namespace CALRIBEX.LANVARO.Application {

    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class HtmlWriter {
        private string _favicon;
        private Stream _outputStream;
        /// <summary>
        /// Script URLs for the head, kept in insertion order; WriteScript skips a URL already
        /// present, unlike the inline script lists, which keep every call.
        /// </summary>
        private List<string> _scripts = new List<string>();
        private List<string> _inlineScripts = new List<string>();
        private List<string> _bodyScripts = new List<string>();
        private List<string> _inlineBodyScripts = new List<string>();
        private List<string> _css = new List<string>();
        /// <summary>
        /// Keys are preformatted attribute text such as name="author"; Dictionary.Add throws
        /// ArgumentException if the same attribute and key are added twice.
        /// </summary>
        private Dictionary<string, string> _metaData = new Dictionary<string, string>();
        private const string DOCTYPE_XHTML1 = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">";
        private const string DOCTYPE_STRICT = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">";
        private Dictionary<DocumentType, string> _docTypes = new Dictionary<DocumentType, string>();
        /// <summary>
        /// Until WriteDocType is called this holds the enum's default value; Flush indexes
        /// _docTypes with it, which throws KeyNotFoundException unless that value is Xhtml1 or
        /// Strict.
        /// </summary>
        private DocumentType _docType;
        private string _title;

        public HtmlWriter(Stream outputStream) {
            this._outputStream = outputStream;
            this._docTypes.Add(DocumentType.Xhtml1, DOCTYPE_XHTML1);
            this._docTypes.Add(DocumentType.Strict, DOCTYPE_STRICT);
        }

        /// <summary>
        /// The last call wins; a null or empty URL means Flush emits no icon link.
        /// </summary>
        public void WriteFavIcon(string url) {
            this._favicon = url;
        }

        public void WriteScript(string url) {
            if (!this._scripts.Contains(url)) {
                this._scripts.Add(url);
            }
        }

        public void WriteDocType(DocumentType type) {
            this._docType = type;
        }

        public void WriteBodyScript(string url) {
            if (!this._bodyScripts.Contains(url)) {
                this._bodyScripts.Add(url);
            }
        }

        /// <summary>
        /// Minifies the stream into memory, then reads the result back from the start. A leading EF
        /// BB BF (the UTF-8 byte order mark) is skipped, because Encoding.UTF8.GetString would
        /// otherwise keep it as a U+FEFF character at the front of the script.
        /// </summary>
        private string GetMinifiedString(Stream stream) {
            using (var ms = new MemoryStream()) {

                Compressor.JavaScriptMinifier minifier = new Compressor.JavaScriptMinifier();
                minifier.Minify(stream, ms);
                ms.Position = 0;
                byte[] buffer = new byte[ms.Length];
                ms.Read(buffer, 0, buffer.Length);
                int offset = 0;
                int actualSize = buffer.Length;
                if (actualSize >= 3 && buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf) {
                    offset += 3;
                    actualSize -= 3;
                }
                return Encoding.UTF8.GetString(buffer, offset, actualSize);
            }
        }

        private string GetMinifiedString(string script) {
            using (var ms = new MemoryStream()) {
                // leaveOpen is true so the MemoryStream survives the writer's disposal, which
                // flushes the text into it before the rewind. Encoding.UTF8 also writes a byte
                // order mark here, which the stream overload removes if the minifier passes it
                // through.
                using (StreamWriter writer = new StreamWriter(ms, Encoding.UTF8, 1024, true)) {
                    writer.Write(script);
                }
                ms.Position = 0;
                return GetMinifiedString(ms);
            }
        }

        public void WriteInlineScript(string script, bool optimize) {
            if (optimize) {
                script = GetMinifiedString(script);
            }
            this._inlineScripts.Add(script);
        }

        /// <summary>
        /// Without optimize, Position is reset to 0 so the whole stream is read wherever it was
        /// left; this needs a seekable stream. With optimize, the stream is handed over as it is.
        /// Neither branch closes the stream.
        /// </summary>
        public void WriteInlineScript(Stream stream, bool optimize) {
            string result;
            if (optimize) {
                result = GetMinifiedString(stream);
            } else {
                StreamReader reader = new StreamReader(stream);
                stream.Position = 0;
                result = reader.ReadToEnd();
            }
            this._inlineScripts.Add(result);
        }

        public void WriteInlineBodyScript(string script, bool optimize) {
            if (optimize) {
                script = GetMinifiedString(script);
            }
            this._inlineBodyScripts.Add(script);
        }

        /// <summary>
        /// Same handling as WriteInlineScript(Stream, bool), but the text goes into the body's
        /// inline script block.
        /// </summary>
        public void WriteInlineBodyScript(Stream stream, bool optimize) {
            string result;
            if (optimize) {
                result = GetMinifiedString(stream);
            } else {
                StreamReader reader = new StreamReader(stream);
                stream.Position = 0;
                result = reader.ReadToEnd();
            }
            this._inlineBodyScripts.Add(result);
        }

        public void WriteCssFile(string url) {
            if (!this._css.Contains(url)) {
                this._css.Add(url);
            }
        }

        public void WriteMetaData(string key, string content) {
            this.WriteMetaData("name", key, content);
        }

        /// <summary>
        /// For example, ("http-equiv", "refresh", "5") is stored under http-equiv="refresh" and
        /// rendered as &lt;meta http-equiv="refresh" content="5" /&gt;.
        /// </summary>
        public void WriteMetaData(string keyname, string key, string content) {
            this._metaData.Add(string.Format("{0}=\"{1}\"", keyname, key), content);
        }

        public void SetTitle(string title) {
            this._title = title;
        }

        public void Flush() {
            StringWriter stringWriter = new StringWriter();
            string doctype = this._docTypes[this._docType];
            stringWriter.Write(doctype);
            stringWriter.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            stringWriter.Write("<head>");
            // A null title formats as empty text, giving an empty title element.
            stringWriter.Write("<title>{0}</title>", this._title);
            if (!string.IsNullOrEmpty(this._favicon)) {
                stringWriter.Write("<link rel=\"icon\" type=\"img/ico\" href=\"{0}\"/>", this._favicon);
            }
            stringWriter.Write("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\" />");
            foreach (var metaData in this._metaData) {
                stringWriter.Write("<meta {0} content=\"{1}\" />", metaData.Key, metaData.Value);
            }
            foreach (var css in this._css) {
                stringWriter.Write("<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\" ></link>", css);
            }
            foreach (var script in this._scripts) {
                stringWriter.Write("<script src=\"{0}\" language=\"javascript\" type=\"text/javascript\" ></script>", script);
            }
            // All head fragments go into one script element with nothing between them, so "a()"
            // and "b()" become "a()b()"; each fragment has to end cleanly, for example with a
            // semicolon.
            if (this._inlineScripts.Count > 0) {
                stringWriter.Write("<script language=\"javascript\" type=\"text/javascript\" >");
                foreach (var script in this._inlineScripts) {
                    stringWriter.Write(script);
                }
                stringWriter.Write("</script>");
            }
            stringWriter.Write("</head>");
            stringWriter.Write("<body>");
            if (this._bodyScripts.Count > 0) {
                foreach (var script in this._bodyScripts) {
                    stringWriter.Write("<script src=\"{0}\" language=\"javascript\" type=\"text/javascript\" ></script>", script);
                }
            }
            if (this._inlineBodyScripts.Count > 0) {
                stringWriter.Write("<script language=\"javascript\" type=\"text/javascript\" >");
                foreach (var script in this._inlineBodyScripts) {
                    stringWriter.Write(script);
                }
                stringWriter.Write("</script>");
            }
            stringWriter.Write("</body>");
            stringWriter.Write("</html>");
            var content = stringWriter.ToString();
            // GetBytes adds no byte order mark. The output stream is neither flushed nor closed
            // here, and calling Flush again writes a second full document.
            var buffer = Encoding.UTF8.GetBytes(content);
            this._outputStream.Write(buffer, 0, buffer.Length);
        }
    }
}
