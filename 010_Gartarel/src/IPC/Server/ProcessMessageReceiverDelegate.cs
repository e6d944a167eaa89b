/*
 * Delegate type for handlers given a received message type and its sender string.
 */
using EvbeBex.Shared;

namespace Gartarel.IPC.Server
{
	public delegate void OnMessageReceivedDelegate(EvbeBex.Shared.MessageTypes message, string sender);
}
