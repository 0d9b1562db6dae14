/*
 * Wraps the response's output filter in a gzip or deflate compressing stream when the request's
 * Accept-Encoding header names one, and sets the matching Content-Encoding header; gzip is chosen
 * when both are named.
 */
using System;
using System.IO.Compression;
using System.Web;

namespace CALRIBEX.LANVARO.Application.Compressor
{
    public class GZipCompressor
    {
        public static void Compress(HttpContext context)
        {
            if (context == null)
            {
                return;
            }
            string acceptEncoding = context.Request.Headers["Accept-Encoding"];
            if (string.IsNullOrEmpty(acceptEncoding))
            {
                return;
            }
            if (acceptEncoding.IndexOf("gzip", StringComparison.OrdinalIgnoreCase) > -1)
            {
                // The new stream wraps the current filter, so output passes through compression
                // before it reaches any earlier filter.
                context.Response.Filter = new GZipStream(context.Response.Filter, CompressionMode.Compress);
                context.Response.AppendHeader("Content-Encoding", "gzip");
                return;
            }
            if (acceptEncoding.IndexOf("deflate", StringComparison.OrdinalIgnoreCase) > -1)
            {
                context.Response.Filter = new DeflateStream(context.Response.Filter, CompressionMode.Compress);
                context.Response.AppendHeader("Content-Encoding", "deflate");
            }
        }
    }
}
