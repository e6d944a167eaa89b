/*
 * Shows a small borderless, topmost notification in the bottom-right corner of the primary screen.
 * It reports new, updated or deleted entries with a tinted background, an icon, the current time
 * and a message. The constructor picks the message and colours, sizes the form from the measured
 * text, shows it and starts two WinForms timers. One timer fades the form in; the other waits,
 * then replaces itself with a fade-out timer that closes the form once it is fully transparent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Gartarel.Resources;

namespace Gartarel.Dialogs
{
    public class PopupMessage : System.Windows.Forms.Form
    {
        Image imNewEntry;
        Image imEditEntry;
        Image imDelEntry;
        Image showImage;
        Font font = new Font("Arial", 8);
        SolidBrush mybrush = new SolidBrush(Color.Black);
        Pen mypen = new Pen(Color.Black);
        int stringHeight;
        /// <summary>
        /// Opacity change per tick for both fades. At 15 ms per tick, a full fade takes about 20
        /// ticks, roughly 300 ms.
        /// </summary>
        double currentFadeStep = .05;

        System.Windows.Forms.Timer fadeInTimer;
        System.Windows.Forms.Timer closeTimer;
        /// <summary>
        /// Milliseconds from construction, fade-in included, until the fade-out timer takes over.
        /// </summary>
        int displayTime = 4000;

        string msg;

        int spacerLeftRight = 5;
        int spacerTopBottom = 5;
        int spacerWindow = 2;



        Color clrNewMsg = Color.LightGreen;
        Color clrUpdatedMsg = Color.LightYellow;
        Color clrDeletedMsg = Color.Coral;




        Color backColor;


        public PopupMessage(int newData, int updatedData, int deletedData)
        {
            imNewEntry = Gartarel.Resources.AllThemes.Images.notesok_16_hot;
            imEditEntry = Gartarel.Resources.AllThemes.Images.notesrefresh_16_hot;
            imDelEntry = Gartarel.Resources.AllThemes.Images.notesdel_16_hot;


            this.FormBorderStyle = FormBorderStyle.None;
            this.Opacity = 0;
            this.ShowInTaskbar = false;




            // Must run before sizing and painting, because it sets the backColor and showImage
            // that OnPaint uses.
            msg = CalculateColorAndMessage(newData, updatedData, deletedData);
            stringHeight = CalculateStringHeight();
            this.Width = CalculateStringWidth(msg) + spacerLeftRight * 2;
            // Three vertical spacers: above the icon row, between the icon and the text, and below
            // the text. For example, a 13 px line and a 16 px icon give 13 + 16 + 15 = 44.
            this.Height = stringHeight + imNewEntry.Height + spacerTopBottom * 3;
            // The right and bottom edges come from the working area's width and height, leaving a
            // margin of spacerWindow pixels.
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - this.Width - spacerWindow, Screen.PrimaryScreen.WorkingArea.Height - this.Height - spacerWindow);
            TopMost = true;

            fadeInTimer = new System.Windows.Forms.Timer();
            fadeInTimer.Interval = 15;
            fadeInTimer.Tick += new EventHandler(PopupMessageFadeIn);
            fadeInTimer.Start();

            // The form shows itself here while Opacity is 0, so callers only construct it.
            base.Show();

            // Set the Timer instance.
            closeTimer = new System.Windows.Forms.Timer();
            closeTimer.Interval = displayTime;
            closeTimer.Tick += new EventHandler(PopupMessageTimedOut);
            closeTimer.Start();
        }



        private int CalculateStringHeight()
        {
            Graphics g = this.CreateGraphics();
            return Convert.ToInt32(g.MeasureString("0", font).Height);
        }

        private int CalculateStringWidth(string msg)
        {
            Graphics g = this.CreateGraphics();
            return Convert.ToInt32(g.MeasureString(msg, font).Width);
        }

        private string CalculateColorAndMessage(int newData, int updatedData, int deletedData)
        {
            string returnMsg = "";
            // Only one kind is reported, in the order new, updated, deleted. For (3, 2, 0) the
            // popup is green with the plural new text, and the updates are not mentioned. With no
            // positive count, the message is empty and showImage stays unset.
            if (newData > 0)
            {
                this.backColor = clrNewMsg;
                this.showImage = imNewEntry;
                // A count of exactly 1 selects the singular format string; any larger count
                // selects the plural one.
                if (newData == 1)
                {
                    returnMsg = string.Format(Strings.FORMAT_NEW_DATE, newData);
                }
                else
                {
                    returnMsg = string.Format(Strings.FORMAT_NEW_DATES, newData);
                }
            }
            else if (updatedData > 0)
            {
                this.backColor = clrUpdatedMsg;
                this.showImage = imEditEntry;

                if (updatedData == 1)
                {
                    returnMsg = string.Format(Strings.FORMAT_EDIT_DATE, updatedData);
                }
                else
                {
                    returnMsg = string.Format(Strings.FORMAT_EDIT_DATES, updatedData);
                }
            }
            else if (deletedData > 0)
            {
                this.backColor = Color.Tomato;
                this.showImage = imDelEntry;

                if (deletedData == 1)
                {
                    returnMsg = string.Format(Strings.FORMAT_DEL_DATE, deletedData);
                }
                else
                {
                    returnMsg = string.Format(Strings.FORMAT_DEL_DATES, deletedData);
                }
            }
            return returnMsg;
        }


        private void PopupMessageTimedOut(object sender, EventArgs e)
        {
            // The first tick stops this timer and replaces it with a 15 ms fade-out timer, so from
            // then on closeTimer refers to the fade-out timer.
            if (this.Visible)
            {
                // Stop the old timer
                closeTimer.Stop();
                closeTimer = new System.Windows.Forms.Timer();
                closeTimer.Interval = 15;
                closeTimer.Tick += new EventHandler(PopMessageFadeOut);
                closeTimer.Start();
            }
        }

        private void PopupMessageFadeIn(object sender, EventArgs e)
        {
            if (this.Opacity < 1.0)
            {
                // Opacity counts up from 0, and the timer stops on the first tick that finds it at
                // 1.0.
                this.Opacity += currentFadeStep;
            }
            else
            {
                fadeInTimer.Stop();
            }
        }

        private void PopMessageFadeOut(object sender, EventArgs e)
        {
            if (this.Opacity > 0)
            {
                this.Opacity -= currentFadeStep;
            }
            else
            {
                closeTimer.Stop();
                fadeInTimer = null;
                closeTimer = null;
                this.Close();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.BackColor = this.backColor;
            // Using Width - 1 and Height - 1 keeps the one-pixel border inside the form.
            e.Graphics.DrawRectangle(mypen, 0, 0, this.Width - 1, this.Height - 1);
            e.Graphics.DrawImage(this.showImage, this.spacerLeftRight, this.spacerTopBottom);
            string hello = DateTime.Now.ToShortTimeString();
            int len = CalculateStringWidth(hello);
            // The current time is measured on each paint and right-aligned on the icon row.
            e.Graphics.DrawString(hello, font, mybrush, this.Width - len - this.spacerLeftRight, this.spacerTopBottom);
            e.Graphics.DrawString(msg, font, mybrush, this.spacerLeftRight, this.spacerTopBottom * 2 + this.imNewEntry.Height);
        }
    }
}
