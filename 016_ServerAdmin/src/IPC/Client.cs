using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using BLL.Shared;
using BLL.Trace;

namespace ServerAdmin.IPC
{
    /// <summary>
    /// Sends a message to the service's IPC host (ipc://MessageServer/MessageServer.rem) and
    /// returns its reply. Without a reachable host the reply is null and the error is traced.
    /// </summary>
    public static class Client
    {
        private static IpcClientChannel channel;

        public static object SendMessage(MessageTypes message, string sender)
        {
            try
            {
                if (channel == null)
                {
                    channel = new IpcClientChannel();
                    ChannelServices.RegisterChannel(channel, false);
                }
                ISharedMessage server = (ISharedMessage)Activator.GetObject(typeof(ISharedMessage), "ipc://MessageServer/MessageServer.rem");
                return server.SendMessage(message, sender);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.Message, Tracer.MessageTypes.Warning, "IPC message " + message + " not delivered.");
                return null;
            }
        }
    }
}
