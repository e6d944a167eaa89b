using WelsaTec;
using System.Net;
using System.Windows.Forms;

namespace JalreRo
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            TXT_IP.Text = GetIP();
        }


        private string GetIP()
        {
            string strHostName = Dns.GetHostName();

            IPHostEntry ipEntry = Dns.GetHostEntry(strHostName);

            string ip = "?";
            // The last IPv4 address in the list wins. If the host has none, "?" stays.
            foreach (IPAddress ipAddress in ipEntry.AddressList)
            {
                if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    ip = ipAddress.ToString();
                }
            }
            return ip;
        }

        private void CB_START_Click(object sender, System.EventArgs e)
        {
            // TryParse fails on "?" or on any text that is not an address; the listener takes
            // every address of the machine anyway, so the server then starts on all of them.
            IPAddress ip;
            if (!IPAddress.TryParse(TXT_IP.Text, out ip))
                ip = IPAddress.Any;
            // Clients must connect on the fixed port 8083.
            ChatServer chatServer = new ChatServer(ip, 8083);
            chatServer.StartListening();
            // Disabled so that a second listener cannot be started from this window.
            CB_START.Enabled = false;
            TXT_IP.ReadOnly = true;
        }
    }
}
