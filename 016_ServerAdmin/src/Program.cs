using System;
using System.IO;
using System.Windows.Forms;
using BLL.Config;
using BLL.LowLevelTools;

namespace ServerAdmin
{
    static class Program
    {
        /// <summary>
        /// Arguments (as GuidedHelp passes them): [tab index] [administrator password] ["database
        /// file to integrate"]. A password that matches the server session's network password
        /// opens the console without asking again; without it the console stays in the tray.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            int selectedTab = 0;
            if (args.Length > 0)
                int.TryParse(args[0], out selectedTab);
            string password = args.Length > 1 ? args[1] : null;
            string filepath = args.Length > 2 ? args[2] : "";

            bool passwordOk = false;
            if (password != null)
            {
                BLL.App.DataDirMode = BLL.App.DataDirModes.CommonUser;
                LoginSession session = LoginSession.ReadSessionFromFile(Path.Combine(BLL.App.DataDir, "session"));
                passwordOk = session != null && EncryptionUtils.EncryptAdminPassword(password, false) == session.NetworkPassword;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainView mainView = new MainView(passwordOk, passwordOk ? password : null, selectedTab, filepath);
            // The console starts in the tray: its window shows at once only on the right password,
            // else from the tray icon after the password is asked. Quit ends the loop.
            if (passwordOk)
                Application.Run(mainView);
            else
                Application.Run();
        }
    }
}
