/*
 * Registers the list widget as a collection widget for typeof(Object) that needs View
 * authorization, with its script and stylesheet and no server logic.
 */
using System;
using System.Collections.Generic;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
namespace CALRIBEX.LANVARO.UI.Widget
{
    [ScriptReference("~/Scripts/Widget/ListWidget.js", Order = 1), CollectionWidget("List", AuthorizationLevel.View, typeof(Object)), ScriptDescriptor("CALRIBEX.LANVARO.UI.Widget.ListWidget"), EmbeddedCssFile("Widget/ListWidget.css")]
    public class ListWidget : WidgetControl
    {
    }
}
