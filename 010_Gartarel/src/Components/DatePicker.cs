/*
 * Draws a vertical stack of month calendars, each with a week-number column, and lets the user
 * pick a day, a dragged range or a whole week, reporting the result through delegates. Painting
 * computes the layout values (monthHeight, dayRowHeight and the arrow rectangles) that the mouse
 * handlers later use to turn a pointer position back into a date, so hit-testing depends on at
 * least one paint having run. Mouse down anchors a drag at the clicked day, mouse move grows or
 * shrinks the range around that anchor, and mouse up or leaving the control ends it and raises
 * TimeRangeChanged. Ranges longer than seven days are passed through the EvbeBex.Utilities week
 * helpers before being reported. Colours and arrow images come from Controller.ConfigLocal and the
 * DotNetBar colour table via AdaptToConfig.
 */
#region Using
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using System;
using DevComponents.DotNetBar;
#endregion

namespace Gartarel.Components
{
	/// <summary>
	/// Summary description for DatePicker.
	/// </summary>
	public class DatePicker : System.Windows.Forms.UserControl
	{
		#region Variables

      /// <summary>
      /// Signature of TimeRangeChanged: receives the first and last selected day after a
      /// week-column click, or when a drag ends on mouse up or mouse leave.
      /// </summary>
      public delegate void TimeRangeChangedDelegate(DateTime firstSelected, DateTime lastSelected);

      /// <summary>
      /// Value of state while a drag selection is in progress; OnMouseMove only changes the range
      /// in this state, and mouse up or leave resets it.
      /// </summary>
      private readonly int ST_SELECTING = 1;

      /// <summary>
      /// Signature of visibleMonthsChanged, which OnPaint invokes with StartDate and
      /// LastDisplayedDate when the shown span reaches beyond the span last reported.
      /// </summary>
      public delegate void VisibleMonthsChangedDelegate(DateTime firstVisibleDate, DateTime lastVisibleDate);



      /// <summary>
      /// Plain public field, not an event; null means no listener, and OnPaint checks for null
      /// before calling it.
      /// </summary>
      public VisibleMonthsChangedDelegate visibleMonthsChanged = null;

			/// <summary>
			/// Backing field of TimeRangeChanged; every call site checks it for null first.
			/// </summary>
			private DatePicker.TimeRangeChangedDelegate timeRangeChangedDelegate = null;
			/// <summary>
			/// Once set through StartDate this is the first day of a month; the top painted month
			/// and every month row in hit-testing are counted from it.
			/// </summary>
			private DateTime startDate = DateTime.Today;
			/// <summary>
			/// Bounds last passed to visibleMonthsChanged. Starting at DateTime.Now means a
			/// StartDate earlier than the moment of construction fires the callback on the first
			/// paint.
			/// </summary>
			private DateTime oldVisibleStart = DateTime.Now;
			private DateTime oldVisibleEnd = DateTime.Now;
			/// <summary>
			/// Inclusive selected range; with both ends at MinValue, no painted day falls inside
			/// it, so nothing is highlighted.
			/// </summary>
			private DateTime firstSelected = DateTime.MinValue;
			private DateTime lastSelected = DateTime.MinValue;
			/// <summary>
			/// Day under the pointer at mouse down; OnMouseMove keeps it as the fixed end of the
			/// dragged range.
			/// </summary>
			private DateTime mouseDownHitDate = DateTime.MinValue;
			private Font normalFont;
			private Font kwFont;
			private Font markedFont;
			private Color normalBackColor;
			private Color borderColor;
			private Color subHeaderBackColor = Color.Snow;
			private Color selectionBackColor;
			private Color currentDateColor = Color.Firebrick;
			private Color currentDateBackColor;
			private Color headerFontColor;
			private Color gradientColorTop;
			private Color gradientColorBottom;
			private Image arrowLeft;
			private Image arrowRight;
			/// <summary>
			/// Horizontal inset of the calendar box; in this class it is only ever set to zero, in
			/// the constructor and on every resize.
			/// </summary>
			private int sideMargin;
			/// <summary>
			/// Width of the week-number column, measured in the constructor as the width of "55" in
			/// the normal font plus 4 pixels.
			/// </summary>
			private int kwColumnWidth;
			/// <summary>
			/// Width of the seven shortest day names, each followed by two spaces; together with
			/// kwColumnWidth it sets the minimum box width used by BoxWidth.
			/// </summary>
			private int weekWidth;
			private int topMargin = 0;
			private int verticalSpacing;
			private Brush normalFontBrush;
			private Brush kwFontBrush;
			private Brush markedFontBrush;
			private LinearGradientBrush headerBrush;
			/// <summary>
			/// headerHeight and subHeaderHeight are derived from the font in the NormalFont setter.
			/// </summary>
			private int headerHeight;
			private int subHeaderHeight;
			/// <summary>
			/// Set from the font height at the end of PaintMonth; GetDateAtPosition and
			/// GetWeekAtPosition divide by it, so they need a completed paint.
			/// </summary>
			private int dayRowHeight;
			/// <summary>
			/// Computed in OnPaint and zero until the first paint; SetSelectedRange and
			/// LastDisplayedDate check for zero before dividing by it.
			/// </summary>
			private int monthHeight;
			private int state;
			/// <summary>
			/// Never assigned, so it keeps the int default of zero, which is also the initial value
			/// of state.
			/// </summary>
			private readonly int ST_NORMAL;
			/// <summary>
			/// Arrow hit areas in control coordinates; PaintMonth rewrites them for every month it
			/// paints, and OnMouseDown tests clicks in the header band against them.
			/// </summary>
			private Rectangle leftArrowRect;
			private Rectangle rightArrowRect;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

