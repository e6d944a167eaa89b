/*
 * Installs the IIS web server and a fixed set of its role services, including static content,
 * ASP.NET and request filtering, by running the system package manager and waiting for it to
 * finish. Any exception is caught and ignored, so failures go unreported.
 */
using System;
using System.Diagnostics;

namespace EnableIIS
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Major version 6 or higher means Windows Vista or later. On older systems nothing
                // runs.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\pkgmgr.exe";
                    // The /iu switch installs each feature in this semicolon-separated list.
                    p.StartInfo.Arguments = @"/iu:IIS-WebServerRole;IIS-WebServer;IIS-CommonHttpFeatures;IIS-HttpErrors;IIS-ApplicationDevelopment;IIS-NetFxExtensibility;IIS-HealthAndDiagnostics;IIS-HttpLogging;IIS-Security;IIS-RequestFiltering;IIS-Performance;IIS-StaticContent;IIS-DefaultDocument;IIS-DirectoryBrowsing;IIS-ISAPIExtensions;IIS-ISAPIFilter;IIS-HttpCompressionStatic;IIS-ASPNET";
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.ErrorDialog = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    // Blocks until installation finishes.
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
