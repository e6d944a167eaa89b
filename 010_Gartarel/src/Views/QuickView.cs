using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using EvbeBex.ModelClasses;
using Gartarel.Components;
using Gartarel.Configuration;
using Gartarel.Resources;

namespace Gartarel.Views
{
    /// <summary>
    /// displays a quickview of appointments and todos
    /// </summary>
    public partial class QuickView : Form
    {
        /// <summary>
        /// Lets UpdateView queue itself for the UI thread when called from another thread.
        /// </summary>
        private delegate void UpdateViewDelegate();

        /// <summary>
        /// states of the quickview
        /// </summary>
        public enum QuickViewStates
        {
            /// <summary>
            /// the quickview is the active form
            /// </summary>
            Activated,
            /// <summary>
            /// the mouse is over the quickview
            /// </summary>
            MouseOver,
            /// <summary>
            /// the quickview is inactive
            /// </summary>
            Inactive
        }

        /// <summary>
        /// creates the quickview and adapts it to the configuration
        /// </summary>
        public QuickView()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it sets properties on controls created
            // there.
            this.AdaptToConfig();
        }

        /// <summary>
        /// sets the background color to the configured background color
        /// </summary>
        public void AdaptToConfig()
        {
            this.panelContent.BackColor = Gartarel.Controller.ConfigLocal.quickViewBackColor;

            // Any theme name other than "Sophistique" falls back to the Plastic image set.
            if ( Controller.ConfigLocal.currentTheme == "Sophistique" )
                this.quitToolStripMenuItem.Image = Resources.Sophistique.Images.MENU_QUIT_16_hot;
            else
                this.quitToolStripMenuItem.Image = Resources.Plastic.Images.MENU_QUIT_16_hot;
        }

        /// <summary>
        /// The menu's Tag carries the acting user as the only calendar user plus the appointment,
        /// for the handler assigned to AppoMenuItemClicked to read; the menu opens at the cursor's
        /// screen position.
        /// </summary>
        internal void ShowAppointmentContextMenu(Appointment appo)
        {
            MainView.ContextMenuInfo mci = new MainView.ContextMenuInfo();
            mci.calendarUsers = new List<User>(1);
            mci.calendarUsers.Add(Controller.ApplicationSession.ActingUser);
            mci.context = appo;
            this.contextMenuStripAppointment.Tag = mci;
            this.contextMenuStripAppointment.Show(System.Windows.Forms.Cursor.Position);
        }

        internal void ShowTodoContextMenu(Todo todo)
        {
            MainView.ContextMenuInfo mci = new MainView.ContextMenuInfo();
            mci.calendarUsers = new List<User>(1);
            mci.calendarUsers.Add(Controller.ApplicationSession.ActingUser);
            mci.context = todo;
            this.contextMenuStripTodo.Tag = mci;
            this.contextMenuStripTodo.Show(System.Windows.Forms.Cursor.Position);
        }

