/*
 * Registers a calendar view both as a detail view for calendars and as a collection view for
 * calendar items. In the detail case the base views are hidden; in the collection case they are
 * not. It depends on the Calendar control and overrides only Validate.
 */
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF;
using CALRIBEX.ASF.Model.Planning;
using CALRIBEX.ASF.Model.Scheduling;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Security;

namespace CALRIBEX.LANVARO.UI.View
{
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.View.CalendarView")]
    [ScriptReference("~/Scripts/View/CalendarView.js", Order = 1)]
    [EmbeddedCssFile("View/CalendarView.css")]
    [DetailView("Calendar", typeof(IReadOnlyCalendar), Priority = 10, HideBaseViews = true, Label = "CalendarView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](6,24)")]
    [CollectionView("Calendar", typeof(IReadOnlyCalendarItem), Priority = 10, HideBaseViews = false, Label = "CalendarView", Artwork = "library:Resources/CALRIBEX.ASF.Model/Resources/Icons/icons24x24.png[24,24](6,24)")]
    [DependentType(typeof(CALRIBEX.LANVARO.UI.Control.Calendar))]
    public class CalendarView : View
    {
        public override bool Validate(ContentPointer pointer)
        {
            // Accepts any content type that does not inherit IReadOnlyCalendar. For calendar types
            // it also needs a stored pointer, so an unsaved calendar gets no calendar view.
            // NavigationMapping must be a Mapping, or the cast throws.
            return !((CALRIBEX.ASF.Mapping.Mapping)pointer.NavigationMapping).ContentType.Inherits<IReadOnlyCalendar>() || pointer.IsStored;
        }
    }
}
