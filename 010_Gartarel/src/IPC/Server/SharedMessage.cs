/*
 * Exposes a remotable object through which another instance delivers a message type and sender id
 * to this one. Callers outside the process invoke SendMessage, and it raises OnMessageReceived
 * synchronously on the calling thread.
 */
#region Using directives

using System;
using EvbeBex;
using EvbeBex.Shared;

#endregion

namespace Gartarel.IPC.Server
{
    public class SharedMessage : MarshalByRefObject, ISharedMessage
    {
        /// <summary>
        /// A delegate to handle message reception.
        /// </summary>
        public event OnMessageReceivedDelegate OnMessageReceived;

        /// <summary>
        /// Keeps the remoted object alive for the lifetime of the server.
        /// </summary>
        /// <returns>null for an infinite lease</returns>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region ISharedMessage Members

        /// <summary>
        /// Called by a Gartarel instance to transmit a message
        /// </summary>
        /// <param name="message">The messagetype</param>
        /// <param name="sender">The sender id</param>
        public void SendMessage(MessageTypes message, string sender)
        {
            // With no subscriber the call returns without effect, so a message sent before any
            // handler is attached is dropped.
            if (OnMessageReceived != null && OnMessageReceived.GetInvocationList().Length > 0)
            {
                OnMessageReceived(message, sender);
            }
        }

        #endregion
    }
}
