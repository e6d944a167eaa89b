/*
 * Models one chat message carried as a multicast text line and converts it both ways. One
 * constructor parses a received line into recipients, sender and content, resolving each id
 * through the model. The other wraps a message the acting user is about to send.
 * ToMulticastMessage writes the same layout that ParseMulticastBody reads, for example
 * "ChatMessage:Recipients=3;5;Sender=7;MessageContent=hi".
 */
using System;
using System.Text;
using GartarelControls;

namespace Gartarel {
    public class ChatMessage {

        private UserCollection recipientUsers;
        private User sendingUser;
        private String messageContent;
        private DateTime sentTime;
        private User actingUser;
        private PIMModel model;

        /// <summary>
        /// creates a ChatMessage user RECEIVED multicasts
        /// </summary>
        public ChatMessage(User actingUser, String multicastMsg, PIMModel model) {
            this.actingUser = actingUser;
            this.model = model;

            // Set before parsing so a line that fails to parse still leaves an empty recipient
            // list rather than null.
            recipientUsers = new UserCollection();
            ParseMulticastBody(multicastMsg);
        }

        /// <summary>
        /// creates a ChatMessage for user to SEND with multicast
        /// </summary>
        public ChatMessage(User actingUser, PIMModel model, UserCollection recipientUsers,
            String messageContent) {

            this.actingUser = actingUser;
            this.model = model;
            this.recipientUsers = recipientUsers;
            this.messageContent = messageContent;
            this.sendingUser = actingUser;
        }

        /// <summary>
        /// Matches on Id, not reference, so a recipient resolved separately from the acting user
        /// still counts; an empty list gives false.
        /// </summary>
        public bool ActingUserIsRecipient() {
            foreach (User user in this.recipientUsers) {
                if (user.Id == actingUser.Id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Any missing marker returns early, leaving sender and content null and sentTime at its
        /// default.
        /// </summary>
        private void ParseMulticastBody(string multicastMsg) {

            if (!multicastMsg.StartsWith("ChatMessage:Recipients=")) {
                return;
            }                

            // Drops the 23-character prefix "ChatMessage:Recipients=".
            string rest = multicastMsg.Substring(23, multicastMsg.Length - 23);

            int indexSenderStart = rest.IndexOf(";Sender=");

            if (indexSenderStart < 0) {
                return;
            }
            int indexMessageStart = rest.IndexOf(";MessageContent=");

            if (indexMessageStart < 0) {
                return;
            }

            // For "3;5;Sender=7;MessageContent=hi", ";Sender=" is at 3, so recipientsPart is "3;5"
            // and senderIdPart is "7", the text between the 8-character and 16-character markers.
            String recipientsPart = rest.Substring(0, indexSenderStart);
            String senderIdPart = rest.Substring(indexSenderStart + 8, indexMessageStart - indexSenderStart - 8);

            String messageContentPart = rest.Substring(indexMessageStart + 16, rest.Length - 16 - indexMessageStart);

            recipientUsers = GetRecipientUsers(recipientsPart);
            sendingUser = model.GetUserForId(senderIdPart);
            messageContent = messageContentPart;
            // sentTime records the local receive time; only this path sets it.
            sentTime = DateTime.Now;
        }

        /// <summary>
        /// Ids the model cannot resolve to a user are dropped, so the result may be shorter than
        /// the id list.
        /// </summary>
        private UserCollection GetRecipientUsers(string csUserIds) {
            String[] userIds = csUserIds.Split(';');

            UserCollection result = new UserCollection();

            foreach (String userId in userIds) {
                User user = model.GetUserForId(userId);
                if (user != null)
                    result.Add(user);
            }

            return result;
        }

        public String ToMulticastMessage() {
            String multicastMsg = "ChatMessage:Recipients=";

            StringBuilder sb = new StringBuilder();

            foreach (User user in recipientUsers) {
                // Each id is followed by ";", so the last one supplies the leading ";" of the
                // Sender marker the parser searches for.
                sb.Append(user.Id + ";");
            }

            String multicastMsgPart2 = "MessageContent=" + messageContent;

            return multicastMsg + sb.ToString() + "Sender=" + sendingUser.Id + ";"
                + multicastMsgPart2;
        }

        public override string ToString() {
            return sentTime.ToString("t", Culture.CurrentCulture) + " " + Culture.GetString("MESSAGE_FROM")
                +" " + sendingUser + ": " + messageContent;
        }

        public String MessageContent {
            get { return this.messageContent; }
        }
    }

}
