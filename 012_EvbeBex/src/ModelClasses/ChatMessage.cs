/*
 * Serializable message record: body, user ids, sender id and sent time.
 */
using System;

namespace EvbeBex.ModelClasses {
    [Serializable]
    public class ChatMessage {
        public string body;
        public string userIds;
        public string senderId;
        public DateTime sentTime;
    }
}
