using System.Reflection;

// Application.CommonAppDataPath (BLL data folder of the service mode) is built from these.
[assembly: AssemblyTitle("Gartarel")]
[assembly: AssemblyCompany("Talbelio")]
[assembly: AssemblyProduct("Gartarel")]
[assembly: AssemblyVersion("9.2.0.0")]
[assembly: AssemblyFileVersion("9.2.0.0")]
