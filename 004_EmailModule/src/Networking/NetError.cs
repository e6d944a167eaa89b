/*
 * Holds one error report for an account: its id and name, the message, and the local time at which
 * the report was created.
 */
using System;

namespace EmailModule.Networking
{
    public class NetError
    {
        public NetError(int accountId, string accountName, string message)
        {
            Time = DateTime.Now;
            AccountId = accountId;
            AccountName = accountName;
            ErroMessage = message;
        }

        public DateTime Time { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string ErroMessage { get; set; }
    }
}
