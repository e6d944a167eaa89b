/*
 * Owner-draws a checked list box whose items are UserInfo objects. Each row shows a bitmap, or a
 * small colored square, in a left icon column, followed by the user's real name. MeasureItem gives
 * every row the same height, and DrawItem paints the background, text and icon inside that row.
 * IndexFromPoint walks the row heights down from the top visible item, so a right mouse-up can
 * select the row under the pointer or clear the selection when no row is hit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Gartarel
{
	/// <summary>
	/// checked list box with icon features.
	/// </summary>
	public class CheckedIconListBox: CheckedListBox
	{

        /// <summary>
        /// Hightlight color of items
        /// </summary>
        private System.Drawing.Color hightlightColor;
        internal System.Drawing.Color HightlightColor
        {
            get { return this.hightlightColor; }
            set { this.hightlightColor = value; }
        }

        /// <summary>
        /// Icon size
        /// </summary>
        private Size iconSize;

        /// <summary>
        /// This constructor leaves iconSize at its default empty size, so rows are only as tall as
        /// the font, and text and background start at x 0.
        /// </summary>
        public CheckedIconListBox() : base()
		{
			this.DrawMode = DrawMode.OwnerDrawVariable;
			this.MeasureItem += new MeasureItemEventHandler(CheckedIconListBox_MeasureItem);
			this.DrawItem += new DrawItemEventHandler(CheckedIconListBox_DrawItem);
			
			this.DoubleClick += new EventHandler(TimelessContainer_DoubleClick);
			this.MouseUp += new MouseEventHandler(TimelessContainer_MouseUp);
		}

        public CheckedIconListBox(Color hightlightColor, Color backColor,
            int left, int top, int width, int height)
            : base()
        {
            // back-color..
            this.BackColor = backColor;

            // hightlight design..
            this.hightlightColor = hightlightColor;

            // size & position
            this.Location = new Point(left, top);
            this.Size = new Size(width, height);

            // The 16-pixel square sets the width of the icon column that text and background are
            // offset by, and the minimum row height.
            this.iconSize = new Size(16, 16);
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.MeasureItem += new MeasureItemEventHandler(CheckedIconListBox_MeasureItem);
            this.DrawItem += new DrawItemEventHandler(CheckedIconListBox_DrawItem);

            // mouse-click-events..
            this.DoubleClick += new EventHandler(TimelessContainer_DoubleClick);
            this.MouseUp += new MouseEventHandler(TimelessContainer_MouseUp);
        }

		private void CheckedIconListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;

			// Index is -1 when the control paints without an item, for example an empty list;
			// nothing is drawn then.
			if (e.Index < 0) return;

			// the user to draw
			UserInfo user = (UserInfo) this.Items[e.Index];

            if (user == null)
            {
                return;
            }

			// hightlight or not?
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				// Only the area right of the icon column is filled, so the highlight never covers
				// the icon.
				e.Graphics.FillRectangle(new SolidBrush(this.hightlightColor),
					e.Bounds.X + iconSize.Width, e.Bounds.Y,
					e.Bounds.Width - iconSize.Width,
					e.Bounds.Height);
			}
			else
			{
				e.Graphics.FillRectangle(new SolidBrush(this.BackColor),
					e.Bounds.X + iconSize.Width, e.Bounds.Y,
					e.Bounds.Width - iconSize.Width,
					e.Bounds.Height);
			}

			// center the text vertically with the icon
			int topText = e.Bounds.Y;
			int topIcon = e.Bounds.Y;
			// Whichever of text and icon is shorter is shifted down by about half the height
			// difference. With a 13-pixel font and a 16-pixel icon, topText moves by 8 - 6 - 1 =
			// 1; with a 20-pixel font, topIcon moves by 10 - 8 = 2.
			if (this.Font.Height < this.iconSize.Height)
			{
				topText += this.iconSize.Height / 2 - this.Font.Height / 2 - 1;
			}
			else
			{
				topIcon += this.Font.Height / 2 - this.iconSize.Height / 2;
			}


			// data..
			g.DrawString(user.RealName, this.Font, Brushes.Black,
				this.iconSize.Width, topText);


            if (user.Bitmap != null)
            {
                // The bitmap is drawn at x 0 at its own size, not scaled to iconSize.
                g.DrawImage(user.Bitmap, 0,
                    topIcon, user.Bitmap.Width, user.Bitmap.Height);
            }
            else
            {
                // no bitmap.. user colored boxes..
				SolidBrush brush = new SolidBrush(user.Color);
                int w = 6;
                int h = 6;
                // This is a 6 by 6 square centered in the icon column: with a 16-pixel icon, x = 8
                // - 3 = 5 and y = row top + 5.
                int x = this.iconSize.Width / 2 - w / 2;
                int y = e.Bounds.Y + this.iconSize.Height / 2 - h / 2;

                Rectangle rt = new Rectangle(x, y, w, h);

                g.FillRectangle(brush, rt);
            }
		}

		/// <summary>
		/// Starts at TopIndex and stacks each row's GetItemHeight below the previous one until a
		/// row contains the point; returns -1 when the walk runs past the last item.
		/// </summary>
		private int IndexFromPoint(int x, int y)
		{
			// Get the top index
			int newIndex = this.TopIndex;

			Rectangle rect = new Rectangle(new Point(0, 0), this.ClientSize);
			if (newIndex > -1)
			{
				while (newIndex < this.Items.Count && rect.Top < this.ClientSize.Height)
				{
					// List box is owner-drawn with variable height items
					// so ItemHeight cannot be used to calculate the height of each 
					// item. The GetItemHeight method must be used.
					rect.Height = this.GetItemHeight(newIndex);

					if (rect.Contains(x, y))
					{
						break;
					}

					rect.Offset(0, rect.Height);
					newIndex++;
				}
			}

			if ((newIndex == -1) || (newIndex + 1 > this.Items.Count))
			{
				newIndex = -1;
			}

			return newIndex;
		}

		/// <summary>
		/// measure the height of an item
		/// </summary>
		private void CheckedIconListBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// With a 16-pixel icon and a 13-pixel font, every row is 16 pixels tall.
			e.ItemHeight = Math.Max(this.iconSize.Height, this.Font.Height);
		}

        /// <summary>
        /// doubleClick listener
        /// </summary>
        private void TimelessContainer_DoubleClick(object sender, EventArgs e)
        {
            int index = this.SelectedIndex;

            if (index > -1)
            {
				UserInfo user = (UserInfo) this.Items[index];
            }
        }

        /// <summary>
        /// click Listener
        /// </summary>
        private void TimelessContainer_MouseUp(object sender, MouseEventArgs e)
        {
            ListBox lb = (ListBox)sender;

            if (e.Button == MouseButtons.Right)
            {
                int index = this.IndexFromPoint(e.X, e.Y);
                if (index > -1)
                {
					UserInfo user = (UserInfo) this.Items[index];

					// Right-clicking a row selects it, so SelectedIndex then refers to that row.
					this.SetSelected(index, true);
                }
                else
                {
                    // deselect!
                    if (this.SelectedIndex > -1)
                    {
                        // A right-click on empty space below the rows clears the current
                        // selection.
                        this.SetSelected(this.SelectedIndex, false);
                    }
                }
            }
        }
	}

}
