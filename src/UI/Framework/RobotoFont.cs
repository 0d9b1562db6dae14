/*
 * Declares a framework that contributes only the Roboto font stylesheet.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Framework
{
    [EmbeddedCssFile("Font/Roboto.css")]
    public class RobotoFont : Framework
    {
    }
}
