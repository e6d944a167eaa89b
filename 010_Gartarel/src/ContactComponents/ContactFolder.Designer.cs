namespace Gartarel.ContactComponents
{
    partial class ContactFolder
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactFolder));
            this.contextMenuStripContact = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newAppointmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToCaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.writeEmailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.placeCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAssignedAppointmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToVCardvcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripContact.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripContact
            // 
            this.contextMenuStripContact.AccessibleDescription = null;
            this.contextMenuStripContact.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripContact, "contextMenuStripContact");
            this.contextMenuStripContact.BackgroundImage = null;
            this.contextMenuStripContact.Font = null;
            this.contextMenuStripContact.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.newAppointmentToolStripMenuItem,
            this.toolStripMenuItem3,
            this.editToolStripMenuItem,
            this.moveToCaToolStripMenuItem,
            this.toolStripMenuItem6,
            this.writeEmailToolStripMenuItem,
            this.placeCallToolStripMenuItem,
            this.showAssignedAppointmentsToolStripMenuItem,
            this.exportToVCardvcToolStripMenuItem,
            this.toolStripMenuItem1,
            this.deleteToolStripMenuItem});
            this.contextMenuStripContact.Name = "contextMenuStripContact";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.AccessibleDescription = null;
            this.newToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.BackgroundImage = null;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // newAppointmentToolStripMenuItem
            // 
            this.newAppointmentToolStripMenuItem.AccessibleDescription = null;
            this.newAppointmentToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.newAppointmentToolStripMenuItem, "newAppointmentToolStripMenuItem");
            this.newAppointmentToolStripMenuItem.BackgroundImage = null;
            this.newAppointmentToolStripMenuItem.Name = "newAppointmentToolStripMenuItem";
            this.newAppointmentToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.newAppointmentToolStripMenuItem.Click += new System.EventHandler(this.newAppointmentToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.AccessibleDescription = null;
            this.toolStripMenuItem3.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.AccessibleDescription = null;
            this.editToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.BackgroundImage = null;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // moveToCaToolStripMenuItem
            // 
            this.moveToCaToolStripMenuItem.AccessibleDescription = null;
            this.moveToCaToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.moveToCaToolStripMenuItem, "moveToCaToolStripMenuItem");
            this.moveToCaToolStripMenuItem.BackgroundImage = null;
            this.moveToCaToolStripMenuItem.Name = "moveToCaToolStripMenuItem";
            this.moveToCaToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.AccessibleDescription = null;
            this.toolStripMenuItem6.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // writeEmailToolStripMenuItem
            // 
            this.writeEmailToolStripMenuItem.AccessibleDescription = null;
            this.writeEmailToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.writeEmailToolStripMenuItem, "writeEmailToolStripMenuItem");
            this.writeEmailToolStripMenuItem.BackgroundImage = null;
            this.writeEmailToolStripMenuItem.Name = "writeEmailToolStripMenuItem";
            this.writeEmailToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // placeCallToolStripMenuItem
            // 
            this.placeCallToolStripMenuItem.AccessibleDescription = null;
            this.placeCallToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.placeCallToolStripMenuItem, "placeCallToolStripMenuItem");
            this.placeCallToolStripMenuItem.BackgroundImage = null;
            this.placeCallToolStripMenuItem.Name = "placeCallToolStripMenuItem";
            this.placeCallToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // showAssignedAppointmentsToolStripMenuItem
            // 
            this.showAssignedAppointmentsToolStripMenuItem.AccessibleDescription = null;
            this.showAssignedAppointmentsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.showAssignedAppointmentsToolStripMenuItem, "showAssignedAppointmentsToolStripMenuItem");
            this.showAssignedAppointmentsToolStripMenuItem.BackgroundImage = null;
            this.showAssignedAppointmentsToolStripMenuItem.Name = "showAssignedAppointmentsToolStripMenuItem";
            this.showAssignedAppointmentsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.showAssignedAppointmentsToolStripMenuItem.Click += new System.EventHandler(this.showAssignedAppointmentsToolStripMenuItem_Click);
            // 
            // exportToVCardvcToolStripMenuItem
            // 
            this.exportToVCardvcToolStripMenuItem.AccessibleDescription = null;
            this.exportToVCardvcToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.exportToVCardvcToolStripMenuItem, "exportToVCardvcToolStripMenuItem");
            this.exportToVCardvcToolStripMenuItem.BackgroundImage = null;
            this.exportToVCardvcToolStripMenuItem.Name = "exportToVCardvcToolStripMenuItem";
            this.exportToVCardvcToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.exportToVCardvcToolStripMenuItem.Click += new System.EventHandler(this.exportToVCardvcToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AccessibleDescription = null;
            this.toolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.AccessibleDescription = null;
            this.deleteToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.BackgroundImage = null;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // ContactFolder
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "ContactFolder";
            this.Load += new System.EventHandler(this.ContactFolder_Load);
            this.contextMenuStripContact.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripContact;
        internal System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem moveToCaToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem writeEmailToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem placeCallToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem showAssignedAppointmentsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToVCardvcToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newAppointmentToolStripMenuItem;
    }
}
