/*
 * Public wrapper that creates a ChatServer and starts it listening on construction; Stop forwards
 * to RequestStop.
 */
using System.Net;

namespace JalreRo
{
    public class IChatServer
    {
        private int Port;
        private IPAddress ipAddr;
        ChatServer mainServer;

        public IChatServer(System.Net.IPAddress p_address, int p_iPort)
        {
            Port = p_iPort;
            ipAddr = p_address;

            this.mainServer = new ChatServer(ipAddr, Port);
            mainServer.StartListening();
        }

        public void Stop()
        {
            mainServer.RequestStop();
        }
    }
}
