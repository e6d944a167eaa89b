/*
 * Extends the DevExpress appointment form controller to carry three custom fields (category IDs,
 * contact IDs and a private flag) between the appointment copy being edited and the source
 * appointment. The public properties read and write the edited copy, and their private
 * counterparts read and write the source. Change detection compares each pair, and applying custom
 * field values copies the edited values onto the source.
 */
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;

namespace Gartarel.Views
{
    public class MyAppointmentFormController : AppointmentFormController
    {
        public string Categories
        {
            get {
                // The value is cast straight to string, so a stored null stays null, while a
                // non-string value would throw.
                object category = EditedAppointmentCopy.CustomFields["CategoryIDsCSV"];
                return (string)category;
            }
            set { EditedAppointmentCopy.CustomFields["CategoryIDsCSV"] = value; }
        }
        string SourceCategories
        {
            get {
                object category = SourceAppointment.CustomFields["CategoryIDsCSV"];
                return (string)category; }
            set { SourceAppointment.CustomFields["CategoryIDsCSV"] = value; }
        }
        public string Contacts
        {
            get
            {
                object category = EditedAppointmentCopy.CustomFields["ContactIDsCSV"];
                return (string)category;
            }
            set { EditedAppointmentCopy.CustomFields["ContactIDsCSV"] = value; }
        }
        string SourceContacts
        {
            get {
                object category = SourceAppointment.CustomFields["ContactIDsCSV"];
                return (string)category;
            }
            set { SourceAppointment.CustomFields["ContactIDsCSV"] = value; }
        }
        public bool IsPrivate
        {
            get
            {
                object isPrivate = EditedAppointmentCopy.CustomFields["IsPrivate"];
                // A missing flag reads as false, so an unset flag and an explicit false compare as
                // equal.
                return isPrivate == null ? false : (bool)isPrivate;
            }
            set { EditedAppointmentCopy.CustomFields["IsPrivate"] = value; }
        }
        bool SourceIsPrivate
        {
            get {
                object isPrivate = SourceAppointment.CustomFields["IsPrivate"];
                return isPrivate == null ? false : (bool)isPrivate;
            }
            set { SourceAppointment.CustomFields["IsPrivate"] = value; }
        }

        public MyAppointmentFormController(SchedulerControl control, Appointment apt)
            : base(control, apt)
        {
        }

        public override bool IsAppointmentChanged()
        {
            if (base.IsAppointmentChanged())
                return true;
            // The base check runs first. String comparison is by value, but a null list and an
            // empty list still count as a change.
            return SourceCategories != Categories || SourceContacts != Contacts ||
                SourceIsPrivate != IsPrivate;
        }
        protected override void ApplyCustomFieldsValues()
        {
            // After these writes, the custom-field comparisons in IsAppointmentChanged find no
            // difference until the edited copy changes again.
            SourceCategories = Categories;
            SourceContacts = Contacts;
            SourceIsPrivate = IsPrivate;
        }
    }
}
