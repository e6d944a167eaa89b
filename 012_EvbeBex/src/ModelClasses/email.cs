/*
 * Declares a callback that takes the sender id of a new chat message.
 */
using EvbeBex.Shared;

namespace EvbeBex.ModelClasses {
	public delegate void ModelNewChatMessageDelegate(string senderId);

}
