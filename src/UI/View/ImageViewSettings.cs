/*
 * Holds image view dimensions, thumbnail dimensions and a compression value as plain integers.
 */
using System.Web;

namespace CALRIBEX.LANVARO.UI.View
{
    public class ImageViewSettings
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int ThumbHeight { get; set; }
        public int ThumbWidth { get; set; }
        public int Compression { get; set; }
    }
}
