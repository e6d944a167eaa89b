/*
 * Integration tests for the business layer against a real database on the local Firebird server.
 * DatabaseFixture builds that database once per test class: it writes a login session into a fresh
 * data folder, creates the database and its role, lets App connect and load master data, and adds
 * the users alice and bob. Each test stores items through App.Instance and then calls Reopen,
 * which throws away App's cached state and logs in again. That way every assertion reads what was
 * actually written to the database.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BLL;
using BLL.Config;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// Creates one database through the project's own create path on the Firebird server of this
    /// machine (127.0.0.1, port from fbserver/firebird.conf beside the test assembly) and opens
    /// it through BLL.App, with two users: alice (owner of the folders) and bob.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        /// <summary>
        /// Fresh temporary folder that serves as App's data folder and holds the database file.
        /// Dispose deletes it with everything in it.
        /// </summary>
        public readonly string Dir;
        /// <summary>
        /// Path of the database file inside Dir. The session uses it both as the database and as
        /// the sync database.
        /// </summary>
        public readonly string Db;
        /// <summary>
        /// These are the objects as created here. After a Reopen, code looks a user up again by OID
        /// through App.Instance.GetUserById to get App's current copy.
        /// </summary>
        public User Alice, Bob;

        public DatabaseFixture()
        {
            Dir = Path.Combine(Path.GetTempPath(), "bll-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // The server process (user firebird) writes the database file into this folder.
            Process.Start("chmod", "777 " + Dir).WaitForExit();
            Db = Path.Combine(Dir, "TEST.FDB");
            // The code looks for fbserver/firebird.conf beside the program, which here is the SDK's
            // test host; the port it falls back to is taken from the copy beside this assembly.
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());

            // The data folder must be set before the session is written and reloaded, because the
            // session file path is built from App.DataDir.
            App.SetDataDirManually(Dir);
            // Tells App to use the Firebird server and which database file to open. It also gives
            // the database and sync accounts to use and the user to log in as.
            LoginSession session = new LoginSession
            {
                DbName = Db, DbUserLogin = "bll_test", DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB,
                Sf_User = "bll_sf", Sf_Password = "sfpw1", Sf_DbName = Db, UserId = "alice", NetworkPassword = "net"
            };
            session.WriteSessionNew(App.DataDir + "\\session");
            // App reads the session just written, so later App.Instance calls go to this database.
            App.ReloadLoginSession();

            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            // The database is created before App first touches it, using the data layer's own
            // create call. The role PIMEROROLE is then created and granted its rights on the
            // database.
            Assert.True(layer.CreateDatabase(Db, "bll_test", true));
            layer.CreateGartarelRole(Db);
            layer.GrantAllTo("PIMEROROLE", Db);

            // App creates the database users (gsec) on first use and loads the master data.
            Assert.True(App.Instance.HasDbAccess);
            // Each async call is blocked on with Wait because a constructor cannot await, so
            // master data and both users exist before any test starts.
            App.Instance.LoadMasterDataAsync().Wait();
            // The last two arguments are email and password. Tests log in with 'alice'/'secret'
            // and 'bob'/'hunter2'.
            Alice = ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret");
            Bob = ObjectFactory.CreateUser("Bob", "B", "bob", "bob@example.org", "hunter2");
            App.Instance.AddUser(Alice).Wait();
            App.Instance.AddUser(Bob).Wait();
        }

        public void Dispose()
        {
            // App lets go of its connection before the data layer drops the database. The data
            // folder is set again first, as in Reopen, and only then is the folder removed.
            App.DisconnectDatabase();
            App.SetDataDirManually(Dir);
            new global::DAL.FirebirdServerDataLayer().DropDatabase(Db);
            Directory.Delete(Dir, true);
        }

        /// <summary>Drops the cached App and reads everything back from the database.</summary>
        public void Reopen(string login, string password)
        {
            // After App's state is dropped, setting the data folder and loading master data
            // rebuild it from the database. Login then sets the acting user, or leaves none if the
            // password is wrong.
            App.DisconnectDatabase();
            App.SetDataDirManually(Dir);
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.Login(login, password);
        }

        /// <summary>
        /// Creates and stores a folder owned by Alice, looked up through App so the owner is App's
        /// current copy. T must match the class the factory makes for type, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public T NewFolder<T>(FolderTypes type, string name) where T : Folder
        {
            T f = (T)ObjectFactory.CreateFolder(type, name, App.Instance.GetUserById(Alice.OID));
            App.Instance.AddFolder(f).Wait();
            return f;
        }

        /// <summary>
        /// The flag picks the category's folder type: appointment folders when true, contact
        /// folders otherwise.
        /// </summary>
        public Category NewCategory(string name, bool appointment)
        {
            Category c = ObjectFactory.CreateCategory();
            c.Name = name;
            c.FolderType = appointment ? FolderTypes.AppointmentFolder : FolderTypes.ContactFolder;
            App.Instance.AddCategorie(c).Wait();
            return c;
        }
    }

    /// <summary>
    /// xUnit builds one DatabaseFixture for this class and passes it to a new instance for every
    /// test. The constructor logs in as alice again, so each test starts from freshly loaded state
    /// whatever the test before it did.
    /// </summary>
    public class DatabaseTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture db;

        public DatabaseTests(DatabaseFixture db)
        {
            this.db = db;
            db.Reopen("alice", "secret");
        }

        [Fact]
        public void LoginWithRightPasswordSetsActingUser()
        {
            Assert.Equal(db.Alice.OID, App.Instance.GetActingUser(true).OID);
        }

        [Fact]
        public void LoginWithWrongPasswordIsRefused()
        {
            // Logging off first ensures that a null acting user can only come from the failed
            // login, not be left over from the earlier one.
            App.Instance.Logoff();
            App.Instance.Login("alice", "wrong");
            Assert.Null(App.Instance.GetActingUser(true));
        }

        [Fact]
        public async Task AppointmentInFolderWithCategoryAndRights()
        {
            // Bob gets read rights on folder only. The second folder is left without rights for
            // him, so it shows what he must not see.
            ApptFolder folder = db.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Calendar");
            ApptFolder hidden = db.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Private calendar");
            Category cat = db.NewCategory("Meeting", true);
            UserRight right = ObjectFactory.CreateUserRight();
            right.Folder = folder;
            right.User = App.Instance.GetUserById(db.Bob.OID);
            right.Read = true;
            await App.Instance.AddUserRight(right);
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = "Review";
            appt.Location = "Room 1";
            appt.Start = DateTime.Today.AddHours(9);
            appt.End = DateTime.Today.AddHours(10);
            // The folder and the category are given as id strings, which AddAppointment uses to
            // link the stored appointment to them.
            appt.DesiredFolderIds = folder.OidString;
            appt.DesiredCatIds = cat.OidString;
            await App.Instance.AddAppointment(appt);

            // Logged in as Bob, the read-rights list must include folder and leave out hidden. The
            // appointment read back must keep its location, its start and its one category.
            db.Reopen("bob", "hunter2");
            Assert.Contains(App.Instance.GetApptFoldersWithReadRights(), f => f.OID == folder.OID);
            Assert.DoesNotContain(App.Instance.GetApptFoldersWithReadRights(), f => f.OID == hidden.OID);
            FolderApptItem read = App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { folder.OidString }).Single();
            Assert.Equal("Room 1", read.Location);
            Assert.Equal(DateTime.Today.AddHours(9), read.Start);
            Assert.Equal(cat.OID, App.Instance.GetCategoriesForItem(read).Single().OID);

            // Back as Alice, an edit saved through SaveObject must survive a reopen. After
            // DeleteAppointment, the same day range must come back empty.
            db.Reopen("alice", "secret");
            read = App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { folder.OidString }).Single();
            read.Subject = "Review (moved)";
            await App.Instance.SaveObject(read);
            db.Reopen("alice", "secret");
            read = App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { folder.OidString }).Single();
            Assert.Equal("Review (moved)", read.Subject);

            await App.Instance.DeleteAppointment(read);
            db.Reopen("alice", "secret");
            Assert.Empty(App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { folder.OidString }));
        }

        [Fact]
        public async Task WideningTheRangeOfAnOpenCalendarLoadsTheAppointmentsOnBothSides()
        {
            ApptFolder folder = db.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Range calendar");
            // One appointment five days before today, one today and one five days after, all in
            // the same folder.
            foreach (int day in new[] { -5, 0, 5 })
            {
                FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
                appt.Subject = "Day " + day;
                appt.Start = DateTime.Today.AddDays(day).AddHours(9);
                appt.End = DateTime.Today.AddDays(day).AddHours(10);
                appt.DesiredFolderIds = folder.OidString;
                await App.Instance.AddAppointment(appt);
            }

            db.Reopen("alice", "secret");
            // The first query covers today only and must return Day 0 alone. The second, over ten
            // days either side with no reopen in between, must also bring in the earlier and later
            // ones. Both lists are sorted because order is not compared.
            Assert.Equal("Day 0", App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { folder.OidString }).Single().Subject);
            Assert.Equal(new[] { "Day -5", "Day 0", "Day 5" }.OrderBy(s => s),
                App.Instance.GetAppointments(DateTime.Today.AddDays(-10), DateTime.Today.AddDays(10), new[] { folder.OidString }).Select(a => a.Subject).OrderBy(s => s));
        }

        [Fact]
        public async Task ContactInFolder()
        {
            ContactFolder folder = db.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "Contacts");
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Firstname = "Carla";
            contact.Lastname = "Meier";
            contact.Email1Address = "carla@example.org";
            await App.Instance.AddContact(contact);
            // Storing the contact and putting it into the folder are two separate calls.
            // GetContacts then finds it by the folder's id string.
            await App.Instance.AddContactToFolder(contact, folder);

            db.Reopen("alice", "secret");
            FolderContactItem read = App.Instance.GetContacts(folder.OidString).Single();
            Assert.Equal("carla@example.org", read.Email1Address);
            read.Lastname = "Huber";
            await App.Instance.SaveObject(read);
            db.Reopen("alice", "secret");
            read = App.Instance.GetContacts(folder.OidString).Single();
            Assert.Equal("Huber", read.Lastname);

            await App.Instance.DeleteContact(read);
            db.Reopen("alice", "secret");
            Assert.Empty(App.Instance.GetContacts(folder.OidString));
        }

        [Fact]
        public async Task TaskInFolder()
        {
            TaskFolder folder = db.NewFolder<TaskFolder>(FolderTypes.TaskFolder, "Tasks");
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Write report";
            task.Start = DateTime.Today;
            task.Deadline = DateTime.Today.AddDays(3);
            task.DesiredFolderIds = folder.OidString;
            await App.Instance.AddTask(task);

            db.Reopen("alice", "secret");
            // The task carries no finished flag yet, so it is listed with the flags true, true.
            FolderTaskItem read = App.Instance.GetTasks(folder.OidString, true, true).Single();
            Assert.Equal(DateTime.Today.AddDays(3), read.Deadline);
            read.Finished = true;
            read.Progress = 100;
            await App.Instance.SaveObject(read);
            db.Reopen("alice", "secret");
            // Once the task is marked finished, the call with false as second argument must return
            // nothing. The call with true must still return the task with its progress.
            Assert.Empty(App.Instance.GetTasks(folder.OidString, false, true));
            read = App.Instance.GetTasks(folder.OidString, true, true).Single();
            Assert.Equal(100, read.Progress);

            await App.Instance.DeleteTask(read);
            db.Reopen("alice", "secret");
            Assert.Empty(App.Instance.GetTasks(folder.OidString, true, true));
        }

        [Fact]
        public async Task NoteInFolderWithCategory()
        {
            NoteFolder folder = db.NewFolder<NoteFolder>(FolderTypes.NoteFolder, "Notes");
            Category cat = db.NewCategory("Ideas", false);
            FolderNoteItem note = ObjectFactory.CreateFolderNoteItem();
            note.Subject = "Idea";
            note.Description = "Use the server";
            await App.Instance.AddNote(note);
            await App.Instance.AddNoteToFolder(note, folder);
            // The note takes three calls: store it, put it in the folder, and attach the category.
            // The category was made with false, so its folder type is ContactFolder.
            await App.Instance.AddCategoryToItem(note, cat);

            db.Reopen("alice", "secret");
            FolderNoteItem read = App.Instance.GetNotes(folder.OidString).Single();
            Assert.Equal("Use the server", read.Description);
            Assert.Equal(cat.OID, App.Instance.GetCategoriesForItem(read).Single().OID);
            read.Description = "Use the local server";
            await App.Instance.SaveObject(read);
            db.Reopen("alice", "secret");
            Assert.Equal("Use the local server", App.Instance.GetNotes(folder.OidString).Single().Description);

            // The note is read again before deleting, so the delete works on App's current copy
            // after the reopen.
            await App.Instance.DeleteNote(App.Instance.GetNotes(folder.OidString).Single());
            db.Reopen("alice", "secret");
            Assert.Empty(App.Instance.GetNotes(folder.OidString));
        }
    }
}