		#endregion Variables

		/// <summary>
		/// Sets up a double-buffered, owner-drawn, transparent control, then measures the
		/// week-number and weekday columns. The measurements use the culture from
		/// Controller.ConfigLocal, so configuration must be loaded before construction for
		/// weekWidth to be meaningful.
		/// </summary>
		public DatePicker()
		{
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.Opaque, false);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = Color.Transparent;
			// The NormalFont setter also builds the bold and italic fonts, the brushes and the
			// header heights, so it must run before anything is measured or painted.
			this.NormalFont = new System.Drawing.Font("Arial", 9.0F);

         this.StartDate = DateTime.Today;
         this.FirstSelected = DateTime.MinValue;
         this.LastSelected = DateTime.MinValue;
         this.subHeaderBackColor = Color.Snow;
         this.CurrentDateColor = Color.Firebrick;
         this.TopMargin = 0;
         this.sideMargin = 0;
         // Sample line of all seven shortest day names; its measured width becomes the minimum
         // width of the day grid.
         string cwTest = "";
         if (Controller.ConfigLocal != null)
         for (int i = 1; i < 8; i++)
         {
            // ShortestDayNames is indexed by DayOfWeek, where Sunday is 0, so i running 1 to 7
            // visits Monday through Saturday and the 7 is mapped back to Sunday at index 0.
            int fdwInt = i;
            if (fdwInt == 7)
               fdwInt = 0;
            cwTest += Controller.ConfigLocal.CurrentCulture.DateTimeFormat.ShortestDayNames[fdwInt] + "  ";
         }
         this.kwColumnWidth = (int)this.CreateGraphics().MeasureString("55", this.normalFont).Width + 4;
         // When ConfigLocal is null, cwTest stays empty and weekWidth is the measured width of an
         // empty string.
         this.weekWidth = (int)this.CreateGraphics().MeasureString(cwTest, this.normalFont).Width;
         this.SizeChanged += new EventHandler(DatePicker_SizeChanged);
         // Colours and arrow images are applied last, after the fonts and widths are in place.
         AdaptToConfig();
		}

