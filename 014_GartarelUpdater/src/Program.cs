using System;
using System.Windows.Forms;

namespace GartarelUpdater
{
    static class Program
    {
        /// <summary>
        /// The folder of the programs, where AlvaNix.exe stands beside the updater.
        /// </summary>
        public static string appDirService = Application.StartupPath;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new GartarelUpdater_MainView());
        }
    }
}
