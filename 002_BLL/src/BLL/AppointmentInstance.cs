/*
 * Wraps a FolderApptItem with the per-occurrence values a grid view lists: start and end, subject,
 * location, categories and series position. Read-only surrogates derive sort keys, a time-range
 * label and a day group header from Start. The header compares Start against a static week-end
 * date that is computed once from the clock when the type is first used.
 */
using System ;
using System.ComponentModel;
using DevExpress.XtraScheduler;

namespace BLL
{
	/// <summary>
	/// 
	/// Summary description for Appointment.
	/// 
	/// </summary>
	public class AppointmentInstance {
		public AppointmentInstance(FolderApptItem baseApptItem) {
			BaseApptItem = baseApptItem;
		}

		#region Props
		public FolderApptItem BaseApptItem {
			get;
			set;
		}
		public string SeriesId {
			get;
			set;
		}
		public int SeriesInstance {
			get;
			set;
		}
		public System.Guid OID {
			get;
			set;
		}
		public System.DateTime Start {
			get;
			set;
		}
		public System.DateTime End {
			get;
			set;
		}
		public string Subject {
			get;
			set;
		}
		public bool AllDay {
			get;
			set;
		}
		public string Description {
			get;
			set;
		}
		public string Location {
			get;
			set;
		}
		public string Categories {
			get;
			set;
		}
		#endregion

		#region Surrogates

		// to set the sorting order of the grid view (this is a surrogate field, because DisplayUnboundExpression does not sort)
		public System.DateTime OrderCol { get { return Start; } }

		public System.DateTime verdreckteSpalte { get { return Start.Date; } }

		public System.Guid AppointmentGuid { get { return this.OID; } }

		public string Time {
			get {
				// A time range is shown only for an entry that is not all-day, starts after
				// midnight and lasts under 24 hours. For example, 09:00 to 10:30 gives the
				// short-time range, while a start at exactly 00:00 falls back to the all-day text.
				if (!AllDay && Start.TimeOfDay != TimeSpan.Zero && (End - Start).TotalHours < 24)
					return Start.ToShortTimeString() + " - " + End.ToShortTimeString();
				else
					return BLL.Resources.Strings.ALLDAY;
			}
		}

		public string GroupHeader {
			get {
				// The checks run in order: today, then tomorrow, then anything before the cached
				// week end, which gets its weekday name; later dates get the short date. Dates
				// before today also pass the week-end check and so show a weekday name.
				if (Start.Date == DateTime.Today.Date)
					return BLL.Resources.Strings.TODAY;
				else if (Start.Date == DateTime.Today.AddDays(1).Date)
					return BLL.Resources.Strings.TOMORROW;
				else if (Start < endOfWeek)
					return Start.ToString("dddd");
				else
					return Start.ToShortDateString();
			}
		}

		public int RecurrenceIndex { get; set; }

		#endregion

		#region Private members
		/// <summary>
		/// This is set once per process, so headers keep using the week end of the moment the type
		/// was loaded.
		/// </summary>
		private static DateTime endOfWeek = BLL.LowLevelTools.Tools.GetWeekEndAfterDate( DateTime.Now );

		#endregion
	}
}
