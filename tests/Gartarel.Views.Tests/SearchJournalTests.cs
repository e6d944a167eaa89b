/*
 * Builds contacts, tasks and appointments through App.Instance and checks that the search window
 * and the contact journal list them. The helpers wait on every store call, so the data exists
 * before a view opens. Entries returns list box items sorted, so the assertions do not depend on
 * the order the list shows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BLL;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Views.Tests
{
    public partial class ViewTests
    {
        /// <summary>
        /// Each contact gets a new folder of its own, named after it, so several contacts never
        /// share a folder.
        /// </summary>
        private FolderContactItem NewContact(string lastname)
        {
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = lastname;
            App.Instance.AddContact(contact).Wait();
            App.Instance.AddContactToFolder(contact, fx.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "People " + lastname)).Wait();
            return contact;
        }

        private FolderApptItem NewAppointment(string subject, ApptFolder folder)
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = subject;
            // Start and end are 9 and 10 o'clock today, local time; the journal test rebuilds its
            // expected text from the same start.
            appt.Start = DateTime.Today.AddHours(9);
            appt.End = DateTime.Today.AddHours(10);
            appt.DesiredFolderIds = folder.OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
            return appt;
        }

        private static string[] Entries(Form view, string list)
        {
            // Items are compared by ToString and sorted in the default string order.
            return Field<ListBox>(view, list).Items.Cast<object>().Select(o => o.ToString()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SearchFindsItemsOfEveryKind()
        {
            NewContact("Zacharias");
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Call zacharias back";
            task.DesiredFolderIds = fx.NewFolder<TaskFolder>(FolderTypes.TaskFolder, "Search tasks").OidString;
            App.Instance.AddTask(task).Wait();
            using (SearchView view = new SearchView(null))
            {
                view.Show();
                // The search text differs in case from the task's subject, so the task must match
                // without regard to case.
                Field<TextEdit>(view, "textEditSearch").Text = "Zachar";
                Field<SimpleButton>(view, "simpleButtonSearch").PerformClick();
                Assert.Equal(new[] { "Contact: Zacharias", "Task: Call zacharias back" }, Entries(view, "listBoxResults"));
            }
        }

        [Fact]
        public void JournalListsTheAppointmentsOfTheContact()
        {
            FolderContactItem contact = NewContact("Journalist");
            ApptFolder calendar = fx.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Journal");
            // Only Interview is linked to the contact; Lunch alone, in the same calendar, must not
            // be listed.
            App.Instance.AddContactToAppointment(NewAppointment("Interview", calendar), contact).Wait();
            NewAppointment("Lunch alone", calendar);
            using (JournalView2 view = new JournalView2(null, null, contact.OID))
            {
                view.Show();
                // An entry is the start time in the general short format, two spaces, then the
                // subject.
                Assert.Equal(new[] { DateTime.Today.AddHours(9).ToString("g") + "  Interview" }, Entries(view, "listBoxAppointments"));
            }
        }
    }
}
