using System;
using System.Text.RegularExpressions;

namespace Gartarel.Network
{
	/// <summary>
	/// Checks of network names. (The e-mail address check stands in EmailModule.Utility.)
	/// </summary>
	public static class NetUtils
	{
		private static readonly Regex hostnameLabel = new Regex("^[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?$");

		/// <summary>
		/// True for a host name of dot-separated labels (letters, digits and inner dashes, at most
		/// 63 characters each, 255 in all) or an IP address.
		/// </summary>
		public static bool IsValidHostname(string hostname)
		{
			if (string.IsNullOrEmpty(hostname) || hostname.Length > 255)
				return false;
			System.Net.IPAddress address;
			if (System.Net.IPAddress.TryParse(hostname, out address))
				return true;
			foreach (string label in hostname.TrimEnd('.').Split('.'))
			{
				if (!hostnameLabel.IsMatch(label))
					return false;
			}
			return true;
		}
	}
}
