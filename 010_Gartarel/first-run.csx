// First run of the desktop program (README "Start"): the data folder's session, its database on the Firebird server,
// the user alice / secret and the default folders, made through the BLL's own create path. Run in the build folder:
//   csharp -r:BLL.dll -r:System.Windows.Forms.dll ../../first-run.csx
DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(System.IO.File.ReadAllLines("fbserver/firebird.conf").First(l => l.StartsWith("RemoteServicePort")).Split('=')[1]);
var dir = BLL.App.DataDir.Replace('\\', '/');
var db = dir + "/GARTAREL.FDB";
new BLL.Config.LoginSession { DbName = db, DbUserLogin = "gartarel", DbUserPassword = "gartarel", DbMode = BLL.App.DatabaseModes.FirebirdServerDB, Sf_User = "gartarel_sf", Sf_Password = "gartarel", Sf_DbName = db, NetworkPassword = "net" }.WriteSessionNew(dir + "/session");
BLL.App.ReloadLoginSession();
var layer = new DAL.FirebirdServerDataLayer();
layer.CreateDatabase(db, "gartarel", true);
layer.CreateGartarelRole(db);
layer.GrantAllTo("PIMEROROLE", db);
BLL.App.Instance.LoadMasterDataAsync().Wait();
BLL.App.Instance.AddUser(BLL.ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret")).Wait();
// One default folder of each kind (IsDefaultFolder, no owner), as the configuration wizard (not in the files) made
// them: every user sees them and may add items to them. The program itself creates no folders. Alice opens them, as
// the program's own code opens a folder it creates (UserLocalConfig.CheckFolder), so the modules list their items.
BLL.App.Instance.Login("alice", "secret");
var config = BLL.App.Instance.GetUserLocalConfig();
var defaultFolders = new System.Collections.Generic.Dictionary<BLL.FolderTypes, string> {
    { BLL.FolderTypes.AppointmentFolder, "Calendar" }, { BLL.FolderTypes.ContactFolder, "Contacts" },
    { BLL.FolderTypes.TaskFolder, "Tasks" }, { BLL.FolderTypes.NoteFolder, "Notes" } };
foreach (var kind in defaultFolders.Keys) {
    var folder = BLL.ObjectFactory.CreateFolder(kind, defaultFolders[kind], null);
    folder.IsDefaultFolder = true;
    BLL.App.Instance.AddFolder(folder).Wait();
    config.CheckFolder(folder, folder.GetType().Name, true);
}
config.Save();
