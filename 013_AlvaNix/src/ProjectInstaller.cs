/*
 * Installs AlvaNix as an automatic-start service under the LocalSystem account. Before the
 * install, it prompts on the console for the program's path. InitializeComponent adds the process
 * installer and service installer and hooks serviceInstaller1_BeforeInstall to the service
 * installer. That handler reads one line, falls back to the built-in path when the line is empty
 * or null, and stores the path under HKLM\SOFTWARE\Talbelio\Gartarel.
 */
using System.ComponentModel;
using System.ServiceProcess;
using System.Configuration.Install;


using Microsoft.Win32;
using System;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;


namespace AlvaNix
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components = null;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts as the default path and is overwritten with the entered or defaulted path when
        /// BeforeInstall runs.
        /// </summary>
        public static string pathToGartarel = "C:\\Program Files\\Gartarel\\Gartarel.exe";
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // serviceProcessInstaller1
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // serviceInstaller1
            this.serviceInstaller1.ServiceName = "AlvaNix";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.BeforeInstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_BeforeInstall);
            // ProjectInstaller
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        private void serviceInstaller1_BeforeInstall(object sender, InstallEventArgs e)
        {
            Console.WriteLine("Please enter full path to Gartarel [Default = C:\\Program Files\\Gartarel\\Gartarel.exe]");
            Console.Write("-> ");
            // ReadLine returns null at the end of input, for example when input is redirected, and
            // the check below treats that the same as an empty entry.
            pathToGartarel = Console.ReadLine();
            if (string.IsNullOrEmpty(pathToGartarel))
            {
                pathToGartarel = "C:\\Program Files\\Gartarel\\Gartarel.exe";
            }
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey gartarelKey = null;
            // OnStart reads this PathToGartarel value. A failed write is only reported and the
            // install goes on, so the service then falls back to its built-in path.
            try
            {
                // CreateSubKey opens the key if it already exists, so a reinstall overwrites the
                // earlier path.
                gartarelKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Talbelio\\Gartarel");
                gartarelKey.SetValue("PathToGartarel", pathToGartarel);
            }
            catch (Exception)
            {
                Console.WriteLine("ERROR - Unable to write path into registry. Possible ristriction in user rights.");
            }
        }
    }
}
