/*
 * Declares the webcam capture template. Its own script at Order 1 comes before a canvas-to-blob
 * helper script at Order 2, and it has one stylesheet.
 */
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI.Template
{
    [ScriptReference("~/Scripts/Template/WebcamCaptureTemplate.js", Order = 1)]
    [ScriptReference("~/Scripts/Prototype/canvasToBlob.js", Order = 2)]
    [EmbeddedCssFile("Template/WebcamCaptureTemplate.css")]
    public class WebcamCaptureTemplate : JavascriptControl
    {
    }
}
