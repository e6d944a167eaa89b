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
        /// opens the console without asking again.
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
            Application.Run(new MainView(passwordOk, passwordOk ? password : null, selectedTab, filepath));
        }
    }
}
