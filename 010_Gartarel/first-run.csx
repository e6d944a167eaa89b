// First run of the desktop program (README "Start"): the data folder's session, its database on the Firebird server
// and the user alice / secret, made through the BLL's own create path. Run in the build folder:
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
