/*
 * Sets up a database in the program's own data folder and runs the real program start on a UI
 * thread of its own, driving the login and main windows from a timer. StartFixture points the
 * application data folder into a temporary root, opens its permissions for the Firebird server,
 * makes the database with a test user and stores one appointment for today. RunProgram calls
 * Gartarel.Program.Main through reflection and passes the visible login and main windows to a step
 * every 300 ms. The step answers the login with Enter, checks the main window and closes it to end
 * the run. Any exception from a step or from Main fails the test.
 */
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
    /// A database made through BLL in the program's own data folder, with the user alice and her
    /// appointment "Review" today.
    /// </summary>
    public class StartFixture : IDisposable
    {
        /// <summary>
        /// The temporary root folder, and the database file path inside the program's data folder.
        /// </summary>
        private readonly string root, db;

        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int umask(int mask);

        public StartFixture()
        {
            // The program keeps its data under the user's application data folder.
            root = Path.Combine(Path.GetTempPath(), "gartarel-start-" + Guid.NewGuid().ToString("N"));
            // Set before App.DataDir is read, so that on Linux the application data folder, which
            // follows XDG_CONFIG_HOME, falls under the temporary root.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "home", ".config"));
            App.DataDirMode = App.DataDirModes.WindowsUser;
            string dir = App.DataDir;
            // Runs after App.DataDir is read, so it reaches whatever folders exist under the root
            // by then.
            Process.Start("chmod", "-R 777 " + root).WaitForExit();
            // The Firebird server (a user of its own) also writes into the folders the program makes (the mail store).
            umask(0);
            // The Firebird server (outside Mono's path mapping) takes the folder with "/" only.
            db = Path.Combine(dir.Replace('\\', '/'), "START.FDB");
            // Makes the database with the test user. The calendar folder is created for that user
            // as App finds it by id.
            User alice = TestSupport.TestDatabase.CreateWithAlice(db, "start_test");
            ApptFolder folder = (ApptFolder)ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Calendar", App.Instance.GetUserById(alice.OID));
            App.Instance.AddFolder(folder).Wait();
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = "Review";
            appt.Start = DateTime.Today.AddHours(9);
            appt.End = DateTime.Today.AddHours(10);
            appt.DesiredFolderIds = folder.OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
        }

        public void Dispose()
        {
            App.DisconnectDatabase();
            // The data folder mode is set again before the database file is dropped and the root
            // deleted.
            App.DataDirMode = App.DataDirModes.WindowsUser;
            new global::DAL.FirebirdServerDataLayer().DropDatabase(db);
            Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// Runs the program's start (Gartarel.Program.Main) and drives the login window like a user.
    /// </summary>
    [Collection("program")]
    public class StartTests : IClassFixture<StartFixture>
    {
        /// <summary>
        /// Static is included so that Program.Main, a static method, is found with the same flags.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [Fact]
        public void LoginOpensMainViewWithTheUsersAppointments()
        {
            string[] subjects = null;
            RunProgram((login, main) =>
            {
                if (main != null)
                {
                    // The main window's scheduler storage must hold exactly today's Review after
                    // the test user logs in.
                    object storage = main.GetType().GetField("schedulerStorage1", Any).GetValue(main);
                    subjects = ((DevExpress.XtraScheduler.SchedulerStorage)storage).Appointments.Items.Select(a => a.Subject).ToArray();
                    main.Close();
                }
                else if (login != null)
                    Enter(login, "alice", "secret");
            });
            Assert.Equal(new[] { "Review" }, subjects);
        }

        [Fact]
        public void EmailPageShowsTheMailFolders()
        {
            string[] folders = new string[0];
            TreeView tree = null;
            int ticks = 0;
            RunProgram((login, main) =>
            {
                // The first tick that has a main window sets up the folder tree; later ticks only
                // read it.
                if (main != null && tree == null)
                {
                    // The Email page loads ModuleEmail; its folder view shows the mail store's folders.
                    DevExpress.XtraBars.Ribbon.RibbonPage page = (DevExpress.XtraBars.Ribbon.RibbonPage)main.GetType().GetField("ribbonPageEmail", Any).GetValue(main);
                    ((DevExpress.XtraBars.Ribbon.RibbonControl)main.GetType().GetField("ribbon", Any).GetValue(main)).SelectedPage = page;
                    // The Email page's Tag holds its module object. The module's private tree-view
                    // handler is called with null arguments to open the folder view.
                    object module = page.Tag;
                    module.GetType().GetMethod("bbi_viewTree_ItemClick", Any).Invoke(module, new object[] { null, null });
                    object view = module.GetType().GetField("treeView", Any).GetValue(module);
                    tree = (TreeView)view.GetType().GetField("treeListFolders", Any).GetValue(view);
                }
                else if (main != null)
                {
                    // Takes every node's text, nested ones included. The run ends once folders
                    // show, or on the 32nd check without any (ticks++ > 30 is first true when
                    // ticks is 31), about ten seconds at 300 ms.
                    folders = Texts(tree.Nodes).ToArray();
                    if (folders.Length > 0 || ticks++ > 30)
                        main.Close();
                }
                else if (login != null)
                    Enter(login, "alice", "secret");
            });
            // One folder's text must start with the inbox name from the email module's resources.
            Assert.Contains(folders, f => f.StartsWith(EmailModule.Res.Strings.FOL_INBOX));
        }

        private static System.Collections.Generic.IEnumerable<string> Texts(TreeNodeCollection nodes)
        {
            // Flattens the tree depth first, with each node before its children.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes)));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            bool refused = false, mainShown = false;
            int loginSteps = 0;
            RunProgram((login, main) =>
            {
                // Any appearance of the main window is remembered, even for a single tick.
                mainShown |= main != null;
                if (main != null)
                    main.Close();
                else if (login != null && loginSteps++ == 0)
                    Enter(login, "alice", "wrong");
                else if (login != null)
                {
                    // Still (or again) asked for the password, nobody logged in.
                    refused = App.Instance.GetActingUser(true) == null;
                    // Closing the login window ends the program run.
                    login.Close();
                }
            });
            Assert.True(refused, "a wrong password was not refused");
            Assert.False(mainShown);
        }

        /// <summary>Runs Main on a UI thread; every 300 ms hands the visible login or main window to the step.</summary>
        internal static void RunProgram(Action<Form, Form> step, params string[] args)
        {
            // Disconnects first so each run starts without an open database connection.
            App.DisconnectDatabase();
            Exception failure = null;
            // Main runs on a thread of its own so this thread can wait with a time limit.
            Thread ui = new Thread(() =>
            {
                // The timer is made on the UI thread, so it ticks on the message loop that Main
                // runs.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    try
                    {
                        Form[] open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                        step(open.FirstOrDefault(f => f.GetType().Name == "LoginView"), open.FirstOrDefault(f => f.GetType().Name == "MainView"));
                    }
                    catch (Exception ex)
                    {
                        // Keeps the failure, stops the timer and closes every open form so the
                        // program run ends.
                        failure = ex;
                        timer.Stop();
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
                    }
                };
                timer.Start();
                try
                {
                    // Loads the program assembly by name. GetType with true throws if
                    // Gartarel.Program is missing.
                    Type program = Assembly.Load("Gartarel").GetType("Gartarel.Program", true);
                    program.GetMethod("Main", Any).Invoke(null, new object[] { args });
                }
                catch (Exception ex)
                {
                    // An exception from Main arrives wrapped in a TargetInvocationException, as
                    // reflection's Invoke reports it.
                    failure = ex;
                }
                timer.Stop();
            });
            // Windows Forms needs a single-threaded apartment for its UI thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Allows two minutes for the whole run, so a program that never ends fails here
            // instead of hanging.
            Assert.True(ui.Join(TimeSpan.FromMinutes(2)), "the program did not end");
            Assert.Null(failure);
        }

        /// <summary>Chooses the user, types the password and presses OK in the login window.</summary>
        internal static void Enter(Form login, string userLogin, string password)
        {
            object users = login.GetType().GetField("lookUpEditUsers", Any).GetValue(login);
            // The user lookup takes the User object itself, found by login among all users. First
            // throws if no user has that login.
            users.GetType().GetProperty("EditValue").SetValue(users, App.Instance.GetUsers(true).First(u => u.Login == userLogin));
            ((Control)login.GetType().GetField("textEdit1", Any).GetValue(login)).Text = password;
            ((Button)login.GetType().GetField("simpleButtonOk", Any).GetValue(login)).PerformClick();
        }
    }
}
