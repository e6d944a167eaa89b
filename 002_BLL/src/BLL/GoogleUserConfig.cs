using System;

namespace BLL
{
    /// <summary>
    /// A user's Google sync settings as stored in User.XConfigGoogle: fields separated by "---"
    /// (account, unused, appointments on, weeks before, weeks after, calendar pairs, contacts on,
    /// contact pairs, background sync on, background interval); pairs are "folderId%%%googleId"
    /// separated by "$$$".
    /// </summary>
    public class GoogleUserConfig
    {
        public string Account = "";
        public bool SyncAppts;
        public int WeeksBefore;
        public int WeeksAfter;
        public string CalendarPairs = "";
        public bool SyncContacts;
        public string ContactPairs = "";
        public bool DoBackgroundSync;
        public int BackgroundSyncInterval;

        /// <summary>
        /// True when an account is set and something is to be synchronised.
        /// </summary>
        public bool IsActive
        {
            get { return !string.IsNullOrEmpty(Account) && (SyncAppts || SyncContacts); }
        }

        /// <summary>
        /// Reads the stored form; an empty or short text leaves the missing fields at their defaults.
        /// </summary>
        public static GoogleUserConfig FromCSV(string csv)
        {
            GoogleUserConfig config = new GoogleUserConfig();
            string[] parts = (csv ?? "").Split(new string[] { "---" }, StringSplitOptions.None);
            if (parts.Length > 0) config.Account = parts[0];
            if (parts.Length > 2) config.SyncAppts = parts[2] == "1";
            if (parts.Length > 3) config.WeeksBefore = ToInt(parts[3]);
            if (parts.Length > 4) config.WeeksAfter = ToInt(parts[4]);
            if (parts.Length > 5) config.CalendarPairs = parts[5];
            if (parts.Length > 6) config.SyncContacts = parts[6] == "1";
            if (parts.Length > 7) config.ContactPairs = parts[7];
            if (parts.Length > 8) config.DoBackgroundSync = parts[8] == "1";
            if (parts.Length > 9) config.BackgroundSyncInterval = ToInt(parts[9]);
            return config;
        }

        private static int ToInt(string s)
        {
            int value;
            return int.TryParse(s, out value) ? value : 0;
        }
    }
}
