using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using BLL.Trace;
using BLL;


namespace BLL.Utilities
{
    public class Networking
    {
        /// <summary>
        /// Read from a stream the exact number of bytes specified into
        /// the given "data" array.
        /// If EOF is reached before the number of bytes are read, an exception is thrown.
        /// </summary>
        /// <param name="stream">The stream to read</param>
        /// <param name="data">The preallocated array that holds the read stream data</param>
        public static void Stream2Array(Stream stream, byte[] data)
        {
            // Read may return fewer bytes than asked for, so the loop keeps going until the array
            // is full.
            int offset = 0;   // used to track position in array to stuff 
            int remaining = data.Length; // and number of bytes left to read

            while (remaining > 0)
            {
                int read = stream.Read(data, offset, remaining);
                if (read <= 0)
                {
                    throw new EndOfStreamException(String.Format("End of stream reached with {0} bytes left to read", remaining));
                }
                remaining -= read;
                offset += read;
            }
        }

        /// <summary>
        /// Read the given stream and turn it into a byte[] array
        /// </summary>
        /// <param name="stream">The stream to read all the way until the end</param>
        /// <param name="initialLength">The initial buffer length</param>
        /// <returns></returns>
        public static byte[] Stream2Array(Stream stream, long initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1L)
            {
                initialLength = 32768L;
            }

            // The buffer doubles whenever it fills, e.g. 32768 bytes becomes 65536.
            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // A full buffer may coincide with the end of the stream; reading one probe
                    // byte tells the two cases apart without growing the buffer for nothing.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        // Returned as it is, because here the length equals exactly the number of
                        // bytes read.
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] returnBuffer = new byte[read];
            Array.Copy(buffer, returnBuffer, read);
            return returnBuffer;
        }

        /// <summary>
        /// Returns the time from the pool.ntp.org time server
        /// </summary>
        /// <returns></returns>
        public static DateTime GetOfficialTime()
        {
            try
            {
                // A 48-byte NTP request whose first byte sets the version and client mode fields.
                byte[] data = new byte[48];
                data[0] = 0x1B;
                IPAddress[] addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;
                if (addresses.Length == 0)
                    return DateTime.MinValue;

                IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);
                UdpClient c = new UdpClient();
                c.Client.ReceiveTimeout = 5000;
                c.Connect(ipEndPoint);
                c.Send(data, data.Length);

                data = c.Receive(ref ipEndPoint);

                // Bytes 32 to 35 hold the seconds of the receive timestamp in big-endian order and
                // are reversed here for BitConverter.
                uint rcvTime = BitConverter.ToUInt32(
                    new byte[] { 
                        data[35],
                        data[34],
                        data[33],
                        data[32] 
                    },
                    0);

                // NTP counts seconds from 1900-01-01 UTC, so the result is UTC with Kind left
                // Unspecified and the fraction of a second dropped.
                DateTime result =
                    (new DateTime(1900, 1, 1))
                    .AddSeconds(rcvTime);

                return result;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
            }
            // DateTime.MinValue means no time could be read, whether there was no address or a
            // failure.
            return DateTime.MinValue;
        }

        

        public static void OpenWebsiteAsync(string url)
        {
            try
            {
                // Process.Start for a URL can block while the shell starts the browser, so it runs
                // off the calling thread.
                System.Threading.Thread thread = new System.Threading.Thread(DoBrowse);
                thread.Start(url);

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }

        }

        private static void DoBrowse(Object url)
        {
            try
            {
                Process.Start(url.ToString());
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

  

        public static void OpenWebsitInvisibleAsync(string url)
        {
            try
            {
                System.Threading.Thread thread = new System.Threading.Thread(DoOpenWebsitInvisibleAsync);
                thread.Start(url);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }

        }


        private static void DoOpenWebsitInvisibleAsync(Object url)
        {
            try
            {
                // Requests the URL only for its side effect on the server; the response body is
                // not used.
                using (WebClient client = new WebClient())
                {
                    byte[] receivedData = client.DownloadData(url.ToString());
                    string retrivedString = System.Text.Encoding.ASCII.GetString(receivedData);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("Can not open URL " + url, Tracer.MessageTypes.Warning);
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning);
            }

        }


        public static void OpenOnlineHelp( string p_strURL_EN, string p_strURL_DE)
        {
            try
            {
                // Picks the German address when German is chosen in the user's local
                // configuration, otherwise the English one.
                if (App.Instance.UserLocalConfig.GermanLanguage)
                {
                    OpenWebsiteAsync(p_strURL_DE);
                }
                else
                {
                    OpenWebsiteAsync(p_strURL_EN);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);

            }
 
        }
 
    }
}
