// The server's data folder (README "Server"): its settings, database and session through the BLL's own create path
// (Install.CreateNewData_V92, as the updater makes a server folder), made syncable as the server console's conversion
// does, and a server user. Run again with another SERVER_USER to add a user. Run in the build folder:
//   SERVER_USER=bob SERVER_USER_PASSWORD=secret ADMIN_PASSWORD=admin csharp -r:BLL.dll -r:System.Windows.Forms.dll ../../server-setup.csx
DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(System.IO.File.ReadAllLines("fbserver/firebird.conf").First(l => l.StartsWith("RemoteServicePort")).Split('=')[1]);
Func<string, string, string> env = (name, fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
BLL.App.DatabaseMode = BLL.App.DatabaseModes.FirebirdServerDB;
BLL.App.DataDirMode = BLL.App.DataDirModes.CommonUser;
var dir = BLL.App.DataDir.Replace('\\', '/');
if (!System.IO.File.Exists(dir + "/session"))
{
    // The administrator password of the server console; the clients sync with it as their network password.
    var networkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(env("ADMIN_PASSWORD", "admin"), false);
    BLL.Utilities.Install.CreateNewData_V92(BLL.Utilities.Install.GartarelInstallationTypes.Server, dir, "pimeroadmin", networkPassword,
        true, 8081, 8083, "localhost", 8084, true, 8085, true, 8086, true, 8087, true);
    var session = BLL.Config.LoginSession.ReadSessionFromFile(dir + "/session");
    session.DbUserPassword = networkPassword;
    session.Sf_User = "SF_SERVER";
    session.Sf_Password = networkPassword;
    session.WriteSessionNew(dir + "/session");
    BLL.App.DisconnectDatabase();
    var layer = new DAL.FirebirdServerDataLayer();
    layer.ConvertStandAloneToServer(session.DbName);
    layer.MakeDbSyncFrameworkCompatible(false, session.DbName);
    layer.GrantAllTo("PIMEROROLE", session.DbName);
    // Database users that the Firebird server already knows are not made again, nor put in the role, by the BLL.
    layer.AddUserToGartarelRole(session.DbName, session.DbUserLogin);
    layer.AddUserToGartarelRole(session.DbName, session.Sf_User);
}
BLL.App.Instance.LoadMasterDataAsync().Wait();
var login = env("SERVER_USER", "bob");
BLL.App.Instance.AddUser(BLL.ObjectFactory.CreateUser(login, "", login, login + "@example.org", env("SERVER_USER_PASSWORD", "secret"))).Wait();
Console.WriteLine("Server data folder " + dir + ": users " + string.Join(", ", BLL.App.Instance.GetUsers(true).Select(u => u.Login)));
