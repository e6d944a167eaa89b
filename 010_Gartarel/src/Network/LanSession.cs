/*
 * Holds one remote LAN peer: its TcpClient, its IP as text and the thread that serves it. The
 * constructor sets all three as public fields.
 */
using System;

namespace Gartarel.Network
{
    public class LanSession
    {

        public System.Net.Sockets.TcpClient remoteClient;
        
        public String remoteIP;

        public System.Threading.Thread sessionThread;

        public LanSession(System.Net.Sockets.TcpClient remoteClient, String remoteIP, System.Threading.Thread sessionThread)
        {
            this.remoteClient = remoteClient;            
            this.remoteIP = remoteIP;
            this.sessionThread = sessionThread;
        }
        
        /// <summary>
        /// Only the IP appears in the text.
        /// </summary>
        public override string ToString()
        {
            return "Remote IP: " + remoteIP;
        }
        
    }
}
