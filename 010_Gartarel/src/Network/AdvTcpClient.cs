/*
 * Subclasses TcpClient and turns on address reuse on its socket right after the base constructor
 * creates it, so each instance can bind to a local endpoint that another socket still holds.
 */
#region Using directives

using System.Net.Sockets;

#endregion

namespace Gartarel.Network
{
    /// <summary>
    /// Advanced TCP Client
    /// This Implementaion of a TcpClient has SocketOption.ReUseAddress activated on construction
    /// To be able to rebind after a traffic is done
    /// </summary>
    public class AdvTcpClient : TcpClient
    {
        /// <summary>
        /// Default Constructor
        /// Automatically activates ReuseAddress on Socket
        /// </summary>
        public AdvTcpClient() : base()
        {
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
        }
    }
}
