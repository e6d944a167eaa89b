/*
 * Checks that a ChatMessage written with WriteBytes comes back from FromStream with its status,
 * names, text and attached table intact, and that FromStream rejects a stream holding some other
 * type.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using WelsaTec;
using Xunit;

namespace WelsaTec.Tests
{
    public class ChatMessageTests
    {
        [Fact]
        public void AMessageWrittenToTheWireIsReadBackWhole()
        {
            DataTable history = new DataTable("INSTANTMESSAGES");
            history.Columns.Add("SENDER", typeof(string));
            history.Rows.Add("anna");
            ChatMessage sent = new ChatMessage { Status = ChatMessage.StatusTypes.Connected, Sender = "anna", Receiver = "ben", TextMessage = "Hallo", dtMsgs = history };

            MemoryStream wire = new MemoryStream();
            sent.WriteBytes(wire);
            // Rewind so FromStream reads from the start of what WriteBytes wrote; left at the end,
            // the stream would have nothing to read.
            wire.Position = 0;
            ChatMessage received = ChatMessage.FromStream(wire);

            Assert.Equal(ChatMessage.StatusTypes.Connected, received.Status);
            Assert.Equal("anna", received.Sender);
            Assert.Equal("ben", received.Receiver);
            Assert.Equal("Hallo", received.TextMessage);
            // The attached DataTable survives as well: its first row's SENDER cell matches what
            // was written.
            Assert.Equal("anna", received.dtMsgs.Rows[0]["SENDER"]);
        }

        [Fact]
        public void AFrameOfAnotherTypeIsRefused()
        {
            MemoryStream wire = new MemoryStream();
            // A valid BinaryFormatter frame holding a Uri instead of a ChatMessage, so the payload
            // type is the only thing wrong.
            new BinaryFormatter().Serialize(wire, new Uri("http://localhost/"));
            wire.Position = 0;
            Assert.Throws<SerializationException>(() => ChatMessage.FromStream(wire));
        }
    }
}
