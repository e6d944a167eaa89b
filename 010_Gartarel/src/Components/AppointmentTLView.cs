/*
 * Paints one appointment on a timeline: a category-coloured bar on the left, the category image if
 * there is one, then the resolved subject text, inside a gray border. Tentative appointments are
 * drawn faded.
 */
using System;
using System.Drawing;

using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    public class AppointmentTLView
    {
        public Appointment appo;

        public Rectangle rect;

        /// <summary>
        /// True only for tentative appointments, and switches the bar, image and text to faded
        /// variants.
        /// </summary>
        private Boolean HalfHidden
        {
            get
            {
                if (appo.Busy == Appointment.BusyStatus.tentative)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        internal void PaintAppointment(Graphics gfx, TimeLine timeline, Rectangle relRect)
        {
            if (appo == null)
            {
                return;
            }
            
            gfx.FillRectangle(Brushes.WhiteSmoke, relRect);

            //Draw Category Bar
            Category cat = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);
            // The 6-pixel bar is inset by one pixel so it sits inside the border.
            Rectangle pinselRect = new Rectangle(relRect.Left + 1, relRect.Top + 1, 6, relRect.Height - 1);
            // Only Glass themes fade the bar; the solid branch uses the full colour even for
            // tentative appointments.
            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
            {
                Color col;
                if (HalfHidden)
                {
                    col = Color.FromArgb(40, cat.Color);
                }
                else
                {
                    col = cat.Color;
                }
                ComponentTools.PaintVerticalGlasBar(col, gfx, pinselRect);
            }
            else
            {
                SolidBrush pinsel = new SolidBrush(cat.Color);
                gfx.FillRectangle(pinsel, pinselRect);
            }

            //Draw Category Image
            int imgWidth = 16;
            int imgHeight = 0;
            if (cat.Image != null)
            {
                // imgHeight takes the image width and imgWidth its height; DrawImage receives them
                // in that order as width and height.
                imgHeight = cat.Image.Width;
                imgWidth = cat.Image.Height;

                // Centres the image in the first user line: with userLineHeight 20 and an image 16
                // high, top is relRect.Top + 2.
                int top = relRect.Top + timeline.userLineHeight / 2 - (imgWidth / 2);
                gfx.DrawImage(cat.Image, relRect.Left + 7, top, imgHeight, imgWidth);

                if (HalfHidden)
                {
                    Color col = Color.FromArgb(100, Color.White);
                    gfx.FillRectangle(new SolidBrush(col), new Rectangle(relRect.Left + 7, top, imgHeight, imgWidth));
                }
            }

            //Draw Text
            int textTop = relRect.Top + timeline.userLineHeight / 2 - (timeline.Font.Height / 2);
            // With no image, imgHeight stays 0 and the text starts at Left + 6.
            RectangleF textRect = new RectangleF(
                relRect.Left + imgHeight + 6
                , textTop
                , relRect.Width - 7
                , relRect.Height);
            if (HalfHidden)
            {
                gfx.DrawString(appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance), timeline.Font, Brushes.LightGray, textRect);
            }
            else
            {
                gfx.DrawString(appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance), timeline.Font, Brushes.Black, textRect);
            }

            // Drawn last so the border stays on top of the fill and the bar.
            gfx.DrawRectangle(Pens.Gray, relRect);
        }
    }
}
