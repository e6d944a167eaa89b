using System;

namespace BLL
{
	/// <summary>
	/// Contains all constant values like ShortVersion, SyncProtocolVersion and PrevShortVersions.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Service Name
		/// </summary>
		public const string alvaNixName = "AlvaNix";
		/// <summary>
		/// Executable Name
		/// </summary>
		public const string alvaNixExe = "AlvaNix.exe";
		
		/// <summary>
		/// Defines the current Sync-Protocol Version.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Every platform defined in GartarelSync.PlatformList may have its own sync protocol version.
		/// The latest supported Sync Protocol Version of a platform is stored in the Platform object.
		/// </para><para>
		/// The SyncProtocolVersion constant contains the current sync protocol versions for SFA and
		/// desktop sync.
		/// </para>
		/// </remarks>
		public const Int32 SyncProtocolVersion = 47;

		/// <summary>
		/// ShortVersion must stay in "major.minor" form with exactly one dot, because the three
		/// properties below parse it; "9.2" gives 9.2m, major 9 and minor 2.
		/// </summary>
		public const string ShortVersion = "9.2";
		public const string VersionReadable = "2014R2";
		/// <summary>
		/// Registry key that embeds the short version, so it has to change together with
		/// ShortVersion.
		/// </summary>
		public const string AlvaNixDirKey = "Software\\Talbelio\\Gartarel\\9.2\\GartarelFree";
		public static decimal ShortVersionDecimal
		{
			// A fixed culture is used so the dot parses as a decimal separator under cultures that
			// use a comma.
			get { return decimal.Parse(ShortVersion, new System.Globalization.CultureInfo("en-US")); }
		}
		public static int ShortVersionMajor
		{
			get { return int.Parse(ShortVersion.Substring(0, ShortVersion.IndexOf("."))); }
		}
		public static int ShortVersionMinor
		{
			get { return int.Parse(ShortVersion.Substring(ShortVersion.IndexOf(".") + 1)); }
		}

		/// <summary>
		/// Earlier short versions, newest first.
		/// </summary>
		public static string[] PrevShortVersions = new string[] { "9.1", "8.2", "8.1", "7.3", "7.2", "7.1", "6.3",
				"6.2", "6.1", "5.5", "5.4", "5.3", "5.2", "5.1", "4.6", "4.5", "4.4", "4.3", "4.2", "4.1", "3.2", "3.1" };

		public static DateTime ReleaseDate = new DateTime(2014, 07, 03);
		public static DateTime PublicationDate = new DateTime(2015, 1, 15);

		/// <summary>
		/// The build number in the form major.minor.build.revision
		/// </summary>
		/// <remarks>
		/// This is read from the current application assembly, and may be different to the gartarel version.
		/// </remarks>
		public static string BuildString
		{
			get
			{
				try
				{
					System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
					System.Reflection.AssemblyName assemblyName = assembly.GetName();
					return assemblyName.Version.ToString();
				}
				catch (Exception)
				{
					// The entry assembly is null when called from unmanaged code, which ends up
					// here and returns this text instead of throwing.
					return "Can not read version info.";
				}
			}
		}

		public static string IdentificationString
		{
			// The date in brackets is ReleaseDate; both dates are formatted with the current
			// culture, so this string differs between cultures.
			get { return string.Format("Free Edition - Version {0} ({1}), Publication: {2}, Build: {3}, SP-Version: {4}", ShortVersion, ReleaseDate.ToShortDateString(), PublicationDate.ToShortDateString(), BuildString, SyncProtocolVersion); }
		}
	}
}