        /// <summary>
        /// updates the visualisation of the quickview and repositions it
        /// </summary>
        internal void UpdateView()
        {
            try
            {
               
                    // Invoke blocks until the re-entered UpdateView has finished on the other
                    // form's thread.
                    if (this.InvokeRequired)
                    {
                        UpdateViewDelegate d = new UpdateViewDelegate(this.UpdateView);
                        Controller.mainMessageLoopForm.Invoke(d);
                    }
                    else
                    {
                        // A hidden view is not rebuilt, so its content stays as last built until
                        // UpdateView runs while it is visible.
                        if (!this.Visible)
                            return;
                        this.toolStripStatusLabel1.Text = "Gartarel" + " - " + Controller.ApplicationSession.ActingUser;
                        int currentYPosition = 0;
                        this.panelContent.SuspendLayout();
                        // The controls are copied to an array first so that they can be disposed
                        // after the panel's collection has been cleared, rather than while it is
                        // enumerated.
                        Control[] oldControls = new Control[this.panelContent.Controls.Count];
                        this.panelContent.Controls.CopyTo(oldControls, 0);
                        this.panelContent.Controls.Clear();
                        foreach (Control oldControl in oldControls)
                            oldControl.Dispose();
                        QuickViewItem control = new QuickViewItem(QuickViewItem.ItemTypes.Header, Resources.Strings.HEADER_APPOS);
                        // Section headers are Font.Height + 12 pixels tall; with a 13-pixel font
                        // that is 25.
                        control.Size = new Size(this.panelContent.Width, this.Font.Height + 12);
                        control.Location = new Point(0, currentYPosition);
                        currentYPosition += this.Font.Height + 12;
                        this.panelContent.Controls.Add(control);
                        // This -2 cancels the +2 at the top of the first loop pass, so the first
                        // day starts right under the header and each later day gets a 2-pixel gap.
                        // Example with a 13-pixel font: y = 25, then 23, then 25 for the first
                        // day; after a 21-pixel day header and three 21-pixel appointments y =
                        // 109, and the next pass starts at 111. Days without appointments still
                        // add their 2 pixels.
                        currentYPosition -= 2;
                        DateTime workDate = DateTime.Now;
                        // The limit is re-read from DateTime.Now on each pass. With 7 days at
                        // 10:00 on a Monday, the blocks run from Monday through the following
                        // Monday, because that Monday's midnight is still before Monday 10:00; 8
                        // day blocks in all.
                        while (workDate <= DateTime.Now.AddDays(EvbeBex.ModelClasses.Model.Instance.quickViewShowDays))
                        {
                            currentYPosition += 2;


                            // The range runs from workDate to 23:59:59 of the same day; on the
                            // first pass workDate is the current time, not midnight.
                            InfoItemCollection appoCollection = Controller.ApplicationSession.ActingUser.GetAppointmentsSorted(workDate, workDate.Date.AddDays(1).AddSeconds(-1), true, Controller.ApplicationSession.ActingUser, Model.Instance.AppointmentViewFilter);

                            DateTime appoDay = workDate;
                            if (appoCollection.Count > 0)
                            {
                                // Long weekday name plus the short date pattern, both in the
                                // configured culture.
                                String date = appoDay.ToString("dddd", Controller.ConfigLocal.CurrentCulture) + ", " + appoDay.ToString("d", Controller.ConfigLocal.CurrentCulture);
                                control = new QuickViewItem(QuickViewItem.ItemTypes.DayHeader, date);
                                // The day header's height uses the item's own font, while
                                // appointment rows use the form's font.
                                control.Size = new Size(this.panelContent.Width, control.Font.Height + 8);
                                control.Location = new Point(0, currentYPosition);
                                currentYPosition += control.Size.Height;
                                this.panelContent.Controls.Add(control);
                                foreach (Appointment appo in appoCollection.Values)
                                {
                                    control = new QuickViewItem(QuickViewItem.ItemTypes.Appointment, appo);
                                    control.Size = new Size(this.panelContent.Width - 4, this.Font.Height + 8);
                                    // Appointment rows are indented 4 pixels and made 4 pixels
                                    // narrower to stay inside the panel.
                                    control.Location = new Point(4, currentYPosition);
                                    currentYPosition += this.Font.Height + 8;
                                    control.Tag = appo;
                                    // The delegate fields are read now, so assigning them later
                                    // only affects items built by the next rebuild.
                                    control.MouseClick += this.AppointmentClicked;
                                    control.DoubleClick += this.AppointmentDoubleClicked;
                                    this.panelContent.Controls.Add(control);
                                }
                            }



                            // Resets to midnight so every day after the first is queried in full.
                            workDate = workDate.AddDays(1).Date;
                        }
                        control = new QuickViewItem(QuickViewItem.ItemTypes.Header, Resources.Strings.HEADER_TASKS);
                        control.Size = new Size(this.panelContent.Width, this.Font.Height + 12);
                        control.Location = new Point(0, currentYPosition);
                        currentYPosition += this.Font.Height + 12;
                        this.panelContent.Controls.Add(control);
                        InfoItemCollection todoCollection = Controller.ApplicationSession.ActingUser.GetTodosSorted(true, false, false, Controller.ApplicationSession.ActingUser, Model.Instance.TodoViewFilter);
                        foreach (Todo todo in todoCollection.Values)
                        {
                            control = new QuickViewItem(QuickViewItem.ItemTypes.Todos, todo);
                            control.Size = new Size(this.panelContent.Width, this.Font.Height + 8);
                            control.Location = new Point(0, currentYPosition);
                            currentYPosition += this.Font.Height + 8;
                            control.Tag = todo;
                            control.MouseClick += this.TodoClicked;
                            control.DoubleClick += this.TodoDoubleClicked;
                            this.panelContent.Controls.Add(control);
                        }
                        Rectangle primaryScreenSize = Screen.PrimaryScreen.WorkingArea;
                        this.Height = control.Top + control.Height + this.statusStrip.Height;
                        // Any positioning value other than these four leaves Location unchanged.
                        if (Controller.ConfigLocal.quickViewPositioningType == ConfigurationLocal.QuickViewPositioningTypes.TopLeft)
                            this.Location = new Point(0, 0);
                        else if (Controller.ConfigLocal.quickViewPositioningType == ConfigurationLocal.QuickViewPositioningTypes.TopRight)
                            this.Location = new Point(primaryScreenSize.Width - this.Width, 0);
                        else if (Controller.ConfigLocal.quickViewPositioningType == ConfigurationLocal.QuickViewPositioningTypes.BottomLeft)
                            this.Location = new Point(0, primaryScreenSize.Height - this.Height);
                        else if (Controller.ConfigLocal.quickViewPositioningType == ConfigurationLocal.QuickViewPositioningTypes.BottomRight)
                            this.Location = new Point(primaryScreenSize.Width - this.Width, primaryScreenSize.Height - this.Height);
                        this.panelContent.ResumeLayout();


                        // Only 7, 14, 21 or 28 days check an item; any other value leaves all four
                        // unchecked.
                        this.oneWeekToolStripMenuItem.Checked = false;
                        this.twoWeeksToolStripMenuItem.Checked = false;
                        this.threeWeeksToolStripMenuItem.Checked = false;
                        this.fourWeeksToolStripMenuItem.Checked = false;
                        if (EvbeBex.ModelClasses.Model.Instance.quickViewShowDays == 7)
                            this.oneWeekToolStripMenuItem.Checked = true;

                        if (EvbeBex.ModelClasses.Model.Instance.quickViewShowDays == 14)
                            this.twoWeeksToolStripMenuItem.Checked = true;

                        if (EvbeBex.ModelClasses.Model.Instance.quickViewShowDays == 21)
                            this.threeWeeksToolStripMenuItem.Checked = true;

                        if (EvbeBex.ModelClasses.Model.Instance.quickViewShowDays == 28)
                            this.fourWeeksToolStripMenuItem.Checked = true;

                }
            }
            catch (Exception e)
            {
                 // Errors are logged and swallowed, so a failed rebuild leaves whatever content
                 // was added so far.
                 EvbeBex.Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// gets the current state of the quickview
        /// </summary>
        public QuickViewStates CurrentState
        {
            get
            {
                // Activation is tested first, so an active form with the mouse over it reports
                // Activated; Bounds and Cursor.Position are both screen coordinates.
                if (QuickView.ActiveForm == this)
                    return QuickViewStates.Activated;
                else if (this.Bounds.Contains(Cursor.Position))
                    return QuickViewStates.MouseOver;
                else
                    return QuickViewStates.Inactive;
            }
        }

        /// <summary>
        /// registers the elapsed inactive seconds
        /// </summary>
        double inactiveSeconds;

        /// <summary>
        /// gets or sets the elapsed inactive seconds
        /// </summary>
        public double InactiveSecods
        {
            // Only stored here; the counting is done by whoever sets it.
            get { return inactiveSeconds; }
            set { inactiveSeconds = value; }
        }

        /// <summary>
        /// Forwards the main menu's clicks with the original sender so one handler can tell the
        /// items apart; nothing happens while MenuItemClicked is unassigned.
        /// </summary>
        private void HandleMenuClick(object sender, EventArgs e)
        {
            if ( this.MenuItemClicked != null )
                this.MenuItemClicked( sender, e );
        }

        private void QuickView_Load(object sender, EventArgs e)
        {
            // StatusBarDoubleClicked is read once at load, so it must be assigned before the form
            // is first shown.
            this.statusStrip.DoubleClick += this.StatusBarDoubleClicked;
        }

        /// <summary>
        /// Forwards the appointment menu's clicks; no-op while AppoMenuItemClicked is unassigned.
        /// </summary>
        private void HandleAppoMenuClick(object sender, EventArgs e)
        {
            if ( this.AppoMenuItemClicked != null )
                this.AppoMenuItemClicked( sender, e );
        }

        private void HandleTodoMenuClick(object sender, EventArgs e)
        {
            if ( this.TodoMenuItemClicked != null )
                this.TodoMenuItemClicked( sender, e );
        }

        /// <summary>
        /// Takes a screen point and returns the first item whose bounds contain it, headers
        /// included, or null when the point is outside every item, for example over the status
        /// strip.
        /// </summary>
        internal QuickViewItem GetItemAt(Point point)
        {
            Point clientPoint = this.panelContent.PointToClient( point );
            // The cast holds because UpdateView adds only QuickViewItem controls to the panel.
            foreach ( QuickViewItem control in this.panelContent.Controls )
            {
                if(control.Bounds.Contains(clientPoint))
                    return control;
            }
            return null;
        }

        internal void SetCoolTip(Control control, string infoText)
        {
            try
            {
                // Comparing with the current body text skips re-showing the tooltip when it is
                // called repeatedly with unchanged text.
                string oldInfoText = "";
                DevComponents.DotNetBar.SuperTooltipInfo o = this.tooltip.GetSuperTooltip(control);
                if ( o != null )
                    oldInfoText = o.BodyText;
                if ( oldInfoText == infoText )
                    return;
                // Null or empty text hides the displayed tooltip instead of assigning a new one.
                if(String.IsNullOrEmpty( infoText ))
                    this.tooltip.HideTooltip();
                else
                {
                    DevComponents.DotNetBar.SuperTooltipInfo superTooltipInfo1 = new DevComponents.DotNetBar.SuperTooltipInfo();
                    superTooltipInfo1.BodyText = infoText;
                    this.tooltip.SetSuperTooltip( control, superTooltipInfo1 );
                    tooltip.ShowTooltip( control );
                }
            }
            catch ( Exception e )
            {
                 // Tooltip errors are logged and swallowed so the caller carries on.
                 EvbeBex.Debug.WriteLogLine(e);
            }
        }
    }
}
