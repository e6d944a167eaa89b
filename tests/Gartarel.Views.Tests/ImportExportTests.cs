/*
 * Collects the message boxes shown while an action runs, and tests importing an iCalendar file and
 * the Outlook import and export windows when Outlook cannot be reached. MessagesWhile is used by
 * the other test files too. Its timer closes each message box, so a modal box cannot block the
 * test, and it keeps each box's text for the assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using BLL;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Views.Tests
{
    public partial class ViewTests
    {
        /// <summary>Closes every message box that turns up while the action runs and returns their texts.</summary>
        private static List<string> MessagesWhile(Action action)
        {
            List<string> texts = new List<string>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // Message boxes are picked by a type name containing MessageBox, and the list
                    // is copied first because closing a box changes OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        // The text comes from a private msgbox_text field when the form has one,
                        // and from the form's title otherwise.
                        var field = f.GetType().GetField("msgbox_text", Any);
                        texts.Add(field != null ? (string)field.GetValue(f) : f.Text);
                        f.Close();
                    }
                };
                timer.Start();
                action();
                // After action returns, ten more rounds of 50 ms let a box shown at the very end
                // still be caught by a 200 ms tick.
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
            }
            return texts;
        }

        [Fact]
        public void ICalendarFileImportsIntoTheChosenFolderWithItsRecurrence()
        {
            ApptFolder folder = fx.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "iCal");
            string file = Path.Combine(fx.Dir, "two.ics");
            // The file holds two events, one weekly with three occurrences and one single; the
            // import must keep the first rule and give the second none.
            File.WriteAllText(file, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\n"
                + "BEGIN:VEVENT\r\nDTSTART:20270104T090000\r\nDTEND:20270104T100000\r\nSUMMARY:Team meeting\r\nRRULE:FREQ=WEEKLY;COUNT=3\r\nEND:VEVENT\r\n"
                + "BEGIN:VEVENT\r\nDTSTART:20270105T140000\r\nDTEND:20270105T150000\r\nSUMMARY:Dentist\r\nEND:VEVENT\r\n"
                + "END:VCALENDAR\r\n");
            using (MainView main = new MainView())
            {
                SchedulerStorage storage = Field<SchedulerStorage>(main, "schedulerStorage1");
                iCalendarImportView view = new iCalendarImportView(file, storage, main);
                view.Show();
                ComboBoxEdit folders = Field<ComboBoxEdit>(view, "comboBoxEdit1");
                folders.SelectedItem = folders.Properties.Items.Cast<object>().Single(f => ((Folder)f).OID == folder.OID);
                List<string> messages = MessagesWhile(() =>
                {
                    Call(view, "simpleButtonImport_Click", view, EventArgs.Empty);
                    // The form closes itself when the import is done.
                    for (int i = 0; i < 200 && !view.IsDisposed; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                });
                // The collected messages become the failure text, so an error box from the import
                // appears in the test output.
                Assert.True(view.IsDisposed, string.Join("; ", messages));
            }
            // The main window stored them in the chosen folder.
            List<FolderApptItem> stored = App.Instance.GetAppointmentsReadable().Where(a => a.GetFolders().Any(f => f.OID == folder.OID)).OrderBy(a => a.Start).ToList();
            // Sorted by start, the meeting's first occurrence comes a day before the dentist.
            Assert.Equal(new[] { "Team meeting", "Dentist" }, stored.Select(a => a.Subject));
            // RecurPattern holds the rule as XML, which DevExpress turns back into a
            // RecurrenceInfo for these checks.
            RecurrenceInfo recurrence = DevExpress.XtraScheduler.Xml.RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(stored[0].RecurPattern);
            Assert.Equal(RecurrenceType.Weekly, recurrence.Type);
            Assert.Equal(3, recurrence.OccurrenceCount);
            Assert.True(string.IsNullOrEmpty(stored[1].RecurPattern));
        }

        [Fact]
        public void OutlookImportWithoutOutlookSaysSo()
        {
            // A bare SchedulerStorage and null are enough to build the view; the message appears
            // while it is shown.
            using (OutlookImportView view = new OutlookImportView(new SchedulerStorage(), null))
            {
                List<string> messages = MessagesWhile(view.Show);
                // Exactly one message, the NO_OUTLOOK text, is expected, and both import buttons
                // stay disabled.
                Assert.Equal(new[] { BLL.Resources.Strings.NO_OUTLOOK }, messages);
                Assert.False(Field<SimpleButton>(view, "simpleButtonImportAppts").Enabled);
                Assert.False(Field<SimpleButton>(view, "simpleButtonImportContacts").Enabled);
            }
        }

        [Fact]
        public void OutlookExportWithoutOutlookOffersNoTarget()
        {
            ApptFolder folder = fx.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "To Outlook");
            using (OutlookExportView view = new OutlookExportView(new SchedulerStorage(), null))
            {
                // Export shows no message, but it lists the local calendar as a source, offers no
                // destination, and keeps its start button disabled.
                List<string> messages = MessagesWhile(view.Show);
                Assert.Empty(messages);
                Assert.Contains(Field<ComboBoxEdit>(view, "comboBoxApptSource").Properties.Items.Cast<Folder>(), f => f.OID == folder.OID);
                Assert.Empty(Field<ComboBoxEdit>(view, "comboBoxApptDest").Properties.Items);
                Assert.False(Field<SimpleButton>(view, "simpleButtonStartExport").Enabled);
            }
        }
    }
}
