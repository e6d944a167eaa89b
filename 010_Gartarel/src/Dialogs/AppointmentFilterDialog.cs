/*
 * Hosts an appointment filter control in a borderless form with a small close button over it.
 * Every settings change is applied to the model at once, so there is no confirm step and closing
 * the form only ends the session.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using DevComponents.DotNetBar;

using Gartarel.Components;

using EvbeBex.ModelClasses;

namespace Gartarel.Dialogs
{
    public class AppointmentFilterDialog : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;

        private AppointmentFilterControl appointmentFilterControl;
        private DevComponents.DotNetBar.ButtonX buttonClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentFilterDialog));
            this.buttonClose = new DevComponents.DotNetBar.ButtonX();
            this.appointmentFilterControl = new Gartarel.Components.AppointmentFilterControl();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
            this.buttonClose.Location = new System.Drawing.Point(381, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(20, 20);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // appointmentFilterControl
            // 
            this.appointmentFilterControl.BackColor = System.Drawing.Color.Transparent;
            this.appointmentFilterControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.appointmentFilterControl.Location = new System.Drawing.Point(0, 0);
            this.appointmentFilterControl.Name = "appointmentFilterControl";
            this.appointmentFilterControl.Size = new System.Drawing.Size(406, 413);
            this.appointmentFilterControl.TabIndex = 0;
            // 
            // AppointmentFilterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 413);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.appointmentFilterControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AppointmentFilterDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "AppointmentFilterDialog";
            this.Load += new System.EventHandler(this.AppointmentFilterDialog_Load);
            this.ResumeLayout(false);

        }

        public AppointmentFilterDialog()
        {
            InitializeComponent();
            this.appointmentFilterControl.SettingsChanged += new System.EventHandler(this.appointmentFilterControl_SettingsChanged);
        }

        private void appointmentFilterControl_SettingsChanged(object sender, System.EventArgs e)
        {
            // Runs on each change while the dialog is still open, passing the control's current
            // filter straight to the model singleton.
            Model.Instance.SetAppointmentFilter(this.appointmentFilterControl.AppointmentFilter, true);
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // When the form was opened with ShowDialog, setting DialogResult closes it; filters
            // already applied are kept.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void AppointmentFilterDialog_Load(object sender, System.EventArgs e)
        {
        
        }
    }
}
