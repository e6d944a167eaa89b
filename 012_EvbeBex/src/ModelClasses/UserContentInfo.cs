using System;

namespace EvbeBex.ModelClasses
{
    [Serializable()]
    public class UserContentInfo
    {
        public string userId;
        public HashObject userHash;
        public HashObject appoHash;
        public HashObject recurringAppoHash;
        public HashObject todoHash;
        public HashObject contactHash;

        /// <summary>
        /// Each hash is taken from the matching User member at call time, so the result reflects
        /// the user's state when it was built.
        /// </summary>
        internal static UserContentInfo FromUser(User user)
        {
            UserContentInfo uci = new UserContentInfo();
            uci.userId = user.ItemId;
            uci.userHash = user.ContentHash;
            uci.appoHash = user.GetAppointmentsContentHash();
            uci.recurringAppoHash = user.GetRecurringAppointmentsContentHash();
            uci.todoHash = user.GetTodosContentHash();
            uci.contactHash = user.GetContactsContentHash();
            return uci;
        }
    }
}
