/*
 * Builds the application's HTML shell page in memory and sends it as text/html. The page gets a
 * favicon, a strict doctype, a title and stylesheet links, and then script references.
 * CombineResources decides which scripts are referenced: bundled asset URLs, or one URL per
 * embedded script. EnablePreloading decides how they load: through a Preloader.load call, or as
 * plain script tags followed by a direct initialize call. An optional tag-manager snippet and two
 * meta tags come next. GetContentLastModified reports the handler assembly's last-modified date.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.ASF.Util;
using CALRIBEX.LANVARO.Config;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CALRIBEX.LANVARO.Application.Handler
{
    /// <summary>
    /// Pairs a script URL with whether it goes straight into a script tag when preloading is on.
    /// Otherwise the URL is passed to the preloader; without preloading, every URL becomes a script
    /// tag.
    /// </summary>
    public class JavascriptUrlResource
    {
        public JavascriptUrlResource(string url, bool addToHeader)
        {
            Url = url;
            AddToHeader = addToHeader;
        }

        public string Url { get; set; }
        public bool AddToHeader { get; set; }
    }

    public class HtmlHandler : UIHandler
    {
        public override void ProcessRequest(IAPIContext context)
        {
            byte[] bytes;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                HtmlWriter writer = new HtmlWriter(memoryStream);

                writer.WriteFavIcon(CALRIBEX.ASF.Application.GetUrlPath("Resources/CALRIBEX.LANVARO/favicon.ico"));

                writer.WriteDocType(DocumentType.Strict);

                writer.SetTitle("LANVARO");

                ResourceConfiguration resourceConfiguration = ApplicationContext.Current.GetResources();

                foreach (Assembly assembly in resourceConfiguration.GetCssAssemblies())
                {
                    string name = assembly.GetFullName();
                    writer.WriteCssFile(CALRIBEX.ASF.Application.GetUrlPath("Resources/CALRIBEX.LANVARO/App_Themes/Default/lanvaro.css"));
                }

                // Scripts are referenced in list order: framework or embedded scripts first, then
                // included scripts, then model, then configuration.
                List<JavascriptUrlResource> urls = new List<JavascriptUrlResource>();

                if (LANVAROConfiguration.Current.CombineResources)
                {
                    // In combined mode, this single bundled URL stands in for all the embedded
                    // scripts listed one by one in the other branch.
                    urls.Add(new JavascriptUrlResource(CALRIBEX.ASF.Application.GetUrlPath("assets/javascript"), false));
                    
                    foreach (IncludedScript resourceConfigurationItem in resourceConfiguration.IncludedScripts)
                    {
                        urls.Add(new JavascriptUrlResource(resourceConfigurationItem.Url, resourceConfigurationItem.AddToHead));
                    }

                    urls.Add(new JavascriptUrlResource(CALRIBEX.ASF.Application.GetUrlPath("assets/model"), false));
                    urls.Add(new JavascriptUrlResource(CALRIBEX.ASF.Application.GetUrlPath("assets/configuration"), false));
                }
                else
                {
                    foreach (ResourceConfigurationItem resourceConfigurationItem in resourceConfiguration.EmbeddedScripts)
                    {
                        urls.Add(new JavascriptUrlResource(resourceConfigurationItem.GetResourceUrl(),false));
                    }

                    foreach (IncludedScript resourceConfigurationItem in resourceConfiguration.IncludedScripts)
                    {
                        urls.Add(new JavascriptUrlResource(resourceConfigurationItem.Url, resourceConfigurationItem.AddToHead));
                    }

                    // Unlike the combined branch these are not passed through GetUrlPath here; both
                    // ways of loading apply it when they write the URL.
                    urls.Add(new JavascriptUrlResource("assets/model", false));
                    urls.Add(new JavascriptUrlResource("assets/configuration", false));
                }
                

                string preloadCodeString = null;
                if (LANVAROConfiguration.Current.EnablePreloading)
                {
                    if (LANVAROConfiguration.Current.CombineResources)
                    {
                        // When combining, the preloader source is inlined into the body instead of
                        // being fetched as a separate file.
                        using (Stream stream = ApplicationContext.GetResourceStream("Scripts/PreLoader.js"))
                        {
                            writer.WriteInlineBodyScript(stream, true);
                        }
                    }
                    else
                    {
                        writer.WriteScript(CALRIBEX.ASF.Application.GetUrlPath("Resources/CALRIBEX.LANVARO/Scripts/PreLoader.js"));
                    }
                    // Header scripts are written as tags right away, and the others are joined
                    // into a quoted, comma-separated list; for example, "a" then "b" gives "'a',
                    // 'b'".
                    foreach (JavascriptUrlResource url in urls)
                    {
                        if (!url.AddToHeader)
                        {
                            if (preloadCodeString == null)
                            {
                                preloadCodeString = $"'{CALRIBEX.ASF.Application.GetUrlPath(url.Url)}'";
                            }
                            else
                            {
                                preloadCodeString = $"{preloadCodeString}, '{CALRIBEX.ASF.Application.GetUrlPath(url.Url)}'";
                            }
                        }
                        else
                        {
                            writer.WriteScript(CALRIBEX.ASF.Application.GetUrlPath(url.Url));
                        }
                    }

                    // If every URL is a header script, preloadCodeString is still null;
                    // interpolation turns it into an empty string, giving Preloader.load([]).
                    preloadCodeString = $@";Preloader.load([{preloadCodeString}]);";

                    writer.WriteInlineBodyScript(preloadCodeString, false);
                }
                else
                {
                    foreach (JavascriptUrlResource url in urls)
                    {
                        writer.WriteScript(CALRIBEX.ASF.Application.GetUrlPath(url.Url));
                    }
                    // Without the preloader, initialize is called inline after all script tags
                    // have been written.
                    writer.WriteInlineBodyScript("CALRIBEX.LANVARO.initialize();", false);
                }

                string tagId = ConfigurationManager.AppSettings["CALRIBEX.LANVARO.GoogleTagManagerID"];
                // The snippet is written only when the app setting holds a non-empty ID, and the
                // ID is concatenated into the script text unchanged.
                if (!string.IsNullOrEmpty(tagId))
                {
                    writer.WriteInlineScript("(function(w,d,s,l,i){w[l]=w[l]||[];w[l].push({'gtm.start': new Date().getTime(),event:'gtm.js'});var f=d.getElementsByTagName(s)[0], j=d.createElement(s),dl=l!='dataLayer'?'&l='+l:'';j.async=true;j.src='https://www.googletagmanager.com/gtm.js?id='+i+dl;f.parentNode.insertBefore(j,f);})(window,document,'script','dataLayer','" + tagId + "');", false);
                }



                writer.WriteMetaData("apple-mobile-web-app-capable", "yes");
                writer.WriteMetaData("google", "notranslate");

                // Flush moves the writer's buffered output into memoryStream so that ToArray
                // captures the whole page.
                writer.Flush();


                bytes = memoryStream.ToArray();
            }

            context.Response.WriteBinary(bytes, "text/html");
        }

        public override DateTime? GetContentLastModified(IAPIContext context)
        {
            return typeof(HtmlHandler).Assembly.GetLastModifiedDate();
        }
    }
}
