/*
 * Renders calendar data to paper through one PrintDocument: a calendar sheet per day, an
 * appointment list, a task list or a contact list, chosen by PrintProperties.printingType. The
 * Display*Dialog methods hand that document to the standard page setup, preview and print dialogs.
 * Those dialogs raise BeginPrint once and then PrintPage once per page. BeginPrint resets the
 * shared cursor fields (user index, item index, current date) and loads the first user's items.
 * Each page handler then pulls items through a GetNextPrint* method, checks their size with a
 * matching Get*Height method, and sets HasMorePages to ask for another page. PrintProperties must
 * be set before a dialog starts printing, because BeginPrint reads it.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using EvbeBex;
using EvbeBex.ModelClasses;

using Gartarel.Resources;
using Gartarel.CalendarComponents;

#endregion

namespace Gartarel.Printing
{
	/// <summary>
	/// Keeps one PrintDocument for its whole lifetime, so page settings chosen in the setup dialog
	/// carry over to later previews and print runs. The printing* fields act as a cursor that
	/// persists between the PrintPage calls of a single run.
	/// </summary>
	public class Print
	{
		PrintDocument printDocument;
		PrintProperties printProperties;
		Font printFont;
		Font printFontBody;
		Font printFontHeader;
		private System.Drawing.Font printFontHuge;
		Font printFontTimeline;
		Font printFontUnderlined;
		StringFormat timeFormat;
		StringFormat subjectFormat;
		StringFormat bodyFormat;
		StringFormat userNameFormat;

		/// <summary>
		/// Day drawn by the next calendar page. BeginPrint sets it to the start date, and
		/// PrintAppointmentCalendarPage moves it forward one day per page.
		/// </summary>
		private DateTime printingDate = DateTime.MinValue;
		/// <summary>
		/// Items of the user at printingUserIndex. GetNextPrintAppointment or GetNextPrintTodo
		/// replace this list whenever they move on to the next user.
		/// </summary>
		InfoItemCollection printingItems = null;
		/// <summary>
		/// Users printed in order, each on one or more pages. BeginPrint reads element 0 without a
		/// check, so the list must hold at least one user.
		/// </summary>
		List<User> printingUsers = null;
		/// <summary>
		/// Position of the next item to hand out from printingItems. Page handlers step it back by
		/// one when an item does not fit, so the next page begins with that same item.
		/// </summary>
		int printingItemIndex;
		/// <summary>
		/// Index into printingUsers of the user whose pages are being printed.
		/// </summary>
		int printingUserIndex;

    /// <summary>
    /// Layout of the timed appointments of the current calendar page, keyed by the Appointment
    /// objects of that page's timedAppointments collection and rebuilt on every calendar page.
    /// </summary>
    private Hashtable appointmentViews = null;

		/// <summary>
		/// Connects the document's print events to this instance and builds the fonts and string
		/// formats that all page handlers share; font sizes are in points.
		/// </summary>
		public Print()
		{
			printDocument = new PrintDocument();
			printDocument.BeginPrint+=new PrintEventHandler(printDocument_BeginPrint);
			printDocument.EndPrint+=new PrintEventHandler(printDocument_EndPrint);
			printDocument.PrintPage+=new PrintPageEventHandler(printDocument_PrintPage);

			printProperties = new PrintProperties();

			printFont = new Font("Arial", 9);

			printFontBody = new Font("Arial", 7);

			printFontHeader = new Font("Arial", 11);

			printFontTimeline = new Font("Arial", 18);

			printFontHuge = new Font("Arial", 24);

			printFontUnderlined = new Font(printFont, FontStyle.Underline);

			// Right-aligned at the top with ellipsis trimming, so hour and minute labels in the
			// calendar timeline sit against the events column.
			timeFormat = new StringFormat();
			timeFormat.Alignment = StringAlignment.Far;
			timeFormat.LineAlignment = StringAlignment.Near;
			timeFormat.Trimming = StringTrimming.EllipsisCharacter;

			// Centered both ways, for the user name band at the top of a calendar page.
			userNameFormat = new StringFormat();
			userNameFormat.Alignment = StringAlignment.Center;
			userNameFormat.LineAlignment = StringAlignment.Center;
			userNameFormat.Trimming = StringTrimming.EllipsisCharacter;

			// Subjects start at the left and are centered vertically in their one-line box;
			// anything too long is cut off with an ellipsis.
			subjectFormat = new StringFormat();
			subjectFormat.Alignment = StringAlignment.Near;
			subjectFormat.LineAlignment = StringAlignment.Center;
			subjectFormat.Trimming = StringTrimming.EllipsisCharacter;

			// Body text flows from the top-left corner of its box, and text that overflows the box
			// ends in an ellipsis.
			bodyFormat = new StringFormat();
			bodyFormat.Alignment = StringAlignment.Near;
			bodyFormat.LineAlignment = StringAlignment.Near;
			bodyFormat.Trimming = StringTrimming.EllipsisCharacter;
		}
		
		/// <summary>
		/// Lets the user change paper and margins. The dialog edits printDocument's own settings,
		/// so every later preview or print uses the resulting MarginBounds. Exceptions are written
		/// to the log and not rethrown.
		/// </summary>
		public void DisplayPageSetupDialog()
		{
			try
			{
				PageSetupDialog dialog = new PageSetupDialog();
				dialog.EnableMetric = true;
				dialog.Document = printDocument;
				dialog.ShowDialog();
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}
		
		/// <summary>
		/// Shows the whole job on screen. This runs BeginPrint and every PrintPage just as paper
		/// printing does, so the cursor fields are reset at the start and used up by the end.
		/// </summary>
		public void DisplayPrintPreviewDialog()
		{
			try
			{
				PrintPreviewDialog dialog = new PrintPreviewDialog();
				dialog.Document = printDocument;
				dialog.TopLevel = true;
				dialog.ShowIcon = false;
				dialog.UseAntiAlias = false;
				// The size is set in Load, once the form exists, so the preview opens at the size
				// previewDialog_Load computes.
				dialog.Load+=new EventHandler(previewDialog_Load);
				dialog.ShowDialog();
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}

		/// <summary>
		/// Sizes the preview to three quarters of the primary screen's working area and centers it,
		/// leaving an eighth on each side. For a 1600 by 900 area that gives left 200, top 112,
		/// width 1200 and height 675 (900 / 4 = 225, times 3).
		/// </summary>
		private void previewDialog_Load(object sender, EventArgs e)
		{
			PrintPreviewDialog dialog = (PrintPreviewDialog)sender;
			int left, top, width, height;

			left = Screen.PrimaryScreen.WorkingArea.Width / 8;
			top = Screen.PrimaryScreen.WorkingArea.Height / 8;
			width = Screen.PrimaryScreen.WorkingArea.Width / 4 * 3;
			height = Screen.PrimaryScreen.WorkingArea.Height / 4 * 3;

			dialog.Bounds = new Rectangle(left, top, width, height);
		}
		
		/// <summary>
		/// Printing starts only when the user confirms with OK. Page ranges are switched off, so
		/// the page handlers never have to skip pages.
		/// </summary>
		public void DisplayPrintDialog()
		{
			try
			{
				PrintDialog dialog = new PrintDialog();
				dialog.Document = printDocument;
				dialog.AllowPrintToFile = true;
				dialog.AllowSomePages = false;
				dialog.AllowSelection = true;
				dialog.UseEXDialog = true;
				
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					printDocument.Print();
				}
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}
		
		public void PrintAppointmentList(Graphics gfx)
		{

		}

		/// <summary>
		/// Chooses which users to print for the current printing type, resets the cursor and loads
		/// the first user's items. It must run before the first PrintPage, which the document
		/// guarantees for every run, including a preview.
		/// </summary>
		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			if (printProperties.printingType == PrintingTypes.AppointmentList || printProperties.printingType == PrintingTypes.CalendarPages)
			{
				printingUsers = printProperties.appoUsers;
			}
			else if (printProperties.printingType == PrintingTypes.TodoList)
			{
				printingUsers = printProperties.todoUsers;
			}
			else
			{
				// Contact lists print for the acting user alone; the contacts themselves come from
				// the model, not from this user.
				printingUsers = new List<User>();
				printingUsers.Add(Controller.ApplicationSession.ActingUser);
			}

			// Resetting both indexes lets a preview followed by a real print each start again at
			// the first user and the first item.
			printingUserIndex = 0;
			printingItemIndex = 0;

			printingDate = printProperties.start.Date;

			User user = printingUsers[printingUserIndex];

			if (printProperties.printingType == PrintingTypes.AppointmentList)
			{
				// Adding a day and taking away a minute widens the end to 23:59 of the end day, so
				// an end value at midnight still includes that whole day's appointments.
				printingItems = user.GetAppointmentsSorted(printProperties.start, printProperties.end.AddDays(1).AddMinutes(-1), true, Controller.ApplicationSession.ActingUser, Model.Instance.AppointmentViewFilter);
			}
			else if (printProperties.printingType == PrintingTypes.TodoList)
			{
				printingItems = user.GetTodosSorted(printProperties.urgentTodos, printProperties.normalTodos, printProperties.doneTodos, printProperties.start, printProperties.end, printProperties.startPrio, printProperties.endPrio, Controller.ApplicationSession.ActingUser, Model.Instance.TodoViewFilter);
			}
			else if (printProperties.printingType == PrintingTypes.ContactList)
			{
				// The only difference between the two branches is the boolean passed to
				// GetSortedContacts: true for Contacts.AllContacts, false otherwise.
				if (printProperties.contactcs == Contacts.AllContacts)
				{
					printingItems = Model.Instance.GetSortedContacts(Controller.ApplicationSession.ActingUser, true, "", "", Controller.ProductInfo.EffectiveLicenses);
				}
				else
				{
					printingItems = Model.Instance.GetSortedContacts(Controller.ApplicationSession.ActingUser, false, "", "", Controller.ProductInfo.EffectiveLicenses);
				}
			}
			else if (printProperties.printingType == PrintingTypes.CalendarPages)
			{
				// Calendar pages load the same list as the appointment list, but
				// PrintAppointmentCalendarPage fetches its own per-day items and does not read
				// printingItems.
				printingItems = user.GetAppointmentsSorted(printProperties.start, printProperties.end.AddDays(1).AddMinutes(-1), true, Controller.ApplicationSession.ActingUser, Model.Instance.AppointmentViewFilter);
			}
		}

		/// <summary>
		/// Hands out the current user's appointments one at a time. When that list runs out, it
		/// moves to the next user, reloads with the same range and view filter, and sets
		/// userChanged.
		/// </summary>
		Appointment GetNextPrintAppointment(ref bool userChanged)
		{
			try
			{
				userChanged = false;

				if (printingUsers != null && printingUserIndex < printingUsers.Count)
				{
					//if in this item list there are enough items
					if (printingItemIndex < printingItems.Count)
					{
						// then simply get next item in this item list
						Appointment appo = (Appointment)printingItems[printingItemIndex];
						printingItemIndex++;
						return appo;
					}
					//as long as there are more user to get items from
					while (printingUsers.Count > printingUserIndex + 1)
					{
						// change to next user, fill the printing items list with its items and then get first item in this item list
						printingUserIndex++;

						User user = printingUsers[printingUserIndex];
						// Tells the caller that a new user begins, so the list page can end here
						// and start the new user on a fresh page. A user with no items is skipped
						// because the loop keeps going.
						userChanged = true;

						printingItemIndex = 0;

						printingItems = user.GetAppointmentsSorted(printProperties.start, printProperties.end.AddDays(1).AddMinutes(-1), true, Controller.ApplicationSession.ActingUser, Model.Instance.AppointmentViewFilter);

						if (printingItems.Count > 0)
						{
							Appointment appo = (Appointment)printingItems[printingItemIndex];
							printingItemIndex++;
							return appo;
						}
					}
				}

				// Null means every user is finished or printingUsers was never set. An exception
				// is logged and also ends the iteration with null.
				return null;
			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
				return null;
			}
		}

		/// <summary>
		/// Works the same way as GetNextPrintAppointment, but over each user's tasks sorted by
		/// classification filters, date range and priority range.
		/// </summary>
		Todo GetNextPrintTodo(ref bool userChanged)
		{
			try
			{
				userChanged = false;

				if (printingUsers != null && printingUserIndex < printingUsers.Count)
				{
					//if in this item list there are enough items
					if (printingItemIndex < printingItems.Count)
					{
						// then simply get next item in this item list
						Todo todo = (Todo)printingItems[printingItemIndex];
						printingItemIndex++;
						return todo;
					}
					//as long as there are more user to get items from
					while (printingUsers.Count > printingUserIndex + 1)
					{
						// change to next user, fill the printing items list with its items and then get first item in this item list
						printingUserIndex++;

						User user = printingUsers[printingUserIndex];
						// Flags the switch so PrintTodoListPage starts this user on a new page
						// under their own header.
						userChanged = true;

						printingItemIndex = 0;

						// Reloads with the same date and priority range as BeginPrint, so every
						// user's tasks are cut by those settings.
						printingItems = user.GetTodosSorted(printProperties.urgentTodos, printProperties.normalTodos, printProperties.doneTodos, printProperties.start, printProperties.end, printProperties.startPrio, printProperties.endPrio, Controller.ApplicationSession.ActingUser, Model.Instance.TodoViewFilter);

						if (printingItems.Count > 0)
						{
							Todo todo = (Todo)printingItems[printingItemIndex];
							printingItemIndex++;
							return todo;
						}
					}
				}

				return null;
			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
				return null;
			}
		}



		/// <summary>
		/// Walks the one contact list loaded by BeginPrint. Contacts never switch users, so there
		/// is no userChanged flag.
		/// </summary>
		Contact GetNextPrintContact()
		{
			try
			{
				if (printingItemIndex < printingItems.Count)
				{
					// then simply get next item in this item list
					Contact contact = (Contact)printingItems[printingItemIndex];
					printingItemIndex++;
					return contact;
				}
				return null;
			}
			catch (Exception exc)
			{
				Debug.WriteLogLine(exc);
				return null;
			}
		}

		/// <summary>
		/// Sends each page to the handler for the current printing type. HasMorePages starts out
		/// false on every page, so a handler that returns without setting it ends the job.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			switch (printProperties.printingType)
			{
				case PrintingTypes.AppointmentList:
					PrintAppointmentListPage(e.Graphics, e.MarginBounds, e);
					break;
				case PrintingTypes.TodoList:
					PrintTodoListPage(e.Graphics, e.MarginBounds, e);
					break;
				case PrintingTypes.ContactList:
					PrintContactListPage(e.Graphics, e.MarginBounds, e);
					break;
				case PrintingTypes.CalendarPages:
					PrintAppointmentCalendarPage(e.Graphics, e.MarginBounds, e);
					break;
			}

		}

		private void printDocument_EndPrint(object sender, PrintEventArgs e)
		{

		}

		/// <summary>
		/// Draws one day for one user: a header with names, date and weekday, a band of all-day
		/// appointments, an hour timeline with timed appointments placed side by side in lanes, and
		/// an optional column of urgent tasks. It then moves the cursor on to the next day or the
		/// next user.
		/// </summary>
		private void PrintAppointmentCalendarPage(Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			gfx.DrawRectangle(Pens.Black, rectangle);
			gfx.SetClip(rectangle);

			// start positions
			int yPos = rectangle.X;
			int xPos = yPos;

			// get the width of the time "00"
			int timeBoxWidth = (int)gfx.MeasureString("20", printFontTimeline).Width + (int)gfx.MeasureString("00", printFont).Width + 2;

			// Left edge of the events column, just right of the hour and minute labels measured
			// above.
			int dayWetnessStart = xPos + timeBoxWidth;

			int dayWetnessEnd = rectangle.Right;

			if (printProperties.sheetIncludeTodos)
			{
				// Reserves room at the right for the task column, as wide as a fixed sample string
				// drawn in printFont.
				dayWetnessEnd -= (int)gfx.MeasureString("Herrn Mustermann(Tel.:4657765423)", printFont).Width;
			}


			// get appointments & todos
			User user = printingUsers[printingUserIndex];
			// The day's window runs from midnight to 23:59:59, so appointments starting at the
			// next midnight are left out.
			InfoItemCollection allDayAppointments = user.GetAllDayAppointments(printingDate, printingDate.AddDays(1).AddSeconds(-1), true, Model.Instance.ActingUser);

			user = printingUsers[printingUserIndex];
			InfoItemCollection timedAppointments = user.GetTimedAppointments(printingDate, printingDate.AddDays(1).AddSeconds(-1), true, Model.Instance.ActingUser);

			// Urgent tasks of this user, not limited to printingDate; every calendar page of that
			// user shows the same list.
			InfoItemCollection todos = printingUsers[printingUserIndex].GetTodos(TodoClassification.TodoUrgent, Model.Instance.ActingUser, null);

			// Header tall enough for six printFont lines plus 20: the name band, the date in the
			// huge font and the weekday in the timeline font.
			Rectangle dayHeaderRectangle = new Rectangle(xPos, rectangle.Y, rectangle.Width, printFont.Height * 6 + 20);

			// fill background
			Rectangle userNameHeaderRectangle = new Rectangle(xPos, dayHeaderRectangle.Top, dayHeaderRectangle.Width, printFontHeader.Height);

			StringBuilder userNames = new StringBuilder();
			// With overlayCalendars set, the header lists every user being printed, but the
			// appointments below still come from the current user alone.
			if (printProperties.overlayCalendars)
			{
				foreach (User u in printingUsers)
				{
					userNames.Append(u.RealName).Append(", ");
				}
				// Removes the trailing ", " left after the last name.
				userNames.Remove(userNames.Length - 2, 2);
			}
			else
			{
				userNames.Append(printingUsers[printingUserIndex].RealName);
			}
			gfx.FillRectangle(Brushes.WhiteSmoke, userNameHeaderRectangle);

			// draw names
			gfx.DrawString(userNames.ToString(), printFontHeader, Brushes.Black, userNameHeaderRectangle, userNameFormat);

			// draw border
			gfx.DrawRectangle(Pens.Black, dayHeaderRectangle);

			// draw correct date
			gfx.DrawString(printingDate.ToShortDateString(), printFontHuge, Brushes.Black, xPos, userNameHeaderRectangle.Bottom + 2);

			// draw correct week day
			gfx.DrawString(printingDate.ToString("dddd"), printFontTimeline, Brushes.Black, xPos, userNameHeaderRectangle.Bottom + 2 + printFontHuge.Height);

			// draw allday events area
			Rectangle allDayAppointmentsRectangle = new Rectangle(dayWetnessStart, dayHeaderRectangle.Bottom, dayWetnessEnd - dayWetnessStart, allDayAppointments.Count > 0 ? (printFont.Height + 2) * allDayAppointments.Count + 2 : 0);
			// The all-day band is (printFont height + 2) per all-day appointment plus 2. With none
			// it has zero height, so the timeline starts right under the header.
			gfx.DrawRectangle(Pens.Black, allDayAppointmentsRectangle);


			//draw timeline and events area
			Rectangle timelineRectangle = new Rectangle(xPos, allDayAppointmentsRectangle.Bottom, dayWetnessStart - xPos, rectangle.Bottom - allDayAppointmentsRectangle.Bottom);
			// Timeline and events column share the same top and fill the page down to the bottom
			// margin.
			Rectangle eventsRectangle = new Rectangle(dayWetnessStart, allDayAppointmentsRectangle.Bottom, dayWetnessEnd - dayWetnessStart, rectangle.Bottom - allDayAppointmentsRectangle.Bottom);
			gfx.DrawRectangle(Pens.Black, timelineRectangle);
			gfx.DrawRectangle(Pens.Black, eventsRectangle);


			//draw timeline hours
			int visibleHours = Controller.ConfigLocal.mainViewDayEndHour - Controller.ConfigLocal.mainViewDayStartHour + 1;
			// For example, with day hours 8 to 18 there are 11 visible hours; a 1000-pixel
			// timeline gives hourHeight 1000 / 11 = 90 (integer division), and any remainder is
			// left blank at the bottom.
			int hourHeight = timelineRectangle.Height / visibleHours;

			// Lines per hour: a 15-minute interval gives 4, and with hourHeight 90 each interval
			// is 22 pixels high.
			int intervallsPerHour = 60 / Controller.ConfigLocal.mainViewIntervallMinutes;

			int intervallHeight = hourHeight / intervallsPerHour;

			// From here on timeBoxWidth means only the minute column, the right-hand part of the
			// label area.
			timeBoxWidth = (int)gfx.MeasureString("00", printFont).Width + 1;

			for (int timeLoop = Controller.ConfigLocal.mainViewDayStartHour; timeLoop < Controller.ConfigLocal.mainViewDayStartHour + visibleHours; timeLoop++)
			{
				// draw minutes
				int offset = timeLoop - Controller.ConfigLocal.mainViewDayStartHour;

				// The minute box sits against the events column. The hour box to its left takes
				// the rest of the label width, so the larger hour number and its "00" read as one
				// time.
				Rectangle minuteBox = new Rectangle(dayWetnessStart - timeBoxWidth, timelineRectangle.Top + (offset * hourHeight), timeBoxWidth, hourHeight);

				Rectangle hourLongRecangle = new Rectangle(xPos, timelineRectangle.Top + (offset * hourHeight), dayWetnessStart - xPos - timeBoxWidth, hourHeight);

				gfx.DrawString("00", printFont, Brushes.Black, minuteBox, timeFormat);

				//draw hour
				string hour = timeLoop.ToString();

				// In 12-hour cultures, hours after noon drop by 12, so 14 is drawn as 2; hours up
				// to 12 keep their number.
				if (!Controller.ConfigLocal.CultureIs24 && timeLoop > 12)
				{
					int hour12Mod = timeLoop - 12;
					hour = hour12Mod.ToString();
				}

				gfx.DrawString(hour, printFontTimeline, Brushes.Black, hourLongRecangle, timeFormat);


				// draw intervalls
				for (int intervallCounter = 1; intervallCounter < intervallsPerHour; intervallCounter++)
				{
					// Faint lines mark each interval inside the hour, but not the hour boundary
					// itself, which gets the black line below.
					int yOffset = hourLongRecangle.Top + (intervallCounter * intervallHeight);
					gfx.DrawLine(Pens.WhiteSmoke, eventsRectangle.X + 1, yOffset, eventsRectangle.Right - 2, yOffset);
				}
				// The black line at the bottom of each hour runs from the timeline's left edge
				// across to the right edge of the events column.
				gfx.DrawLine(Pens.Black, hourLongRecangle.X, hourLongRecangle.Bottom, eventsRectangle.Right, hourLongRecangle.Bottom);
			}

			// draw all day events
			int yAllDayOffset = 0;

			foreach (Appointment appo in allDayAppointments.Values)
			{
				// One row per all-day appointment, stacked at printFont height + 2. A 16-pixel
				// strip on the left carries the category color and icon, and the subject fills the
				// rest.
				Rectangle allDayAppoRect = new Rectangle(allDayAppointmentsRectangle.X, 1 + allDayAppointmentsRectangle.Top + (yAllDayOffset * (printFont.Height + 2)), allDayAppointmentsRectangle.Width, printFont.Height + 2);
				Rectangle AllDayAppoLeft = new Rectangle(allDayAppoRect.X, allDayAppoRect.Y, 16, allDayAppoRect.Height);
				Rectangle AllDayAppoRight = new Rectangle(AllDayAppoLeft.Right, allDayAppoRect.Y, allDayAppoRect.Width - AllDayAppoLeft.Width, allDayAppoRect.Height);

				// Without a category the strip is light gray.
				Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);

				if (category != null)
				{
					SolidBrush brush = new SolidBrush(category.Color);
					Image image = category.Image;
					gfx.FillRectangle(brush, AllDayAppoLeft);
					if (image != null)
					{
						gfx.DrawImage(image, AllDayAppoLeft.Location.X, AllDayAppoLeft.Location.Y + 1, 16, 16);
					}
				}
				else
				{
					gfx.FillRectangle(Brushes.LightGray, AllDayAppoLeft);
				}

				gfx.DrawString(appo.SubjectResolved(Model.Instance.ActingUser, Model.Instance), printFont, Brushes.Black, AllDayAppoRight, subjectFormat);

				yAllDayOffset++;
			}



			// draw normal events
			this.appointmentViews = new Hashtable();

			// add appointments to hashtable
			foreach (Appointment appo in timedAppointments.Values)
			{
				// Records each timed appointment's top and height relative to the events column.
				// ManageIntersections fills in the horizontal position and width.
				AppointmentView appoView = new AppointmentView();

				appoView.itemId = appo.ItemId;
				appoView.user = printingUsers[printingUserIndex];
				if (appo.IsRecurring)
				{
					appoView.originalOccurenceId = appo.Recurrance.OriginalItemId;
				}
				// An appointment that began before this day is drawn from the day's start.
				appoView.rect.Y = GetYOffsetForTime(appo.Start < printingDate.Date ? printingDate.Date : appo.Start, hourHeight);
				// An end after this day is clamped to 23:59:59. The height is the end offset minus
				// 1 minus the top, but never less than one printFont line, so short appointments
				// still show a subject.
				appoView.rect.Height = Math.Max(GetYOffsetForTime(appo.End < printingDate.AddDays(1) ? appo.End : printingDate.AddDays(1).AddSeconds(-1), hourHeight) - 1 - appoView.rect.Top, printFont.Height);

				appointmentViews.Add(appo, appoView);
			}
			// Must receive the same collection used to fill appointmentViews, because it looks
			// views up by those same Appointment objects.
			ManageIntersections(timedAppointments, eventsRectangle.Width);


			// draw differently for different properties
			foreach (AppointmentView appoView in appointmentViews.Values)
			{
				// rect is relative to the events column; the copy is moved into page coordinates
				// and shrunk by a pixel on each side so neighbouring boxes do not touch.
				appoView.realRect = appoView.rect;
				// translate to the real painting Location
				appoView.realRect.Offset(eventsRectangle.Left + 1, eventsRectangle.Top + 1);
				appoView.realRect.Inflate(-1, -1);

				// draw appointment's correct colors
				gfx.FillRectangle(Brushes.WhiteSmoke, appoView.realRect);
				gfx.DrawRectangle(Pens.LightGray, appoView.realRect);

				// Fetches the appointment again by id. For an occurrence that is not found under
				// its own id, it falls back to the id of the original recurring item.
				Appointment appo = printingUsers[printingUserIndex].GetAppointmentForId(appoView.itemId, false);
				if (appo == null)
				{
					appo = printingUsers[printingUserIndex].GetAppointmentForId(appoView.originalOccurenceId, false);
				}

				if (appo != null)
				{
					Rectangle colorRect = new Rectangle(appoView.realRect.X, appoView.realRect.Y, 16, appoView.realRect.Height);
					Rectangle titleRect = new Rectangle(colorRect.Right, appoView.realRect.Y, appoView.realRect.Width - colorRect.Width, printFont.Height);
					// The body gets the box's height minus the subject line; bodyFormat trims
					// overflow with an ellipsis.
					Rectangle bodyRect = new Rectangle(colorRect.Right, titleRect.Bottom, appoView.realRect.Width - colorRect.Width, appoView.realRect.Height - titleRect.Height);


					Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);

					if (category != null)
					{
						SolidBrush brush = new SolidBrush(category.Color);
						Image image = category.Image;
						gfx.FillRectangle(brush, colorRect);
						if (image != null)
						{
							gfx.DrawImage(image, colorRect.Location.X, colorRect.Location.Y + 1, 16, 16);
						}
					}
					else
					{
						gfx.FillRectangle(Brushes.LightGray, colorRect);
					}

					gfx.DrawString(appo.SubjectResolved(Model.Instance.ActingUser, Model.Instance), printFont, Brushes.Black, titleRect, subjectFormat);
					gfx.DrawString(appo.Body(Model.Instance.ActingUser, Model.Instance), printFontBody, Brushes.Black, bodyRect, bodyFormat);
				}
			}





			//print extra todos
			if (printProperties.sheetIncludeTodos)
			{
				// The task column fills the room reserved at the right, beneath the day header.
				Rectangle todoHeaderRect = new Rectangle(eventsRectangle.Right + 1, dayHeaderRectangle.Bottom + 1, rectangle.Right - eventsRectangle.Right - 2, printFontHeader.Height + 2);
				Rectangle todoListRect = new Rectangle(todoHeaderRect.X, todoHeaderRect.Bottom, todoHeaderRect.Width, rectangle.Bottom - dayHeaderRectangle.Bottom);
				int checkXPos = todoHeaderRect.X;
				int todoXPos = checkXPos + 16 + 2;

				gfx.FillRectangle(Brushes.WhiteSmoke, todoHeaderRect);

				ControlPaint.DrawCheckBox(gfx, checkXPos + 1, todoHeaderRect.Top + 1, todoHeaderRect.Height - 4, todoHeaderRect.Height - 4, ButtonState.Checked);

				gfx.DrawString(Strings.TASKS, printFontHeader, Brushes.Black, todoXPos, todoHeaderRect.Top);

				// Running height of the blocks drawn so far, so each task block starts right under
				// the previous one.
				int postItOffset = 0;
				foreach (Todo todo in todos.Values)
				{
					string todoBodyString = todo.Body(Model.Instance.ActingUser, Model.Instance);

					SizeF bodyStringSize = gfx.MeasureString(todoBodyString, printFontBody, todoListRect.Right - todoXPos, bodyFormat);
					int todoItemHeight = (int)(bodyStringSize.Height);
					// Block height is one header-font line plus the body's measured wrapped height
					// plus 2; the title row inside it is a fixed 18 pixels.
					int postItHeight = printFontHeader.Height + todoItemHeight + 2;

					Rectangle postItRectangle = new Rectangle(todoListRect.X, todoListRect.Top + postItOffset, todoListRect.Width, postItHeight);
					Rectangle postItColumnRect = new Rectangle(postItRectangle.X, postItRectangle.Y, postItRectangle.Width, 18);
					Rectangle postItTitleRect = new Rectangle(todoXPos, postItRectangle.Y, postItRectangle.Right - todoXPos, 18);
					Rectangle postItBodyRect = new Rectangle(todoXPos, postItTitleRect.Bottom, postItRectangle.Right - todoXPos, postItRectangle.Height - postItTitleRect.Height);

					Category category = Model.Instance.GetAppointmentCategoryForId(todo.CategoryId);

					if (category != null)
					{
						SolidBrush brush = new SolidBrush(category.Color);
						Image image = category.Image;
						gfx.FillRectangle(brush, postItColumnRect);
						if (image != null)
						{
							gfx.DrawImage(image, postItColumnRect.Location.X, postItColumnRect.Location.Y + 1, 16, 16);
						}
					}
					else
					{
						gfx.FillRectangle(Brushes.LightGray, postItColumnRect);
					}

					// The unchecked box uses the header checkbox's size, so all boxes line up
					// under it.
					ControlPaint.DrawCheckBox(gfx, checkXPos + 1, postItBodyRect.Top + 1, todoHeaderRect.Height - 4, todoHeaderRect.Height - 4, ButtonState.Normal);
					gfx.DrawString(todo.Subject(Model.Instance.ActingUser, Model.Instance), printFont, Brushes.Black, postItTitleRect, subjectFormat);
					gfx.DrawString(todoBodyString, printFontBody, Brushes.Black, postItBodyRect, bodyFormat);
					gfx.DrawLine(Pens.LightGray, postItRectangle.X, todoListRect.Top + postItOffset + postItHeight, postItRectangle.Right, todoListRect.Top + postItOffset + postItHeight);

					postItOffset += postItHeight;
				}
			}

			// Moves on to the next day of the range on a new page. After the last day, it starts
			// the next user again from the start date. When neither applies, HasMorePages stays
			// false and the job ends.
			if (printingDate < printProperties.end.Date)
			{
				printingDate = printingDate.AddDays(1);
				e.HasMorePages = true;
			}
			else if (printingUserIndex + 1 < printingUsers.Count)
			{
				// Resets to printProperties.start as given, not to its Date part.
				printingDate = printProperties.start;
				e.HasMorePages = true;
				printingUserIndex++;
			}


			gfx.ResetClip();
		}


		/// <summary>
		/// Turns a time into a pixel offset from the top of the timeline, counting from
		/// mainViewDayStartHour on the same calendar day. Times before that hour clamp to 0.
		/// Example: start hour 8, hourHeight 90, 10:30 gives 150 minutes × 1.5 = 225.
		/// </summary>
		private int GetYOffsetForTime(DateTime time, int hourHeight)
		{
			DateTime start = new DateTime(time.Year, time.Month, time.Day, Controller.ConfigLocal.mainViewDayStartHour, 0, 0);
			// get the number of minutes between the day's start and the given time
			int minutes = Math.Max(0, (int)(time - start).TotalMinutes);
			double minuteHeight = hourHeight / 60.0;
			// compute the y offset (minutes * minuteHeight) and round it
			return (int)Math.Round(((double)minutes * minuteHeight), 0);
		}

    /// <summary>
    /// Places overlapping timed appointments side by side. Each appointment goes into the lowest
    /// lane where it overlaps nothing already there. The lane width is dayWidth divided by the
    /// number of non-empty lanes, and each box widens to the right over lanes that are free at its
    /// time. Example with width 600: A 9-10 and C 11-12 share lane 0, and B 9:30-10:30 takes lane
    /// 1. That gives two lanes of 300; A and B are 300 wide, and C spans 600 because B does not
    /// overlap it.
    /// </summary>
    internal void ManageIntersections(InfoItemCollection appoinments, int dayWidth)
    {
      try
      {
        // transform the sorted appointment collection into a collection of lanes (with appointments)
        ArrayList appointmentLanes = new ArrayList(appoinments.Values.Count);
        foreach (Appointment appo in appoinments.Values)
        {
					// Each appointment starts in its own lane, at the same index as its position
					// in the collection.
					UserCalendar.Lane lane = new UserCalendar.Lane(appo);
          appointmentLanes.Add(lane);
        }

        // for every appointment, search for the leftmost lane in which it fits
        int currLaneIndex = 0;

        foreach (Appointment appo in appoinments.Values)
        {
          // Keeps the current lane unless a lower free lane is found. The current lane always
          // holds the appointment itself, which overlaps itself, so only lower lanes can win.
          int laneIndex = currLaneIndex;

          // get appointment rectangle
          Rectangle appoRect = ((AppointmentView)appointmentViews[appo]).rect;

          // start search at the current lane from right to left
          for (int testLaneIndex = currLaneIndex; testLaneIndex >= 0; testLaneIndex--)
          {
            bool existsIntersection = false;
						// The scan does not stop at an occupied lane; it keeps the lowest-index
						// lane without an overlap.
						UserCalendar.Lane testLane = (UserCalendar.Lane)appointmentLanes[testLaneIndex];

            foreach (Appointment testLaneAppo in testLane.dates)
            {
              // Overlap means the other box's top lies inside this box, or the other box starts
              // earlier and ends below this box's top; boxes that only touch do not overlap.
              Rectangle testLaneAppoRect = ((AppointmentView)appointmentViews[testLaneAppo]).rect;
              // test if app-to-put top is between test-app-top (top inclusive) and test-app-bottom top exclusive) or
              // if app-to-put bottom is between test-app-top(top exclusive) and test-app-bottom (bottom inclusive)
              if ((testLaneAppoRect.Top >= appoRect.Top && testLaneAppoRect.Top < appoRect.Top + appoRect.Height) || (testLaneAppoRect.Top < appoRect.Top && testLaneAppoRect.Top + testLaneAppoRect.Height > appoRect.Top))
              {
                existsIntersection = true;
              }
            }

            // if it does not intersect set laneIndex to current test lane
            if (!existsIntersection)
            {
              // Lanes are tried from right to left, so each free lane found replaces the previous
              // choice.
              laneIndex = testLaneIndex;
            }

            // restore boolean value for next test
            existsIntersection = false;
          }

          // if the appointment has found a better lane
          if (currLaneIndex != laneIndex)
          {
            // remove appointment from lane
            ((UserCalendar.Lane)appointmentLanes[currLaneIndex]).dates.Remove(appo);
            // add appointment to better lane
            ((UserCalendar.Lane)appointmentLanes[laneIndex]).dates.Add(appo);
          }

          // set the correct lane index for the appointment
          ((AppointmentView)appointmentViews[appo]).lane = laneIndex;

          // proceed to next appointment
          currLaneIndex++;
        }

        // compute the totalLanes size:
        int totalLanes = 0;
        // Only lanes that still hold appointments count toward the width split. With no
        // appointments this loop and the next one do nothing, so there is no division by zero.
        foreach(UserCalendar.Lane lane in appointmentLanes)
        {
          if (lane.dates.Count > 0)
          {
            totalLanes++;
          }
        }

        // compute the width of one of the totalLanes:
        foreach (Appointment appo in appoinments.Values)
        {
          AppointmentView appoInfo = (AppointmentView)appointmentViews[appo];
          Rectangle totalRect = appoInfo.rect;
          // The horizontal position comes from the lane index times the lane width.
          int totalTmpLaneWidth = dayWidth / totalLanes;
          totalRect.X = appoInfo.lane * totalTmpLaneWidth;

          // The box first takes its own lane, then one more lane to the right for each following
          // lane that has no overlapping appointment, stopping at the first one that does.
          int columns = 1;

          for (int testLaneIndex = appoInfo.lane + 1; testLaneIndex < totalLanes; testLaneIndex++)
          {
            bool existsIntersection = false;
						UserCalendar.Lane testLane = (UserCalendar.Lane)appointmentLanes[testLaneIndex];

            foreach (Appointment testLaneAppo in testLane.dates)
            {
              Rectangle testLaneAppoRect = ((AppointmentView)appointmentViews[testLaneAppo]).rect;
              // test if app-to-put top is between test-app-top (top inclusive) and test-app-bottom top exclusive) or
              // if app-to-put bottom is between test-app-top(top exclusive) and test-app-bottom (bottom inclusive)
              if ((testLaneAppoRect.Top >= totalRect.Top && testLaneAppoRect.Top < totalRect.Top + totalRect.Height) || (testLaneAppoRect.Top < totalRect.Top && testLaneAppoRect.Top + testLaneAppoRect.Height > totalRect.Top))
              {
                existsIntersection = true;
                break;
              }
            }
            if (existsIntersection)
            {
              break;
            }
            columns++;
          }
          // Width is the lane width times the lanes claimed.
          totalRect.Width = totalTmpLaneWidth * columns;
          appoInfo.rect = totalRect;
        }

      }
      catch (Exception e)
      {
        // On an exception the layout computed so far is kept and the page is still drawn.
        Debug.WriteLogLine(e);
      }
    }


		/// <summary>
		/// Prints as many appointments as fit under a header with the user's name and the date
		/// range. Any that do not fit are left for the next page by stepping printingItemIndex
		/// back.
		/// </summary>
		private void PrintAppointmentListPage(Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			gfx.DrawRectangle(Pens.Black, rectangle);
			gfx.SetClip(rectangle);

			// start positions
			int yPos = rectangle.Top;
			int xPos = rectangle.Left;

			// start and end column widths
			int startColumnPos = xPos + 2;
			int branchingColumnPos = startColumnPos;
			// The time column is as wide as a sample time range plus 2, and subjects of timed
			// appointments start after it.
			int endColumnPos = branchingColumnPos + (int)gfx.MeasureString("88:00 AM - 88:00 AM", printFont).Width + 2;

			// get appointments & todos
			User user = printingUsers[printingUserIndex];
			

			// start drawing

			// draw user name

			Rectangle userNameRectangle = new Rectangle(xPos, yPos, rectangle.Width, printFontHeader.Height + 10);
			gfx.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), userNameRectangle);
			gfx.DrawRectangle(Pens.Black, userNameRectangle.X, userNameRectangle.Y, userNameRectangle.Width, userNameRectangle.Height);

			string name = Strings.PRINT_APPOS_FOR + user.RealName;
			gfx.DrawString(name, printFontHeader, Brushes.Black, startColumnPos, yPos + userNameRectangle.Height / 2 - printFontHeader.Height / 2);

			// write appointment range
			string range = printProperties.start.ToShortDateString() + " - " + printProperties.end.ToShortDateString();
			int rangeWidth = (int)gfx.MeasureString(range, printFontHeader).Width;
			// The range is placed at the right of the header band, measured so its right edge sits
			// 2 pixels inside the margin.
			gfx.DrawString(range, printFontHeader, Brushes.Black, rectangle.Right - rangeWidth - 2, yPos + userNameRectangle.Height / 2 - printFontHeader.Height / 2);

			yPos += userNameRectangle.Height + 2;

			// draw appointments

			Appointment appo = null;
			bool userChanged = false;
			// Local to the page, so the first appointment on every page gets a day heading even
			// when it continues the previous page's day.
			DateTime lastDate = DateTime.MinValue;

			while ((appo = GetNextPrintAppointment(ref userChanged)) != null)
			{
				if (userChanged)
				{
					e.HasMorePages = true;
					// Steps back so the same appointment is returned again, this time without
					// userChanged, as the first item of the new user's page.
					printingItemIndex--;
					return;
				}

				bool showDayHeader = false;
				if (lastDate.Date != appo.Start.Date)
				{
					lastDate = appo.Start;
					showDayHeader = true;
				}

				// Starts a new page when the appointment would run past the bottom margin. This is
				// skipped when it is the first item under the header, so an appointment taller
				// than a page is printed clipped instead of causing endless empty pages.
				if (yPos + GetAppointmentHeight(appo, showDayHeader, gfx, rectangle, e) > rectangle.Bottom && yPos > rectangle.Top + userNameRectangle.Height + 2)
				{
					e.HasMorePages = true;
					printingItemIndex--;
					return;
				}

				if (showDayHeader)
				{
					// Weekday name and short date, both in the configured culture, underlined.
					string day = appo.Start.Date.ToString("dddd", Controller.ConfigLocal.CurrentCulture) + ", " + appo.Start.Date.ToString("d", Controller.ConfigLocal.CurrentCulture);

					gfx.DrawString(day, printFontUnderlined, Brushes.Black, startColumnPos, yPos + 6);
					yPos += printFont.Height + 8;
				}

				int xStart = branchingColumnPos;
				// All-day appointments have no time, so their subject starts in the time column.
				if (!appo.IsAllDayEvent)
				{
					string timeString = appo.Start.ToShortTimeString() + " - " + appo.End.ToShortTimeString();
					gfx.DrawString(timeString, printFont, Brushes.Black, xStart, yPos);

					// RightMargin betwwen Time and Subject
					xStart = endColumnPos;
				}

				Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);							
				
				// The category name, when there is one, follows the subject in parentheses.
				string subject = appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance) + (category != null ? " (" + category.Name + ")" : "");
				gfx.DrawString(subject, printFont, Brushes.Black, xStart, yPos);

				yPos += printFont.Height;

				// Location and body each add lines only when not null or empty.
				// GetAppointmentHeight applies the same tests, so the fit check matches what is
				// drawn.
				if ((appo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (appo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
				{
					string location = Strings.PRINT_APPO_LOCATION + appo.Location(Controller.ApplicationSession.ActingUser, Model.Instance);
					gfx.DrawString(location, printFont, Brushes.Black, xStart, yPos);
					yPos += printFont.Height;
				}
				if ((appo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (appo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
				{
					string bodyText = appo.Body(Controller.ApplicationSession.ActingUser, Model.Instance);
					int bodyWidth = rectangle.Right - xStart;
					// A tall box lets DrawString wrap freely; the y position then advances by the
					// measured wrapped height, not by the box.
					int bodyHeight = 2000;
					gfx.DrawString(bodyText, printFont, Brushes.Black, new RectangleF(xStart, yPos, bodyWidth, bodyHeight));
					int descriptionHeight = (int)gfx.MeasureString(bodyText, printFont, bodyWidth).Height;
					yPos += descriptionHeight;
				}

				yPos += 4;
			}

			gfx.ResetClip();
		}

		/// <summary>
		/// Predicts the height PrintAppointmentListPage will use for one appointment with the same
		/// layout rules: heading printFont height + 8, subject line, optional location line,
		/// measured body, plus 4. Changes to the drawing must be made here too.
		/// </summary>
		private int GetAppointmentHeight(Appointment appo, bool withDayHeader, Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			int xPos = rectangle.Left;
			int startColumnPos = xPos + 2;
			int branchingColumnPos = startColumnPos;
			int endColumnPos = branchingColumnPos + (int)gfx.MeasureString("88:00 AM - 88:00 AM", printFont).Width + 2;

			int myHeight = 0;

			if (withDayHeader)
			{
				myHeight += printFont.Height + 8;
			}

			int xStart = branchingColumnPos;

			if (!appo.IsAllDayEvent)
			{
				// Start column
				xStart = endColumnPos;
			}

			myHeight += printFont.Height;

			if ((appo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (appo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
			{
				myHeight += printFont.Height;
			}
			if ((appo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (appo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
			{
				string bodyText = appo.Body(Controller.ApplicationSession.ActingUser, Model.Instance);
				int bodyWidth = rectangle.Right - xStart;
				int descriptionHeight = (int)gfx.MeasureString(bodyText, printFont, bodyWidth).Height;
				myHeight += descriptionHeight;
			}

			myHeight += 4;

			return myHeight;
		}

		/// <summary>
		/// Prints the user's tasks grouped under classification headings, with alternate rows
		/// shaded. It pages the same way as the appointment list.
		/// </summary>
		private void PrintTodoListPage(Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			gfx.DrawRectangle(Pens.Black, rectangle);
			gfx.SetClip(rectangle);

			// start positions
			int yPos = rectangle.Top;
			int xPos = rectangle.Left;

			// start and end column widths
			int startColumnPos = xPos + 2;
			// Deadline, priority and subject columns are sized from sample strings, so the subject
			// starts after room for a full date-time and a two-digit priority.
			int priorityColumnPos = startColumnPos + (int)gfx.MeasureString("99/99/9999 88:88 PM", printFont).Width + 2;
			int subjectColumnPos = priorityColumnPos + (int)gfx.MeasureString("10", printFont).Width + 2;

			// get appointments & todos
			User user = printingUsers[printingUserIndex];




			// start drawing

			// draw user name

			Rectangle userNameRectangle = new Rectangle(xPos, yPos, rectangle.Width, printFontHeader.Height + 10);
			gfx.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), userNameRectangle);
			gfx.DrawRectangle(Pens.Black, userNameRectangle.X, userNameRectangle.Y, userNameRectangle.Width, userNameRectangle.Height);

			string name = Strings.PRINT_TODOS_FOR + user.RealName;
			gfx.DrawString(name, printFontHeader, Brushes.Black, startColumnPos, yPos + userNameRectangle.Height / 2 - printFontHeader.Height / 2);

			yPos += userNameRectangle.Height + 2;




			// draw todos

			Todo todo = null;
			bool userChanged = false;
			// Local to the page; when a page starts with a task that is not the user's first, a
			// heading appears only if its class differs from this starting value.
			TodoClassification lastClass = TodoClassification.TodoDone;
			bool zebra = false;

			while ((todo = GetNextPrintTodo(ref userChanged)) != null)
			{
				if (userChanged)
				{
					e.HasMorePages = true;
					printingItemIndex--;
					return;
				}

				bool showDayHeader = false;
				// printingItemIndex is 1 right after the user's first task is fetched, which
				// forces a heading at the top of each user's list.
				if (lastClass != todo.Classification || printingItemIndex == 1)
				{
					lastClass = todo.Classification;
					showDayHeader = true;
				}

				int todoHeight = GetTodoHeight(todo, showDayHeader, gfx, rectangle, e);

				// The fit test is the same as for appointments: it is skipped for the first task
				// under the header, so an oversized task is printed clipped.
				if (yPos + todoHeight > rectangle.Bottom && yPos > rectangle.Top + userNameRectangle.Height + 2)
				{
					e.HasMorePages = true;
					printingItemIndex--;
					return;
				}

				if (showDayHeader)
				{
					// Any classification other than done or urgent gets the normal heading.
					string day = Strings.PRINT_TODOS_NORMAL;
					if (todo.Classification == TodoClassification.TodoDone)
					{
						day = Strings.PRINT_TODOS_DONE;
					}
					else if (todo.Classification == TodoClassification.TodoUrgent)
					{
						day = Strings.PRINT_TODOS_URGENT;
					}

					gfx.DrawString(day, printFontUnderlined, Brushes.Black, startColumnPos, yPos + 6);
					yPos += printFont.Height + 8;
				}

				// Every second task gets a very light gray background the height GetTodoHeight
				// measured.
				if (zebra)
				{
					Rectangle todoRectangle = new Rectangle(xPos + 1, yPos, rectangle.Width - 2, todoHeight);
					gfx.FillRectangle(new SolidBrush(Color.FromArgb(250, 250, 250)), todoRectangle);
				}


				string date = todo.Deadline.ToShortDateString() + " " + todo.Deadline.ToShortTimeString();
				gfx.DrawString(date, printFont, Brushes.Black, startColumnPos, yPos);
				string priority = todo.Priority.ToString();
				gfx.DrawString(priority, printFont, Brushes.Black, priorityColumnPos, yPos);
				Category category = Model.Instance.GetAppointmentCategoryForId(todo.CategoryId);
				string subject = todo.Subject(Controller.ApplicationSession.ActingUser, Model.Instance) + (category != null ? " (" + category.Name + ")" : "");
				gfx.DrawString(subject, printFont, Brushes.Black, subjectColumnPos, yPos);

				yPos += printFont.Height;

				if ((todo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (todo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
				{
					string location = Strings.PRINT_APPO_LOCATION + todo.Location(Controller.ApplicationSession.ActingUser, Model.Instance);
					gfx.DrawString(location, printFont, Brushes.Black, subjectColumnPos, yPos);
					yPos += printFont.Height;
				}
				if ((todo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (todo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
				{
					string bodyText = todo.Body(Controller.ApplicationSession.ActingUser, Model.Instance);
					int descriptionWidth = rectangle.Right - subjectColumnPos;
					int descriptionHeight = 2000;
					gfx.DrawString(bodyText, printFont, Brushes.Black, new RectangleF(subjectColumnPos, yPos, descriptionWidth, descriptionHeight));
					// Advances by the wrapped height of the body at the subject column's width.
					int horizontalChunks = (int)gfx.MeasureString(bodyText, printFont, descriptionWidth).Height;
					yPos += horizontalChunks;
				}

				yPos += 4;

				zebra = !zebra;
			}
		}

		/// <summary>
		/// Predicts a task's printed height with the same rules as PrintTodoListPage: optional
		/// heading, one line, optional location, measured body, plus 4.
		/// </summary>
		private int GetTodoHeight(Todo todo, bool newClass, Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			int xPos = rectangle.Left;
			int startColumnPos = xPos + 2;
			int priorityColumnPos = startColumnPos + (int)gfx.MeasureString("99/99/9999 88:88 PM", printFont).Width + 2;
			int subjectColumnPos = priorityColumnPos + (int)gfx.MeasureString("10", printFont).Width + 2;

			int myHeight = 0;

			if (newClass)
			{
				myHeight += printFont.Height + 8;
			}

			myHeight += printFont.Height;

			if ((todo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (todo.Location(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
			{
				myHeight += printFont.Height;
			}
			if ((todo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != null) && (todo.Body(Controller.ApplicationSession.ActingUser, Model.Instance) != ""))
			{
				string bodyText = todo.Body(Controller.ApplicationSession.ActingUser, Model.Instance);
				int bodyWidth = rectangle.Right - subjectColumnPos;
				int descriptionHeight = (int)gfx.MeasureString(bodyText, printFont, bodyWidth).Height;
				myHeight += descriptionHeight;
			}

			myHeight += 4;

			return myHeight;
		}

		/// <summary>
		/// Prints contacts with more fields at each level of contactListType: names only, then
		/// phone and mail, then the detailed fields. Labels are right-aligned against a column edge
		/// and values wrap to the right of it.
		/// </summary>
		private void PrintContactListPage(Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			gfx.DrawRectangle(Pens.Black, rectangle);
			gfx.SetClip(rectangle);

			// start positions
			int yPos = rectangle.Top;
			int xPos = rectangle.Left;

			int startColumnPos = xPos + 2;

			// The label column width comes from the width of a sample string from the resources;
			// the compact list uses its own sample string.
			string testString = Strings.PRINT_MAXLEN_STRING;
      // base shortening off's length
      if (printProperties.contactListType == ContactListTypes.Compact)
			{
        testString = Strings.PRINT_MAXLEN_COMPACTSTRING;
      }
			int subjectColumnPos = startColumnPos + (int)gfx.MeasureString(testString, printFont).Width + 2;

			// add another margin so the contact's fields are indented
			if (printProperties.contactListType == ContactListTypes.Compact)
			{
				subjectColumnPos += 20;
			}
			// Values start 6 pixels right of the labels' right edge.
			int contactDataPos = subjectColumnPos + 6;


			// get the current user
			User user = printingUsers[printingUserIndex];




			// start drawing

			// draw header
			Rectangle userNameRectangle = new Rectangle(xPos, yPos, rectangle.Width, printFontHeader.Height + 10);
			gfx.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), userNameRectangle);
			gfx.DrawRectangle(Pens.Black, userNameRectangle.X, userNameRectangle.Y, userNameRectangle.Width, userNameRectangle.Height);

			string contacts = Strings.PRINT_CONTACTS;
			gfx.DrawString(contacts, printFontHeader, Brushes.Black, startColumnPos, yPos + userNameRectangle.Height / 2 - printFontHeader.Height / 2);

			yPos += userNameRectangle.Height + 2;




			// write contacts

			Contact contact = null;

			while ((contact = GetNextPrintContact()) != null)
			{
				// Same page-break rule as the other lists: the first contact under the header is
				// always drawn.
				if (yPos + GetContactHeight(contact, gfx, rectangle, e) > rectangle.Bottom && yPos > rectangle.Top + userNameRectangle.Height + 2)
				{
					e.HasMorePages = true;
					printingItemIndex--;
					return;
				}

				Category category = Model.Instance.GetContactCategory(contact.CategoryId);
				// Joins salutation, title, names and category with spaces, then trims the ends and
				// turns double spaces into single ones; an empty title turns "Mr  Ann" into "Mr
				// Ann".
				string name = contact.Salutation + " " + contact.Title + " " + contact.FirstName + " " + contact.LastName + (category != null ? " (" + category.Name + ")" : "");
				name = name.Trim();
				name = name.Replace("  ", " ");
				// Name-only lists draw the plain name; the other types underline it as a heading
				// for the fields below.
				if (printProperties.contactListType == ContactListTypes.OnlyNames)
				{
					gfx.DrawString(name, printFont, Brushes.Black, startColumnPos, yPos);
				}
				// if the contact list type is Compact or Normal, draw the name underlined:
				else
				{
					gfx.DrawString(name, printFontUnderlined, Brushes.Black, startColumnPos, yPos);
				}
				yPos += printFont.Height;

				// if the contact list type is compact or normal draw additionally the communication data:
				if (printProperties.contactListType >= ContactListTypes.Compact)
				{
					// The >= tests treat the list types as levels, so the detailed type also
					// prints the compact fields.
					if (contact.PhoneTextLine != "")
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_PHONE, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.PhoneTextLine, printFont);
					}
					if (contact.MailTextLine != "")
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_EMAIL, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.MailTextLine, printFont);
					}
				}

				// if the contact list type is normal draw additionally the more detailed data:
				if (printProperties.contactListType >= ContactListTypes.Detailed)
				{
					if ((contact.CompanyName != null) && (contact.CompanyName != ""))
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_COMPANY, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.CompanyName, printFont);
					}
					if ((contact.Department != null) && (contact.Department != ""))
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_DEPARTMENT, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.Department, printFont);
					}
					if ((contact.JobTitle != null) && (contact.JobTitle != ""))
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_JOBTITLE, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.JobTitle, printFont);
					}
					if (contact.BusinessAddressInfoFilled)
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_BUSINESS_ADDR, printFont);
						string businessAddressString = contact.BusinessAddressInfo;
						// Collapses blank lines: three CRLFs are replaced first, then pairs, so
						// four in a row end up as one.
						businessAddressString = businessAddressString.Replace("\r\n\r\n\r\n", "\r\n");
						businessAddressString = businessAddressString.Replace("\r\n\r\n", "\r\n");
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, businessAddressString, printFont);
					}
					if (contact.PrivateAddressInfoFilled)
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_PRIVATE_ADDR, printFont);
						string privateAddressString = contact.PrivateAddressInfo;
						privateAddressString = privateAddressString.Replace("\r\n\r\n\r\n", "\r\n");
						privateAddressString = privateAddressString.Replace("\r\n\r\n", "\r\n");
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, privateAddressString, printFont);
					}
					if (contact.Birthday != DateTime.MinValue)
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_BIRTHDAY, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.Birthday.ToShortDateString(), printFont);
					}
					if ((contact.WebPage != null) && (contact.WebPage != ""))
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_WEBPAGE, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.WebPage, printFont);
					}
					if (contact.Gender != Contact.GenderBender.Unknown)
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_GENDER, printFont);
						string gender = Strings.GENDER_MALE;
						if (contact.Gender == Contact.GenderBender.Female)
						{
							gender = Strings.GENDER_FEMALE;
						}
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, gender, printFont);
					}
					if ((contact.Language != null) && (contact.Language != ""))
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_LANGUAGE, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.Language, printFont);
					}
					if ((contact.Hobby != null) && (contact.Hobby != ""))
					{
						DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_HOBBY, printFont);
						yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, contact.Hobby, printFont);
					}
					if ((contact.Body != null) && (contact.Body != ""))
					{
						string body = contact.Body;

						// if the body is in richt text, revert to plain text first
						if ((body != null) && (body.StartsWith("{\\rtf")))
						{
							// A body in rich text is converted to plain text through a
							// RichTextBox's Text so the RTF markup is not printed.
							RichTextBox noteBox = new RichTextBox();
							noteBox.Rtf = contact.Body;
							body = noteBox.Text;
						}
						// Converting can leave an empty string, and then the notes label is
						// skipped.
						if ((body != null) && (body != ""))
						{
							DrawStringRightAligned(gfx, subjectColumnPos, yPos, Strings.PRINT_NOTES, printFont);
							yPos += DrawStringToGivenWidth(gfx, contactDataPos, rectangle.Right, yPos, body, printFont);
						}
					}
				}
				yPos += 4;
			}
		}

		/// <summary>
		/// Adds up a contact's printed height for the fit test in PrintContactListPage, measuring
		/// the same fields at the same width. The fields are added in a different order from the
		/// drawing, which does not change the sum.
		/// </summary>
		private int GetContactHeight(Contact contact, Graphics gfx, Rectangle rectangle, PrintPageEventArgs e)
		{
			int yPos = 0;
			int xPos = rectangle.Left;

			int startColumnPos = xPos + 2;


			string testString = Strings.PRINT_MAXLEN_STRING;
			// base shortening off's length
			if (printProperties.contactListType == ContactListTypes.Compact)
			{
				testString = Strings.PRINT_MAXLEN_COMPACTSTRING;
			}
			int subjectColumnPos = startColumnPos + (int)gfx.MeasureString(testString, printFont).Width + 2;

			// add another margin so the contact's fields are indented
			if (printProperties.contactListType == ContactListTypes.Compact)
			{
				subjectColumnPos += 20;
			}
			int contactDataPos = subjectColumnPos + 6;


			// get the current user
			User user = printingUsers[printingUserIndex];




			// header height

			Rectangle userNameRectangle = new Rectangle(xPos, rectangle.Top, rectangle.Width, printFontHeader.Height + 10);
			// The total starts with the header band's height plus 2, before the name line.
			yPos += userNameRectangle.Height + 2;



			yPos += printFont.Height;

			// if the contact list type is compact or normal measure additionally the communication data:
			if (printProperties.contactListType >= ContactListTypes.Compact)
			{
				if (contact.PhoneTextLine != "")
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.PhoneTextLine, printFont);
				}
				if (contact.MailTextLine != "")
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.MailTextLine, printFont);
				}
			}

			// if the contact list type is normal measure additionally the more detailed data:
			if (printProperties.contactListType >= ContactListTypes.Detailed)
			{
				if (contact.Birthday != DateTime.MinValue)
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.Birthday.ToShortDateString(), printFont);
				}
				if (contact.Gender != Contact.GenderBender.Unknown)
				{
					string gender = Strings.GENDER_MALE;
					if (contact.Gender == Contact.GenderBender.Female)
					{
						gender = Strings.GENDER_FEMALE;
					}
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, gender, printFont);
				}
				if ((contact.Language != null) && (contact.Language != ""))
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.Language, printFont);
				}
				if ((contact.WebPage != null) && (contact.WebPage != ""))
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.WebPage, printFont);
				}
				if (contact.PrivateAddressInfoFilled)
				{
					string privateAddressString = contact.PrivateAddressInfo;
					privateAddressString = privateAddressString.Replace("\r\n\r\n\r\n", "\r\n");
					privateAddressString = privateAddressString.Replace("\r\n\r\n", "\r\n");
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, privateAddressString, printFont);
				}
				if ((contact.CompanyName != null) && (contact.CompanyName != ""))
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.CompanyName, printFont);
				}
				if ((contact.Department != null) && (contact.Department != ""))
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.Department, printFont);
				}
				if ((contact.JobTitle != null) && (contact.JobTitle != ""))
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.JobTitle, printFont);
				}
				if (contact.BusinessAddressInfoFilled)
				{
					string businessAddressString = contact.BusinessAddressInfo;
					businessAddressString = businessAddressString.Replace("\r\n\r\n\r\n", "\r\n");
					businessAddressString = businessAddressString.Replace("\r\n\r\n", "\r\n");
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, businessAddressString, printFont);
				}

				if ((contact.Hobby != null) && (contact.Hobby != ""))
				{
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, contact.Hobby, printFont);
				}
				if ((contact.Body != null) && (contact.Body != ""))
				{
					string body = contact.Body;

					// if the body is in richt text, revert to plain text first
					if ((body != null) && (body.StartsWith("{\\rtf")))
					{
						RichTextBox noteBox = new RichTextBox();
						noteBox.Rtf = contact.Body;
						body = noteBox.Text;
					}
					yPos += MeasureHeightGivenWidth(gfx, contactDataPos, rectangle.Right, 0, body, printFont);
				}
			}
			yPos += 4;
			return yPos;
		}

		/// <summary>
		/// Draws text wrapped between left and right in printFont and returns its measured height,
		/// so the caller can advance y by exactly the space used.
		/// </summary>
		private int DrawStringToGivenWidth(Graphics gfx, int left, int right, int y, string txt, Font font)
		{
			gfx.DrawString(txt, printFont, Brushes.Black, new RectangleF(left, y, right - left, 1000));
			return (int)gfx.MeasureString(txt, printFont, right - left).Height;
		}

		/// <summary>
		/// Height printFont text would take when wrapped between left and right, without drawing
		/// it.
		/// </summary>
		private int MeasureHeightGivenWidth(Graphics gfx, int left, int right, int y, string txt, Font font)
		{
			return (int)gfx.MeasureString(txt, printFont, right - left).Height;
		}

		/// <summary>
		/// x is the right edge: the text is moved left by its own measured width.
		/// </summary>
		private void DrawStringRightAligned(Graphics gfx, int x, int y, string txt, Font font)
		{
			int realX = x - (int)gfx.MeasureString(txt, font).Width;
			gfx.DrawString(txt, font, Brushes.Black, realX, y);
		}
		
		/// <summary>
		/// Settings for the next print run. BeginPrint and the page handlers read them, so set them
		/// before opening a preview or print dialog.
		/// </summary>
		public PrintProperties PrintProperties
		{
			get
			{
				return printProperties;
			}
			set
			{
				printProperties = value;
			}
		}

	}	


}
