/*
 * Drives the server console's MainView through reflection against a running service mode, and
 * checks the service's own backup job. Get and Call reach the console's private fields and
 * handlers. Messages runs a handler while a timer answers every modal box it opens and collects
 * their texts. The tests check the service state and the enabled pages, that applying a chat port
 * saves it to the local config without any message box, and that changed server settings sent over
 * IPC make the service write its first backup generation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BLL.Config;
using BLL.Shared;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// The server console (016) and the service mode's own jobs while the service mode runs, as
    /// AlvaNix starts it, under Mono: there is no Windows service manager here. (Part of
    /// ServiceTests: one service mode per test process, since its IPC host takes the machine's one
    /// port name.)
    /// </summary>
    public partial class ServiceTests
    {
        private static T Get<T>(ServerAdmin.MainView view, string field)
        {
            // Throws a NullReferenceException when no private instance field has that name.
            return (T)typeof(ServerAdmin.MainView).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        private static void Call(ServerAdmin.MainView view, string method, params object[] args)
        {
            typeof(ServerAdmin.MainView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, args);
        }

        /// <summary>Runs a console action and answers its message boxes; returns their texts.</summary>
        private static List<string> Messages(Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks on this thread only while a message loop runs, such as
            // the loop of a modal box the action shows.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The modal forms are copied to a list first, because answering them can change
                // Application.OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Forms with a private msgbox_text field give that text; any other modal form
                    // gives its title.
                    texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    // Setting DialogResult on a modal form closes it, which hands control back to
                    // the action.
                    form.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        [Fact]
        public void ConsolePagesFollowTheServiceThatAnswers()
        {
            using (ServerAdmin.MainView view = new ServerAdmin.MainView(true, "net", 0, ""))
            {
                // Runs the console's state update once before the label and pages are read.
                Call(view, "UpdateServiceState");

                Assert.Equal("Running", Get<DevExpress.XtraEditors.LabelControl>(view, "labelControlServiceState").Text);
                // Every listed page must be enabled once the service answers.
                foreach (string page in new[] { "xtraTabPageSync", "xtraTabPageSettings", "xtraTabPageLogging", "xtraTabPageBackupRestore", "xtraTabPageIntegrate", "tabUndelete" })
                    Assert.True(Get<DevExpress.XtraTab.XtraTabPage>(view, page).PageEnabled, page);
            }
        }

        [Fact]
        public void PortsAreSavedWithoutAServiceManager()
        {
            // Backslashes in the data folder become '/' before the local config path is built.
            string config = Path.Combine(sf.DataDir.Replace('\\', '/'), "Local settings", "localConfig");
            // The server port before the change, used to show that applying the chat port leaves
            // it alone.
            int port = LocalConfig.Load(config).ServerPort;
            using (ServerAdmin.MainView view = new ServerAdmin.MainView(true, "net", 0, ""))
            {
                // Loads the current ports into the console before one is changed.
                Call(view, "simpleButtonServerRefresh_Click", null, EventArgs.Empty);
                Get<DevExpress.XtraEditors.SpinEdit>(view, "spinEditChatGartarelPort").Value = 8093;

                List<string> shown = Messages(() => Call(view, "simpleButtonGartarelApply_Click", null, EventArgs.Empty));

                // Applying must not show any message box.
                Assert.Empty(shown);
                LocalConfig saved = LocalConfig.Load(config);
                Assert.Equal(8093, saved.ServerChatPort);
                Assert.Equal(port, saved.ServerPort);
            }
        }

        [Fact]
        public void ServiceModeMakesTheBackupItsSettingsAskFor()
        {
            string configFile = Path.Combine(sf.DataDir.Replace('\\', '/'), "Server settings", "serverConfig");
            string backupDir = Path.Combine(Path.GetTempPath(), "service-backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(backupDir);
            Directory.CreateDirectory(Path.GetDirectoryName(configFile));
            Process.Start("chmod", "777 " + backupDir).WaitForExit(); // gbak's log is written by the Firebird server
            // The existing settings file is kept as bytes, or noted as absent, so it can be
            // restored afterwards.
            byte[] kept = File.Exists(configFile) ? File.ReadAllBytes(configFile) : null;
            try
            {
                // What the console's settings page saves, and the message it then sends.
                new ServerConfig { DoBackups = true, BackupDir = backupDir, BackupInterval = 1, BackupGenerations = 2 }.Save(configFile);
                // Tells the service mode on this machine to reload its settings.
                ServerAdmin.IPC.Client.SendMessage(MessageTypes.SettingsChanged, "localhost");

                string backup = Path.Combine(backupDir, "Backup_0", "SERVER.fbk");
                // Polls once a second for up to 150 seconds, until the first generation's backup
                // file exists and the saved settings count one backup.
                for (int i = 0; i < 150 && !(File.Exists(backup) && ServerConfig.Load(configFile).BackupCount == 1); i++)
                    Thread.Sleep(1000);
                Assert.True(File.Exists(backup), "no backup in " + backupDir);
                Assert.True(File.Exists(Path.Combine(backupDir, "Backup_0", "session")));
                // The next backup takes the next generation.
                Assert.Equal(1, ServerConfig.Load(configFile).BackupCount);
            }
            finally
            {
                // Puts the settings back as they were, deleting the file if there was none, then
                // tells the service again so it reloads them.
                if (kept != null)
                    File.WriteAllBytes(configFile, kept);
                else
                    File.Delete(configFile);
                ServerAdmin.IPC.Client.SendMessage(MessageTypes.SettingsChanged, "localhost");
                Directory.Delete(backupDir, true);
            }
        }
    }
}
