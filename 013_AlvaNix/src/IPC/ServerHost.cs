/*
 * Exposes a SharedMessage object to other processes over a named IPC channel and relays each
 * incoming call to whoever subscribes to messageReceived. The constructor registers the channel,
 * hooks its own handler onto the shared object's event, then publishes the object, and sets
 * connected only once all of that succeeds. A remote call goes from SharedMessage.SendMessage
 * through sm_OnMessageReceived into the messageReceived subscriber, whose return value travels
 * back to the caller. Calling stop withdraws the object and then the channel.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Channels;
using System.Net.Sockets;
using BLL.Trace;
using System.Collections;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Runtime.Remoting.Channels.Ipc;
using BLL.Shared;

namespace AlvaNix.IPC
{
    /// <summary>
    /// Host the ISharedMessage object 
    /// </summary>
    public class ServerHost : System.Windows.Forms.Form
    {
        /// <summary>
        /// Same shape as OnMessageReceivedDelegate, so a subscriber's return value can pass
        /// unchanged back to the remote caller.
        /// </summary>
        public delegate object MessageReceivedDelegate(MessageTypes message, string value);
        private SharedMessage sm;
        public event MessageReceivedDelegate messageReceived;
        private System.Runtime.Remoting.Channels.Ipc.IpcServerChannel ch;
        /// <summary>
        /// True only after channel registration and publishing both succeed; construction failure,
        /// a handler exception and stop all set it back to false.
        /// </summary>
        public bool connected;

        /// <summary>
        /// Constructor to initialize Sharemessage obj and register IPC chanel
        /// </summary>
        public ServerHost()
            : base()
        {
            connected = false;
            try
            {
                // Create an IPC server channel that the local Administrators group is authorized to connect to
                IDictionary props = new Hashtable();
                props.Add("impersonationLevel", "None");
                // Translating the well-known SID yields the local name of the Administrators
                // group, which can differ by system language.
                SecurityIdentifier adminSID = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                NTAccount account = (NTAccount)adminSID.Translate(typeof(NTAccount));
                props.Add("authorizedGroup", account.Value);
                // Clients reach the object through this port name together with the URI
                // "MessageServer.rem" given to Marshal below.
                props["portName"] = "MessageServer";
                BinaryServerFormatterSinkProvider fp = new BinaryServerFormatterSinkProvider();
                // Low limits which types the binary formatter will deserialize from incoming
                // calls.
                fp.TypeFilterLevel = TypeFilterLevel.Low;
                ch = new IpcServerChannel(props, fp);
                ChannelServices.RegisterChannel(ch);

                sm = new SharedMessage();
                // Subscribing before Marshal means a call arriving as soon as the object is
                // published already reaches the handler.
                sm.OnMessageReceived += new OnMessageReceivedDelegate(sm_OnMessageReceived);
                RemotingServices.Marshal(sm, "MessageServer.rem", typeof(SharedMessage));
                connected = true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Failed to inittialize IPC Server Host.");
                connected = false;
            }
        }

        /// <summary>
        /// Relay message from other objects to be sent to the client. Do not modify the
        /// return. 
        /// </summary>
        /// <param name="message">message type as per MessageTypes</param>
        /// <param name="value">value as requested by the message type</param>
        private object sm_OnMessageReceived(MessageTypes message, string value)
        {
            try
            {
                if (messageReceived != null)
                {
                    // With several subscribers, the value from the last one invoked is returned.
                    return messageReceived(message, value);
                }                
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error in ServerHost::sm_OnMessageReceived().");
                // A subscriber exception marks the host disconnected, but the caller still
                // receives null rather than the error.
                connected = false;
            }
            return null;
        }

        /// <summary>
        /// Stop the IPC Channel
        /// </summary>
        public void stop()
        {
            try
            {
                if (sm != null)
                {
                    RemotingServices.Disconnect(sm);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error in ServerHost::stop");
            }
            // A separate try block lets the channel be unregistered even if disconnecting the
            // object threw.
            try
            {
                if (ch != null)
                {
                    ChannelServices.UnregisterChannel(ch);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error in ServerHost::stop");
            }
            connected = false;
        }

    }
}
