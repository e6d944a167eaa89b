using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using Xunit;

// The console's tests share the server session of the common data folder, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServerAdmin.Tests
{
    public class StartAndIntegrateTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public StartAndIntegrateTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Starts the console as its program does and tells whether its window comes on the
        /// screen within three seconds of its message loop.
        /// </summary>
        private static bool WindowShownAtStart(params string[] args)
        {
            bool shown = false;
            int ticks = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                shown = Application.OpenForms.OfType<MainView>().Any(f => f.Visible);
                if (shown || ++ticks == 15)
                {
                    timer.Stop();
                    Application.ExitThread();
                }
            };
            timer.Start();
            typeof(MainView).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return shown;
        }

        [Fact]
        public void StartsInTheTrayAndShowsOnTheRightPasswordOnly()
        {
            LoginSession session = LoginSession.ReadSessionFromFile(server.SessionFile);
            session.NetworkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword("admin1", false);
            session.WriteSessionNew(server.SessionFile);

            Assert.False(WindowShownAtStart());
            Assert.False(WindowShownAtStart("0", "wrong"));
            Assert.True(WindowShownAtStart("0", "admin1"));
        }

        [Fact]
        public void StartImportWaitsForTheChosenDatabase()
        {
            // The Merge data page opened without a database; the user chooses one with "Choose...".
            using (MainView view = new MainView(true, "admin1", 5, ""))
            {
                Func<string, object> field = name => typeof(MainView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                DevExpress.XtraEditors.SimpleButton start = (DevExpress.XtraEditors.SimpleButton)field("simpleButtonStartImport");
                Assert.False(start.Enabled);

                // The file dialog shows the database's name; the user presses its Open button.
                ((OpenFileDialog)field("openFileDialogIntegrateDb")).FileName = server.Db;
                System.Windows.Forms.Timer open = new System.Windows.Forms.Timer { Interval = 200 };
                open.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.AcceptButton != null).ToList().ForEach(f => f.AcceptButton.PerformClick());
                open.Start();
                typeof(MainView).GetMethod("simpleButtonChooseImport_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
                open.Dispose();

                Assert.True(start.Enabled);
            }
        }

        [Fact]
        public void IntegratePageOpenedWithADatabaseReadsBothAndOffersTheImport()
        {
            int items = server.Query("SELECT \"OID\" FROM \"SyncronizableItem\" WHERE \"GCRecord\" IS NULL").Rows.Count;

            // As GuidedHelp starts the console: the integrate page and the database to integrate.
            using (MainView view = new MainView(true, "admin1", 5, server.Db))
            {
                Func<string, object> field = name => typeof(MainView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                Assert.Equal(items.ToString(), ((DevExpress.XtraEditors.LabelControl)field("labelControlServerItemCount")).Text);
                Assert.Equal(items.ToString(), ((DevExpress.XtraEditors.LabelControl)field("labelControlImportItemCount")).Text);
                Assert.True(((DevExpress.XtraEditors.SimpleButton)field("simpleButtonStartImport")).Enabled);
            }
        }
    }
}
