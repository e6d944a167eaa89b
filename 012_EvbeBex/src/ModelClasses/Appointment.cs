/*
 * Models a calendar appointment and converts it between its in-memory form, an HTML-like info
 * text, a CSV row and iCalendar events. Reading methods such as Subject, Body, Location, InfoText
 * and GetAppointmentData first ask PrivateProtected whether the acting user may see private
 * content, and return the private placeholder text when not. BuildContentHash folds the content
 * fields into an MD5 hash kept in contentHash and stamps the timestamp; none of the setters here
 * call it, so callers rebuild the hash after edits. CSV export and import both reflect over the
 * non-public instance fields and sort that list the same way, which is what lets MemberValuesCSV
 * and FromCsvString agree on column order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;
using devBiz.Groupware;
using System.Xml.Serialization;

namespace EvbeBex.ModelClasses
{
	[Serializable]
	public class Appointment : InfoItem, IComparable
	{
		#region Fields

		/// <summary>
		/// The numeric values are written into the content hash and into CSV rows as plain
		/// integers, so changing a number alters every stored hash and misreads saved rows.
		/// </summary>
		public enum BusyStatus
		{
			Busy = 0,
			Free = 1,
			OutOfOffice = 2,
			tentative = 3
		}

		/// <summary>
		/// Compared against reflected FieldInfo.Name values, so these strings must match the field
		/// names exactly; renaming body, location or subject would silently stop their masking in
		/// GetAppointmentData.
		/// </summary>
		private static string[] privateProtectedFields = new string[]{"body","location","subject"};
		/// <summary>
		/// Also matched by reflected field name; these are removed from GetAppointmentData and the
		/// CSV column list when hideInvisibleFields or withoutInvisibleFields is true.
		/// </summary>
		private static string[] invisiblePrivateFields = new string[]{"archived","contentHash","createdByUserId","lastModifiedByUserId"};
	
		private bool allDayEvent;
		private string body;
		private Appointment.BusyStatus busyStatus;
		private string categoryId;
		private DateTime end;
		private string location;
		private bool doRemind;
		private DateTime remindTime;
		private bool isPrivate;
		private string subject;
		private DateTime start;
		/// <summary>
		/// Null means a single appointment; IsRecurring, OriginalOccurrenceId and SubjectResolved
		/// all branch on it.
		/// </summary>
		private RecurrancePattern recurrancePattern;

		/// <summary>
		/// Array filled with the item-ids of the assigned Contact-items.
		/// </summary>
		private string[] assignedContactIds;

		public string[] AssignedContactIds
		{
			get { return assignedContactIds; }
			set { assignedContactIds = value; }
		}

		/// <summary>
		/// True only for a non-null array with at least one entry, so null and an empty array read
		/// the same.
		/// </summary>
		public bool HasAssignedContacts
		{
			get
			{
				if (assignedContactIds != null
					&& assignedContactIds.Length > 0)
					return true;
				return false;
			}
		} 

		#endregion

		/// <summary>
		/// The three text fields start as empty strings so the hash, InfoText and CSV export never
		/// meet null for them unless a setter passes null. createdByUserId is set only for a
		/// genuinely new appointment with a known user; copies and imports set it themselves.
		/// </summary>
		public Appointment(string itemId, bool newAppo, User actingUser) : base()
		{
			this.contentHash = new HashObject();
			this.itemId = itemId;
			this.body = "";
			this.location = "";
			this.subject = "";
			if (newAppo && actingUser != null)
				this.createdByUserId = actingUser.ItemId;
		}
		private void BuildContentHash(User actingUser)
		{
			BuildContentHash(false, actingUser);
		}

		/// <summary>
		/// The fields are concatenated without separators in a fixed order, so reordering the
		/// appends changes every hash. Bools append as True or False, dates as ticks, the busy
		/// status as its number, and a null category or pattern adds nothing. Each call also resets
		/// timestamp to now, so rebuilding an unchanged item still moves its timestamp.
		/// </summary>
		public override void BuildContentHash(bool forceSubItemUpdate, User actingUser)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(this.allDayEvent);
			sb.Append(this.archived);
			sb.Append(this.body);
			sb.Append((int)this.busyStatus);
			sb.Append(this.deleted);
			sb.Append(this.doRemind);
			sb.Append(this.end.Ticks);
			sb.Append(this.location);
			sb.Append(this.isPrivate);
			if (this.recurrancePattern != null)
				sb.Append(this.recurrancePattern.ToString());
			sb.Append(this.remindTime.Ticks);
			sb.Append(this.start.Ticks);
			sb.Append(this.subject);
			sb.Append(this.categoryId);

			/// add assigned contact-Item-ids
			if (this.assignedContactIds != null
				&& this.assignedContactIds.Length > 0)
			{
				// Contact ids are appended in array order, so the same ids in a different order
				// give a different hash.
				foreach (string assignedContactId in this.assignedContactIds)
					sb.Append(assignedContactId);
			}

            string toHash = sb.ToString();
            {
                // UTF-8 encoding keeps non-ASCII characters distinct, so texts that differ only in
                // such characters produce different hashes.
                byte[] toHashBytes = System.Text.Encoding.UTF8.GetBytes(toHash);
                this.contentHash.array = Utilities.MD5Hasher.ComputeHash(toHashBytes);
                this.timestamp = System.DateTime.Now;
                if (actingUser != null)
                    this.lastModifiedByUserId = actingUser.ItemId;
            }
		}

		/// <summary>
		/// Returns true only when the item is private and the acting user is not among the users
		/// the model returns for OriginalOccurrenceId; a null user is always protected. Recurring
		/// copies therefore check ownership against the original item. Any exception is logged and
		/// the item is treated as not protected.
		/// </summary>
		public bool PrivateProtected(User actingUser, Model model)
		{
			try
			{
				if (this.isPrivate)
				{
					/// check if acting user is part of the owner ids
					if (actingUser != null && Array.IndexOf(model.GetUsersForItemId(this.OriginalOccurrenceId, true, false, false), actingUser.ItemId) >= 0)
						return false;
					else
						return true;
				}
				else
					return false;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return false;
			}
		}

		#region Properties
		public override bool Deleted
		{
			get
			{
				return this.deleted;
			}
			set
			{
				this.deleted = value;
			}
		}
		public override bool Archived
		{
			get
			{
				return this.archived;
			}
			set
			{
				this.archived = value;
			}
		}
		public DateTime Start
		{
			get
			{
				return start;
			}
			set
			{
				this.start = value;
			}
		}
		public DateTime End
		{
			get
			{
				return end;
			}
			set
			{
				this.end = value;
			}
		}
		public string CategoryId
		{
			get
			{
				return this.categoryId;
			}
			set
			{
				this.categoryId = value;
			}
		}
		/// <summary>
		/// Replaces every [n] in a recurring subject with the occurrence number derived from the
		/// distance between this start and the pattern start. Pattern types other than the three
		/// below leave n at 1.
		/// </summary>
		public string SubjectResolved(User actingUser, Model model)
		{
			if (this.PrivateProtected(actingUser, model))
				return Resources.Strings.PRIVATE_STRING;
			else
			{
				if (this.IsRecurring)
				{
					if (subject.Contains("[n]"))
					{
						int n = 1;

						switch (this.recurrancePattern.Type)
						{
							case IntervallType.NDays:
								// Example: pattern start 1 March, this start 15 March, interval 7
								// gives 14 days, and integer division 14 / 7 yields 2; when the
								// start equals the pattern start the result is 0.
								double d = (this.start - this.recurrancePattern.Start).TotalDays;
								n = (int)Math.Round(d, 0) / this.recurrancePattern.Intervall;
								break;
							case IntervallType.NMonths:
								// Only calendar year and month are compared, not the day: pattern
								// start January, this start July, interval 3 gives 6 / 3 = 2.
								int years = start.Year - this.recurrancePattern.Start.Year;
								int months = start.Month - this.recurrancePattern.Start.Month;
								double monthDelta = (double)(years * 12 + months) / (double)this.recurrancePattern.Intervall;
								n = (int)Math.Round(monthDelta, 0);
								break;
							case IntervallType.NYears:
								int yearsDelta = start.Year - this.recurrancePattern.Start.Year;
								double yearsDouble = (double)yearsDelta / (double)this.recurrancePattern.Intervall;
								n = (int)Math.Round(yearsDouble, 0);
								break;
						}

						return subject.Replace("[n]", n.ToString());
					}
					else
						return this.Subject(actingUser, model);
				}
				else
					return this.Subject(actingUser, model);
			}
		}
		/// <summary>
		/// Raw accessors bypass the privacy check; use Subject, Location and Body when showing text
		/// to a user.
		/// </summary>
		public string RawSubject
		{
			get
			{
				return this.subject;
			}
		}
		public string Subject(User actingUser, Model model)
		{
			if (this.PrivateProtected(actingUser, model))
				return Resources.Strings.PRIVATE_STRING;
			else
				return this.subject;
		}
		public void SetSubject(string subject)
		{
			this.subject = subject;
		}
		/// <summary>
		/// Plain end minus start, so it is negative when end lies before start and zero for an
		/// appointment imported without an end.
		/// </summary>
		public TimeSpan Duration
		{
			get
			{
				return this.end - this.start;
			}
		}
		public bool IsRecurring
		{
			get
			{
				if (this.recurrancePattern != null)
					return true;
				else
					return false;
			}
		}
		public RecurrancePattern Recurrance
		{
			get
			{
				return this.recurrancePattern;
			}
			set
			{
				this.recurrancePattern = value;
			}
		}
		public string RawLocation
		{
			get
			{
				return this.location;
			}
		}
		public string Location(User actingUser, Model model)
		{
			if (this.PrivateProtected(actingUser, model))
				return Resources.Strings.PRIVATE_STRING;
			else
				return this.location;
		}
		public void SetLocation(string location)
		{
			this.location = location;
		}
		public Appointment.BusyStatus Busy
		{
			get
			{
				return this.busyStatus;
			}
			set
			{
				this.busyStatus = value;
			}
		}
		public string RawBody
		{
			get
			{
				return this.body;
			}
		}
		public string Body(User actingUser, Model model)
		{
			if (this.PrivateProtected(actingUser, model))
				return Resources.Strings.PRIVATE_STRING;
			else
				return this.body;
		}
		public void SetBody(string body)
		{
			this.body = body;
		}
		public bool DoRemind
		{
			get
			{
				return this.doRemind;
			}
			set
			{
				this.doRemind = value;
			}
		}
		public DateTime RemindTime
		{
			get
			{
				return this.remindTime;
			}
			set
			{
				this.remindTime = value;
			}
		}
		public bool IsPrivate
		{
			get
			{
				return this.isPrivate;
			}
			set
			{
				this.isPrivate = value;
			}
		}
		public bool IsAllDayEvent
		{
			get
			{
				return this.allDayEvent;
			}
			set
			{
				this.allDayEvent = value;
			}
		}
		/// <summary>
		/// For a recurring item this is the id stored in its pattern, otherwise its own id;
		/// PrivateProtected uses it to find the owners.
		/// </summary>
		public string OriginalOccurrenceId
		{
			get
			{
				if (this.IsRecurring)
					return this.Recurrance.OriginalItemId;
				else
					return this.ItemId;
			}
		}
		#endregion

		/// <summary>
		/// Builds markup for a tooltip-style view: time range, date range, duration, reminder,
		/// body, location and participants, each preceded by an embedded icon. A private-protected
		/// item yields only the placeholder, and any exception is logged and yields an empty
		/// string.
		/// </summary>
		public string InfoText(User actingUser, Model model)
		{
			try
			{
				if (PrivateProtected(actingUser, model))
					return Resources.Strings.PRIVATE_STRING;
				else
				{
					StringBuilder sb = new StringBuilder();
					string beginLine = "<span width=\"16\"></span> ";
					sb.Append("<br />");
					sb.Append("<img src=\"Gartarel.Resources.DotNetBar.CLOCK_16.png\" /> ");
					StringBuilder sbDuration = new StringBuilder();

					TimeSpan appoDuration = this.Duration;

					// An all-day event stored with less than a day between start and end is still
					// shown as lasting one day.
					if (this.allDayEvent
						&& this.Duration < TimeSpan.FromDays(1d))
						appoDuration = TimeSpan.FromDays(1d);

					// Only non-zero parts are listed; 1 day 2 hours 30 minutes becomes "1
					// days-text, 2 hours-text, 30 minutes-text, " before the trailing comma and
					// space are cut below. Seconds are not shown, and a zero duration leaves the
					// text empty.
					if (appoDuration.Days > 0)
						sbDuration.Append(appoDuration.Days).Append(" ").Append(Resources.Strings.INFO_DAYS).Append(", ");
					if (appoDuration.Hours > 0)
						sbDuration.Append(appoDuration.Hours).Append(" ").Append(Resources.Strings.INFO_HOURS).Append(", ");
					if (appoDuration.Minutes > 0)
						sbDuration.Append(appoDuration.Minutes).Append(" ").Append(Resources.Strings.INFO_MINUTES).Append(", ");
					if (sbDuration.Length > 1)
						sbDuration.Remove(sbDuration.Length - 2, 2);

					// All-day events show no clock times, only the date or date range.
					if (!this.allDayEvent)
					{
						sb.Append(this.start.ToShortTimeString() + " - " + this.end.ToShortTimeString() + "<br />");
						sb.Append(beginLine);
					}

					sb.Append(this.start.ToShortDateString());
					
					if (this.start.Date != this.end.Date) 
						sb.Append(" - " + this.end.ToShortDateString());

					sb.Append("<br />");
					sb.Append(beginLine);
					sb.Append("<i>").Append(sbDuration.ToString()).Append("</i><br /><br />");

					if (this.DoRemind)
					{
						sb.Append("<img src=\"Gartarel.Resources.DotNetBar.clockadd_16.png\" /> ");
						sb.Append(Resources.Strings.APPO_REMINDER).Append(" ").Append(this.RemindTime.ToShortTimeString());
						sb.Append("<br /><br />");
					}
					else
					{
						sb.Append("<img src=\"Gartarel.Resources.DotNetBar.clockdel_16.png\" /> ");
						sb.Append(Resources.Strings.APPO_NO_REMINDER);
						sb.Append("<br /><br />");
					}

					// The body goes through the privacy check again; the location below is read
					// directly because the check above already returned for protected items.
					string appoBody = this.Body(actingUser, Model.Instance);
					if (!string.IsNullOrEmpty(appoBody))
					{
						sb.Append("<img src=\"Gartarel.Resources.DotNetBar.ATTACH_16.png\" /> ");
						sb.Append(appoBody);
						sb.Append("<br /><br />");
					}

					if (!string.IsNullOrEmpty(this.location))
					{
						sb.Append("<img src=\"Gartarel.Resources.DotNetBar.BRIEFCASE_16.png\" /> ");
						sb.Append(this.location + "<br /><br />");
					}

					// The list is sorted by the User type's own ordering, and every user after the
					// first gets the indent span so the names line up under the group icon.
					List<User> participatingUsers = model.GetParticipatingUsers(this);
					participatingUsers.Sort();
					StringBuilder sbUsers = new StringBuilder();
					int userCount = 0;
					foreach (User user in participatingUsers)
					{
						if (userCount != 0)
							sbUsers.Append(beginLine);

						sbUsers.Append(user.ToString()).Append("<br />");
						userCount++;
					}
					sb.Append("<img src=\"Gartarel.Resources.DotNetBar.GROUP_16.png\" /> ");
					sb.Append(sbUsers.ToString());

					return sb.ToString();
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return "";
			}
		}

		/// <summary>
		/// A fixed list built fresh on each call; it is independent of the reflected field list
		/// that drives the CSV methods.
		/// </summary>
		public static List<string> MemberNames
		{
			get
			{
				List<string> result = new List<string>();
				result.Add("itemId");
				result.Add("deleted");
				result.Add("timestamp");
				result.Add("allDayEvent");
				result.Add("subject");
				result.Add("body");
				result.Add("category");
				result.Add("start");
				result.Add("end");
				result.Add("location");
				result.Add("doRemind");
				result.Add("remindTime");
				result.Add("isPrivate");

				return result;
			}
		}
		/// <summary>
		/// Lists every non-public instance field reflection finds on this type, which includes
		/// non-private fields inherited from the base class but not static fields. Protected text
		/// fields hold the placeholder instead of their value when PrivateProtected is true. The
		/// list is sorted by AppointmentData's ordering and then keyed by field name, so the
		/// dictionary order is the CSV column order. Returns null when anything throws.
		/// </summary>
		public OrderedDictionary GetAppointmentData(User actingUser, Model model, bool hideInvisibleFields)
		{
			try
			{
				List<AppointmentData> appoDataList = new List<AppointmentData>();

				FieldInfo[] fieldInfos = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				bool privateProtected = this.PrivateProtected(actingUser, model);
				foreach (FieldInfo fieldInfo in fieldInfos)
				{
					if (!hideInvisibleFields
						|| !Utilities.StringArrayContains(Appointment.invisiblePrivateFields, fieldInfo.Name))
					{
						AppointmentData appoData = new AppointmentData();
						appoData.MemberName = fieldInfo.Name;
						appoData.Type = fieldInfo.FieldType;
						if (privateProtected
							&& Utilities.StringArrayContains(Appointment.privateProtectedFields, fieldInfo.Name))
							appoData.Value = Resources.Strings.PRIVATE_STRING;
						else
							appoData.Value = fieldInfo.GetValue(this);
						appoDataList.Add(appoData);
					}
				}

				appoDataList.Sort();

				OrderedDictionary result = new OrderedDictionary(appoDataList.Count);
				foreach (AppointmentData appoData in appoDataList)
					result.Add(appoData.MemberName, appoData);

				return result;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}
		public string MemberValuesCSV(User actingUser, Model model)
		{
			return this.MemberValuesCSV(actingUser, model, false, ",");
		}
		public string MemberValuesCSV(User actingUser, Model model, bool hideInvisibleFields)
		{
			return this.MemberValuesCSV(actingUser, model, hideInvisibleFields, ",");
		}
		/// <summary>
		/// Writes one value per entry of GetAppointmentData, in its order, with the separator
		/// between values but not after the last. The recurrence pattern goes out as its own CSV
		/// text, the busy status as its number, a string array such as {"a","b"} as "a;b", other
		/// values through ToString, and null as an empty field; each value passes through
		/// MaskField.
		/// </summary>
		public string MemberValuesCSV(User actingUser, Model model, bool hideInvisibleFields, string seperator)
		{
			StringBuilder sb = new StringBuilder();
			OrderedDictionary appoDataDic = this.GetAppointmentData(actingUser, model, hideInvisibleFields);
			int itemCount = 0;
			foreach (AppointmentData appoData in appoDataDic.Values)
			{
				if (appoData.Value != null)
				{
					if (appoData.Type == typeof(RecurrancePattern))
						sb.Append(MaskField(((RecurrancePattern)appoData.Value).MemberValuesCSV()));
					else if (appoData.Type == typeof(Appointment.BusyStatus))
						sb.Append(MaskField((int)appoData.Value));
					else if (appoData.Type == typeof(string[]))
					{
						StringBuilder sbAssignedContacts = new StringBuilder();
						int arrCount = 0;
						int numberOfEntrys = ((string[])appoData.Value).Length;
						foreach (string assignedContactId in (string[])appoData.Value)
						{
							sbAssignedContacts.Append(assignedContactId);

							if (arrCount < numberOfEntrys - 1)
								sbAssignedContacts.Append(";"); 
							arrCount++;
						}
						sb.Append(MaskField(sbAssignedContacts.ToString()));
					}
					else
						sb.Append(MaskField(appoData.Value.ToString()));
				}
				else
					sb.Append(MaskField(""));

				if (itemCount < appoDataDic.Count - 1)
					sb.Append(seperator);

				itemCount++;
			}

			return sb.ToString();
		}

		public override string ToString()
		{
			return this.subject + " - " + this.Start;
		}

		/// <summary>
		/// Copies a template to a new start, keeping its length and reminder offset. Returns null
		/// if either template date or the new start is DateTime.MinValue or MaxValue, and on any
		/// exception after logging.
		/// </summary>
		internal static Appointment FromTemplate(Appointment appoTemplate, DateTime start, User actingUser)
		{
			try
			{
				if (appoTemplate.start == DateTime.MinValue || appoTemplate.start == DateTime.MaxValue
					|| appoTemplate.end == DateTime.MinValue || appoTemplate.end == DateTime.MaxValue
					|| start == DateTime.MinValue || start == DateTime.MaxValue)
					return null;

				Appointment appo = new Appointment(CreateId(), false, actingUser);

				// This is the offset between the two starts, not the appointment length: a
				// template from Monday 9:00 to 10:00 moved to Wednesday 9:00 gets an offset of two
				// days and ends Wednesday 10:00.
				TimeSpan duration = start - appoTemplate.Start;
				appo.Start = start;
				appo.End = appoTemplate.End + duration;
				// An unset reminder time of MinValue or MaxValue is left at the default rather
				// than shifted, which could otherwise go out of range.
				if (appoTemplate.RemindTime != DateTime.MinValue && appoTemplate.RemindTime != DateTime.MaxValue)
					appo.RemindTime = appoTemplate.RemindTime + duration;

				appo.Archived = appoTemplate.Archived;
				appo.SetBody(appoTemplate.body);
				appo.Busy = appoTemplate.Busy;
				appo.CategoryId = appoTemplate.CategoryId;
				appo.Deleted = appoTemplate.Deleted;
				appo.DoRemind = appoTemplate.DoRemind;
				appo.IsAllDayEvent = appoTemplate.IsAllDayEvent;
				appo.IsPrivate = appoTemplate.IsPrivate;
				appo.SetLocation(appoTemplate.location);
				// The pattern object is shared with the template, not copied, so changes to one
				// are seen by the other.
				appo.Recurrance = appoTemplate.Recurrance;
				appo.SetSubject(appoTemplate.subject);
				// Needed because the constructor above is called with newAppo false and so sets no
				// creator.
				appo.createdByUserId = appoTemplate.createdByUserId;
				return appo;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		#region Import From ICalendarfile
		/// <summary>
		/// Only the first event in the file is imported; a file with no events, or any failure
		/// while loading, gives null.
		/// </summary>
		public static Appointment FromVCFFile(string path, User actingUser)
		{
			try
			{
				iCalendar cal = new iCalendar();
				cal.LoadFromFile(path);
				if (cal.Events.Length < 1)
					return null;

				vEvent ev = cal.Events[0];
				Appointment appo = Appointment.FromiCalEvent(cal, ev, actingUser);
				return appo;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}
		/// <summary>
		/// Fills the fields straight from the event and marks the item as newly created by the
		/// acting user. Any exception, for example a missing summary, is logged and yields null.
		/// </summary>
		public static Appointment FromiCalEvent(iCalendar cal, vEvent ev, User actingUser)
		{
			try
			{
				Appointment appo = new Appointment(CreateId(), true, actingUser);
				appo.archived = false;
				appo.body = Appointment.GetBodyFromiCalendar(ev.Description);
				appo.busyStatus = Appointment.GetBusyStateFromiCalendar(ev.Status);
				appo.deleted = false;
				appo.DoRemind = Appointment.GetDoRemindFromiCalendar(ev.Alarms);
				appo.IsPrivate = false;
				appo.location = Appointment.GetLocationFromiCalendar(ev.Location);
				// The pattern is built while recurrancePattern is still null, so
				// OriginalOccurrenceId here is the new appointment's own id.
				appo.recurrancePattern = Appointment.GetRecurrancePatternFromiCalendar(appo.OriginalOccurrenceId, cal, ev);
				appo.start = Appointment.GetDateTimeFromiCalendar(cal, ev.DateTimeStart);
				appo.end = Appointment.GetDateTimeFromiCalendar(cal, ev.DateTimeEnd);
				// An event without an end gets a zero-length appointment at its start.
				if (appo.End == DateTime.MinValue)
					appo.End = appo.Start;
				// Must run after start and end are set, because relative alarm triggers are
				// measured from them.
				appo.remindTime = Appointment.GetRemindTimeFromiCalendar(cal, ev.Alarms, appo.start, appo.end);
				appo.subject = ev.Summary.Value;
				// Only an exact 24-hour span counts as all-day; a two-day event from midnight to
				// midnight does not.
				appo.allDayEvent = (appo.Duration == TimeSpan.FromHours(24d));
				
				return appo;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}
		#endregion

		public static Appointment FromCsvString(string csVString, string[] seperator)
		{
			return FromCsvString(csVString, false, seperator);
		}
		/// <summary>
		/// Rebuilds an appointment from a row written by MemberValuesCSV. Each value is parsed by
		/// the field's type, and a failed parse falls back to false, DateTime default, 0 or Busy.
		/// The private fields are written through reflection, so the placeholder id from the
		/// constructor is replaced when itemId is one of the columns. Any exception is logged and
		/// yields null.
		/// </summary>
		public static Appointment FromCsvString(string csVString, bool withoutInvisibleFields, string[] seperator)
		{
			try
			{
				List<AppointmentData> appoDataList = new List<AppointmentData>();
				Appointment appo = new Appointment("", false, null);
				FieldInfo[] fieldInfos = appo.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				
				foreach (FieldInfo fieldInfo in fieldInfos)
				{
					if (!withoutInvisibleFields
						|| !Utilities.StringArrayContains(Appointment.invisiblePrivateFields, fieldInfo.Name))
					{
						AppointmentData appoData = new AppointmentData();
						appoData.MemberName = fieldInfo.Name;
						appoData.Type = fieldInfo.FieldType;
						appoDataList.Add(appoData);
					}
				}
				appoDataList.Sort();
				// Fields are matched to CSV values purely by position in the sorted field list, so
				// the row must come from MemberValuesCSV with the same hideInvisibleFields
				// setting; a row with fewer values than fields throws, is logged, and yields null.
				// A separator counts only outside quotes, i.e. where an even number of quotes follows.
				string[] values = Regex.Split(csVString, "(?:" + string.Join("|", Array.ConvertAll(seperator, Regex.Escape)) + ")(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
				int arrCounter = 0;
				foreach (AppointmentData appoData in appoDataList)
				{
					object parsedValue = null;
					string valToParse = values[arrCounter];
					// remove bordering "
					int lastIndex = valToParse.LastIndexOf("\"");
					// Quotes are stripped only when the value both starts with a quote and has a
					// later one; a value holding a single quote is kept as it is. The quotes that
					// MaskField doubled inside become single again.
					if (lastIndex > 0 && valToParse.IndexOf("\"") == 0)
					{
						valToParse = valToParse.Remove(lastIndex);
						valToParse = valToParse.Remove(0, 1).Replace("\"\"", "\"");
					}
					
					if (appoData.Type == typeof(bool))
					{
						bool value;
						if (!bool.TryParse(valToParse, out value))
							value = false;
						parsedValue = value;
					}
					else if (appoData.Type == typeof(DateTime))
					{
						DateTime value;
						if (!DateTime.TryParse(valToParse, out value))
							value = new DateTime();
						parsedValue = value;
					}
					else if (appoData.Type == typeof(int))
					{
						int value;
						if (!int.TryParse(valToParse, out value))
							value = 0;
						parsedValue = value;
					}
					else if (appoData.Type == typeof(string))
					{
						parsedValue = valToParse;
					}
					else if (appoData.Type == typeof(RecurrancePattern))
					{
						// An empty field leaves the pattern null, so the appointment comes back as
						// non-recurring.
						if (valToParse != "" && valToParse != null)
							parsedValue = RecurrancePattern.FromCsvString(valToParse);
					}
					else if (appoData.Type == typeof(Appointment.BusyStatus))
					{
						int value;
						if (!int.TryParse(valToParse, out value))
							value = 0;
						parsedValue = (Appointment.BusyStatus)value;
					}
					else if (appoData.Type == typeof(string[]))
					{
						// An empty field becomes an array holding one empty string, not null.
						parsedValue = valToParse.Split(';');
					}
					
					
					// For field types not handled above, parsedValue is still null, so that field
					// is set to null.
					appo.GetType().GetField(appoData.MemberName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appo, parsedValue);
					arrCounter++;
				}

				return appo;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		#region Import Helpers

		/// <summary>
		/// Maps the first recurrence rule of the event onto a RecurrancePattern, or returns null
		/// when there is no rule, when the rule uses BY parts other than BYDAY or BYMONTHDAY, or
		/// when it repeats by second, minute or hour.
		/// </summary>
		private static RecurrancePattern GetRecurrancePatternFromiCalendar(string origRecId, iCalendar cal, vEvent ev)
		{
			try
			{
				if (ev.RecurrenceRule == null || ev.RecurrenceRule.Length == 0)
					return null;

				RecurrancePattern recPat = new RecurrancePattern(origRecId);
				PDIRecurrence rule = ev.RecurrenceRule[0];

				recPat.Start = Appointment.GetDateTimeFromiCalendar(cal, ev.DateTimeStart);

				// Expiry is chosen in order: an UNTIL date, then a COUNT between 1 and
				// uint.MaxValue - 1, and otherwise the pattern never expires.
				if (!string.IsNullOrEmpty(rule.Until.Text))
				{
					recPat.End = Appointment.GetDateTimeFromiCalendar(cal, rule.Until);
					recPat.ExpiresOn = true;
					recPat.ExpiresNever = false;
				}
				else if (rule.Count > 0u && rule.Count < uint.MaxValue)
				{
					recPat.ExpiresAfter = true;
					recPat.ExpiresNever = false;
					recPat.Occurrences = (int)rule.Count;
				}
				else
				{
					recPat.ExpiresAfter = false;
					recPat.ExpiresNever = true;
				}

				// BYDAY sets the weekday type here, but the frequency checks below can replace it:
				// a DAILY rule becomes NDays, while a WEEKLY rule with BYDAY keeps SomeWeekdays.
				if (!string.IsNullOrEmpty(rule.ByDay))
				{
					recPat.Type = IntervallType.SomeWeekdays;
					string[] daysOfWeek = rule.ByDay.Split(new string[]{",",";"}, StringSplitOptions.RemoveEmptyEntries);
					recPat.ActiveDaysOfWeek = new DayOfWeek[daysOfWeek.Length];
					for (int i = 0; i < recPat.ActiveDaysOfWeek.Length; i++)
					{
						recPat.ActiveDaysOfWeek[i] = GetDayOfWeek(daysOfWeek[i]);
					}
				}
				else if (!string.IsNullOrEmpty(rule.ByMonthDay))
				{
					recPat.Type = IntervallType.NMonths;
					recPat.Intervall = (int)rule.Interval;
				}
				else if (!string.IsNullOrEmpty(rule.ByHour)
						|| !string.IsNullOrEmpty(rule.ByMinute)
						|| !string.IsNullOrEmpty(rule.ByMonth)
						|| !string.IsNullOrEmpty(rule.BySecond)
						|| !string.IsNullOrEmpty(rule.BySetPos)
						|| !string.IsNullOrEmpty(rule.ByWeekNo)
						|| !string.IsNullOrEmpty(rule.ByYearDay))
					return null;

				if (rule.Freq == FrequencyType.Daily)
				{
					recPat.Type = IntervallType.NDays;
					recPat.Intervall = (int)rule.Interval;
				}
				else if (rule.Freq == FrequencyType.Weekly && string.IsNullOrEmpty(rule.ByDay))
				{
					// Weekly rules without BYDAY are stored as day intervals: INTERVAL=2 becomes
					// every 14 days.
					recPat.Type = IntervallType.NDays;
					recPat.Intervall = (int)rule.Interval * 7;
				}
				else if (rule.Freq == FrequencyType.Monthly)
				{
					recPat.Type = IntervallType.NMonths;
					recPat.Intervall = (int)rule.Interval;
				}
				else if (rule.Freq == FrequencyType.Yearly)
				{
					recPat.Type = IntervallType.NYears;
					recPat.Intervall = (int)rule.Interval;
				}
				else if (rule.Freq == FrequencyType.Secondly
							|| rule.Freq == FrequencyType.Hourly
							|| rule.Freq == FrequencyType.Minutely)
					return null;

				return recPat;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Matches only the first two letters, case-insensitively, so "MO" and "Monday" both give
		/// Monday. Any unrecognized value, and a null string through the exception path, falls back
		/// to Monday.
		/// </summary>
		private static DayOfWeek GetDayOfWeek(string shortName)
		{
			try
			{
				if (shortName.ToUpper().StartsWith("MO"))
					return DayOfWeek.Monday;
				else if (shortName.ToUpper().StartsWith("TU"))
					return DayOfWeek.Tuesday;
				else if (shortName.ToUpper().StartsWith("WE"))
					return DayOfWeek.Wednesday;
				else if (shortName.ToUpper().StartsWith("TH"))
					return DayOfWeek.Thursday;
				else if (shortName.ToUpper().StartsWith("FR"))
					return DayOfWeek.Friday;
				else if (shortName.ToUpper().StartsWith("SA"))
					return DayOfWeek.Saturday;
				else if (shortName.ToUpper().StartsWith("SU"))
					return DayOfWeek.Sunday;
				else
					return DayOfWeek.Monday;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine("GetDayOfWeek(" + shortName + ") not recognized.");
				Debug.WriteLogLine(ex);
				return DayOfWeek.Monday;
			}
		}

		private static DateTime GetDateTimeFromiCalendar(iCalendar cal, PDIDateTime pDIDateTime)
		{
			try
			{
				DateTime result = pDIDateTime.Date;

				return result;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return pDIDateTime.Date;
			}
		}

		/// <summary>
		/// Reads the standard-time offset of the first time zone and strips trailing zeros before
		/// parsing: "+0200" becomes "+02" and yields 2. With no time zones the result is 0, and
		/// "+0000" shrinks to "+", fails to parse and also yields 0.
		/// </summary>
		private static int GetTimeZoneOffsetFromiCalendar(iCalendar cal)
		{
			try
			{
				if (cal.TimeZones == null
					|| cal.TimeZones.Length == 0)
					return 0;

				string offStr = cal.TimeZones[0].Standard[0].TimeZoneOffsetTo.Value;
				while (offStr.EndsWith("0"))
				{
					offStr = offStr.Substring(0, offStr.Length - 1);
				}
				int offset = int.Parse(offStr);

				return offset;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return 0;
			}
		}

		private static string GetLocationFromiCalendar(PDITextValue pDITextValue)
		{
			try
			{
				if (pDITextValue == null
					|| string.IsNullOrEmpty(pDITextValue.Value))
					return "";

				return pDITextValue.Text;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return "";
			}
		}

		private static string GetBodyFromiCalendar(PDITextValue pDITextValue)
		{
			try
			{
				if (pDITextValue == null
					|| string.IsNullOrEmpty(pDITextValue.Value))
					return "";

				string result = pDITextValue.Text;

				return result;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return "";
			}
		}

		/// <summary>
		/// Uses only the first alarm. A relative trigger is added to or subtracted from the start
		/// or end: a 15-minute negative trigger relative to a 10:00 start gives 9:45. An absolute
		/// trigger is returned as it is, and other relative bases fall through to the start. No
		/// alarms gives MinValue.
		/// </summary>
		private static DateTime GetRemindTimeFromiCalendar(iCalendar cal, vAlarm[] vAlarm, DateTime appoStart, DateTime appoEnd)
		{
			try
			{
				if (!Appointment.GetDoRemindFromiCalendar(vAlarm))
					return DateTime.MinValue;

				if (vAlarm != null
					&& vAlarm.Length > 0)
				{
					if (vAlarm[0].Trigger.Relative)
					{
						TimeSpan duration = vAlarm[0].Trigger.Duration.Duration;
						bool negative = vAlarm[0].Trigger.Duration.Negative;
						switch (vAlarm[0].Trigger.RelativeTo)
						{
							case RelativeType.END:
								if (negative)
									return appoEnd.Subtract(duration);
								else
									return appoEnd.Add(duration);
							case RelativeType.START:
								if (negative)
									return appoStart.Subtract(duration);
								else
									return appoStart.Add(duration);
						}
					}
					else
					{
						return vAlarm[0].Trigger.Absolute;
					}
				}
				return appoStart;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Any non-empty alarm array counts as a reminder, whatever the alarms contain.
		/// </summary>
		private static bool GetDoRemindFromiCalendar(vAlarm[] vAlarm)
		{
			try
			{
				if (vAlarm == null || vAlarm.Length == 0)
					return false;

				return true;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return false;
			}
		}

		private static Appointment.BusyStatus GetBusyStateFromiCalendar(PDITextValue pDITextValue)
		{
			try
			{
				string test = pDITextValue.Text;

				return Appointment.BusyStatus.Busy;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return Appointment.BusyStatus.Busy;
			}
		}

		#endregion

		#region IComparable Member

		/// <summary>
		/// Appointments come first in order of start; all-day events are compared by date only.
		/// Equal starts return 0.
		/// </summary>
		public int CompareTo(object obj)
		{
			// Throws InvalidCastException for a non-Appointment and NullReferenceException for
			// null, so lists must hold only appointments.
			Appointment compAppo = (Appointment)obj;

			if (this.IsAllDayEvent && compAppo.IsAllDayEvent)
			{
				DateTime compStart = compAppo.Start;
				// Two all-day events on the same date compare as equal.
				if (compStart.Date < this.Start.Date)
					return 1;
				else if (compStart.Date == this.Start.Date)
					return 0;
				else
					return -1;
			}
			else if (this.IsAllDayEvent && !compAppo.IsAllDayEvent)
			{
				// A mixed pair treats the all-day event as starting at midnight of its date:
				// against a timed item at 9:00 the same day, the all-day event sorts first, and
				// against one at exactly 00:00 it compares equal.
				if (compAppo.Start < this.Start.Date)
					return 1;
				else if (compAppo.Start == this.Start.Date)
					return 0;
				else
					return -1;
			}
			else if (!this.IsAllDayEvent && compAppo.IsAllDayEvent)
			{
				if (compAppo.Start.Date < this.Start)
					return 1;
				else if (compAppo.Start.Date == this.Start)
					return 0;
				else
					return -1;
			}
			else
			{
				if (compAppo.Start < this.Start)
					return 1;
				else if (compAppo.Start == this.Start)
					return 0;
				else
					return -1;
			}
		}

		#endregion

		internal Appointment CloneWithNewId(string newId)
		{
			try
			{
				// This is a shallow copy, so the contact id array and the recurrence pattern are
				// shared with the source; the content hash gets its own object.
				Appointment result = (Appointment)this.MemberwiseClone();
				result.itemId = newId;
				// A fresh HashObject keeps the clone's hash holder apart from the source's, while
				// the clone starts with the same hash bytes as the source.
				result.contentHash = new HashObject();
				result.contentHash.array = this.contentHash.array;
				return result;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}
	}
}
