namespace Gartarel.Views
{
    partial class QuickView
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickView));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appointmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.timerangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oneWeekToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.twoWeeksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.threeWeeksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fourWeeksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.switchToMainviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.minimizeToTrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.contextMenuStripAppointment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.appointmentProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.appointmentDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripTodo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.todoProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.todoMarkAsDone = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.statusStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.contextMenuStripAppointment.SuspendLayout();
            this.contextMenuStripTodo.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.ContextMenuStrip = this.contextMenuStrip;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.toolStripMenuItem3,
            this.timerangeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.switchToMainviewToolStripMenuItem,
            this.minimizeToTrayToolStripMenuItem,
            this.toolStripMenuItem1,
            this.quitToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appointmentToolStripMenuItem,
            this.taskToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            // 
            // appointmentToolStripMenuItem
            // 
            this.appointmentToolStripMenuItem.Name = "appointmentToolStripMenuItem";
            resources.ApplyResources(this.appointmentToolStripMenuItem, "appointmentToolStripMenuItem");
            this.appointmentToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // taskToolStripMenuItem
            // 
            this.taskToolStripMenuItem.Name = "taskToolStripMenuItem";
            resources.ApplyResources(this.taskToolStripMenuItem, "taskToolStripMenuItem");
            this.taskToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // timerangeToolStripMenuItem
            // 
            this.timerangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oneWeekToolStripMenuItem,
            this.twoWeeksToolStripMenuItem,
            this.threeWeeksToolStripMenuItem,
            this.fourWeeksToolStripMenuItem});
            this.timerangeToolStripMenuItem.Name = "timerangeToolStripMenuItem";
            resources.ApplyResources(this.timerangeToolStripMenuItem, "timerangeToolStripMenuItem");
            // 
            // oneWeekToolStripMenuItem
            // 
            this.oneWeekToolStripMenuItem.Name = "oneWeekToolStripMenuItem";
            resources.ApplyResources(this.oneWeekToolStripMenuItem, "oneWeekToolStripMenuItem");
            this.oneWeekToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // twoWeeksToolStripMenuItem
            // 
            this.twoWeeksToolStripMenuItem.Name = "twoWeeksToolStripMenuItem";
            resources.ApplyResources(this.twoWeeksToolStripMenuItem, "twoWeeksToolStripMenuItem");
            this.twoWeeksToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // threeWeeksToolStripMenuItem
            // 
            this.threeWeeksToolStripMenuItem.Name = "threeWeeksToolStripMenuItem";
            resources.ApplyResources(this.threeWeeksToolStripMenuItem, "threeWeeksToolStripMenuItem");
            this.threeWeeksToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // fourWeeksToolStripMenuItem
            // 
            this.fourWeeksToolStripMenuItem.Name = "fourWeeksToolStripMenuItem";
            resources.ApplyResources(this.fourWeeksToolStripMenuItem, "fourWeeksToolStripMenuItem");
            this.fourWeeksToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // switchToMainviewToolStripMenuItem
            // 
            this.switchToMainviewToolStripMenuItem.Name = "switchToMainviewToolStripMenuItem";
            resources.ApplyResources(this.switchToMainviewToolStripMenuItem, "switchToMainviewToolStripMenuItem");
            this.switchToMainviewToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // minimizeToTrayToolStripMenuItem
            // 
            this.minimizeToTrayToolStripMenuItem.Name = "minimizeToTrayToolStripMenuItem";
            resources.ApplyResources(this.minimizeToTrayToolStripMenuItem, "minimizeToTrayToolStripMenuItem");
            this.minimizeToTrayToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.HandleMenuClick);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // contextMenuStripAppointment
            // 
            this.contextMenuStripAppointment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appointmentProperties,
            this.toolStripMenuItem12,
            this.appointmentDelete});
            this.contextMenuStripAppointment.Name = "contextMenuStripAppointment";
            resources.ApplyResources(this.contextMenuStripAppointment, "contextMenuStripAppointment");
            // 
            // appointmentProperties
            // 
            this.appointmentProperties.Name = "appointmentProperties";
            resources.ApplyResources(this.appointmentProperties, "appointmentProperties");
            this.appointmentProperties.Click += new System.EventHandler(this.HandleAppoMenuClick);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            // 
            // appointmentDelete
            // 
            this.appointmentDelete.Name = "appointmentDelete";
            resources.ApplyResources(this.appointmentDelete, "appointmentDelete");
            this.appointmentDelete.Click += new System.EventHandler(this.HandleAppoMenuClick);
            // 
            // contextMenuStripTodo
            // 
            this.contextMenuStripTodo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.todoProperties,
            this.toolStripSeparator2,
            this.todoMarkAsDone,
            this.deleteToolStripMenuItem});
            this.contextMenuStripTodo.Name = "contextMenuStripAppointment";
            resources.ApplyResources(this.contextMenuStripTodo, "contextMenuStripTodo");
            // 
            // todoProperties
            // 
            this.todoProperties.Name = "todoProperties";
            resources.ApplyResources(this.todoProperties, "todoProperties");
            this.todoProperties.Click += new System.EventHandler(this.HandleTodoMenuClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // todoMarkAsDone
            // 
            this.todoMarkAsDone.Name = "todoMarkAsDone";
            resources.ApplyResources(this.todoMarkAsDone, "todoMarkAsDone");
            this.todoMarkAsDone.Click += new System.EventHandler(this.HandleTodoMenuClick);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.HandleTodoMenuClick);
            // 
            // tooltip
            // 
            this.tooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.tooltip.PositionBelowControl = false;
            // 
            // QuickView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QuickView";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QuickView_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenuStripAppointment.ResumeLayout(false);
            this.contextMenuStripTodo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem switchToMainviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem minimizeToTrayToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;

        public System.EventHandler MenuItemClicked;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripAppointment;
        private System.Windows.Forms.ToolStripMenuItem appointmentDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem appointmentProperties;

        public System.EventHandler AppoMenuItemClicked;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTodo;
        private System.Windows.Forms.ToolStripMenuItem todoProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem todoMarkAsDone;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;

        public System.EventHandler TodoMenuItemClicked;
        private System.Windows.Forms.ToolStripMenuItem timerangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oneWeekToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem twoWeeksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem threeWeeksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fourWeeksToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem appointmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem taskToolStripMenuItem;

        public System.Windows.Forms.MouseEventHandler AppointmentClicked;
        public System.Windows.Forms.MouseEventHandler TodoClicked;
        public System.EventHandler AppointmentDoubleClicked;
        public System.EventHandler TodoDoubleClicked;
        public System.EventHandler StatusBarDoubleClicked;
        private DevComponents.DotNetBar.SuperTooltip tooltip;

    }
}
