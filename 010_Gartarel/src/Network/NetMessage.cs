/*
 * Turns application messages into a fixed 140-byte ASCII header followed by a BinaryFormatter
 * payload, and rebuilds them from a NetworkStream. A sender creates a NetMessage, assigns
 * PayLoadObject (which also sets the length), and writes ToByteArray to the socket. A receiver
 * calls FromStream, which reads the five header fields in order, decodes each with its Get helper,
 * and then reads exactly the announced number of payload bytes. A message whose password differs
 * from the session's is returned with type Unknown. PayLoadBinder restricts which types the
 * payload can be deserialized into.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using EvbeBex;

#endregion

namespace Gartarel.Network
{
    /// <summary>
    /// Header layout: length at offset 0 (10 bytes), sender at 10 (40), sent time at 50 (30), type
    /// name at 80 (30), password at 110 (30), payload from 140. Text fields are zero-padded, and
    /// only the time is right-aligned.
    /// </summary>
    public class NetMessage
    {
        /// <summary>
        /// Members travel as their ToString name in the type field, so renaming one changes the
        /// wire format. GetMsgType also needs a matching branch for each new member, or it decodes
        /// as Unknown.
        /// </summary>
        public enum MessageType
        {
            Unknown,
            ClientStarted,
            ClientStartedResponse,
            ClientStartedPostDifferences,
            GetNews,
            GetNewsResponse,
            UpdatePost,
            ChatMessagePost,
            GetChatMessages,
            GetChatMessagesResponse
        }

        public enum Direction
        {
            Incoming,
            Outgoing
        }

        private MessageType type;
        private string senderIP;

        private byte[] payLoad;
        /// <summary>
        /// Payload byte count as written into or read from the header; the PayLoadObject setter
        /// keeps it equal to payLoad.Length.
        /// </summary>
        private int length;
        private DateTime sentTime;
        private string netPassword;

        /// <summary>
        /// Outgoing messages take their sender, time and password from the local environment and
        /// session; the payload is added afterwards through PayLoadObject.
        /// </summary>
        public NetMessage(MessageType type)
        {
            this.type = type;
            senderIP = LocalIPString;
            sentTime = DateTime.Now;
            netPassword = Controller.ApplicationSession.NetworkPassword;
        }

        /// <summary>
        /// Used only by FromStream, which fills length, time, password and payload from the decoded
        /// header after construction.
        /// </summary>
        private NetMessage(MessageType type, string senderIP)
        {
            this.type = type;
            this.senderIP = senderIP;
            sentTime = DateTime.Now;
        }

        /// <summary>
        /// Returns null if the stream is unreadable, closes before a full header arrives, or
        /// throws. Otherwise it returns a message even if the payload was cut short.
        /// </summary>
        public static NetMessage FromStream(NetworkStream netStream)
        {
            try
            {
                // HEADFORMAT: Length,10, Sender,40, SentTime,30, MsgType,30, NetPassword,30
                byte[] lenBytes = new byte[10];
                byte[] senderBytes = new byte[40];
                byte[] timeBytes = new byte[30];
                byte[] typeBytes = new byte[30];
                byte[] passwordBytes = new byte[30];

                if (!netStream.CanRead)
                    return null;
                if (!ReadFully(netStream, lenBytes)
                    || !ReadFully(netStream, senderBytes)
                    || !ReadFully(netStream, timeBytes)
                    || !ReadFully(netStream, typeBytes)
                    || !ReadFully(netStream, passwordBytes))
                    return null;

                // Each decoder catches its own errors and falls back (Unknown, empty string, now,
                // 0), so a malformed field does not abort the read.
                MessageType msgType = GetMsgType(typeBytes);
                string senderIP = GetMsgSender(senderBytes);

                NetMessage netMessage = new NetMessage(msgType, senderIP);
                netMessage.length = GetMsgLength(lenBytes);
                netMessage.sentTime = GetMsgTime(timeBytes);
                netMessage.netPassword = GetNetPassword(passwordBytes);

                // then the Payload
                byte[] readBuffer = new byte[1024];
                int bytesReadInIteration = 0;

                MemoryStream ms = new MemoryStream();

                // not really efficent, but should do its job...
                int bytesRead = 0;
                // Each Read asks for at most min(1024, bytes left), so it never consumes bytes of
                // a following message. Example: length 2500 gives reads of 1024, 1024 and 452. A
                // read of 0 means the peer closed, and the payload keeps whatever arrived.
                while (bytesRead < netMessage.length)
                {
                    int bytesLeft = netMessage.length - bytesRead;
                    bytesReadInIteration = netStream.Read(readBuffer, 0, Math.Min(readBuffer.Length, bytesLeft));
                    if (bytesReadInIteration <= 0)
                        break;
                    bytesRead += bytesReadInIteration;
                    ms.Write(readBuffer, 0, bytesReadInIteration);
                }

                netMessage.payLoad = ms.ToArray();

                netStream.Flush();
                ms.Close();

                // The mismatch does not discard the message; it only downgrades the type to
                // Unknown, so callers still receive it.
                if (netMessage.netPassword != Controller.ApplicationSession.NetworkPassword)
                {
                    netMessage.Type = MessageType.Unknown;
                }

                return netMessage;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine("Exception by " + Thread.CurrentThread.Name);
                Debug.WriteLogLine(e);
                return null;
            }
        }

        /// <summary>
        /// NetworkStream.Read may return fewer bytes than requested, so this loops until the buffer
        /// is full; false means the connection ended first.
        /// </summary>
        private static bool ReadFully(NetworkStream netStream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = netStream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                    return false;
                offset += read;
            }
            return true;
        }

        /// <summary>
        /// Text fields are copied left-aligned into a zeroed array, so unused bytes stay 0, which
        /// is what the decoders cut at. Example: a 300-byte payload gives a 440-byte array.
        /// </summary>
        public byte[] ToByteArray()
        {
            // length
            string lenStr = "" + length;
            byte[] lenBytes = Encoding.ASCII.GetBytes(lenStr);

            // senderIP
            byte[] senderBytes = Encoding.ASCII.GetBytes(senderIP);

            // SentTime
            string timeStr = sentTime.ToString();
            byte[] timeBytes = Encoding.ASCII.GetBytes(timeStr);
            // The time is right-aligned in its 30 bytes, leaving leading zeros, which GetMsgTime
            // skips before parsing.
            byte[] timeBytes2 = new byte[30];
            int offset = timeBytes2.Length - timeBytes.Length;
            Buffer.BlockCopy(timeBytes, 0, timeBytes2, offset, timeBytes.Length);

            // Message-Type
            string typeStr = type.ToString();
            byte[] typeBytes = Encoding.ASCII.GetBytes(typeStr);

            // NetPassword
            byte[] passwordBytes = Encoding.ASCII.GetBytes(netPassword);
            
            // Answer-Bytes
            byte[] answerBytes;
            // A null payload produces a header-only message; its length field then holds whatever
            // length was set, 0 unless the setter ran.
            if (payLoad != null)
                answerBytes = new byte[10 + 40 + 30 + 30 + 30 + payLoad.Length];
            else
                answerBytes = new byte[10 + 40 + 30 + 30 + 30];

            // copy to answer-Bytes
            Buffer.BlockCopy(lenBytes, 0, answerBytes, 0, lenBytes.Length);
            Buffer.BlockCopy(senderBytes, 0, answerBytes, 10, senderBytes.Length);
            Buffer.BlockCopy(timeBytes2, 0, answerBytes, 50, timeBytes2.Length);
            Buffer.BlockCopy(typeBytes, 0, answerBytes, 80, typeBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, answerBytes, 10 + 40 + 30 + 30, passwordBytes.Length);
            if (payLoad != null)
                Buffer.BlockCopy(payLoad, 0, answerBytes, 10 + 40 + 30 + 30 + 30, payLoad.Length);

            return answerBytes;
        }

        /// <summary>
        /// Parses all 10 bytes as a decimal count; any parse failure is logged and yields 0, which
        /// makes FromStream read no payload.
        /// </summary>
        private static int GetMsgLength(byte[] lenBytes)
        {
            string str = "";
            
            try
            {
                str = Encoding.ASCII.GetString(lenBytes, 0, lenBytes.Length);
                if (str == null
                    || str.Length < 1)
                    return 0;
                else
                    return int.Parse(str);
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return 0;
            }
        }

        private static MessageType GetMsgType(byte[] typeBytes)
        {
            string str = "";

            try
            {
                // The name ends at the first zero byte. If all 30 bytes are used, IndexOf returns
                // -1, Substring throws, and the catch returns Unknown.
                str = Encoding.ASCII.GetString(typeBytes, 0, typeBytes.Length);
                
                // Eingangsnachricht kürzen auf Typ-Länge (bevor \0 kommt)
                str = str.Substring(0, str.IndexOf("\0"));

                if (str == null
                    || str.Length < 1)
                    return MessageType.Unknown;
                else if (str == MessageType.ClientStarted.ToString())
                    return MessageType.ClientStarted;
                else if (str == MessageType.ClientStartedResponse.ToString())
                    return MessageType.ClientStartedResponse;
                else if (str == MessageType.ClientStartedPostDifferences.ToString())
                    return MessageType.ClientStartedPostDifferences;
                else if (str == MessageType.GetNews.ToString())
                    return MessageType.GetNews;
                else if (str == MessageType.GetNewsResponse.ToString())
                    return MessageType.GetNewsResponse;
                else if (str == MessageType.UpdatePost.ToString())
                    return MessageType.UpdatePost;
                else if (str == MessageType.ChatMessagePost.ToString())
                    return MessageType.ChatMessagePost;
                else if (str == MessageType.GetChatMessages.ToString())
                    return MessageType.GetChatMessages;
                else if (str == MessageType.GetChatMessagesResponse.ToString())
                    return MessageType.GetChatMessagesResponse;
                return MessageType.Unknown;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return MessageType.Unknown;
            }
        }

        /// <summary>
        /// Decoded the same way as the type name; the result is compared with the session password
        /// in FromStream.
        /// </summary>
        private static string GetNetPassword(byte[] passwordBytes)
        {
            string str = "";

            try
            {
                str = Encoding.ASCII.GetString(passwordBytes, 0, passwordBytes.Length);
                
                // Eingangsnachricht kürzen auf Typ-Länge (bevor \0 kommt)
                str = str.Substring(0, str.IndexOf("\0"));

                // An empty field is replaced by the result of CreateNetPassword for an empty input
                // rather than returned as an empty string.
                if (str == null
                    || str.Length < 1)
                    return Utilities.CreateNetPassword("");
                else
                    return str;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return Utilities.CreateNetPassword("");
            }
        }

        /// <summary>
        /// Returns the text up to the first zero byte, or an empty string when the field is blank
        /// or has no terminator.
        /// </summary>
        private static string GetMsgSender(byte[] senderBytes)
        {
            string str = "";

            try
            {
                str = Encoding.ASCII.GetString(senderBytes, 0, senderBytes.Length);

                // Eingangsnachricht kürzen auf Sender-Länge (bevor \0 kommt)
                str = str.Substring(0, str.IndexOf("\0"));

                if (str == null
                    || str.Length < 1)
                    return string.Empty;
                return str;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return string.Empty;
            }
        }

        private static DateTime GetMsgTime(byte[] timeBytes)
        {
            string str = "";

            try
            {
                str = Encoding.ASCII.GetString(timeBytes, 0, timeBytes.Length);

                // remove left
                int pos = 0;
                // Skips the leading zero padding written by ToByteArray; a field that is all zeros
                // runs past the end, throws, and yields now.
                while (str[pos] == (char) 0)
                    pos++;
                str = str.Substring(pos);

                DateTime dt = DateTime.Now;
                // Parsing uses the current culture, as does sentTime.ToString in ToByteArray.
                // Unparsable text falls back to the receive time rather than failing.
                if(DateTime.TryParse(str, out dt))
                {
                    return dt;
                }
                return DateTime.Now;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return DateTime.Now;
            }
        }

        /// <summary>
        /// The password is always masked, and the payload length appears only when a payload
        /// exists.
        /// </summary>
        public override string ToString()
        {
            if (payLoad != null)
            {
                return sentTime.ToLongTimeString() + " " + type.ToString() + ", Sender: " + senderIP + ", Length:" + payLoad.Length + ", NetPass:" + "***";
            }
            else
            {
                return sentTime.ToLongTimeString() + " " + type.ToString() + ", Sender: " + senderIP + ", NetPass:" + "***";
            }
        }

        public MessageType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// An empty or missing payload returns null without touching the formatter. Deserialization
        /// goes through PayLoadBinder, so any type outside its allowed set throws and is logged,
        /// and the getter returns null.
        /// </summary>
        public object PayLoadObject
        {
            get
            {
                try
                {
                    if (payLoad == null
                        || payLoad.Length == 0)
                        return null;

                    // Both accessors lock on the instance, so a get and a set on the same message
                    // do not interleave over payLoad.
                    lock (this)
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new PayLoadBinder();
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(payLoad);
                        object obj = bf.Deserialize(ms);
                        ms.Close();
                        return obj;
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLogLine(e);
                    return null;
                }
            }

            set
            {
                try
                {
                    lock(this)
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        bf.Serialize(ms, value);
                        ms.Close();
                        payLoad = ms.ToArray();
                        // Keeping length in step here is what makes the header's length field
                        // match the appended payload bytes.
                        length = payLoad.Length;
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLogLine(e);
                }
            }
        }

        /// <summary>
        /// Falls back to an empty string, which ToByteArray then writes as an all-zero sender
        /// field.
        /// </summary>
        public string LocalIPString
        {
            get
            {
                try
                {
                    return Controller.LocalEnvironment.LocalIPAddress.ToString();
                }
                catch (Exception e)
                {
                    Debug.WriteLogLine(e);
                    return string.Empty;
                }
            }
        }

        public string SenderIPString
        {
            get { return senderIP; }
        }

        /// <summary>
        /// Restricts the types that may be created from a received payload to the model's own types (every
        /// payload is a model class) and the framework types that these hold
        /// </summary>
        private sealed class PayLoadBinder : SerializationBinder
        {
            // collections, colours and category images; the holder carries a System.Type (CustomContactField.Type)
            private static readonly Type[] frameworkTypes = { typeof(ArrayList), typeof(DictionaryEntry), typeof(List<>), typeof(Dictionary<,>),
                typeof(KeyValuePair<,>), EqualityComparer<string>.Default.GetType().GetGenericTypeDefinition(), typeof(Color), typeof(Bitmap),
                typeof(object).Assembly.GetType("System.UnitySerializationHolder") };

            /// <summary>
            /// The name is resolved without throwing, so unknown and disallowed types both end in a
            /// SerializationException, which the PayLoadObject getter catches.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type resolved = System.Type.GetType(typeName + ", " + assemblyName, false);
                if (resolved == null || !IsAllowed(resolved))
                    throw new SerializationException("Type not allowed: " + typeName);

                return resolved;
            }

            // arrays are judged by their element type, generic types by their arguments too
            private static bool IsAllowed(Type type)
            {
                // Example: Color[] is judged as Color, and List<int> needs int allowed, plus
                // List<> found in frameworkTypes by its generic definition.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !Array.TrueForAll(type.GetGenericArguments(), IsAllowed))
                    return false;
                // Model-assembly types, primitives, enums, string and object pass directly;
                // anything else must appear in frameworkTypes, with generics compared by their
                // open definition.
                return type.Assembly == typeof(EvbeBex.ModelClasses.Model).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string)
                    || type == typeof(object) || Array.IndexOf(frameworkTypes, type.IsGenericType ? type.GetGenericTypeDefinition() : type) >= 0;
            }
        }
    }
}
