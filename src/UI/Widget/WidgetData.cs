/*
 * Base payload for widget data that holds a path, a navigation path and an artwork URL. KnownType
 * lets FormWidgetData be serialized where a WidgetData is expected.
 */
using System;
using System.Runtime.Serialization;

namespace CALRIBEX.LANVARO.UI.Widget
{
    [KnownType(typeof(FormWidgetData))]
    public class WidgetData
    {
        public WidgetData()
        {
             ArtworkUrl = "http://localhost/LANVARO/App_Themes/Default/Frame/logo_big.png";
        }
        public String Path { get; set; }

        public String NavigationPath { get; set; }

        public String ArtworkUrl { get; set; }
    }

   
}
