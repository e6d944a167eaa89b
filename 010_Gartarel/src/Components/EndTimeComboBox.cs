/*
 * A ComboBox whose items are time texts and whose owner-drawn rows show each time on the left,
 * with its duration from CompanionStartTime right-aligned. Each item's time is placed on the
 * EndDatePart date before the duration is taken. On every drop-down the control measures all items
 * to size the list and stores the widest time text in maxLeftWidth. DrawItem uses that width to
 * split each row into a white time column and a WhiteSmoke duration column, and draws zero or
 * negative durations in red.
 */
using System;
using System.Windows.Forms;

namespace Gartarel.Components
{
	/// <summary>
	/// Arbeitet zusammen mit einer StartTimeComboBox, für die die Dauer bestimmt wird
	/// </summary>
	public class EndTimeComboBox : ComboBox
	{
		/// <summary>
		/// Until a caller sets CompanionStartTime, every duration is taken from DateTime.MaxValue,
		/// so it is negative and drawn in red.
		/// </summary>
		private DateTime companionStartTime = DateTime.MaxValue;
		/// <summary>
		/// Taken once when the control is built; the setter keeps only the date part.
		/// </summary>
		private DateTime endDatePart = DateTime.Now.Date;
		private int maxLeftWidth;

		public EndTimeComboBox()
		{
			this.DrawMode = DrawMode.OwnerDrawVariable;
			this.DrawItem += new DrawItemEventHandler(EndTimeComboBox_DrawItem);
			this.DropDown += new EventHandler(EndTimeComboBox_DropDown);
			this.MaxDropDownItems = 30;
		}
		


		
		private int GetItemWidthLeftPart(int index, System.Drawing.Graphics gfx)
		{
			string strTime = this.Items[index].ToString();

			int leftSize =(int)gfx.MeasureString(strTime, this.Font).Width;
			
			return leftSize;
		}
		
		private int GetItemWidthRightPart(int index,System.Drawing.Graphics gfx)
		{
			bool isNullOrNegative = false;
			string strDuration = this.GetDurationText(index,ref isNullOrNegative);
			int rightSize = (int)gfx.MeasureString(strDuration, this.Font).Width;
			return rightSize;
		}
	
	
		/// <summary>
		/// returns the duration from the companion start time to the item's time as text
		/// </summary>
		private string GetDurationText(int itemIndex, ref bool nullOrNegative)
		{
			try
			{
				string text = this.Items[itemIndex].ToString();
			
				DateTime this_start = EvbeBex.Utilities.GetTimeForText(text);
				DateTime this_end = new DateTime(this.endDatePart.Year, this.endDatePart.Month, this.endDatePart.Day,
					this_start.Hour,this_start.Minute,this_start.Second);
				
				// Take a companion time of 09:00 on the same date. An item of 10:30 gives 1 hours
				// 30 minutes. An item of 08:45 gives a span of -15 minutes with Hours 0, so once
				// the minus sign is removed the text reads 0 hours 15 minutes, and nullOrNegative
				// is true.
				TimeSpan span = this_end - this.companionStartTime;
				string durationText = "";
				if (Math.Abs(span.Days) > 0)
				{
					durationText = durationText + span.Days.ToString() + " " +Resources.Strings.DURATION_DAYS + " ";
				}
				durationText = durationText + span.Hours.ToString() + " " + Resources.Strings.DURATION_HOURS + " ";
				string minString = span.Minutes.ToString();
				// Pads by the absolute value before the sign is stripped, so -5 becomes 0-5 and
				// then 05.
				if (Math.Abs(span.Minutes) < 10)
				{
					minString = "0" + span.Minutes.ToString();
				}
				minString = minString.Replace("-", "");
				durationText = durationText + minString + " " + Resources.Strings.DURATION_MINUTES;
				nullOrNegative = false;
				if (span.Ticks <= 0) 
				  {
					  nullOrNegative = true;
				  }
				  else
				  {
					  nullOrNegative = false;
				  }
				return durationText;
			}
			catch(Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
				return "";
			}
		}


		public DateTime CompanionStartTime
		{
			get { return companionStartTime; }
			set { companionStartTime = value; }
		}

		public DateTime EndDatePart
		{
			get { return endDatePart; }
			set { endDatePart = value.Date; }
		}


		private void EndTimeComboBox_DropDown(object sender, EventArgs e)
		{
			try
			{
				int totalMaxSize = 0;
				int leftMaxSize = 0;
				System.Drawing.Graphics gfx = this.CreateGraphics();
				for (int i = 0; i < this.Items.Count;i++)
				{
					int leftSize = GetItemWidthLeftPart(i,gfx);
					int rightSize = GetItemWidthRightPart(i,gfx);
					totalMaxSize = Math.Max(totalMaxSize,leftSize + rightSize);
					leftMaxSize = Math.Max(leftMaxSize,leftSize);
				

				}
				//Merken für onDrawItem
				this.maxLeftWidth = leftMaxSize;
				// The larger margin applies when the list holds more items than MaxDropDownItems
				// and therefore scrolls.
				if (this.Items.Count <= this.MaxDropDownItems) 
				{
					this.DropDownWidth = totalMaxSize + 20;
				}
				else
				{
					this.DropDownWidth = totalMaxSize + 40;
				}
			}
			catch(Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}

		}

		private void EndTimeComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			// A selected row is only filled light gray; every other row gets the two-column
			// background, split at maxLeftWidth + 10.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				e.Graphics.FillRectangle(System.Drawing.Brushes.LightGray,e.Bounds);
			}
			else
			{
				// Draw firstpart
				System.Drawing.Rectangle rect = e.Bounds;
				System.Drawing.Rectangle rctFirst = new System.Drawing.Rectangle(rect.X,e.Bounds.Y,this.maxLeftWidth + 10,e.Bounds.Height);
				System.Drawing.Rectangle rctSecond = new System.Drawing.Rectangle(rctFirst.Right,e.Bounds.Y,
					e.Bounds.Width - rctFirst.Width,e.Bounds.Height);

				e.Graphics.FillRectangle(System.Drawing.Brushes.White,rctFirst);
				e.Graphics.FillRectangle(System.Drawing.Brushes.WhiteSmoke,rctSecond);

			}
			// A negative index has no item, so only the background is drawn.
			if (e.Index < 0)
			{
				return;
			}
			string startText = this.Items[e.Index].ToString();
			bool nullOrNegative = false;
			string rightText = this.GetDurationText(e.Index,ref nullOrNegative);

			System.Drawing.Rectangle r = e.Bounds;
			int rightX = r.Width - (int)e.Graphics.MeasureString(rightText, this.Font).Width;
			e.Graphics.DrawString(startText,this.Font,System.Drawing.Brushes.Black,e.Bounds.X,e.Bounds.Y);
			if (nullOrNegative ==true) 
			{
				e.Graphics.DrawString(rightText,this.Font,System.Drawing.Brushes.Red,rightX, e.Bounds.Y);
			}
			else
			{
				e.Graphics.DrawString(rightText,this.Font,System.Drawing.Brushes.Black,rightX, e.Bounds.Y);
			}
		}

	}
}
