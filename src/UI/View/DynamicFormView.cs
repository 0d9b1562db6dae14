/*
 * Provides the detail view for dynamic classes, with the base views hidden, and hands the client
 * the confirmation text read from the object being worked on.
 */
using System;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Security;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Model.Common;
using System.Web.UI;
using CALRIBEX.LANVARO.UI.Control.Input;
namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptReference("~/Scripts/View/DynamicFormView.js", Order = 2), ScriptDescriptor("CALRIBEX.LANVARO.UI.View.DynamicFormView"), DetailView("", typeof(IDynamicClass), HideBaseViews=true, Label = "SummaryView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](5,15)", Priority = 1), EmbeddedCssFile("View/DynamicFormView.css"), DependentType(typeof(CheckBoxList)), DependentType(typeof(ImageUploadBox))]
    public class DynamicFormView : View
    {
        /// <summary>
        /// Reads the pointer's working object as IDynamicClass and copies its confirmation text
        /// into a settings object for the client. A working object of another type gives null here,
        /// and the call on the next line then throws.
        /// </summary>
        public override object GetContext(ContentPointer pointer)
        {
            var settings = new DynamicFormViewSettings();
            var instance = pointer.GetWorkingObject() as IDynamicClass;
            settings.ConfirmationText = instance.GetConformationText();
            return settings;
        }
       
    }

    /// <summary>
    /// Settings object that GetContext returns for the client.
    /// </summary>
    public class DynamicFormViewSettings
    {
        public String ConfirmationText { get; set; }
    }

    
}
