/*
 * Serves one combined stylesheet for a request. The first path segment, up to the first slash,
 * picks an assembly, and the CSS resources configured for it are read one by one. In each
 * resource, six theme color placeholders are replaced with colors from the configuration. The
 * results are then concatenated, each followed by CRLF, and sent as a single text/css response.
 */
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Module.Endpoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using CALRIBEX.LANVARO.Config;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace CALRIBEX.LANVARO.Application.Handler
{
    public class CssHandler : UIHandler
    {
        public CssHandler()
            : base()
        { }

        /// <summary>
        /// Turns "$name(p)" into the color lightened by p percent when p is positive, or darkened
        /// by -p percent otherwise, and then turns every bare "$name" into the plain color. For
        /// example, "$ui-color(20)" becomes color.Lighten(0.2) and "$ui-color(-10)" becomes
        /// color.Darken(0.1).
        /// </summary>
        private string ReplaceColorVariable(string name, string value, Color color)
        {
            string variableName = "$" + name;
            MatchCollection matches = Regex.Matches(value, Regex.Escape(variableName) + @"\((.*?)\)");
            foreach (Match match in matches)
            {
                if (match.Success)
                {
                    Group group = match.Groups[0];
                    float percentage = 0;
                    // If the argument does not parse, percentage stays 0 and the darken branch
                    // runs with 0.
                    float.TryParse(match.Groups[1].Value, out percentage);
                    Color finalColor;
                    if (percentage > 0)
                    {
                        finalColor = color.Lighten(percentage / 100);
                    }
                    else 
                    {
                        finalColor = color.Darken(-(percentage / 100));
                    }
                    value = value.Replace(group.Value, finalColor.ToHtmlColor());
                }
            }

            // This has to run after the function forms; otherwise "$name(20)" would become a color
            // followed by "(20)" and would no longer match the pattern.
            value = value.Replace(variableName, color.ToHtmlColor());

            return value;
        }

        public override void ProcessRequest(IAPIContext context)
        {
            string path = context.Request.RequestPath;

            // With no slash in the path, assembly stays null and GetCss is called with null.
            int index = path.IndexOf('/', 0);

            Assembly assembly = null;
            if (index > -1)
            {
                string assemblyName = path.Substring(0, index);
                assembly = ApplicationContext.Current.Controls.GetAssembly(assemblyName);
            }

            IEnumerable<CssConfigurationItem> items = ApplicationContext.Current.GetResources().GetCss(assembly);

            byte[] newLine = Encoding.UTF8.GetBytes("\r\n");


            using (MemoryStream memoryStream = new MemoryStream())
            {
                foreach (CssConfigurationItem item in items)
                {
                    using (Stream stream = item.GetStream())
                    {

                        // A resource without a stream is skipped, and no separator is written for
                        // it.
                        if (stream != null)
                        {
                            string value = new StreamReader(stream).ReadToEnd();

                            value = ReplaceColorVariable("ui-color", value, ColorTranslator.FromHtml(LANVAROConfiguration.Current.UIColor));
                            value = ReplaceColorVariable("ui-accent-color", value, ColorTranslator.FromHtml(LANVAROConfiguration.Current.UIAccentColor));
                            value = ReplaceColorVariable("fore-color", value, ColorTranslator.FromHtml(LANVAROConfiguration.Current.ForegroundColor));
                            value = ReplaceColorVariable("background-color", value, ColorTranslator.FromHtml(LANVAROConfiguration.Current.BackgroundColor));
                            value = ReplaceColorVariable("background-accent-color", value, ColorTranslator.FromHtml(LANVAROConfiguration.Current.AccentBackgroundColor));
                            value = ReplaceColorVariable("foreground-accent-color", value, ColorTranslator.FromHtml(LANVAROConfiguration.Current.AccentForegroundColor));

                            byte[] file = Encoding.UTF8.GetBytes(value);

                            // The string encodes a leading U+FEFF as EF BB BF; those three bytes
                            // are dropped so no byte-order mark appears partway through the
                            // combined output.
                            int start = 0;
                            int length = file.Length;
                            if (length >= 3 && file[0] == 0xef && file[1] == 0xbb && file[2] == 0xbf)
                            {
                                start += 3;
                                length -= 3;
                            }

                            memoryStream.Write(file, start, length);
                            // The CRLF keeps the last rule of one file from running into the first
                            // rule of the next.
                            memoryStream.Write(newLine, 0, newLine.Length);
                        }
                    }
                }
                context.Response.WriteBinary(memoryStream.ToArray(), "text/css");
            }
        }
    }
}
