/*
 * Finds and launches sibling executables of the application. Under a debugger, paths point into
 * another project's bin\Release folder. Otherwise they point to the application's startup folder.
 * One method waits for the child to exit and returns its exit code, and the other returns the
 * running Process to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BLL.Trace;

namespace BLL.Utilities
{
    public class ProcessHelper
    {
        /// <summary>
        /// Under a debugger this resolves to the Release folder of the sibling Gartarel project,
        /// relative to the startup path; otherwise it is the startup folder.
        /// </summary>
        public static string GartarelExeDir
        {
            get
            {
                string CodeBase = "";
                if (Debugger.IsAttached)
                {
                    string buildConfig = "Release";
                    CodeBase = Path.Combine(Application.StartupPath, @"..\..\..\Gartarel\bin\" + buildConfig);
                    CodeBase = Path.GetFullPath(CodeBase);
                }
                else
                {
                    // With a single element, Path.Combine returns StartupPath unchanged.
                    CodeBase = Path.Combine(new string[] { Application.StartupPath });
                }
                return CodeBase;

            }
        }

        public static int StartProcess(string programName, string args)
        {
            try
            {
                if (Debugger.IsAttached)
                {
                    string buildConfig = "Release";
                    // For example, "Tool" becomes ..\..\..\Tool\bin\Release\Tool.exe. GetFullPath
                    // resolves this against the current working directory, not StartupPath, so the
                    // result depends on where the debugger starts the process.
                    programName = @"..\..\..\" + programName + @"\bin\" + buildConfig + @"\" + programName + ".exe";
                    programName = Path.GetFullPath(programName);
                }
                else
                {
                    // The name is given without an extension, and ".exe" is always appended.
                    programName = Path.Combine(Application.StartupPath, @programName + ".exe");
                }

               

                Process myProcess = new Process();
                myProcess.StartInfo.FileName = programName; //You can set any file name here
                myProcess.StartInfo.Arguments = args; 
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; 
                myProcess.Start(); 

                // The wait polls every 50 ms and calls DoEvents so the Windows Forms message loop
                // keeps running. The calling thread still does not return until the child exits,
                // so a child that never ends blocks this call indefinitely.
                while (!myProcess.HasExited)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                return myProcess.ExitCode;
            }
            catch(Exception ex)
            {
                // The message logs programName after it has been rewritten to the full path. The
                // exception is then passed on to the caller.
                Tracer.Instance.WriteLine("FAIL: StartProcess(" + programName + ", " + args + ")", Tracer.MessageTypes.Error);
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw ex;
            }
        }


        public static Process StartProcessAsync(string programName, string args)
        {
            try
            {
                if (Debugger.IsAttached)
                {
                    string buildConfig = "Release";
                    programName = @"..\..\..\" + programName + @"\bin\" + buildConfig + @"\" + programName + ".exe";
                    programName = Path.GetFullPath(programName);
                }
                else
                {
                    programName = Path.Combine(Application.StartupPath, @programName + ".exe");
                }



                Process  myProcess = new Process();
                // EnableRaisingEvents lets the caller subscribe to Exited on the returned Process.
                // Unlike StartProcess, this sets no hidden window style and does not wait, and the
                // caller owns the Process object.
                myProcess.EnableRaisingEvents = true;
                myProcess.StartInfo.FileName = programName; //You can set any file name here
                myProcess.StartInfo.Arguments = args;
                myProcess.Start();
                return myProcess;

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("FAIL: StartProcess(" + programName + ", " + args + ")", Tracer.MessageTypes.Error);
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw ex;
            }
        }

    }
}
