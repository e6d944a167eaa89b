/*
 * Defines the object that remote clients call and that turns each SendMessage call into an
 * OnMessageReceived event on the hosting side. A lifetime override keeps it published for as long
 * as the host runs.
 */
using System;
using BLL.Shared;

namespace AlvaNix.IPC
{
    public delegate object OnMessageReceivedDelegate(MessageTypes message, string sender);

    /// <summary>
    /// Shared object between processes
    /// </summary>
    public class SharedMessage : MarshalByRefObject, ISharedMessage
    {
        // tells the server that a message has been received
        public event OnMessageReceivedDelegate OnMessageReceived;

        /// <summary>
        /// Call to relay message to the subscribers of OnMessageReceived. 
        /// </summary>
        public object SendMessage(MessageTypes message, string sender)
        {
            // A non-null event always has at least one delegate, so the length check never changes
            // the outcome.
            if (OnMessageReceived != null && OnMessageReceived.GetInvocationList().Length > 0)
            {
                return OnMessageReceived(message, sender);
            }
            return null;
        }

        // overrides the object's default Lease Lifetime expiration of 5 minutes. This keeps the object alive. 
        public override object InitializeLifetimeService()
        {
            // A null lease means the published object never expires while it stays marshaled.
            return null;
        }
    }
}
