using System;
using System.Text;
using System.Windows.Forms;
using System.Data;

using System.Drawing;
namespace Gartarel
{
	/// <summary>
	/// Imports todos and appointments from Outlook.
	/// </summary>
	public class OutlookInterface
	{
		/// <summary>
		/// constructor
		/// </summary>
		public OutlookInterface()
		{
		}

		/// <summary>
		/// checks the existence of outlook
		/// </summary>
		public void TestForOutlook()
		{
			try
			{
				// Creating the application object fails when Outlook cannot be started, and the
				// catch below passes that failure on to the caller.
				Microsoft.Office.Interop.Outlook.Application outlookApp = 
					new Microsoft.Office.Interop.Outlook.ApplicationClass();
				Microsoft.Office.Interop.Outlook.NameSpace mapiNamespace = 
					outlookApp.GetNamespace("MAPI");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// imports the outlook todos as Todo-Entries!
		/// </summary>
		/// <param name="importToUser"></param>
		/// <returns></returns>
		public EntryCollection GetTodosFromOutlook(User importToUser)
		{
			// Created outside the try, so a failure at any point still returns the entries
			// converted so far, possibly none.
			EntryCollection ret = new EntryCollection();
			try
			{
				// import outlook
				Microsoft.Office.Interop.Outlook.Application outlookApp = 
					new Microsoft.Office.Interop.Outlook.ApplicationClass();
				Microsoft.Office.Interop.Outlook.NameSpace mapiNamespace = 
					outlookApp.GetNamespace("MAPI");
				Microsoft.Office.Interop.Outlook.MAPIFolder calendarFolder = 
					mapiNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks);

				// append all todos..
				Microsoft.Office.Interop.Outlook.Items tasks = calendarFolder.Items;

				Todo todo;
				// foreach casts each item to TaskItem; an item of another kind throws, which ends
				// the import at that point through the catch below.
				foreach(Microsoft.Office.Interop.Outlook.TaskItem task in tasks)
				{
					todo = new Todo();

					todo.Text = task.Body != null ? task.Body : "";
					todo.Subject = task.Subject != null ? task.Subject : "<No subject>";
					todo.Id = task.EntryID;
					todo.UserId = importToUser.Id;
					todo.UserName = importToUser.Realname;
					todo.LastModified = task.LastModificationTime;

					todo.Type = new EntryType("", Color.Gray);
					todo.Alarm = task.ReminderTime;

					todo.Archived = false;
					todo.Deleted = false;
					if (task.Status == Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete)
					{
						todo.Done = true;
					}
					else
					{
						todo.Done = false;
					}
					todo.IsTodo = true;

					// priority
					switch(task.Importance)
					{
						// Outlook's three importance levels map onto priorities 10, 5 and 0; any
						// other value is treated as normal, 5.
						case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh:
							todo.Priority = 10;
							break;
						case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal:
							todo.Priority = 5;
							break;
						case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow:
							todo.Priority = 0;
							break;
						default:
							todo.Priority = 5;
							break;
					}

					// Todos
					todo.TodoUntil = task.DueDate;

					// finally
					ret.Add(todo);
				}
			}
			catch(Exception ex)
			{
				// Errors are only logged; the caller receives the partial collection.
				Utilities.WriteLogLine(ex, false, "Unable to read Outlook Appointments");
			}
			return ret;
		}

		/// <summary>
		/// imports all appointments from the default outlook appointment folder
		/// the reason are:
		/// no endless periodical ones!
		/// </summary>
		/// <param name="importToUser"></param>
		/// <returns>the appointment entry groupe of imported entries</returns>
		public EntryCollection GetAppointmentsFromOutlook(User importToUser)
		{
			EntryCollection ret = new EntryCollection();
			try		 
			{
				// import outlook
				Microsoft.Office.Interop.Outlook.Application outlookApp = 
					new Microsoft.Office.Interop.Outlook.ApplicationClass();
				Microsoft.Office.Interop.Outlook.NameSpace mapiNamespace = 
					outlookApp.GetNamespace("MAPI");
				Microsoft.Office.Interop.Outlook.MAPIFolder calendarFolder = 
					mapiNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);

				// append all appointments..
				Microsoft.Office.Interop.Outlook.Items appointmentsOutlook = calendarFolder.Items;

				// state the endless reccurence occured..
				bool endlessReccurenceOccured = false;

				// build "my" data-structure of appointments..
				Appointment appointment;
				foreach(Microsoft.Office.Interop.Outlook.AppointmentItem ai in appointmentsOutlook)
				{
					appointment = new Appointment();

					// basic data..
					appointment.Text = ai.Body != null ? ai.Body : "" ;
					appointment.End = ai.End;
					appointment.Start = ai.Start;
					appointment.Id = ai.EntryID;
					appointment.UserId = importToUser.Id;
					appointment.UserName = importToUser.Realname;
					appointment.LastModified = ai.LastModificationTime;
					appointment.Type = new EntryType("", Color.Gray);

					// alarms..
					DateTime cas = DateTime.MaxValue;
					// MaxValue is kept both when no reminder is set and when the reminder moment
					// has passed. Otherwise the alarm is Start minus ReminderMinutesBeforeStart: a
					// 10:00 start with 15 minutes gives 9:45.
					if(ai.ReminderSet)
					{
						cas = ai.Start.AddMinutes(-ai.ReminderMinutesBeforeStart);
						// correct wrong(passed) alarms
						if (cas < DateTime.Now)
						{
							cas = DateTime.MaxValue;
						}
					}
					appointment.Alarm = cas;

					// All-day-flag..
					appointment.IsAllDay = ai.AllDayEvent;

					// data..
					appointment.Subject = ai.Subject != null ? ai.Subject : "<No Subject>";

					// recursive handling..
					if (ai.IsRecurring)
					{
						Microsoft.Office.Interop.Outlook.RecurrencePattern rp = ai.GetRecurrencePattern();
						// no or endless recurring, no my system and I don't wanna loose
						// performance for that..
						if (rp.NoEndDate)
						{
							endlessReccurenceOccured = true;
							continue;
						}

						// recurring Ids
						appointment.RecurringId = ai.EntryID;

						// the end of a reccurring appointment..
						switch(rp.RecurrenceType)
						{
							// RecurringEnd is Start plus Interval times Occurrences units of the
							// series' period, and the next step subtracts one minute. Weekly
							// counts 7 days per unit; Nth-of-month and Nth-of-year patterns are
							// handled like plain monthly and yearly ones. A series every 2 weeks
							// with 3 occurrences ends 42 days minus one minute after Start.
							case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily:
								appointment.RecurringType = "days";
								appointment.RecurringEnd = ai.Start.AddDays(rp.Interval * rp.Occurrences);
								break;
							case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly:
								appointment.RecurringType = "months";
								appointment.RecurringEnd = ai.Start.AddMonths(rp.Interval * rp.Occurrences);
								break;
							case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth:
								appointment.RecurringType = "months";
								appointment.RecurringEnd = ai.Start.AddMonths(rp.Interval * rp.Occurrences);
								break;
							case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly:
								appointment.RecurringType = "weeks";
								appointment.RecurringEnd = ai.Start.AddDays(7 * rp.Interval * rp.Occurrences);
								break;
							case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly:
								appointment.RecurringType = "years";
								appointment.RecurringEnd = ai.Start.AddYears(rp.Interval * rp.Occurrences);
								break;
							case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth:
								appointment.RecurringType = "years";
								appointment.RecurringEnd = ai.Start.AddYears(rp.Interval * rp.Occurrences);
								break;
							default:
								appointment.RecurringType = "years";
								appointment.RecurringEnd = ai.Start.AddYears(rp.Interval * rp.Occurrences);
								break;
						}
						// subtract one minute (you kwow, where I mean..)
						appointment.RecurringEnd = appointment.RecurringEnd.AddMinutes(-1);

						// the interval
						appointment.RecurringValue = "" + rp.Interval;
					}
					else
					{
						// there are no recurrings
						appointment.RecurringId = "";
						// RecurringType and RecurringEnd are left untouched for single
						// appointments.
						appointment.RecurringValue = "";
					}

					// finally
					ret.Add(appointment);
				}

				// Inform the user, that apointments have been omitted!
				if (endlessReccurenceOccured)
				{
					// Shown once after the loop, only when at least one endless series was skipped
					// and no exception ended the import earlier.
					MessageBox.Show(Culture.GetString("ERROR_IMPOSSIBLE_IMPORT_ENDLESS"));
				}
			}
			catch(Exception ex)
			{
				// Errors are logged, and the entries collected up to the failure are returned.
				Utilities.WriteLogLine(ex, false, "Unable to read Outlook Appointments");
			}
			return ret;
		}
	}
}
