/*
 * Shows a single HTML-enabled alert at a fixed size and at a position relative to a parent form.
 * The constructor stores the geometry and builds the alert content. The BeforeFormShow handler
 * applies the size and sets the location to the parent's Left and Top plus the offsets, so the
 * position follows the parent when Popup is called. Errors while placing the alert are traced.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars.Alerter;
using BLL.Trace;
using System.Drawing.Drawing2D;

namespace UIControls
{
    public class SimplePopup : AlertControl
    {
        private int left;
        private int top;
        private int width;
        private int height;
        private Form parent; 

        /// <summary>
        /// Built once in the constructor; each Popup call shows this same content.
        /// </summary>
        AlertInfo ai1;

        public SimplePopup(Form parent, int left, int top, int width, int height, string caption, string text, Image image = null)
            : base()
        {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
            this.parent = parent;
            this.BeforeFormShow += new AlertFormEventHandler(SimplePopup_BeforeFormShow);

            this.AllowHtmlText = true;
           
            // Instant display speed shows the alert without an animation.
            this.FormDisplaySpeed = DevExpress.XtraBars.Alerter.AlertFormDisplaySpeed.Instant;
            ai1 = new AlertInfo(caption, text);
            ai1.Image = image;
        }

        void SimplePopup_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            try
            {
                e.AlertForm.Size = new Size(width, height);
                // The offsets are added to the parent's screen position at show time; for example,
                // a parent at (100, 50) with offsets (10, 20) places the alert at (110, 70).
                e.Location = new Point(parent.Left + left, parent.Top + top);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }


        public void Popup()
        {
            this.Show(parent, ai1);
        }


    }
}
