/*
 * Runs as a Windows service that starts an external program and, when the service stops, asks that
 * program to close over IPC. The process1 field is shared by all three stages. InitializeComponent
 * gives it the built-in path and the argument --service. OnStart may replace the file name, first
 * with the PathToGartarel registry value and then with the first start argument, so a start
 * argument wins over both. OnStop sends a Close message through a .NET Remoting IPC channel to the
 * object at MessageServer, then releases the process handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using BLL.Shared;

namespace AlvaNix
{
    public class AlvaNix : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Diagnostics.Process process1;

        public AlvaNix()
        {
            InitializeComponent();
        }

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
            this.process1 = new System.Diagnostics.Process();
            // process1
            this.process1.StartInfo.Arguments = "--service";
            this.process1.StartInfo.Domain = "";
            this.process1.StartInfo.FileName = "C:\\Program Files\\Gartarel\\Gartarel.exe";
            this.process1.StartInfo.LoadUserProfile = false;
            this.process1.StartInfo.Password = null;
            this.process1.StartInfo.StandardErrorEncoding = null;
            this.process1.StartInfo.StandardOutputEncoding = null;
            this.process1.StartInfo.UserName = "";
            // AlvaNix
            this.CanHandlePowerEvent = true;
            this.CanHandleSessionChangeEvent = true;
            this.CanPauseAndContinue = true;
            this.CanShutdown = true;
            this.ServiceName = "AlvaNix";
        }

        protected override void OnStart(string[] args)
        {
            RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
            // OpenSubKey returns null when the key does not exist, and the check below then keeps
            // the built-in path.
            RegistryKey gartarelKey = hklm.OpenSubKey("SOFTWARE\\Talbelio\\Gartarel");
            if (gartarelKey != null && gartarelKey.GetValue("PathToGartarel") != null)
            {
                process1.StartInfo.FileName = (string)gartarelKey.GetValue("PathToGartarel");
            }
            // Start parameters given to the service override both the registry value and the
            // built-in path.
            if (args.Length > 0)
            {
                process1.StartInfo.FileName = args[0].ToString();
            }
            EventLog.WriteEntry(string.Format("Trying to start process {0}", process1.StartInfo.FileName));
            if (process1.Start())
            {
                EventLog.WriteEntry(string.Format("Process {0} started at {1}", process1.StartInfo.FileName, process1.StartTime));
            }
            else
            {
                EventLog.WriteEntry(string.Format("Failed starting process {0}, exit code: {1}", process1.StartInfo.FileName, process1.ExitCode));
            }    
        }

        protected override void OnStop()
        {
            EventLog.WriteEntry("Sending signal 'close' to Gartarel process.");
            // The close request goes out before Close, because Close only frees this component's
            // handle on the process and does not end the program.
            SendMessage(MessageTypes.Close, "AlvaNix");
            process1.Close();
        }

        private void SendMessage(BLL.Shared.MessageTypes message, string sender)
        {
            try
            {
                // A new client channel named MessageClient is registered on each call. Any failure
                // here or in the remote call is caught below and only logged, so OnStop carries
                // on.
                IpcChannel ipcClientChannel = new IpcChannel("MessageClient");
                ChannelServices.RegisterChannel(ipcClientChannel);
                BLL.Shared.ISharedMessage message_server = (BLL.Shared.ISharedMessage)
                Activator.GetObject(typeof(BLL.Shared.ISharedMessage), "ipc://MessageServer/MessageServer.rem");
                if (message_server == null)
                {
                    EventLog.WriteEntry("Sending message to Gartarel failed: Proxy not found.");
                    return;
                }
                message_server.SendMessage(message, sender);
                EventLog.WriteEntry("Message sent successfully");
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(ex.ToString());
            }
        }
    }
}
