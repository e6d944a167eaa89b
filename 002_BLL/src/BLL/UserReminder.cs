using System;
using EWSoftware.PDI.Objects;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;

namespace BLL
{
    /// <summary>
    /// Per-user reminder attached to an appointment or task, serialized as five fields joined by
    /// "%%%".
    /// </summary>
    public abstract class UserReminder: IIdentifying
    {
        public Guid OID = Guid.Empty;

        // ohne einen Parameter im Element oder auf andere Elemente steht nichts W√§rtvolles in diesem Objekt.

        /// <summary>
        /// IsStoreItem kennzeichnet ein item (appt oder task) als im XML Store vorhanden.
        /// False heisst, dass es im iCal file sich befindet und auch im XMLStore vorhanden ist.
        /// </summary>
        public bool IsStoreItem { get; internal set; }

		public bool PushReminder;

		/// <summary>
        /// Gibt an, ob die PushReminder Nachricht zu diesem Item am PushReminderSent schon gesendet wurde.
        /// </summary>
		public DateTime PushReminderSent;
		
		public Guid UserId;

		/// <summary>
		/// ONLY public for XML serializing.
		/// </summary>
		public string Reminder;

        internal abstract string ToSerializableString();


        public Guid Id
        {
            get { return OID; }
            set { throw new NotImplementedException(); }
        }
        public bool IsEqual(IIdentifying other)
        {
            var item = other as UserReminder;
            if (item == null)
                return false;
            // Two reminders count as equal when their Reminder text matches; the kind and ids are
            // not compared.
            return Reminder == item.Reminder;
        }

        public virtual void Reload(UserReminder otherRem)
        {
            Reminder = otherRem.Reminder;
        }

        /// <summary>
        /// Parst das Reminder Attribute nach der L√§nge "BeforeStart" 
        /// Damit die Page "Tasks to do" anzeigen kann, wie viele Tage vor dem Termindatum entsprechende Aufgabe angezeigt werden soll.
        /// </summary>
        /// <returns>the TimeSpan from the reminder</returns>
        public TimeSpan? GetTimeBeforeStart()
        {
            if (string.IsNullOrEmpty(Reminder))
                return null;

            int start = Reminder.IndexOf("TimeBeforeStart=");
            if (start < 0)
                return null;

            // Skips the 16 characters of "TimeBeforeStart=" plus the opening quote, e.g.
            // TimeBeforeStart="1.00:00:00" yields one day.
            start += 17;
            if (start > Reminder.Length)
                return null;

            int end = Reminder.IndexOf("\"", start);
            if (end < 0)
                return null;

            TimeSpan ts;
            // Invariant culture, so "1.00:00:00" parses the same on every machine.
            if (TimeSpan.TryParse(Reminder.Substring(start, end - start), CultureInfo.InvariantCulture, out ts))
                return ts;

            return null;
        }
    }

    /// <summary>
    /// Used for XML storing (appointment)
    /// wird  Importiert und exportiert.
    /// </summary>
    public class UserApptReminder : UserReminder
    {
		/// <summary>
		/// public for XML serializing.
		/// </summary>
		public Guid ApptId;

        #region constructors
        
        public UserApptReminder()
        {}
        #endregion

        internal override string ToSerializableString()
        {
            // Field order is UserId, Reminder, ApptId, PushReminder, PushReminderSent ticks;
            // FromSerializableString reads the same order.
            return UserId.ToString() + "%%%" + Reminder + "%%%" + ApptId.ToString() + "%%%" + PushReminder + "%%%" + PushReminderSent.Ticks;
        }

        internal static UserApptReminder FromSerializableString(string str)
        {
            if (str == null)
                return null;

            // Empty entries are removed, so an empty Reminder drops a field and the count check
            // below returns null.
            string[] s = str.Split(new string[] { "%%%" }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length != 5)
                return null;

            UserApptReminder ru = new UserApptReminder();
            ru.UserId = new Guid(s[0]);
            ru.Reminder = s[1];
            ru.ApptId = new Guid(s[2]);
            ru.PushReminder = Convert.ToBoolean(s[3]);
            // Ticks restore the exact DateTime; the Kind is not carried and comes back
            // Unspecified.
            ru.PushReminderSent = new DateTime(long.Parse(s[4]));

            return ru;
        }
    }

    /// <summary>
    /// Used for XML storing (task, note etc)
    /// wird  Importiert und exportiert.
    /// </summary>
    public class UserTaskReminder : UserReminder
    {
		/// <summary>
		/// public for XML serializing.
		/// </summary>
		public Guid TaskId;
        

        internal override string ToSerializableString()
        {
            // Same five-field layout as the appointment reminder, with TaskId in third place.
            return UserId.ToString() + "%%%" + Reminder + "%%%" + TaskId.ToString() + "%%%" + PushReminder + "%%%" + PushReminderSent.Ticks;
        }

        internal static UserTaskReminder FromSerializableString(string str)
        {
            if (str == null)
                return null;

            string[] s = str.Split(new string[] { "%%%" }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length != 5)
                return null;

            UserTaskReminder ru = new UserTaskReminder();
            ru.UserId = new Guid(s[0]);
            ru.Reminder = s[1];
            ru.TaskId = new Guid(s[2]);
            ru.PushReminder = Convert.ToBoolean(s[3]);
            ru.PushReminderSent = new DateTime(long.Parse(s[4]));

            return ru;
        }
    }
}
