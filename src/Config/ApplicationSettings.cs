/*
 * Holds four color strings for backgrounds and foregrounds, each with an accent variant, as
 * settable properties.
 */
using System.Web;

namespace CALRIBEX.LANVARO.Config
{
    public class ApplicationSettings
    {
        public string BackgroundColor { get; set; }
        public string AccentBackgroundColor { get; set; }
        public string ForeGroundColor { get; set; }
        public string AccentForeGroundColor { get; set; }
    }
}
