using System.ServiceProcess;

using Microsoft.Win32;


namespace AlvaNix
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // This process hosts only AlvaNix, and Run blocks until the service control
            // manager stops it.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
            { 
                new AlvaNix() 
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
