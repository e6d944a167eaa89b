// Makes a desktop program's data folder (README "Start", first-run.csx) a client of the server (README "Server"): its
// local settings get the server's address and sync with it (the program's settings window does not hold them), its
// session the server's network password, its database the sync tables, as the server console's conversion makes them.
// Run in 010_Gartarel/bin/Debug, with the user's XDG_CONFIG_HOME:
//   SERVER_ADDRESS=localhost ADMIN_PASSWORD=admin csharp -r:BLL.dll -r:System.Windows.Forms.dll ../../../016_ServerAdmin/sync-client.csx
DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(System.IO.File.ReadAllLines("fbserver/firebird.conf").First(l => l.StartsWith("RemoteServicePort")).Split('=')[1]);
var dir = BLL.App.DataDir.Replace('\\', '/');
var configFile = System.IO.Path.Combine(BLL.App.Instance.GetLocalSettingsPath(), "localConfig");
var config = BLL.Config.LocalConfig.Load(configFile);
config.ServerAddress = Environment.GetEnvironmentVariable("SERVER_ADDRESS") ?? "localhost";
config.SyncWithServer = true;
config.Save(configFile);
var session = BLL.App.LoginSession;
session.NetworkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(Environment.GetEnvironmentVariable("ADMIN_PASSWORD") ?? "admin", false);
session.WriteSessionNew(dir + "/session");
BLL.App.DisconnectDatabase();
var layer = new DAL.FirebirdServerDataLayer();
layer.ConvertStandAloneToServer(session.DbName);
layer.MakeDbSyncFrameworkCompatible(true, session.DbName);
layer.GrantAllTo("PIMEROROLE", session.DbName);
// Database users that the Firebird server already knows are not made again, nor put in the role, by the BLL.
layer.AddUserToGartarelRole(session.DbName, session.DbUserLogin);
layer.AddUserToGartarelRole(session.DbName, session.Sf_User);
Console.WriteLine("Client of " + config.ServerAddress + ":" + config.ServerPort + " (chat " + config.ServerChatPort + ")");
