/*
 * Declares a parameterless change-notification delegate and the two multicast message kinds.
 */
using System.Net.Sockets;

namespace Gartarel.Network
{
	public delegate void LocalEnvironmentChangedDelegate();

	public enum MulticastMessageType
	{
		Broken,
		Hello
	}
}
