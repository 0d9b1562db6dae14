using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Web.UI;
using CALRIBEX.ASF.Contract;
using CALRIBEX.ASF.Contract.Data;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Framework;
using CALRIBEX.ASF.Contract.State;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Profile;
using CALRIBEX.ASF.Repository;
using CALRIBEX.LANVARO.UI.Control.Input;


namespace CALRIBEX.LANVARO.UI.Control
{
    /// <summary>
    /// The Order values set the load sequence. jQuery UI must load before the orgchart plugin, and
    /// the plugin before OrgChart.js, which builds on both.
    /// </summary>
    [ScriptReference("~/Scripts/Prototype/jquery-ui-1.10.2.custom.min.js", Order = 1)]
    [ScriptReference("~/Scripts/Prototype/jquery-orgchart.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/OrgChart.js", Order = 3)]
    [EmbeddedCssFile("Control/OrgChart.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.OrgChart")]
    public class OrganisationChart : JavascriptControl
    {

    }

    /// <summary>
    /// GroupedListControlItems.js is loaded after GroupedListControl.js and may build on it. The
    /// DependentType on Expander pulls in Expander's scripts and styles as well.
    /// </summary>
    [ScriptReference("~/Scripts/Control/GroupedListControl.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/GroupedListControlItems.js", Order = 2)]

    [EmbeddedCssFile("Control/GroupedListControl.css")]
    [EmbeddedCssFile("Control/GroupedListControl.Blue.css")]
    [EmbeddedCssFile("Control/GroupedListControl.Grey.css")]

