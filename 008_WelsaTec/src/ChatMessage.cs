/*
 * Serializes a chat message with BinaryFormatter and writes it to a stream in one write, and reads
 * a message back through a binder that resolves only a fixed list of type names. WriteBytes
 * returns the bytes it wrote, and FromStream casts the root of the object graph it reads to
 * ChatMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using System.Drawing;

namespace WelsaTec
{
    [Serializable]
    public class ChatMessage
    {
        /// <summary>
        /// LOGGED_IN and LOGGED_OFF take the values of Connected and Disconnected, so the enum has
        /// only two distinct values and each alias compares equal to its pair.
        /// </summary>
        public enum StatusTypes { Connected, Disconnected, LOGGED_IN = Connected, LOGGED_OFF = Disconnected };
        public StatusTypes Status { get; set; }
        public string TextMessage { get; set; }
        public string Sender { get; set; }
        public string Receiver { get; set; }
        public string Color { get; set; }
        public string Trigger { get; set; }
        public DateTime date { get; set; }
        public Image UserImage { get; set; }

        /// <summary>
        /// Serialized along with the rest of the message; DataTable is in the binder's list, so it
        /// can be read back.
        /// </summary>
        public DataTable dtMsgs { get; set; }

        /// <summary>
        /// Writes the message to the stream in one write, so that messages written by several
        /// threads to one connection do not interleave.
        /// </summary>
        public byte[] WriteBytes(Stream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            // Serializing into a memory buffer first lets the whole message go to the stream in a
            // single Write call.
            MemoryStream buffer = new MemoryStream();
            formatter.Serialize(buffer, this);
            byte[] bytes = buffer.ToArray();
            stream.Write(bytes, 0, bytes.Length);
            // Flushing sends any buffered bytes on, so the reader can deserialize without waiting
            // for more data.
            stream.Flush();
            return bytes;
        }

        /// <summary>
        /// Reads ChatMessage object from fiven stream
        /// </summary>
        public static ChatMessage FromStream(Stream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ChatMessageBinder();
            // The cast throws InvalidCastException if the root object is another allowed type.
            ChatMessage msg = (ChatMessage)formatter.Deserialize(stream);
            return msg;
        }

        /// <summary>
        /// Limits deserialization to the types a chat message is made of.
        /// </summary>
        private sealed class ChatMessageBinder : SerializationBinder
        {
            /// <summary>
            /// Keys are full type names. BindToType never checks the assembly name, so a type is
            /// matched by its name alone.
            /// </summary>
            private static readonly Dictionary<string, Type> AllowedTypes = new Dictionary<string, Type>
            {
                { typeof(ChatMessage).FullName, typeof(ChatMessage) },
                { typeof(StatusTypes).FullName, typeof(StatusTypes) },
                { typeof(DataTable).FullName, typeof(DataTable) },
                { typeof(SerializationFormat).FullName, typeof(SerializationFormat) },
                { typeof(Bitmap).FullName, typeof(Bitmap) },
                { typeof(Version).FullName, typeof(Version) }
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type;
                // A null type name, or any name not in the dictionary, reaches the throw and stops
                // deserialization with a SerializationException.
                if (typeName != null && AllowedTypes.TryGetValue(typeName, out type))
                {
                    return type;
                }
                throw new SerializationException("Type not allowed in chat message: " + typeName);
            }
        }

    }
}
