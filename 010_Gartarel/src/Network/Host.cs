using System;
using System.Net;

namespace Gartarel.Network
{
	/// <summary>
	/// A computer of the local network as LocalEnvironment knows it from its hello messages: its
	/// address and server priority, the user acting on it, and the server it has elected or is
	/// configured for.
	/// </summary>
	public class Host
	{
		/// <summary>
		/// A host counts as active while its last hello is at most this old (three hello intervals).
		/// </summary>
		private const int ActiveSeconds = 15;

		private IPAddress ipAddress;
		private byte prio;
		private string actingUserId;
		private DateTime lastHello = DateTime.Now;
		private bool reachable = true;
		private Host electedServer;
		private Host configuredServer;

		public Host(IPAddress ipAddress) : this(ipAddress, 0)
		{
		}

		public Host(IPAddress ipAddress, byte prio)
		{
			this.ipAddress = ipAddress;
			this.prio = prio;
		}

		public IPAddress IPAddress
		{
			get { return ipAddress; }
			set { ipAddress = value; }
		}

		public byte Prio
		{
			get { return prio; }
			set { prio = value; }
		}

		public string ActingUserId
		{
			get { return actingUserId; }
			set { actingUserId = value; }
		}

		public bool Reachable
		{
			get { return reachable; }
			set { reachable = value; }
		}

		public Host ElectedServer
		{
			get { return electedServer; }
			set { electedServer = value; }
		}

		public Host ConfiguredServer
		{
			get { return configuredServer; }
			set { configuredServer = value; }
		}

		/// <summary>
		/// Records a hello of this host.
		/// </summary>
		public void HelloUpdate(byte prio, string actingUserId)
		{
			this.prio = prio;
			this.actingUserId = actingUserId;
			this.lastHello = DateTime.Now;
		}

		/// <summary>
		/// Seconds since the last hello.
		/// </summary>
		public int LastHello
		{
			get { return (int)(DateTime.Now - lastHello).TotalSeconds; }
		}

		public bool IsActive
		{
			get { return LastHello <= ActiveSeconds; }
		}

		/// <summary>
		/// The form the hello messages carry: the priority in three digits, a dash and the address
		/// ("100-192.168.1.5").
		/// </summary>
		public string ReadableID
		{
			get { return string.Format("{0:D3}-", prio) + ipAddress; }
		}

		/// <summary>
		/// Orders hosts by priority, then by address, each address byte in three digits.
		/// </summary>
		public string SortableID
		{
			get
			{
				string id = string.Format("{0:D3}", prio);
				foreach (byte b in ipAddress.GetAddressBytes())
					id += string.Format("-{0:D3}", b);
				return id;
			}
		}

		public override string ToString()
		{
			return ReadableID;
		}
	}
}
