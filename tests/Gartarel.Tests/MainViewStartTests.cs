/*
 * Builds a server database, hosted in a second AppDomain, and a client database that one sync has
 * filled with the server's user. It then starts the real MainView on its own STA thread to watch a
 * background sync carry server changes into the calendar, the sync alert and the item update view.
 * SyncClientFixture owns the temporary folders and the server domain for the whole class. The test
 * adds items on the server, points the client's local config at it, and lets RunMainView call a
 * step every 200 ms until the step returns true or throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BLL;
using Gartarel.Views;
using SFService.Tests;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// A server database hosted as the service mode does and a client database in temporary
    /// folders (SFService.Tests' Side); one sync has brought the server's user to the client, who
    /// is logged in there.
    /// </summary>
    public class SyncClientFixture : IDisposable
    {
        public readonly Side Server;
        public readonly int Port;
        private readonly string dir;
        private readonly AppDomain serverDomain;

        public SyncClientFixture()
        {
            // Each fixture gets a unique folder under the temp path, with server and client
            // subfolders, all removed in Dispose.
            dir = Path.Combine(Path.GetTempPath(), "mainview-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "server"));
            Directory.CreateDirectory(Path.Combine(dir, "client"));
            // chmod -R 777 runs as an external process and is waited for before either database is
            // created.
            Process.Start("chmod", "-R 777 " + dir).WaitForExit();
            // Port 0 lets the OS choose a free loopback port, which is read and released at once
            // so the server can bind to it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The server runs in its own AppDomain with the same setup, and Side is used there
            // through the proxy that CreateInstanceAndUnwrap returns, so the server's static state
            // stays apart from this domain's.
            serverDomain = AppDomain.CreateDomain("server", null, AppDomain.CurrentDomain.SetupInformation);
            Server = (Side)serverDomain.CreateInstanceAndUnwrap(typeof(Side).Assembly.FullName, typeof(Side).FullName);
            Server.Create(Path.Combine(dir, "server"), true, "net");
            Server.Host(Port);

            // This domain's database is disconnected before and after the client sync. The client
            // folder then becomes the data directory, and master data are loaded before the login
            // as the synced user, which GetActingUser must then return.
            App.DisconnectDatabase();
            Side client = new Side();
            client.Create(Path.Combine(dir, "client"), false, "net");
            Assert.True(client.Sync(Port, "net"), client.State);
            App.DisconnectDatabase();
            App.SetDataDirManually(Path.Combine(dir, "client"));
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.Login("sf_srv", "secret");
            Assert.NotNull(App.Instance.GetActingUser(true));
        }

        public void Dispose()
        {
            Server.Close();
            App.DisconnectDatabase();
            // Connection pools are cleared in both domains before the folder is deleted, and an
            // IOException from the delete is ignored.
            FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
            serverDomain.DoCallBack(FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }

    /// <summary>The main window's start: the server sync's alert.</summary>
    [Collection("program")]
    public class MainViewStartTests : IClassFixture<SyncClientFixture>
    {
        /// <summary>
        /// Unlike the flags in CalendarRibbonTests, these lack Static, so Field here reads instance
        /// fields only.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly SyncClientFixture sf;

        public MainViewStartTests(SyncClientFixture sf)
        {
            this.sf = sf;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        [Fact]
        public void SyncBringingServerChangesShowsAlertWhoseInfoButtonOpensItemUpdateViewAndTheCalendarShowsThem()
        {
            sf.Server.AddContactAndAppointment("Server");
            App.Instance.CurrentLocalConfig.SyncWithServer = true;
            App.Instance.CurrentLocalConfig.ServerAddress = "127.0.0.1";
            App.Instance.CurrentLocalConfig.ServerPort = sf.Port;
            string alertText = null;
            string[] shown = null;
            bool inCalendar = false;
            RunMainView((main, ticks) =>
            {
                SFClient.Client client = Field<SFClient.Client>(main, "sfClient");
                // On the first tick a sync is queued on the thread pool and the step returns
                // false; later ticks watch for its results.
                if (ticks == 0)
                {
                    ThreadPool.QueueUserWorkItem(s => client.Sync()); // as the background sync does
                    return false;
                }
                // Once the meeting has been seen in the scheduler storage, inCalendar stays true.
                inCalendar = inCalendar || Field<DevExpress.XtraScheduler.SchedulerStorage>(main, "schedulerStorage1").Appointments.Items.Any(a => a.Subject == "Server meeting");
                DevExpress.XtraBars.Alerter.AlertControl alert = Field<DevExpress.XtraBars.Alerter.AlertControl>(main, "alertControlSyncMsg");
                ItemUpdateView view = Application.OpenForms.OfType<ItemUpdateView>().FirstOrDefault();
                // While the update view is open, each grid row is flattened into its cell values
                // joined by " | ". If the calendar has not yet shown the meeting, the step keeps
                // waiting until tick 100; otherwise it suspends the background sync and finishes.
                if (view != null)
                {
                    var grid = view.Controls.OfType<DevExpress.XtraGrid.GridControl>().Single();
                    shown = grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                    if (!inCalendar)
                        return ticks > 100;
                    client.SuspendBackgroundSync();
                    return true;
                }
                // While no view is open, the first alert's text is recorded. Its info button is
                // pressed by finding, among all nested controls of the alert form, the Button
                // whose text equals that alert button's hint.
                if (alert.AlertFormList.Count > 0)
                {
                    alertText = alert.AlertFormList[0].Info.Text;
                    string info = alert.Buttons["alertButtonInfo"].Hint;
                    Controls(alert.AlertFormList[0]).OfType<Button>().Single(b => b.Text == info).PerformClick();
                }
                // Gives up after tick 100, which is about 20 seconds at 200 ms a tick.
                return ticks > 100;
            });
            Assert.Contains("- Server meeting", alertText);
            Assert.True(inCalendar);
            Assert.Contains(shown, r => r.StartsWith("Added on the server |") && r.Contains("| Server meeting |"));
            Assert.Contains(shown, r => r.StartsWith("Added on the server |") && r.Contains("| Server |"));
            Assert.DoesNotContain(shown, r => r.EndsWith(DateTime.MinValue.ToString())); // each row's modification time
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            // Depth-first: every control is followed by all of its descendants.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        /// <summary>Creates the main window on a UI thread and hands it to the step every 200 ms until the step returns true.</summary>
        private static void RunMainView(Func<MainView, int, bool> step)
        {
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    MainView main = new MainView();
                    App.Instance.LoadInitialDataAsync(); // as Program.Main does
                    int ticks = 0;
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        try
                        {
                            if (step(main, ticks++))
                            {
                                timer.Stop();
                                main.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception in a step is stored and the window is closed, so the
                            // test thread reports it after the join instead of the UI thread
                            // ending with it.
                            failure = ex;
                            timer.Stop();
                            main.Close();
                        }
                    };
                    // The timer starts only once the window is shown, so the first step already
                    // sees a displayed window.
                    main.Shown += (s, e) => timer.Start();
                    Application.Run(main);
                    // After the message loop ends, any forms still open, such as the item update
                    // view, are closed.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            // WinForms needs an STA thread. The join waits up to two minutes, and a failure caught
            // on the UI thread surfaces through Assert.Null.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromMinutes(2)), "the main window did not close");
            Assert.Null(failure);
        }
    }
}
