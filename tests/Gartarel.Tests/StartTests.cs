using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// Runs the program's start (Gartarel.Program.Main) against a database made through BLL in
    /// the program's own data folder, and drives the login window like a user.
    /// </summary>
    public class StartTests
    {
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [Fact]
        public void LoginOpensMainViewWithTheUsersAppointments()
        {
            // The program keeps its data under the user's application data folder.
            string root = Path.Combine(Path.GetTempPath(), "gartarel-start-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "home", ".config"));
            App.DataDirMode = App.DataDirModes.WindowsUser;
            string dir = App.DataDir;
            Process.Start("chmod", "-R 777 " + root).WaitForExit();
            // The Firebird server (outside Mono's path mapping) takes the folder with "/" only.
            string db = Path.Combine(dir.Replace('\\', '/'), "START.FDB");
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            new LoginSession
            {
                DbName = db, DbUserLogin = "start_test", DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB,
                Sf_User = "start_sf", Sf_Password = "sfpw1", Sf_DbName = db, UserId = "alice", NetworkPassword = "net"
            }.WriteSessionNew(App.DataDir + "\\session");
            App.ReloadLoginSession();
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(layer.CreateDatabase(db, "start_test", true));
            layer.CreateGartarelRole(db);
            layer.GrantAllTo("PIMEROROLE", db);
            try
            {
                App.Instance.LoadMasterDataAsync().Wait();
                User alice = ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret");
                App.Instance.AddUser(alice).Wait();
                App.Instance.Login("alice", "secret");
                ApptFolder folder = (ApptFolder)ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Calendar", App.Instance.GetUserById(alice.OID));
                App.Instance.AddFolder(folder).Wait();
                FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
                appt.Subject = "Review";
                appt.Start = DateTime.Today.AddHours(9);
                appt.End = DateTime.Today.AddHours(10);
                appt.DesiredFolderIds = folder.OidString;
                appt.DesiredCatIds = "";
                App.Instance.AddAppointment(appt).Wait();
                App.DisconnectDatabase();

                bool wrongRefused = false;
                string[] subjects = null;
                Exception failure = null;
                Thread ui = new Thread(() =>
                {
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                    int step = 0;
                    timer.Tick += (s, e) =>
                    {
                        try
                        {
                            Form login = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "LoginView");
                            Form main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MainView");
                            if (step == 0 && login != null && login.Visible)
                            {
                                Enter(login, "alice", "wrong");
                                step = 1;
                            }
                            else if (step == 1 && login != null)
                            {
                                wrongRefused = login.Visible && App.Instance.GetActingUser(true) == null;
                                Enter(login, "alice", "secret");
                                step = 2;
                            }
                            else if (step == 2 && main != null && main.Visible)
                            {
                                object storage = main.GetType().GetField("schedulerStorage1", Any).GetValue(main);
                                var appointments = (System.Collections.IEnumerable)storage.GetType().GetProperty("Appointments").GetValue(storage).GetType().GetProperty("Items").GetValue(storage.GetType().GetProperty("Appointments").GetValue(storage));
                                subjects = appointments.Cast<DevExpress.XtraScheduler.Appointment>().Select(a => a.Subject).ToArray();
                                timer.Stop();
                                main.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                            timer.Stop();
                            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
                        }
                    };
                    timer.Start();
                    try
                    {
                        Type program = Assembly.Load("Gartarel").GetType("Gartarel.Program", true);
                        program.GetMethod("Main", Any).Invoke(null, new object[] { new string[0] });
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(ui.Join(TimeSpan.FromMinutes(2)), "the program did not end");
                Assert.Null(failure);
                Assert.True(wrongRefused, "a wrong password was not refused");
                Assert.Equal(new[] { "Review" }, subjects);
            }
            finally
            {
                App.DisconnectDatabase();
                App.DataDirMode = App.DataDirModes.WindowsUser;
                new global::DAL.FirebirdServerDataLayer().DropDatabase(db);
                Directory.Delete(root, true);
            }
        }

        /// <summary>Chooses the user, types the password and presses OK in the login window.</summary>
        private static void Enter(Form login, string userLogin, string password)
        {
            object users = login.GetType().GetField("lookUpEditUsers", Any).GetValue(login);
            users.GetType().GetProperty("EditValue").SetValue(users, App.Instance.GetUsers(true).First(u => u.Login == userLogin));
            ((Control)login.GetType().GetField("textEdit1", Any).GetValue(login)).Text = password;
            login.GetType().GetMethod("simpleButtonOk_Click", Any).Invoke(login, new object[] { login, EventArgs.Empty });
        }
    }
}