      /// <summary>
      /// Copies theme colours and arrow images into the fields used by PaintMonth; it does not
      /// repaint itself. Any exception is logged and leaves the fields assigned after the failing
      /// line unchanged.
      /// </summary>
      public void AdaptToConfig()
      {
         try
         {
            // Without configuration the colour fields that have no initialiser keep the default
            // Color value and both arrow images stay null, which makes PaintMonth draw triangle
            // arrows.
            if (Controller.ConfigLocal == null)
               return;
            this.gradientColorTop = ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start;
            this.gradientColorBottom = ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End;

            this.normalBackColor = Color.White;
            this.borderColor = Controller.ConfigLocal.mainForeColor;
            this.subHeaderBackColor = Controller.ConfigLocal.veryLightBackColor;
            // Looks up the named entry in the DotNetBar button colour table; if the key is
            // missing, the exception skips every assignment below and is logged.
            this.selectionBackColor = ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].MouseOver.BottomBackground.End;
            this.currentDateColor = Controller.ConfigLocal.mainForeColor;
            this.currentDateBackColor = Color.White;
            this.headerFontColor = Color.Black;

            // The "Sophistique" theme gets its own arrow images; every other theme name uses the
            // Plastic set.
            if (Controller.ConfigLocal.currentTheme == "Sophistique")
            {
               this.arrowLeft = Gartarel.Resources.Sophistique.Images.Pfeil_links_neu;
               this.arrowRight = Gartarel.Resources.Sophistique.Images.Pfeil_rechts_neu;
            }
            else
            {
               this.arrowLeft = Gartarel.Resources.Plastic.Images.Pfeil_links;
               this.arrowRight = Gartarel.Resources.Plastic.Images.Pfeil_rechts;
            }
         }
         catch (Exception x)
         {
            Debug.WriteLogLine(x);
         }
      }

      #region Events
      /// <summary>
      /// Resets the inset and repaints at once, because BoxWidth and ColWidth are derived from the
      /// current Width on every paint.
      /// </summary>
      private void DatePicker_SizeChanged(object sender, EventArgs e)
      {
         sideMargin = 0;
         
         this.Refresh();
      }
      /// <summary>
      /// Callback for completed selections; it is not raised by SetSelectedRange or by the
      /// FirstSelected and LastSelected setters.
      /// </summary>
      public DatePicker.TimeRangeChangedDelegate TimeRangeChanged
      {
         get { return this.timeRangeChangedDelegate; }
         set { this.timeRangeChangedDelegate = value; }
      }

      /// <summary>
      /// Maps a pointer position to a day inside a painted month grid. It returns false for
      /// headers, for the blank cells before the 1st and after the last day, and for points right
      /// of the seventh column. Example with topMargin 0, monthHeight 146, headers 19 and 17,
      /// dayRowHeight 15, kwColumnWidth 20 and ColWidth 23: the point (80, 200) gives month 1, y
      /// offset 18 and row 1, x 60 and column 3, index 10. With a leading offset of 2 this is day
      /// 8.
      /// </summary>
      private bool GetDateAtPosition(int realX, int realY, ref DateTime hitDate)
		{
         int monthHitted, monthRealX, dayInMonthOffset, day, index, endOffset;
         DateTime month, monthFirstDay;
         // Integer division picks the month block: each month occupies monthHeight pixels below
         // topMargin.
         monthHitted = (realY - this.topMargin) / this.monthHeight;
         // Despite its name this holds the vertical offset inside the day grid of the hit month,
         // after both header bands; a negative value means the pointer is on a header.
         monthRealX = realY - monthHitted * this.monthHeight - this.topMargin - this.headerHeight - this.subHeaderHeight;
			realX = realX - this.sideMargin - this.kwColumnWidth;
         // Columns are 1-based after this, so index counts cells from the top-left cell as 1.
         if (monthRealX < 0 || realX < 0 || realX > 7 * this.ColWidth)
            return false;
			dayInMonthOffset = realX / this.ColWidth + 1;
         day = monthRealX / dayRowHeight;
         index = dayInMonthOffset + day * 7;

         
         month = startDate.AddMonths(monthHitted);
         // Walks forward from six days before the 1st to the first day of the culture's week. This
         // finds the start of the week that contains the 1st, so endOffset is the number of blank
         // leading cells, 0 to 6.
         monthFirstDay = month.AddDays(-6);
         while (monthFirstDay.DayOfWeek != Controller.ConfigLocal.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
            monthFirstDay = monthFirstDay.AddDays(1d);
         // Example: with weeks starting Monday and a month starting Wednesday, the walk stops on
         // the Monday two days before the 1st, so endOffset is 2.
         endOffset = (int)(month - monthFirstDay).TotalDays;

         // The cell number minus the blank cells is the day of the month; values outside 1 to
         // DaysInMonth are blank cells.
         if (index - endOffset > 0 && index - endOffset <= DateTime.DaysInMonth(month.Year, month.Month))
         {
            hitDate = new DateTime(month.Year, month.Month, index - endOffset);
            return true;
         }
         else
            return false;
		}
      /// <summary>
      /// Maps a click in the week-number column to the first day of that row's week. On failure it
      /// returns false and leaves hitDate unchanged, so callers that pass DateTime.MinValue can
      /// test for it.
      /// </summary>
      private bool GetWeekAtPosition(int realX, int realY, ref DateTime hitDate)
      {
         int monthHitted, monthRealX, dayInMonthOffset, day, index, endOffset;
         DateTime month, monthFirstDay;
         monthHitted = (realY - this.topMargin) / this.monthHeight;
         monthRealX = realY - monthHitted * this.monthHeight - this.topMargin - this.headerHeight - this.subHeaderHeight;
         // sideMargin is not subtracted here, so x is relative to the start of the day grid only
         // when the inset is zero.
         realX = realX - this.kwColumnWidth;
         // A click left of the grid gives zero or a negative column, and the clamp moves it to
         // column 1, the first day of the row's week.
         dayInMonthOffset = Math.Max(realX / this.ColWidth + 1, 1);
         day = monthRealX / dayRowHeight;
         index = dayInMonthOffset + day * 7;

         month = startDate.AddMonths(monthHitted);
         monthFirstDay = month.AddDays(-6);
         while (monthFirstDay.DayOfWeek != Controller.ConfigLocal.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
            monthFirstDay = monthFirstDay.AddDays(1d);
         endOffset = (int)(month - monthFirstDay).TotalDays;

         // Only rows past the end of the month are rejected; leading blank cells in the first row
         // are still accepted.
         if (index - endOffset <= DateTime.DaysInMonth(month.Year, month.Month))
         {
            if (index - endOffset > 0)
            {
               hitDate = new DateTime(month.Year, month.Month, index - endOffset);
            }
            else
            {
               // In the first row, the week starts before the 1st, so the result is the 1st minus
               // the leading offset, which is the week-start date found above.
               DateTime monthFirstDay2 = new DateTime(month.Year, month.Month, 1);
               hitDate = monthFirstDay2.AddDays(-endOffset);
            }
            return true;
         }
         else
            return false;
      }
      #endregion

		/// <summary>
		/// Sets the range from code and scrolls the view only when the whole range lies outside the
		/// visible months. It repaints but does not invoke TimeRangeChanged.
		/// </summary>
		public void SetSelectedRange(DateTime first, DateTime last)
		{
         // A span of more than six days, meaning more than one week, is widened at both ends by
         // the EvbeBex.Utilities week helpers; a seven-day week from the week column passes
         // through unchanged.
         if ((last - first).TotalDays > 6)
         {
            first = EvbeBex.Utilities.GetWeekStartBeforeDate(first);
            last = EvbeBex.Utilities.GetWeekEndAfterDate(last);
         }
			this.firstSelected = first;
			this.lastSelected = last;
         int visibleMonths;
         DateTime lastVisibleDate;
         // Before the first paint monthHeight is zero, and the view is not moved.
         if (monthHeight != 0)
         {
            visibleMonths = this.Height / monthHeight;
            lastVisibleDate = startDate.AddMonths(visibleMonths).AddDays(-1);
            // Example: with StartDate on 1 March and two visible months, lastVisibleDate is 30
            // April, so a range starting 5 May moves StartDate to 1 May.
            if (first > lastVisibleDate || last < startDate)
               this.StartDate = first;
         }
			this.Refresh();
		}

      /// <summary>
      /// Last moment of the displayed span. With StartDate on 1 March and two months fitting, it
      /// returns 31 May at 23:59, one month past the last painted month; before the first paint it
      /// returns MinValue.
      /// </summary>
      public DateTime LastDisplayedDate
      {
         get 
         {
            if (this.monthHeight == 0)
               return DateTime.MinValue;
            int visibleMonths = (this.Height - topMargin) / monthHeight;
            DateTime lastVisibleDate = this.startDate.AddMonths(visibleMonths + 1).AddMinutes(-1);
            return lastVisibleDate;
         }
      }

      #region Properties

      /// <summary>
      /// Normalises any date to the first of its month and repaints, so navigation and hit-testing
      /// can count whole months from it.
      /// </summary>
      public DateTime StartDate
      {
         get { return this.startDate; }
         set
         {
            // A value already on day 1 is stored as given, including any time of day; other values
            // get a midnight first-of-month date.
            if (value.Day == 1)
               this.startDate = value;
            else
               this.startDate = new DateTime(value.Year, value.Month, 1);
            this.Refresh();
         }
      }

      public DateTime FirstSelected
      {
         get { return this.firstSelected; }
         set
         {
            // Stored as given without week widening; the change shows on the repaint.
            this.firstSelected = value;
            this.Refresh();
         }
      }
      public DateTime LastSelected
      {
         get { return this.lastSelected; }
         set
         {
            this.lastSelected = value;
            this.Refresh();
         }
      }

         /// <summary>
         /// Setting the font rebuilds the bold font for days with appointments, the italic font for
         /// week numbers and the brushes, and resizes both header bands. Brushes take the ForeColor
         /// in effect at that moment.
         /// </summary>
         private Font NormalFont
         {
            get { return this.normalFont; }
            set
            {
               this.normalFont = value;
               this.markedFont = new Font(this.normalFont, FontStyle.Bold);
               this.normalFontBrush = new SolidBrush(this.ForeColor);
               this.kwFont = new Font(this.normalFont, FontStyle.Italic);
               this.kwFontBrush = new SolidBrush(Color.Gray);
               this.markedFontBrush = new SolidBrush(this.ForeColor);

               // Example: a font height of 15 gives a headerHeight of 19 and a subHeaderHeight of
               // 17.
               this.headerHeight = value.Height + 4;
               this.subHeaderHeight = normalFont.Height + 2;
               this.Refresh();
            }
         }

         private Font MarkedFont
         {
            get { return this.markedFont; }
         }
         /// <summary>
         /// Pixels subtracted from each month's painted height in OnPaint, leaving a gap below each
         /// month; setting it does not repaint.
         /// </summary>
         public int VerticalSpacing
         {
            get { return this.verticalSpacing; }
            set { this.verticalSpacing = value; }
         }
         private Color GradientColorTop
         {
            get { return this.gradientColorTop; }
            set
            {
               this.gradientColorTop = value;
               this.Refresh();
            }
         }
         private Color GradientColorBottom
         {
            get { return this.gradientColorBottom; }
            set
            {
               this.gradientColorBottom = value;
               this.Refresh();
            }
         }
         private Color HeaderFontColor
         {
            get { return this.headerFontColor; }
            set
            {
               this.headerFontColor = value;
               this.Refresh();
            }
         }
         private Color NormalBackColor
         {
            get { return this.normalBackColor; }
            set
            {
               this.normalBackColor = value;
               this.Refresh();
            }
         }
         private Color BorderColor
         {
            get { return this.borderColor; }
            set
            {
               this.borderColor = value;
               this.Refresh();
            }
         }

         private Color CurrentDateBackColor
         {
            get { return this.currentDateBackColor; }
            set
            {
               this.currentDateBackColor = value;
               this.Refresh();
            }
         }
         private Color SelectionBackColor
         {
            get { return this.selectionBackColor; }
            set
            {
               this.selectionBackColor = value;
               this.Refresh();
            }
         }

         private Color SubHeaderBackColor
         {
            get { return this.subHeaderBackColor; }
            set
            {
               this.subHeaderBackColor = value;
               this.Refresh();
            }
         }
         private Color CurrentDateColor
         {
            get { return this.currentDateColor; }
            set
            {
               this.currentDateColor = value;
               this.Refresh();
            }
         }

         private int TopMargin
         {
            get { return this.topMargin; }
            set
            {
               this.topMargin = value;
               this.Refresh();
            }
         }
         /// <summary>
         /// Neither image setter repaints, so a change shows on the next paint.
         /// </summary>
         private Image ArrowLeft
         {
            get { return this.arrowLeft; }
            set
            {
               this.arrowLeft = value;
           }
         }
         private Image ArrowRight
         {
            get { return this.arrowRight; }
            set
            {
               this.arrowRight = value;
            }
         }
      #endregion

        # region Draw
      /// <summary>
      /// Reports visible-span growth, recomputes monthHeight, then paints as many whole months as
      /// fit below topMargin. The first month gets the navigation arrows. Exceptions during
      /// painting are logged instead of propagating.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         try 
         { 
         // LastDisplayedDate is read before monthHeight is recomputed below, so it uses the
         // previous paint's layout. The callback fires only when the span extends past the
         // recorded bounds, not when it shrinks inside them.
         if (this.StartDate < oldVisibleStart || this.LastDisplayedDate > oldVisibleEnd)
         {
            if (this.visibleMonthsChanged != null)
               visibleMonthsChanged(this.StartDate, this.LastDisplayedDate);
            this.oldVisibleStart = this.StartDate;
            this.oldVisibleEnd = this.LastDisplayedDate;
         }
         base.OnPaint(e);

			Graphics gfx = e.Graphics;
            // Six day rows are always reserved plus 20 pixels of padding. Example: with a font
            // height of 15, 19 + 17 + 90 + 20 gives 146.
            monthHeight = this.headerHeight + this.subHeaderHeight + 6 * this.normalFont.Height + 20;// Puffer unter der Tabelle
            // Only whole months are painted; with a height of 280 and a monthHeight of 146, one
            // month fits.
            int visibleMonths = (this.Height - this.topMargin) / monthHeight;
            for (int i = 0; i < visibleMonths; i++)
               this.PaintMonth(gfx, this.topMargin + i * monthHeight, monthHeight - this.VerticalSpacing, this.StartDate.AddMonths(i), i == 0);
         }
         catch (Exception iron)
         {
            Debug.WriteLogLine(iron);
         }
		}

		/// <summary>
		/// Uses the control width minus the insets and one pixel for the right border line, but
		/// never less than the measured week-number and weekday widths. Example: Width 184, inset 0
		/// and a minimum of 170 give 183.
		/// </summary>
		private int BoxWidth
		{
         get 
         {
            if (this.Width > kwColumnWidth + 2 * sideMargin + weekWidth)
            {
               return this.Width - 2 * sideMargin - 1;
            }
            else
               return kwColumnWidth + weekWidth;
         }
		}

		/// <summary>
		/// Integer division drops the remainder, so the seven columns may leave a few unused pixels
		/// at the right. Example: (183 - 0 - 20) / 7 gives 23.
		/// </summary>
		private int ColWidth
		{
			get
			{
				return (this.BoxWidth - 2 * this.sideMargin - this.kwColumnWidth) / 7;
			}
		}

		/// <summary>
		/// Paints one month: header with month name, optional arrows, weekday row, week-number
		/// column, day grid with selection, today and appointment marks, and frame lines. It also
		/// stores the arrow rectangles and dayRowHeight that the mouse handlers read.
		/// </summary>
		private void PaintMonth(Graphics gfx, int top, int height, DateTime month, bool topmost)
      {         
         try
         {
            if (Controller.ConfigLocal != null)
               gfx.TextRenderingHint = Controller.ConfigLocal.textRenderingHint;
            int monthInYearTextPosY = top;
            int monthInYearWidth;
            int arrowWidth;
            int arrowPad = 4;
            int arrowRectY = 1;

            // Calculate the arrows
            monthInYearWidth = (int)gfx.MeasureString(month.ToString("MMMM yyyy"), this.normalFont).Width;
            arrowWidth = this.normalFont.Height;
            arrowWidth = arrowWidth - 2;
            // Default arrow squares the size of the font height minus 2, one pixel from the top of
            // the control; they are replaced below for the topmost month when images exist.
            leftArrowRect = new Rectangle(arrowPad + this.sideMargin, arrowRectY, arrowWidth, arrowWidth);
            rightArrowRect = new Rectangle(this.sideMargin + this.BoxWidth - arrowWidth - arrowPad, arrowRectY, arrowWidth, arrowWidth);

            // The gradient spans only this month's header band, from top down by headerHeight.
            headerBrush = new LinearGradientBrush(new Point(0, top), new Point(0, top + this.headerHeight), this.gradientColorTop, this.gradientColorBottom);
            Pen borderPen = new Pen(this.borderColor);
            string monthInYear = month.ToString("MMMM yyyy");
            // Glass themes draw the header and its centred text through ComponentTools; all other
            // themes fill the gradient and draw white text with border lines.
            if (Controller.ConfigLocal != null && Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
            {
               ComponentTools.PaintHorizontalGlasBar(
                  Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start,
                  Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End,
                  Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionBottomBackground.Start,
                  Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionBottomBackground.End,
                  Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionText,
                  gfx,
                  new Rectangle(this.sideMargin, top, this.BoxWidth + 1, headerHeight), 
                  monthInYear, 
                  this.normalFont,
                  true);
            }
            else
            {
               gfx.FillRectangle(
                  headerBrush,
                  this.sideMargin,
                  top,
                  this.BoxWidth,
                  headerHeight);

               // Centres the text vertically in the header band.
               int monthInYearTextPosY2 = monthInYearTextPosY + this.headerHeight / 2 - this.normalFont.Height / 2;
               gfx.DrawString(
                  monthInYear,
                  this.normalFont,
                  Brushes.White,
                  this.sideMargin + (kwColumnWidth + weekWidth) / 2 - monthInYearWidth / 2,
                  monthInYearTextPosY2);
               monthInYearTextPosY += this.normalFont.Height;

               //Frame
               gfx.DrawLine(borderPen, this.sideMargin, top, this.sideMargin + this.BoxWidth, top);
               gfx.DrawLine(borderPen, this.sideMargin, top + this.headerHeight, this.sideMargin + this.BoxWidth, top + this.headerHeight);
            }

            // Only the first painted month gets arrows, because OnMouseDown only tests clicks in
            // the band above headerHeight.
            if (topmost)
            {
               if (arrowLeft != null && arrowRight != null)
               {
                  // Arrow squares take the image height and are centred vertically in the header.
                  arrowWidth = arrowLeft.Height;
                  arrowRectY = this.headerHeight / 2 - arrowWidth / 2;
                  leftArrowRect = new Rectangle(arrowPad + this.sideMargin, arrowRectY, arrowWidth, arrowWidth);
                  rightArrowRect = new Rectangle(this.BoxWidth - arrowWidth - arrowPad, arrowRectY, arrowWidth, arrowWidth);	
                  gfx.DrawImage(arrowLeft, leftArrowRect.X, leftArrowRect.Y, arrowWidth, arrowWidth);
                  gfx.DrawImage(arrowRight, rightArrowRect.X, rightArrowRect.Y, arrowWidth, arrowWidth);
               }
               else
               {
                  // Without images, filled triangles in CurrentDateColor are drawn inside the
                  // font-sized default rectangles.
                  SolidBrush currentArrowBrush = new SolidBrush(CurrentDateColor);
                  GraphicsPath arrowPath = new GraphicsPath();
                  arrowPath.AddLine(leftArrowRect.X, leftArrowRect.Y + leftArrowRect.Height / 2, leftArrowRect.X + leftArrowRect.Width, leftArrowRect.Y);
                  arrowPath.AddLine(leftArrowRect.X + leftArrowRect.Width, leftArrowRect.Y, leftArrowRect.X + leftArrowRect.Width, leftArrowRect.Y + leftArrowRect.Height);
                  arrowPath.AddLine(leftArrowRect.X + leftArrowRect.Width, leftArrowRect.Y + leftArrowRect.Height, leftArrowRect.X, leftArrowRect.Y + leftArrowRect.Height / 2);
                  gfx.FillPath(currentArrowBrush, arrowPath);

                  GraphicsPath arrowPath2 = new GraphicsPath();
                  arrowPath2.AddLine(rightArrowRect.X, rightArrowRect.Y, rightArrowRect.X + rightArrowRect.Width, rightArrowRect.Y + rightArrowRect.Height / 2);
                  arrowPath2.AddLine(rightArrowRect.X + rightArrowRect.Width, rightArrowRect.Y + rightArrowRect.Height / 2, rightArrowRect.X, rightArrowRect.Y + rightArrowRect.Height);
                  arrowPath2.AddLine(rightArrowRect.X, rightArrowRect.Y + rightArrowRect.Height, rightArrowRect.X, leftArrowRect.Y);
                  gfx.FillPath(currentArrowBrush, arrowPath2);
               }
            }
            // Semi-transparent weekday band (alpha 150) across the full box width.
            gfx.FillRectangle(
               new SolidBrush(Color.FromArgb(150, this.subHeaderBackColor)),
               this.sideMargin,
               top + this.headerHeight,
               this.BoxWidth,
               this.subHeaderHeight);
            // Semi-transparent week-number column running from below the header to the bottom of
            // the month.
            gfx.FillRectangle(
               new SolidBrush(Color.FromArgb(150, this.subHeaderBackColor)),
               this.sideMargin,
               top + this.headerHeight,
               this.kwColumnWidth,
               height - this.headerHeight);


            gfx.DrawString(Gartarel.Resources.Strings.DATEPICKER_CW, this.normalFont, this.normalFontBrush, this.sideMargin + 1, top + this.headerHeight);
            // Week numbers are right-aligned in the column by measuring each one and subtracting
            // its width and 2 pixels from the column's right edge.
            string[] kws = GetKwsForMonth(month);
            for (int i = 0; i < 6; i++)
            {
               string kwI = kws[i];
               int kwxi = (int)gfx.MeasureString(kwI, this.normalFont).Width;
               gfx.DrawString("" + kws[i] , this.kwFont, this.kwFontBrush, this.sideMargin + this.kwColumnWidth - kwxi - 2, top + this.headerHeight + this.subHeaderHeight + i * this.normalFont.Height);
            }
            if (Controller.ConfigLocal != null)
               for (int i = 0; i < 7; i++)
               {
                  // Rotates the day names so the first column is the culture's first day of week.
                  // Example: with Monday (1) first, i = 6 gives 7, which wraps to 0 for Sunday.
                  int fdw = (int)Controller.ConfigLocal.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                  int kwIndex = i + fdw;
                  if (kwIndex > 6)
                     kwIndex -= 7;
                  gfx.DrawString(
                     Controller.ConfigLocal.CurrentCulture.DateTimeFormat.ShortestDayNames[kwIndex],
                     this.normalFont,
                     this.normalFontBrush,
                     this.kwColumnWidth + this.sideMargin + i * ColWidth,
                     top + this.headerHeight);
               }

            monthInYearTextPosY = top + this.headerHeight + this.subHeaderHeight;
            // The same semi-transparent brush fills the day grid here and the today cell below.
            SolidBrush currentDayBrush = new SolidBrush(Color.FromArgb(150, normalBackColor));
            gfx.FillRectangle(
               currentDayBrush,
               this.kwColumnWidth + this.sideMargin + 1,
               top + this.headerHeight + this.subHeaderHeight,
               this.BoxWidth - 1,
               height - 1 - this.headerHeight - this.subHeaderHeight);


            // Same leading-offset calculation as the hit-testing methods; without configuration
            // the walk is skipped and the offset is 6.
            DateTime monthFirstDay = month.AddDays(-6);
            if (Controller.ConfigLocal != null)
               while (monthFirstDay.DayOfWeek != Controller.ConfigLocal.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                  monthFirstDay = monthFirstDay.AddDays(1d);
            int daysInMonthOffset = (int)(month - monthFirstDay).TotalDays;
            DateTime monthI = month;
            int row = 0;
            int col = daysInMonthOffset;
            string sDay;
            Font drawFont;
            Brush drawBrush;
            // Walks every day of the month; col starts at the leading offset and wraps to the next
            // row after the seventh column.
            while (monthI.Month == month.Month)
            {
               // Inclusive comparison with the stored selection ends; days are midnight values.
               if (monthI >= this.firstSelected && monthI <= this.lastSelected)
                  gfx.FillRectangle(
                     new SolidBrush(selectionBackColor),
                     1 + this.kwColumnWidth + this.sideMargin + col * this.ColWidth,
                     monthInYearTextPosY + row * this.normalFont.Height,
                     this.ColWidth,
                     this.normalFont.Height);

               // Today's cell gets the grid background and a frame in currentDateColor, drawn over
               // any selection fill.
               if (monthI == DateTime.Today)
               {
                  gfx.FillRectangle(
                     currentDayBrush,
                     1 + this.kwColumnWidth + this.sideMargin + col * this.ColWidth,
                     monthInYearTextPosY + row * this.normalFont.Height,
                     this.ColWidth - 1,
                     this.normalFont.Height - 1);
                  gfx.DrawRectangle(
                     new Pen(currentDateColor),
                     1 + this.kwColumnWidth + this.sideMargin + col * this.ColWidth,
                     monthInYearTextPosY + row * this.normalFont.Height,
                     this.ColWidth - 1,
                     this.normalFont.Height - 1);
               }
               sDay = monthI.ToString("dd");
               // Drops the leading zero from "dd", so days 1 to 9 are one character long.
               if (sDay.StartsWith("0"))
                  sDay = sDay.Remove(0, 1);

               drawFont = this.normalFont;
               drawBrush = this.normalFontBrush;
               // Days with at least one appointment in the model are drawn bold.
               if (Model.Instance != null && Model.Instance.GetAppointmentCount(monthI) > 0)
               {
                  drawFont = this.markedFont;
                  drawBrush = this.markedFontBrush;
               }

               // Single-digit days are right-aligned by measuring a space plus the digit;
               // two-digit days start at the cell's left edge.
               if (sDay.Length == 1)
                  gfx.DrawString(
                     sDay,
                     drawFont,
                     drawBrush,
                     2 + this.kwColumnWidth + this.sideMargin + (col + 1) * this.ColWidth - (int)gfx.MeasureString(" " + sDay, this.normalFont).Width,
                     monthInYearTextPosY + row * this.normalFont.Height);
               else
                  gfx.DrawString(
                     sDay,
                     drawFont,
                     drawBrush,
                     1 + this.kwColumnWidth + this.sideMargin + col * this.ColWidth,
                     monthInYearTextPosY + row * this.normalFont.Height);
               col++;
               if (col == 7)
               {
                  col = 0;
                  row++;
               }
               monthI = monthI.AddDays(1);
            }

            gfx.DrawLine(Pens.Gray, this.sideMargin, top + height, this.sideMargin + this.BoxWidth, top + height);
            gfx.DrawLine(Pens.WhiteSmoke, this.sideMargin, top, this.sideMargin, top + height);
            gfx.DrawLine(Pens.Gray, this.sideMargin + this.BoxWidth, top, this.sideMargin + this.BoxWidth, top + height);
            // Stored for GetDateAtPosition and GetWeekAtPosition; rows are one font height tall.
            dayRowHeight = this.normalFont.Height;
         }
         catch (Exception e)
         {
            Debug.WriteLogLine(e);
         }
      }

      /// <summary>
      /// Returns six week-number labels for the grid rows, taken from the 1st and every seven days
      /// after it. The sixth label is left empty when the month needs only five rows. It uses
      /// DateTimeFormatInfo.CurrentInfo, the current thread's culture, not the configured one.
      /// </summary>
      private string[] GetKwsForMonth(DateTime month)
		{
         string[] kws = new string[6] { "", "", "", "", "", "" };
         Calendar cal = DateTimeFormatInfo.CurrentInfo.Calendar;
         kws[0] = "" + cal.GetWeekOfYear(month, DateTimeFormatInfo.CurrentInfo.CalendarWeekRule, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
         kws[1] = "" + cal.GetWeekOfYear(month.AddDays(7), DateTimeFormatInfo.CurrentInfo.CalendarWeekRule, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
         kws[2] = "" + cal.GetWeekOfYear(month.AddDays(14), DateTimeFormatInfo.CurrentInfo.CalendarWeekRule, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
         kws[3] = "" + cal.GetWeekOfYear(month.AddDays(21), DateTimeFormatInfo.CurrentInfo.CalendarWeekRule, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
         kws[4] = "" + cal.GetWeekOfYear(month.AddDays(28), DateTimeFormatInfo.CurrentInfo.CalendarWeekRule, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);

         // Moves day 36 back to the Monday of its week (the cases step back 1 to 6 days for
         // Tuesday to Sunday). If that Monday is still in the month, a sixth Monday-based row
         // exists. Example: a 31-day month starting Saturday gives Monday the 31st, so the label
         // is shown; with 30 days it falls into the next month.
         DateTime targetTest = month.AddDays(35);
         switch (month.DayOfWeek)
         {
            case DayOfWeek.Tuesday:
               targetTest = targetTest.AddDays(-1);
               break;
            case DayOfWeek.Wednesday:
               targetTest = targetTest.AddDays(-2);
               break;
            case DayOfWeek.Thursday:
               targetTest = targetTest.AddDays(-3);
               break;
            case DayOfWeek.Friday:
               targetTest = targetTest.AddDays(-4);
               break;
            case DayOfWeek.Saturday:
               targetTest = targetTest.AddDays(-5);
               break;
            case DayOfWeek.Sunday:
               targetTest = targetTest.AddDays(-6);
               break;
         }
         if (targetTest.Month == month.Month)
            kws[5] = "" + cal.GetWeekOfYear(month.AddDays(35), DateTimeFormatInfo.CurrentInfo.CalendarWeekRule, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);

         return kws;
		}
		#endregion

		/// <summary>
		/// Routes a press by area: arrows in the top header change the month, the week-number
		/// column selects a whole week at once, and a day cell starts a drag selection. Pointer
		/// coordinates are offset by AutoScrollPosition before hit-testing.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int realX = e.X + this.AutoScrollPosition.X;
			int realY = e.Y + this.AutoScrollPosition.Y;
         DateTime hitDate = new DateTime();

         // The header test uses only the first month's band measured from the top of the control,
         // where the arrows are drawn.
         if (realY < this.headerHeight)
         {
            if (realX >= leftArrowRect.X && realX <= leftArrowRect.Right)
            {
               this.StartDate = startDate.AddMonths(-1);
               return;
            }
            if (realX >= rightArrowRect.X && realX <= rightArrowRect.Right)
            {
               this.StartDate = startDate.AddMonths(1);
               return;
            }
         }
         else if (realX <= this.kwColumnWidth + this.sideMargin)// Week Select...
         {
            // Starts as MinValue so a miss in GetWeekAtPosition, which leaves the value unchanged,
            // can be detected below.
            DateTime selectedWeekStart = new DateTime();
            this.GetWeekAtPosition(realX, realY, ref selectedWeekStart);
            if (selectedWeekStart == DateTime.MinValue)
               return;
            // A week click reports immediately, without waiting for mouse up.
            this.SetSelectedRange(selectedWeekStart, selectedWeekStart.AddDays(6));
            if (this.timeRangeChangedDelegate != null)
               this.timeRangeChangedDelegate(this.firstSelected, this.lastSelected);
         }
			else if (this.GetDateAtPosition(realX, realY, ref hitDate))
			{
				// Starts a one-day selection anchored at the pressed day; OnMouseMove extends it
				// while state is ST_SELECTING.
				this.firstSelected = hitDate;
				this.lastSelected = hitDate;
				this.mouseDownHitDate = hitDate;
				this.state = ST_SELECTING;
				this.Refresh();
			}
		}
		/// <summary>
		/// Ends a selection when the button is released over a day cell. Releases elsewhere keep
		/// state as is, and OnMouseLeave ends the drag later.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int realX = e.X + this.AutoScrollPosition.X;
			int realY = e.Y + this.AutoScrollPosition.Y;
			DateTime hitDate = new DateTime();
			if (this.GetDateAtPosition(realX, realY, ref hitDate))
			{
				this.state = ST_NORMAL;
				this.Refresh();
				if (this.timeRangeChangedDelegate != null)
				{
               // Widening happens after Refresh and only when a callback is set, so the painted
               // range shows the widened ends only on a later repaint.
               if ((lastSelected - firstSelected).TotalDays > 6)
               {
                  firstSelected = EvbeBex.Utilities.GetWeekStartBeforeDate(firstSelected);
                  lastSelected = EvbeBex.Utilities.GetWeekEndAfterDate(lastSelected);
               }
					this.timeRangeChangedDelegate(this.firstSelected, this.lastSelected);

      }
		}
   }


		/// <summary>
		/// Leaving the control during a drag ends it and reports the range the same way as a
		/// release over a day.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (this.state == ST_SELECTING)
			{
				this.state = ST_NORMAL;
				this.Refresh();
				if (this.timeRangeChangedDelegate != null)
				{
               if ((lastSelected - firstSelected).TotalDays > 6)
               {
                  firstSelected = EvbeBex.Utilities.GetWeekStartBeforeDate(firstSelected);
                  lastSelected = EvbeBex.Utilities.GetWeekEndAfterDate(lastSelected);
               }
					this.timeRangeChangedDelegate(this.firstSelected, this.lastSelected);
				}
			}

		}


		/// <summary>
		/// Sets a pan cursor over the week-number column below the headers, then, while dragging,
		/// moves the range ends relative to the anchor day. Example with the anchor on the 10th:
		/// moving to the 15th gives 10 to 15, back to the 12th gives 10 to 12, and to the 8th gives
		/// 8 to 10.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
         // The cursor test uses raw event coordinates without AutoScrollPosition.
         if (e.X < this.sideMargin + this.kwColumnWidth && e.Y > this.topMargin + this.headerHeight + this.subHeaderHeight)
            this.Cursor = Cursors.PanEast;
         else
            this.Cursor = Cursors.Default;
			if (this.state != ST_SELECTING)
				return;
			int realX = e.X + this.AutoScrollPosition.X;
			int realY = e.Y + this.AutoScrollPosition.Y;
			DateTime hitDate = new DateTime();
			if (this.GetDateAtPosition(realX, realY, ref hitDate))
			{
				// Pointer at or beyond both the current end and the anchor: the range runs from
				// the anchor to the pointer.
				if (hitDate >= this.lastSelected && hitDate >= this.mouseDownHitDate)
				{
					this.firstSelected = this.mouseDownHitDate;
					this.lastSelected = hitDate;
				}
				else if (hitDate <= this.lastSelected && hitDate <= this.mouseDownHitDate)
				{
					this.firstSelected = hitDate;
					this.lastSelected = this.mouseDownHitDate;
				}
				else if (hitDate <= this.lastSelected && hitDate >= this.mouseDownHitDate)
				{
					this.lastSelected = hitDate;
				}
				else if (hitDate <= this.firstSelected && hitDate <= this.mouseDownHitDate)
				{
					this.firstSelected = hitDate;
				}
				this.Refresh();
			}
		}

		private void InitializeComponent()
		{
			// 
			// DatePicker
			// 
			this.Name = "DatePicker";
			this.Size = new System.Drawing.Size(184, 280);

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
      }

      /// <summary>
      /// Goes through the StartDate setter, so the view repaints; the selection is left unchanged.
      /// </summary>
      internal void GotoNextMonth()
      {
         this.StartDate = startDate.AddMonths(1);
      }

      internal void GotoPrevMonth()
      {
         this.StartDate = startDate.AddMonths(-1);
      }
   }
}
