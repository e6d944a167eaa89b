using System;
using System.Windows.Forms;

namespace LogCreator
{
    /// <summary>
    /// Start of LogCreator.exe. The system report view starts it beside the main program, with no
    /// arguments.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
