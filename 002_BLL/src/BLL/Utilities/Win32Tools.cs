using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BLL.Utilities
{
    /// <summary>
    /// Windows network helpers.
    /// </summary>
    public static class Win32Tools
    {
        /// <summary>
        /// A mapped network drive: its local name ("Z:") and the share it stands for.
        /// </summary>
        public class NetResource
        {
            public string lpLocalName;
            public string lpRemoteName;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>
        /// The mapped network drives of this session, keyed by drive name ("Z:"). Where drive
        /// mappings cannot be asked for, there are none.
        /// </summary>
        public static Dictionary<string, NetResource> WNetResource()
        {
            Dictionary<string, NetResource> result = new Dictionary<string, NetResource>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType != DriveType.Network)
                    continue;
                string localName = drive.Name.TrimEnd('\\', '/');
                try
                {
                    StringBuilder remoteName = new StringBuilder(512);
                    int length = remoteName.Capacity;
                    if (WNetGetConnection(localName, remoteName, ref length) == 0)
                        result[localName] = new NetResource { lpLocalName = localName, lpRemoteName = remoteName.ToString() };
                }
                catch (Exception)
                {
                    // No mpr.dll here: no Windows drive mappings to report.
                }
            }
            return result;
        }
    }
}
