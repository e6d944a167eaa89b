/*
 * Draws the all-day appointments of each shown day as stacked one-line bars and answers hit tests
 * for that band. DrawToBitmap renders the whole band into a bitmap, records each bar's rectangle
 * in its view's realRect, and, unless the caller asks for an external copy, keeps the bitmap and
 * invalidates. OnPaint then only copies the kept bitmap and overlays the appointment being
 * dragged. GetLocationInfo relies on those realRects, so its results are only as current as the
 * last DrawToBitmap.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.CalendarComponents
{
	/// <summary>
	/// The all-day band of a UserCalendar, between its column header and AreaMain: per day one line
	/// (AllDayLineHeight high) for each all-day appointment, AllDayLines lines in all. Like
	/// AreaMain it paints from a bitmap made by DrawToBitmap, keeps each appointment view's
	/// realRect in day coordinates (right of the time line) for hit testing, and hands its mouse
	/// input to the UserCalendar.
	/// </summary>
	public class AreaAllDay : UserControl
	{
		/// <summary>
		/// The line count set through AllDayLines; the control's Height is derived from it.
		/// </summary>
		private int allDayLines;
		/// <summary>
		/// The bitmap last kept by DrawToBitmap. It is owned here and disposed when replaced.
		/// </summary>
		private Bitmap bitmap;

		public AreaAllDay()
		{
			// All painting happens in OnPaint with double buffering, and no separate background
			// erase runs first.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		private UserCalendar ParentUserCalendar
		{
			// This is null until the control sits inside a UserCalendar. Members that use it
			// either check for null or run inside try/catch.
			get { return Parent as UserCalendar; }
		}

		/// <summary>
		/// The number of lines; the band is that many all-day lines high (0 hides it).
		/// </summary>
		public int AllDayLines
		{
			get { return allDayLines; }
			set
			{
				allDayLines = value;
				// Without a parent the line height is unknown, so Height stays as it is until a
				// later set; with a parent, e.g. 3 lines at height 20 give 60 pixels.
				if (ParentUserCalendar != null)
					Height = value * ParentUserCalendar.AllDayLineHeight;
			}
		}

		/// <summary>
		/// Fills the ref results for a point given in UserCalendar coordinates. The area is always
		/// AllDayArea, and dayIndex and hitTime come from the x position alone. hitAppo is the
		/// first all-day appointment of that day whose realRect contains the point, or null. An
		/// exception is logged and leaves whatever was already assigned.
		/// </summary>
		internal void GetLocationInfo(Point pointOnUserCalendar, ref CalendarArea calendarArea, ref DateTime hitTime, ref int dayIndex, ref Appointment hitAppo)
		{
			try
			{
				calendarArea = CalendarArea.AllDayArea;
				hitAppo = null;
				Point pointClient = PointToClient(ParentUserCalendar.PointToScreen(pointOnUserCalendar));
				// realRect is stored without the time-line offset, so the point is shifted the
				// same way; e.g. TimeLineWidth 50, DayWidth 100 and client x 260 give day x 210
				// and dayIndex 2.
				Point dayPoint = new Point(pointClient.X - ParentUserCalendar.TimeLineWidth, pointClient.Y);
				dayIndex = dayPoint.X / ParentUserCalendar.DayWidth;
				hitTime = ParentUserCalendar.Start.Date.AddDays(dayIndex);
				// A point past the last day, or one found before any views exist, still gets a day
				// and a date but no appointment.
				if (ParentUserCalendar.AppointmentViews == null || dayIndex >= ParentUserCalendar.AppointmentViews.Length)
					return;
				foreach (Appointment appo in ((OrderedDictionary)ParentUserCalendar.Appointments[dayIndex]).Values)
				{
					AppointmentView view = ParentUserCalendar.AppointmentViews[dayIndex][appo] as AppointmentView;
					if (appo.IsAllDayEvent && view != null && view.realRect.Contains(dayPoint))
					{
						hitAppo = appo;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Draws the band, leaving out exceptDragging (drawn by OnPaint while it is dragged). The
		/// bitmap is kept for painting unless externalOnly. Returns null on failure.
		/// </summary>
		internal Bitmap DrawToBitmap(Appointment exceptDragging, bool externalOnly)
		{
			try
			{
				UserCalendar calendar = ParentUserCalendar;
				if (calendar == null || Width <= 0 || Height <= 0)
					return null;
				// A new bitmap is made on each call. It either becomes the kept bitmap or goes to
				// the caller, who then owns it.
				Bitmap bmp = new Bitmap(Width, Height);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					if (Controller.ConfigLocal != null)
						g.TextRenderingHint = Controller.ConfigLocal.textRenderingHint;
					g.Clear(BackColor);
					if (calendar.CalendarMode == CalendarMode.Detailed && calendar.Appointments != null)
					{
						int lineHeight = calendar.AllDayLineHeight;
						int timeLine = calendar.TimeLineWidth;
						DateTime date = calendar.Start;
						// The loop stops at whichever runs out first: the per-day appointment
						// collections or the days up to End.
						for (int dayIndex = 0; dayIndex < calendar.Appointments.Length && date <= calendar.End; dayIndex++, date = date.AddDays(1))
						{
							// Day cells start after the time line plus DayPadding and are
							// InnerDayWidth wide. The height is Height - 1 because DrawRectangle
							// covers one pixel more than the size, which keeps the bottom border
							// inside the bitmap.
							Rectangle dayRect = new Rectangle(timeLine + calendar.DayPadding + dayIndex * calendar.DayWidth, 0, calendar.InnerDayWidth, Height - 1);
							bool weekend = date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
							g.FillRectangle(weekend ? calendar.DetailedWeekendBackBrush : calendar.DetailedBackBrush, dayRect);
							g.DrawRectangle(Pens.LightGray, dayRect);

							// Lines are counted per day in the order of that day's collection,
							// counting only all-day appointments, so the nth one sits at y = n *
							// lineHeight + 1.
							int line = 0;
							foreach (Appointment appo in ((OrderedDictionary)calendar.Appointments[dayIndex]).Values)
							{
								if (!appo.IsAllDayEvent)
									continue;
								Rectangle appoRect = new Rectangle(dayRect.X - timeLine, line * lineHeight + 1, dayRect.Width, lineHeight - 2);
								line++;
								AppointmentView view = calendar.AppointmentViews[dayIndex][appo] as AppointmentView;
								if (view != null)
									view.realRect = appoRect;
								// The dragged appointment keeps its rectangle for hit testing but
								// is left out of the bitmap, and OnPaint draws it from its view's
								// rectangle instead.
								if (appo == exceptDragging)
									continue;
								appoRect.Offset(timeLine, 0);
								PaintAppointment(g, appoRect, appo, false, view != null && view.selected, dayIndex);
							}
						}
					}
				}
				// With externalOnly the kept bitmap is untouched, and the caller owns the returned
				// one.
				if (!externalOnly)
				{
					// The previous bitmap is disposed before it is replaced.
					if (bitmap != null) bitmap.Dispose();
					bitmap = bmp;
					Invalidate();
				}
				return bmp;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Draws one bar: the background, the border, a 5-pixel category stripe at the left, the
		/// category image if there is one, then the resolved subject. The colors and alpha come
		/// from the calendar's GetAppointmentColors, which takes transparency, selection and
		/// overlay mode into account.
		/// </summary>
		private void PaintAppointment(Graphics gfx, Rectangle appoRect, Appointment appo, bool transparent, bool selected, int dayIndex)
		{
			UserCalendar calendar = ParentUserCalendar;
			byte alpha;
			Color baseColor;
			Color borderColor;
			calendar.GetAppointmentColors(appo, transparent, selected, calendar.parentMap.OverlayMode, dayIndex, out alpha, out baseColor, out borderColor);
			Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);

			using (SolidBrush backBrush = new SolidBrush(baseColor))
				gfx.FillRectangle(backBrush, appoRect);
			using (Pen borderPen = new Pen(Color.FromArgb(alpha, borderColor)))
				gfx.DrawRectangle(borderPen, appoRect);
			using (SolidBrush categoryBrush = new SolidBrush(Color.FromArgb(alpha, category.Color)))
				gfx.FillRectangle(categoryBrush, appoRect.Left + 1, appoRect.Top + 1, 5, appoRect.Height - 1);

			// Clipping keeps the image and the subject inside the bar, and ResetClip afterwards
			// restores the full area for later drawing.
			gfx.SetClip(appoRect);
			// The text starts 8 pixels in, past the stripe, and moves right by the image width
			// when an image is drawn.
			int x = appoRect.Left + 8;
			if (category.Image != null)
			{
				gfx.DrawImage(category.Image, x - 1, appoRect.Top + 1, category.Image.Width, category.Image.Height);
				x += category.Image.Width;
			}
			string subject = appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance);
			gfx.DrawString(subject, Font, Brushes.Black, new RectangleF(x, appoRect.Top + 2, appoRect.Right - x, appoRect.Height - 2));
			gfx.ResetClip();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				UserCalendar calendar = ParentUserCalendar;
				if (calendar == null)
					return;
				// Before the first DrawToBitmap there is no bitmap, so the band is only cleared.
				if (bitmap != null)
					e.Graphics.DrawImageUnscaled(bitmap, 0, 0);
				else
					e.Graphics.Clear(BackColor);

				// The appointment being dragged over this band, half transparent on one line.
				if (calendar.currentMouseAction > UserCalendar.MouseActions.None && calendar.actionAppo != null
					&& calendar.controlUnderMouse == this && calendar.actionAppoView != null)
				{
					Rectangle dragRect = calendar.actionAppoView.realRect;
					int lineHeight = calendar.AllDayLineHeight;
					// The dragged bar keeps its x from realRect, shifted past the time line, but
					// its y is clamped so the whole line stays inside the band; e.g. Height 60,
					// line height 20 and a realRect y of 55 give y 40.
					int y = Math.Max(0, Math.Min(dragRect.Y, Height - lineHeight));
					PaintAppointment(e.Graphics, new Rectangle(dragRect.X + calendar.TimeLineWidth, y + 1, calendar.InnerDayWidth, lineHeight - 2), calendar.actionAppo, true, false, 0);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void ForwardMouseEvent(UserCalendar.MouseEventTypes type, MouseEventArgs e)
		{
			UserCalendar calendar = ParentUserCalendar;
			if (calendar != null && calendar.MouseEvent != null)
				calendar.MouseEvent(type, calendar.PointToClient(PointToScreen(e.Location)), e);
		}

		/// <summary>
		/// Each mouse override runs the base handler, which raises the control's own event, before
		/// forwarding.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			ForwardMouseEvent(UserCalendar.MouseEventTypes.Click, e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			ForwardMouseEvent(UserCalendar.MouseEventTypes.DoubleClick, e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			ForwardMouseEvent(UserCalendar.MouseEventTypes.Move, e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			ForwardMouseEvent(UserCalendar.MouseEventTypes.Down, e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			ForwardMouseEvent(UserCalendar.MouseEventTypes.Up, e);
		}
	}
}
