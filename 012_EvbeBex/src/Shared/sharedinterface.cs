/*
 * Defines message kinds and an interface that sends a kind with a string value.
 */
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;

namespace EvbeBex.Shared {
	public enum MessageTypes { Unknown, OpenLocalFile, BringToFront, ExitProcess }

	public interface ISharedMessage {
		void SendMessage(MessageTypes type, string value);
	}

}