    [DependentType(typeof(Expander))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.ListControl")]
    public class ListControl : JavascriptControl
    {

    }

    /// <summary>
    /// Expander is also declared as a dependency of ListControl, so a change to its files affects
    /// lists too.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Expander.js", Order = 1)]

    [EmbeddedCssFile("Control/Expander2.css")]
    [EmbeddedCssFile("Control/Expander2.Grey.css")]
    [EmbeddedCssFile("Control/Expander2.Blue.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Expander")]
    public class Expander : JavascriptControl
    {

    }

   
    /// <summary>
    /// The four grid scripts load in the stated Order. The header, table and sorter scripts come
    /// after Grid.js.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Grid.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/GridHeader.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/GridTable.js", Order = 3)]
    [ScriptReference("~/Scripts/Control/GridSorter.js", Order = 4)]

    [EmbeddedCssFile("Control/Grid.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Grid")]
    public class Grid : JavascriptControl
    {

    }


    /// <summary>
    /// The Criterion attribute takes a display label, the client-side class name and the value
    /// type. typeof(DateTime) makes this criterion available only for date values.
    /// </summary>
    [EmbeddedCssFile("Control/Criterion/BetweenDatesWithoutYear.css")]
    [ScriptReference("~/Scripts/Control/Criterion/BetweenDatesWithoutYear.js", Order = 1)]
    [Criterion("Tussen (zonder jaar)", "CALRIBEX.LANVARO.UI.Control.Criterion.BetweenDatesWithoutYear", typeof(DateTime))]
    public class BetweenDatesWithoutYear : Criterion
    {

    }

    /// <summary>
    /// The single script and stylesheet are the whole client side of the form declared here.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Form.js", Order = 1)]

    [EmbeddedCssFile("Control/Form.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.Form")]
    public class Form : JavascriptControl
    {

    }

    /// <summary>
    /// The item scripts follow ToolBar.js and ToolBarItems.js in Order, so base scripts load before
    /// the button types. FileDropFramework is pulled in as a dependency for the upload buttons. The
    /// Order values run 1 to 3 and then 5 to 9, so only their relative order matters.
    /// </summary>
    [DependentType(typeof(FileDropFramework))]

    [ScriptReference("~/Scripts/Control/ToolBar.js", Order = 1)]
    [ScriptReference("~/Scripts/Control/ToolBarItems.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/ToolBarItem.js", Order = 3)]
    [ScriptReference("~/Scripts/Control/ToolBarTextButton.js", Order = 5)]
    [ScriptReference("~/Scripts/Control/ToolBarTextToggleButton.js", Order = 6)]
    [ScriptReference("~/Scripts/Control/ToolBarImageButton.js", Order = 7)]
    [ScriptReference("~/Scripts/Control/ToolBarUploadButton.js", Order = 8)]
    [ScriptReference("~/Scripts/Control/ToolBarImageUploadButton.js", Order = 9)]

    [EmbeddedCssFile("Control/ToolBar/ToolBar.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBarItems.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBarItem.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBarTextButton.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBarTextButton2.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBarImageButton.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBar.Blue.css")]
    [EmbeddedCssFile("Control/ToolBar/ToolBar.Grey.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.Control.ToolBar")]
    public class ToolBar : JavascriptControl
    {

    }
    /// <summary>
    /// Attribute order does not matter here. The stylesheet is attached after the script
    /// declaration, while other criteria list the stylesheet first.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/AtSpecialDay.js", Order = 1)]
    [Criterion("Op speciale dag", "CALRIBEX.LANVARO.UI.Control.Criterion.AtSpecialDay", typeof(DateTime))]
    [EmbeddedCssFile("Control/Criterion/AtSpecialDay.css")]
    public class AtSpecialDay : Criterion
    {

    }


    /// <summary>
    /// This class has no Criterion attribute, unlike the date criteria, so it carries no label,
    /// client class name or value type.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/ContainsItem.js", Order = 1)]

    [EmbeddedCssFile("Control/Criterion/ContainsItem.css")]
    public class ContainsItem : Criterion
    {

    }

    /// <summary>
    /// Only one script and no stylesheet, so any styling comes from the Criterion base files.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/AtDay.js", Order = 1)]
    [Criterion("Op dag", "CALRIBEX.LANVARO.UI.Control.Criterion.AtDay", typeof(DateTime))]
    public class AtDay : Criterion
    {

    }

    /// <summary>
    /// Same value type and script ordering as BetweenDatesWithoutYear. The two differ only in their
    /// own script, stylesheet and label.
    /// </summary>
    [EmbeddedCssFile("Control/Criterion/BetweenDates.css")]
    [ScriptReference("~/Scripts/Control/Criterion/BetweenDates.js", Order = 1)]
    [Criterion("Tussen", "CALRIBEX.LANVARO.UI.Control.Criterion.BetweenDates", typeof(DateTime))]
    public class BetweenDates : Criterion
    {

    }
    /// <summary>
    /// The label and script name speak of years, yet the value type is DateTime, so the criterion
    /// is offered on date values.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/AtLeastYears.js", Order = 1)]
    [Criterion("Minimaal aantal jaren", "CALRIBEX.LANVARO.UI.Control.Criterion.AtLeastYears", typeof(DateTime))]
    public class AtLeastYears : Criterion
    {

    }


    /// <summary>
    /// Pairs with AtLeastYears and uses the same DateTime value type.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/SmallerThenYears.js", Order = 1)]
    [Criterion("Maximaal aantal jaren", "CALRIBEX.LANVARO.UI.Control.Criterion.SmallerThenYears", typeof(DateTime))]
    public class SmallerThenYears : Criterion
    {

    }


    /// <summary>
    /// Pairs with GreaterThenDay. The class name in the attribute must match the client-side name
    /// exactly, including its spelling.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/SmallerThenDay.js", Order = 1)]
    [Criterion("Voor dag", "CALRIBEX.LANVARO.UI.Control.Criterion.SmallerThenDay", typeof(DateTime))]
    public class SmallerThenDay : Criterion
    {

    }
    /// <summary>
    /// The client-side class name is spelled the same way as the script file name. Both have to
    /// change together.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/GreaterThenDay.js", Order = 1)]
    [Criterion("Na dag", "CALRIBEX.LANVARO.UI.Control.Criterion.GreaterThenDay", typeof(DateTime))]
    public class GreaterThenDay : Criterion
    {

    }

    /// <summary>
    /// This class also has no Criterion attribute, so it is declared without a label, client class
    /// name or value type.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/InWeek.js", Order = 1)]
    public class InWeek : Criterion
    {

    }

    /// <summary>
    /// The only criterion among the In... group that declares its own stylesheet.
    /// </summary>
    [EmbeddedCssFile("Control/Criterion/InQuarter.css")]
    [ScriptReference("~/Scripts/Control/Criterion/InQuarter.js", Order = 1)]
    [Criterion("In kwartaal", "CALRIBEX.LANVARO.UI.Control.Criterion.InQuarter", typeof(DateTime))]
    public class InQuarter : Criterion
    {

    }

    /// <summary>
    /// Each In... criterion registers the DateTime value type, so several criteria are offered for
    /// the same date field.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/InYear.js", Order = 1)]
    [Criterion("In jaar", "CALRIBEX.LANVARO.UI.Control.Criterion.InYear", typeof(DateTime))]
    public class InYear : Criterion
    {

    }

    /// <summary>
    /// Registered for DateTime like the others; the label string is what distinguishes it when
    /// criteria are listed.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/InDay.js", Order = 1)]
    [Criterion("In dag", "CALRIBEX.LANVARO.UI.Control.Criterion.InDay", typeof(DateTime))]
    public class InDay : Criterion
    {

    }

    /// <summary>
    /// The Order of 1 is relative to this control's own scripts only.
    /// </summary>
    [ScriptReference("~/Scripts/Control/Criterion/InMonth.js", Order = 1)]
    [Criterion("In maand", "CALRIBEX.LANVARO.UI.Control.Criterion.InMonth", typeof(DateTime))]
    public class InMonth : Criterion
    {

    }

    /// <summary>
    /// Base class for all filter criteria. Its script and stylesheet are declared here, and the
    /// derived criteria only add their own files on top.
    /// </summary>
    [EmbeddedCssFile("Control/Criterion/Criterion.css")]
    [ScriptReference("~/Scripts/Control/Criterion/Criterion.js", Order = 1)]
    public class Criterion : JavascriptControl
    {
        /// <summary>
        /// The static fields are set once when the type is initialised and never reassigned here,
        /// so the getters below always return the same Type objects.
        /// </summary>
        private static System.Type _string = typeof(string);
        private static System.Type _boolean = typeof(bool);
        private static System.Type _enum = typeof(System.Enum);
        private static System.Type[] _numbers = null;
        /// <summary>
        /// Exposes the numeric value types as one array, so callers can test a value type against
        /// all of them at once, next to the single-type String, Boolean and Enum properties below.
        /// </summary>
        public static System.Type[] Numbers
        {
            get
            {
                // The array is built on first read and the same instance is returned after that.
                // Callers share it, so writing into an element changes what every later caller
                // sees.
                if (_numbers == null)
                {
                    // The list holds int, short, long, float and decimal, so five types. double
                    // and byte are not in it, so a check against this array does not match them.
                    var numbers = new List<System.Type>() { typeof(int), typeof(short), typeof(long), typeof(float), typeof(decimal) };

                    _numbers = numbers.ToArray();
                }

                return _numbers;
            }
        }


        public static System.Type String { get { return _string; } }

        public static System.Type Boolean { get { return _boolean; } }

        /// <summary>
        /// This is System.Enum itself, not a particular enum type. A direct equality test against a
        /// concrete enum type such as DayOfWeek will not match it; assignability has to be checked
        /// instead.
        /// </summary>
        public static System.Type Enum { get { return _enum; } }
    }

    /// <summary>
    /// Enables a user to view a collection of <see cref="Int32"/> values.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyTimeControl")]
    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyTimeControl.js", Order = 1)]
    [ReadonlyValueControl(typeof(int))]
    public class ReadonlyTimeControl : ReadonlyTextControl
    {

    }

    /// <summary>
    /// Order = 2 with no Order = 1 on this class. The sequence is only relative, so the lone script
    /// still loads.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadOnlyHtmlControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadOnlyHtmlControl.js", Order = 2)]

    [ReadonlyValueControl(typeof(string))]
    public class ReadOnlyHtmlControl : ReadonlyValueControl
    {
       
    }
    /// <summary>
    /// ReadOnlyTextBox.js has Order 1 and loads before ReadOnlyMultiLineControl.js, which has Order
    /// 2.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyMultiLineControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadOnlyMultiLineControl.js", Order = 2)]
    [ScriptReference("~/Scripts/Control/Input/ReadOnlyTextBox.js", Order = 1)]

    [EmbeddedCssFile("Control/Input/ReadOnlyTextBox.css")]
    [ReadonlyValueControl(typeof(string))]
    public class ReadOnlyMultiLineControl : ReadonlyValueControl
    {
        
    }

    /// <summary>
    /// Enables the read only value of a Type.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyTypeControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyTypeControl.js", Order = 1)]
    [ReadonlyValueControl(typeof(Type))]
    public class ReadonlyTypeControl : ReadonlyValueControl
    {

    }


    /// <summary>
    /// Enables a user to view a collection of <see cref="DateTime"/> values.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyDateControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyDateControl.js", Order = 1)]
    [ReadonlyValueControl(typeof(DateTime))]
    public class ReadonlyDateControl : ReadonlyTextControl
    {

    }


    /// <summary>
    /// Enables a user to view a collection of <see cref="DateTime"/> values.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyDateTimeControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyDateTimeControl.js", Order = 1)]
    [ReadonlyValueControl(typeof(DateTime))]
    public class ReadonlyDateTimeControl : ReadonlyTextControl
    {

    }

    /// <summary>
    /// Enables a user to view a collection of <see cref="String"/> values as <see cref="HyperlinkAttribute"/>.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyHyperlinkLinkControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyHyperlinkLinkControl.js", Order = 1)]


    [EmbeddedCssFile("ReadOnlyValueControl/ReadonlyHyperlinkLinkControl.css")]

    public class ReadonlyHyperlinkLinkControl : ReadonlyTextControl
    {

    }


    /// <summary>
    /// Enables a user to view a collection of <see cref="Boolean"/> values.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyBooleanControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyBooleanControl.js", Order = 1)]
    [EmbeddedCssFile("ReadOnlyValueControl/ReadonlyBooleanControl.css")]
    [ReadonlyValueControl(typeof(bool))]
    public class ReadonlyBooleanControl : ReadonlyValueControl
    {

    }
    /// <summary>
    /// Enables a user to view a <see cref="Object"/> type which will be retrieved from the value of a <see cref="DataAttribute"/> type extended with the interface <see cref="IEnumModelAttribute"/>.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyDynamicEnumControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyDynamicEnumControl.js", Order = 1)]
    [EmbeddedCssFile("ReadOnlyValueControl/ReadonlyDynamicEnumControl.css")]
    [ReadonlyValueControl(typeof(object))]
    public class ReadonlyDynamicEnumControl : ReadonlyTextControl
    {

    }
    /// <summary>
    /// Enables a user to view a collection of <see cref="Object"/> values, which the type is extended with the <see cref="IEnumModel"/> interface whitch require a collection of values in the value of <see cref="IEnumModel.Source"/> property with the parameter type of <see cref="EnumModelAttribute"/>.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyEnumControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyEnumControl.js", Order = 1)]
    [EmbeddedCssFile("ReadOnlyValueControl/ReadonlyEnumControl.css")]
    [ReadonlyValueControl(typeof(object))]
    public class ReadonlyEnumControl : ReadonlyTextControl
    {

    }
    /// <summary>
    /// Enables a user to view a collection of <see cref="String"/> values as <see cref="HyperlinkAttribute"/>.
    /// </summary>
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ReadonlyMailLinkControl")]

    [ScriptReference("~/Scripts/ReadOnlyValueControl/ReadonlyMailLinkControl.js", Order = 1)]


    [EmbeddedCssFile("ReadOnlyValueControl/ReadonlyMailLinkControl.css")]
    [ReadonlyValueControl(typeof(string))]

    public class ReadonlyMailLinkControl : ReadonlyTextControl
    {

    }
	
    /// <summary>
    /// Enables a user to upload an <see cref="Array"/> of <see cref="Byte"/> values.
    /// </summary>
    /// 
    [DependentType(typeof(UploadBox))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.BinaryControl")]

    [ScriptReference("~/Scripts/ValueControl/BinaryControl.js", Order = 1)]
    [ValueControl(typeof(byte))]
    public class BinaryControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Boolean"/> value.
    /// </summary>
    /// 
    [DependentType(typeof(CheckBox))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.BooleanControl")]

    [ScriptReference("~/Scripts/ValueControl/BooleanControl.js", Order = 1)]
    [ValueControl(typeof(bool))]
    public class BooleanControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Color"/> value.
    /// </summary>
    /// 
    [DependentType(typeof(ColorPicker))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ColorControl")]

    [ScriptReference("~/Scripts/ValueControl/ColorControl.js", Order = 1)]
    [ValueControl(typeof(System.Drawing.Color))]
    public class ColorControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Int32"/> value with a star rating.
    /// </summary>
    /// 
    [DependentType(typeof(StarControl))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.DecimalStarControl")]

    [ScriptReference("~/Scripts/ValueControl/DecimalStarControl.js", Order = 1)]
    [ValueControl(typeof(Decimal))]
    public class DecimalStarControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="CultureInfo"/> value.
    /// </summary>
    /// 
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.CultureInfoControl")]

    [ScriptReference("~/Scripts/ValueControl/CultureInfoControl.js", Order = 1)]
    [ValueControl(typeof(System.Globalization.CultureInfo))]
    public class CultureInfoControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Int32"/> value with a star rating.
    /// </summary>
    /// 
    [DependentType(typeof(StarControl))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.IntegerStarControl")]

    [ScriptReference("~/Scripts/ValueControl/IntegerStarControl.js", Order = 1)]
    [ValueControl(typeof(Int32))]
    public class IntegerStarControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="String"/> value from a collection of profiles.
    /// </summary>
    /// 
    [DependentType(typeof(ComboBox))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.ProfilesControl")]

    [ScriptReference("~/Scripts/ValueControl/ProfilesControl.js", Order = 1)]
    [ValueControl(typeof(string))]
    public class ProfilesControl : ValueControl
    {

    }

    /// <summary>
    /// Enables a user to write a <see cref="String"/> value.
    /// </summary>
    /// 
    [DependentType(typeof(PasswordBox))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.PasswordControl")]

    [ScriptReference("~/Scripts/ValueControl/PasswordControl.js", Order = 1)]
    [ValueControl(typeof(string))]
    public class PasswordControl : ValueControl
    {

    }

    /// <summary>
    /// Enables a user to select a <see cref="Double"/> value with a <see cref="Stepper"/>.
    /// </summary>
    /// 
    [DependentType(typeof(Stepper))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.DoubleControl")]

    [ScriptReference("~/Scripts/ValueControl/DoubleControl.js", Order = 1)]
    [ValueControl(typeof(Double))]
    public class DoubleControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Single"/> value with a <see cref="Stepper"/>.
    /// </summary>
    /// 
    [DependentType(typeof(Stepper))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.FloatControl")]

    [ScriptReference("~/Scripts/ValueControl/FloatControl.js", Order = 1)]
    [ValueControl(typeof(Single))]
    public class FloatControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to write a <see cref="String"/> value as HTML.
    /// </summary>
    /// 
    [DependentType(typeof(HtmlInput))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.HtmlTemplateControl")]

    [ScriptReference("~/Scripts/ValueControl/HtmlTemplateControl.js", Order = 1)]

    [EmbeddedCssFile("ValueControl/HtmlTemplateControl.css")]

    [ValueControl(typeof(string))]
    public class HtmlTemplateControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to write a <see cref="String"/> value as HTML.
    /// </summary>
    /// 
    [DependentType(typeof(HtmlInput))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.HtmlAdvancedControl")]

    [ScriptReference("~/Scripts/ValueControl/HtmlAdvancedControl.js", Order = 1)]
    [ValueControl(typeof(string))]
    public class HtmlAdvancedControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to write a <see cref="String"/> value as HTML.
    /// </summary>
    /// 
    [DependentType(typeof(HtmlInput))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.HtmlBasicControl")]

    [ScriptReference("~/Scripts/ValueControl/HtmlBasicControl.js", Order = 1)]
    [ValueControl(typeof(string))]
    public class HtmlBasicControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to write a <see cref="String"/> value as HTML.
    /// </summary>
    /// 
    [DependentType(typeof(HtmlInput))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.HtmlControl")]

    [ScriptReference("~/Scripts/ValueControl/HtmlControl.js", Order = 1)]
    [ValueControl(typeof(string))]
    public class HtmlControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="DateTime"/> value.
    /// </summary>
    /// 
    [DependentType(typeof(DatePicker))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.DateControl")]

    [ScriptReference("~/Scripts/ValueControl/DateControl.js", Order = 1)]
    [ValueControl(typeof(DateTime))]
    public class DateControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Int32"/> value with a slider.
    /// </summary>
    /// 
    [DependentType(typeof(Slider))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.IntegerRangedControl")]

    [ScriptReference("~/Scripts/ValueControl/IntegerRangedControl.js", Order = 1)]
    [ValueControl(typeof(Int32))]
    public abstract class IntegerRangedControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="DateTime"/> value.
    /// </summary>
    /// 
    [DependentType(typeof(DatePicker))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.DateTimeControl")]

    [ScriptReference("~/Scripts/ValueControl/DateTimeControl.js", Order = 1)]
    [ValueControl(typeof(DateTime))]
    public class DateTimeControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Decimal"/> value with <see cref="Stepper"/>.
    /// </summary>
    /// 
    [DependentType(typeof(Stepper))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.DecimalControl")]

    [ScriptReference("~/Scripts/ValueControl/DecimalControl.js", Order = 1)]
    [ValueControl(typeof(Decimal))]
    public class DecimalControl : ValueControl
    {

    }
    /// <summary>
    /// Enables a user to select a <see cref="Object"/> type which will be retrieved from the value of a <see cref="DataAttribute"/> type extended with the interface <see cref="IEnumModelAttribute"/>.
    /// </summary>
    /// 
    [DependentType(typeof(ComboBox))]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.ValueControl.DynamicEnumControl")]

    [ScriptReference("~/Scripts/ValueControl/DynamicEnumControl.js", Order = 1)]
    [ValueControl(typeof(object))]
    [EmbeddedCssFile("ValueControl/DynamicEnumControl.css")]
    public class DynamicEnumControl : ValueControl
    {

    }
}
