/*
 * Opens an IPC remoting channel on the port name "MessageServer" and publishes one SharedMessage
 * instance under "MessageServer.rem", so that other processes can send messages to this process.
 * Messages arriving on that shared object are passed on through the public messageReceived
 * delegate. The channel and object are set up only in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Management;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using EvbeBex.Shared;

namespace Gartarel.IPC.Server
{
    public class ServerHost: Form
    {
        public delegate void MessageReceivedDelegate(MessageTypes message, string value);

        private SharedMessage sm;
        public MessageReceivedDelegate messageReceived;

        public ServerHost()
        {

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // The server formatter's deserialization filter level is set to Low for the channel
            // built below.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();


            IDictionary props = new Hashtable();
            props["portName"] = "MessageServer";

            IpcChannel channel = new IpcChannel(props, clientProvider, serverProvider);

            ChannelServices.RegisterChannel(channel,false);

            sm = new SharedMessage();

            // Marshal publishes this existing instance, so every client call reaches the same
            // object whose event is hooked on the next line.
            RemotingServices.Marshal(sm, "MessageServer.rem", typeof(SharedMessage));

            sm.OnMessageReceived += new OnMessageReceivedDelegate(sm_OnMessageReceived);

        }

        void sm_OnMessageReceived(MessageTypes message, string value)
        {
            // If nothing is assigned to messageReceived, the incoming message is dropped.
            if (this.messageReceived != null)
            {
                this.messageReceived(message, value);
            }
        }

    }

}
