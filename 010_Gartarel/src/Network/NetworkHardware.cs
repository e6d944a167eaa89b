/*
 * Builds, once in its constructor, a list of the connected network adapters by querying WMI, and
 * gives each one a preferred IP address. It skips cards whose caption contains "1394" and cards
 * with no readable NetConnectionStatus. It keeps only cards whose status reads "2", which the code
 * logs and marks as active. Each kept card is matched by caption to the configuration entries to
 * take its address. The lookup methods search that list by caption or return its first entry, with
 * DNS as the fallback. The list does not change after construction.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Management;
using EvbeBex;

namespace Gartarel.Network
{
    public class NetworkHardware
    {
        /// <summary>
        /// Holds only cards that passed the status check, in WMI enumeration order. A card can be
        /// in the list with a null ipAddress when no configuration entry gave it one.
        /// </summary>
        public List<NetworkAdapter> activeNetworkAdapters;

        public NetworkHardware()
        {
            try
            {
                activeNetworkAdapters = new List<NetworkAdapter>();
                // Any exception inside this block ends the whole scan. The cards added so far stay
                // in the list, and the error is only logged.
                ManagementClass neck = new ManagementClass("Win32_NetworkAdapter");
                ManagementObjectCollection moc = neck.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (mo != null)
                    {
                        NetworkAdapter card = new NetworkAdapter();
                        card.caption = (string)mo["caption"];
                        if (!string.IsNullOrEmpty(card.caption) && card.caption.Contains("1394"))
                        {
                            Debug.WriteLogLine("NetworkHardware::NetworkHardware(), skipping " + card.caption);
                            continue;
                        }
                        PropertyData p = null;
                        try
                        {
                            p = mo.Properties["NetConnectionStatus"];
                        } catch(Exception pex) {
                            Debug.WriteLogLine("CARD WITHOUT NetConnectionStatus - leaving out");
                            Debug.WriteLogLine(pex);
                            continue;
                        }
                        if (p != null && p.Value != null && p.Value.ToString() == "2")
                        {
                            System.Text.StringBuilder sbr = new System.Text.StringBuilder();
                            // Logs every WMI property of the active card to help explain later
                            // address choices.
                            foreach (PropertyData prp in mo.Properties)
                            {
                                sbr.Append(prp.Name).Append(" - ").Append(prp.Value).Append("\n");
                            }
                            Debug.WriteLogLine("NetworkHardware::NetworkHardware(), Active card found, Props:\n" + sbr.ToString());
                            card.active = true;
                            // All configuration entries are enumerated again for each active card
                            // and matched by exact caption equality. Every matching entry can
                            // contribute addresses.
                            ManagementClass ipadr = new ManagementClass("Win32_NetworkAdapterConfiguration");
                            ManagementObjectCollection moAdrs = ipadr.GetInstances();
                            foreach (ManagementObject adrObject in moAdrs)
                            {
                                string caption = (string)adrObject["caption"];
                                if (caption == card.caption)
                                {
                                    PropertyData data = adrObject.Properties["IPAddress"];
                                    if (data.Value != null)
                                    {
                                        // The card keeps the first IPv4 address in the list, or
                                        // the first address when none is IPv4. A string that does
                                        // not parse throws and stops the whole scan.
                                        foreach (string string_ip in (string[])data.Value)
                                        {
                                            if (!string.IsNullOrEmpty(string_ip))
                                            {
                                                IPAddress ipA = IPAddress.Parse(string_ip);
                                                // For example, with an IPv6 entry followed by two
                                                // IPv4 entries, the IPv6 address is taken first
                                                // because the field is null. The first IPv4 address
                                                // then replaces it, and the second IPv4 address is
                                                // ignored because an IPv4 address is already held.
                                                if (card.ipAddress == null || (card.ipAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork && ipA.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                                                {
                                                    card.ipAddress = ipA;
                                                    Debug.WriteLogLine("NetworkHardware::NetworkHardware(), Assigned address " + ipA.ToString());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            activeNetworkAdapters.Add(card);
                        }
                        else
                        {
                            Debug.WriteLogLine("NetworkHardware::NetworkHardware(), INactive card: " + card.caption);
                        }
                    }
                }
                Debug.WriteLogLine("NetworkHardware::NetworkHardware() Total Cards Found: " + activeNetworkAdapters.Count);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// A linear search by exact caption. Only active cards are in the list, so finding the
        /// caption means the card passed the status check.
        /// </summary>
        internal bool IsAdapterActive(string adapterCaption)
        {
            foreach (NetworkAdapter adapter in activeNetworkAdapters)
            {
                if (adapter.caption == adapterCaption)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns IPAddress.None when no card has this caption. A matching card that never got an
        /// address returns null instead, so callers must handle both.
        /// </summary>
        internal IPAddress GetIPForAdapter(string adapterCaption)
        {
            foreach (NetworkAdapter adapter in activeNetworkAdapters)
            {
                if (adapter.caption == adapterCaption)
                    return adapter.ipAddress;
            }
            return IPAddress.None;
        }

        internal IPAddress GetFirstIP()
        {
            try
            {
                // The first card in enumeration order wins, and its address can be null.
                if (activeNetworkAdapters.Count > 0)
                    return activeNetworkAdapters[0].ipAddress;
                Debug.WriteLogLine("NetworkHardware::GetFirstIP - No first adapter.");
                // Without an active card, the first address DNS resolves for the local host name
                // is used, in whatever family DNS lists first.
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList[0];
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                // The same DNS lookup is retried after an error. If it throws again, the exception
                // goes to the caller.
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList[0];
            }
        }
    }

    public class NetworkAdapter
    {
        public string caption;
        public IPAddress ipAddress;
        public bool active;

        /// <summary>
        /// Prefixes the address only when it is set and not IPAddress.None, so a card without an
        /// address shows just its caption.
        /// </summary>
        public override string ToString()
        {
            if (ipAddress != null && ipAddress != IPAddress.None)
                return ipAddress.ToString() + "; " + caption;
            else
                return caption;
        }
    }
}
