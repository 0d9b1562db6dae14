/*
 * Concatenates the registry's embedded scripts into one JavaScript response, minifying each when
 * MinifyResources is on and copying it unchanged otherwise.
 */
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.LANVARO.Application.Compressor;
using CALRIBEX.LANVARO.Config;
using System.IO;

namespace CALRIBEX.LANVARO.Application.Handler
{
    /// <summary>
    /// The embedded scripts of the registry in one file, in their order; a script that is neither
    /// deployed nor embedded is skipped.
    /// </summary>
    public class JavascriptHandler : UIHandler
    {
        public override void ProcessRequest(IAPIContext context)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                foreach (ResourceConfigurationItem item in ApplicationContext.Current.GetResources().EmbeddedScripts)
                {
                    // Each item URL is resolved as an application-relative path; "Scripts/app.js"
                    // becomes "~/Scripts/app.js".
                    using (Stream stream = ApplicationContext.GetResourceStream("~/" + item.Url))
                    {
                        if (stream == null)
                        {
                            continue;
                        }

                        if (LANVAROConfiguration.Current.MinifyResources)
                        {
                            new JavaScriptMinifier().Minify(stream, memoryStream);
                        }
                        else
                        {
                            stream.CopyTo(memoryStream);
                        }
                        // A newline after each script keeps its last line from joining the next
                        // script's first line, where a trailing line comment would swallow code.
                        memoryStream.WriteByte((byte)'\n');
                    }
                }
                context.Response.WriteBinary(memoryStream.ToArray(), "text/javascript");
            }
        }
    }
}
