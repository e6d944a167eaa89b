using System;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.Drawing;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    public class QuickViewItem : System.Windows.Forms.UserControl
    {
        #region members

        public QuickViewItem.ItemTypes itemType;
        public string headerText;
        public EvbeBex.ModelClasses.Appointment appo;
        public EvbeBex.ModelClasses.Todo todo;

        #endregion

        #region Cosntruction
        public QuickViewItem(ItemTypes itemType, object contentObject)
        {
            this.itemType = itemType;
            switch (itemType)
            {
                case ItemTypes.Header:
                    this.headerText = (String)contentObject;
                    break;
                case ItemTypes.DayHeader:
                    this.headerText = (String)contentObject;
                    break;
                case ItemTypes.Appointment:
                    this.appo = (EvbeBex.ModelClasses.Appointment)contentObject;
                    break;
                case ItemTypes.Todos:
                    this.todo = (EvbeBex.ModelClasses.Todo)contentObject;
                    break;
            }

            // With these styles the control paints all of itself during WM_PAINT into a double
            // buffer, so background and text appear together.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
        }
        #endregion

        #region Backround- and Painting

        #region OnPaintBackground

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base call fills the back colour first, and the glass bar is drawn over it.
            base.OnPaintBackground(e);

            switch (this.itemType)
            {
                case ItemTypes.Header:
                    PaintHeaderBackgroud(e.Graphics);
                    break;
                case ItemTypes.DayHeader:
                    PaintDayHeaderBackground(e.Graphics);
                    break;
            }
        }

        private void PaintHeaderBackgroud(Graphics gfx)
        {
            // Any exception from the theme check or the bar drawing is written to the log and not
            // thrown out of the paint handler.
            try
            {
                if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
                {
                    ComponentTools.PaintHorizontalGlasBar(gfx, new Rectangle(0, 0, this.Width, this.Height), "", this.Font, true);
                }
            }
            catch (Exception e)
            {
                EvbeBex.Debug.WriteLogLine(e);
            }
        }

        private void PaintDayHeaderBackground(Graphics graphics)
        {
        }
        #endregion

        #region OnPaint

        protected override void OnPaint(PaintEventArgs e)
        {
            // Set before base.OnPaint so that Paint event handlers also draw with the configured
            // text hint.
            e.Graphics.TextRenderingHint = Controller.ConfigLocal.textRenderingHint;
            base.OnPaint(e);

            switch (this.itemType)
            {
                case ItemTypes.Header:
                    PaintHeader(e.Graphics);
                    break;
                case ItemTypes.DayHeader:
                    PaintDayHeader(e.Graphics);
                    break;
                case ItemTypes.Appointment:
                    PaintAppointment(e.Graphics);
                    break;
                case ItemTypes.Todos:
                    PaintTodo(e.Graphics);
                    break;
            }
        }

        private void PaintHeader(Graphics gfx)
        {
            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
            {
                // White text sits on the glass bar. The y value centres the text with integer
                // division, e.g. Height 20 and font height 13 give 10 - 6 = 4.
                gfx.DrawString(this.headerText, this.Font, System.Drawing.Brushes.White, 2, (this.Height / 2) - (this.Font.Height / 2));
            }
            else
            {
                gfx.DrawString(this.headerText, this.Font, System.Drawing.Brushes.Black, 2, this.Height / 2 - this.Font.Height / 2);
            }
        }

        private void PaintDayHeader(Graphics gfx)
        {
            gfx.DrawString(this.headerText, this.Font, System.Drawing.Brushes.Black, 2, this.Height / 2 - this.Font.Height / 2);
        }

        private void PaintAppointment(Graphics gfx)
        {
            if (this.appo == null)
                return;
            // The lookup must return a category for every id, because cat is dereferenced without
            // a check.
            Category cat = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);

            int offsetLeft = 0;

            if(cat.Image != null)
            {
                // The image is drawn at x 2 and the text at offsetLeft + 4, so a 16-pixel image
                // puts the text at x 20, 2 pixels past the image.
                offsetLeft = cat.Image.Width;
                gfx.DrawImage(cat.Image, 2, this.Height / 2 - cat.Image.Height / 2, cat.Image.Width, cat.Image.Height);
            }
            String texttoDraw = "";
            // All-day events show only the subject. Other events start with Start in the current
            // culture's short time pattern plus a space.
            if (!this.appo.IsAllDayEvent)
            {
                texttoDraw += this.appo.Start.ToString("t") + " ";
            }
            texttoDraw += this.appo.SubjectResolved(Controller.ApplicationSession.ActingUser, EvbeBex.ModelClasses.Model.Instance);
            gfx.DrawString(texttoDraw, this.Font, System.Drawing.Brushes.Black, offsetLeft + 4, this.Height / 2 - this.Font.Height / 2);
        }

        private void PaintTodo(Graphics gfx)
        {
            if (this.todo == null)
                return;
            Category cat = Model.Instance.GetAppointmentCategoryForId(todo.CategoryId);

            int offsetLeft = 0;

            if (cat.Image != null)
            {
                offsetLeft = cat.Image.Width;
                gfx.DrawImage(cat.Image, 2, this.Height / 2 - cat.Image.Height / 2, cat.Image.Width, cat.Image.Height);
            }

            Font fnt = this.Font;
            System.Drawing.Brush b = Brushes.Black;


            if (this.todo.Deadline < DateTime.Now)
            {
                fnt = new System.Drawing.Font(this.Font, FontStyle.Bold);
                b = Brushes.Red;
            }
            else if (this.todo.Deadline < DateTime.Now.AddDays(1))
            {
                fnt = new System.Drawing.Font(this.Font, FontStyle.Bold);
            }
            // The y offset uses this.Font, not fnt, so bold rows keep the same vertical position
            // as regular ones.
            gfx.DrawString(this.todo.Subject(Controller.ApplicationSession.ActingUser, EvbeBex.ModelClasses.Model.Instance), fnt, b, offsetLeft + 4, this.Height / 2 - this.Font.Height / 2);
        }

        #endregion
        #endregion

        #region UserControl Generated Code
        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #endregion

        /// <summary>
        /// The constructor and both paint overrides switch on these values, so a new member needs a
        /// case in each.
        /// </summary>
        public enum ItemTypes
        {
            Header = 0,
            DayHeader = 1,
            Appointment = 2,
            Todos = 3

        }
    }
}
