/*
 * Checks single windows built in code: the contact editor's name rule and description layout, the
 * iCalendar import button, the two Google sync windows, and the main window passing store changes
 * to its own thread. Each test shows its view so the controls exist, reaches them by name, and
 * checks the state that results. Message boxes are collected with MessagesWhile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using Xunit;

namespace Gartarel.Views.Tests
{
    public partial class ViewTests
    {
        [Fact]
        public void ContactViewRefusesAContactWithoutAName()
        {
            ContactFolder folder = fx.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "Named only");
            // The editor is built with three nulls and opens empty; the save below adds a new
            // contact.
            using (ContactView view = new ContactView(null, null, null))
            {
                view.Show();
                // These controls are direct children of the view, so Controls[name] finds them; a
                // nested control would give null here.
                ComboBoxEdit folders = (ComboBoxEdit)view.Controls["comboBoxEditFolder"];
                folders.EditValue = folders.Properties.Items.Cast<Folder>().Single(f => f.OID == folder.OID);
                view.Controls["textEditEmail1Address"].Text = "nobody@example.org";
                // A contact with only an e-mail address must be refused with exactly one message
                // and must not be stored.
                List<string> messages = MessagesWhile(() => ((SimpleButton)view.Controls["simpleButtonOk"]).PerformClick());
                Assert.Equal(new[] { "Please enter a first name, last name or company." }, messages);
                Assert.Empty(App.Instance.GetContacts(folder.OidString));

                // A company name alone is enough; the second click is not wrapped, so it must open
                // no message box.
                view.Controls["textEditCompanyName"].Text = "Acme";
                ((SimpleButton)view.Controls["simpleButtonOk"]).PerformClick();
            }
            Assert.Equal("Acme", App.Instance.GetContacts(folder.OidString).Single().CompanyName);
        }

        [Fact]
        public void ContactViewsDescriptionKeepsItsLines()
        {
            using (ContactView view = new ContactView(null, null, null))
            {
                view.Show();
                MemoEdit description = Field<MemoEdit>(view, "memoEditDescription");
                // The memo's inner edit box must fill the memo's whole height, so the description
                // is not cut down to one line.
                Assert.Equal(description.Height, description.MaskBox.Height);
            }
        }

        [Fact]
        public void ICalendarImportButtonFollowsTheChoiceOfACalendar()
        {
            ApptFolder folder = fx.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Chosen calendar");
            using (MainView main = new MainView())
            using (iCalendarImportView view = new iCalendarImportView(Path.Combine(fx.Dir, "any.ics"), Field<SchedulerStorage>(main, "schedulerStorage1"), main))
            {
                view.Show();
                SimpleButton import = Field<SimpleButton>(view, "simpleButtonImport");
                // The button starts disabled until a calendar is chosen; the file named is never
                // written for this check.
                Assert.False(import.Enabled);
                ComboBoxEdit calendars = Field<ComboBoxEdit>(view, "comboBoxEdit1");
                calendars.SelectedItem = calendars.Properties.Items.Cast<object>().Single(f => ((Folder)f).OID == folder.OID);
                Assert.True(import.Enabled);
            }
        }

        [Fact]
        public void GoogleSyncResultViewShowsTheRowsOfTheSync()
        {
            DataTable result = new DataTable("GoogleSyncResult");
            foreach (string column in new[] { "Host", "Kind", "Folder", "Action", "Title", "Subtitle" })
                result.Columns.Add(column, typeof(string));
            // Every column is a string, and Title, the fifth column, is the cell index 4 read in
            // the assertion.
            result.Rows.Add("gartarel", "Appts", "Calendar", "New", "Dentist", "tomorrow");
            result.Rows.Add("google", "Contacts", "My Contacts", "Update", "Doe, Jane", "jane@example.org");
            using (GoogleSyncResultView view = new GoogleSyncResultView(result))
            {
                view.Show();
                DataGridView grid = view.Controls.OfType<DataGridView>().Single();
                // The rows are compared in the order they were added.
                Assert.Equal(new[] { "Dentist", "Doe, Jane" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[4].Value));
            }
        }

        [Fact]
        public void GoogleSyncLiveViewClosedByTheUserShowsAgainAtTheNextStatus()
        {
            // Disposed, its browser shut Mono's browser engine down under the main window's news browser.
            using (GoogleSyncLiveView live = new GoogleSyncLiveView(0, 0))
            {
                live.Show();
                // Close must hide the window rather than dispose it, so setting Visible brings
                // back the same window.
                live.Close();
                Assert.False(live.IsDisposed);
                live.Visible = true;
                Assert.True(live.Visible);
            }
        }

        [Fact]
        public void MainWindowHandsStoreChangesToTheModulesOnItsThread()
        {
            TaskFolder folder = fx.NewFolder<TaskFolder>(FolderTypes.TaskFolder, "Handed on");
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Deleted on a worker thread";
            task.DesiredFolderIds = folder.OidString;
            App.Instance.AddTask(task).Wait();
            List<int> threads = new List<int>();
            // record notes the thread of each call that reports the task as removed; the list is
            // locked because calls can come from any thread.
            EventHandler<ObjectStoreChangedEventArgs> record = (s, e) =>
            {
                if (e.Changes.RemovedObjects.Cast<object>().Contains(task))
                    lock (threads) threads.Add(Thread.CurrentThread.ManagedThreadId);
            };
            // The handler is removed in finally so it does not stay attached to App.Instance after
            // this test.
            App.Instance.StoreChangedAndIncluded += record;
            try
            {
                using (MainView main = new MainView())
                {
                    main.Show();
                    // DeleteTask announces the change from its own thread; the modules take it on the window's.
                    System.Threading.Tasks.Task deleting = App.Instance.DeleteTask(task);
                    // Messages are pumped for at least 20 and at most 100 rounds of 50 ms, so
                    // changes handed to the window after the delete completes are still processed.
                    for (int i = 0; i < 100 && (!deleting.IsCompleted || i < 20); i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
                // The test thread is the window's thread, so its id must be among those recorded.
                lock (threads) Assert.Contains(Thread.CurrentThread.ManagedThreadId, threads);
            }
            finally
            {
                App.Instance.StoreChangedAndIncluded -= record;
            }
        }
    }
}
