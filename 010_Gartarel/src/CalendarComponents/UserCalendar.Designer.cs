namespace Gartarel.CalendarComponents
{
    partial class UserCalendar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolTip = new DevComponents.DotNetBar.SuperTooltip();
            this.areaMain = new AreaMain();
            this.areaAllDay = new AreaAllDay();
            this.panelColumnHeader = new Gartarel.Components.DoubleBufferedPanel();
            this.panelNameHeader = new Gartarel.Components.DoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.DelayTooltipHideDuration = 2;
            this.toolTip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.toolTip.PositionBelowControl = false;
            this.toolTip.CheckTooltipPosition = false;
            this.toolTip.ShowTooltipImmediately = false;
            // 
            // areaMain
            // 
            this.areaMain.BackColor = System.Drawing.Color.White;
            this.areaMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.areaMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.areaMain.Location = new System.Drawing.Point(0, 113);
            this.areaMain.Name = "areaMain";
            this.areaMain.ShowTimeLine = true;
            this.areaMain.Size = new System.Drawing.Size(509, 462);
            this.areaMain.TabIndex = 0;
            this.areaMain.TimeLineWidth = 44;
            this.areaMain.YStart = 0;
            // 
            // areaAllDay
            // 
            this.areaAllDay.AllDayLines = 0;
            this.areaAllDay.BackColor = System.Drawing.Color.White;
            this.areaAllDay.Dock = System.Windows.Forms.DockStyle.Top;
            this.areaAllDay.Location = new System.Drawing.Point(0, 50);
            this.areaAllDay.Name = "areaAllDay";
            this.areaAllDay.Size = new System.Drawing.Size(509, 63);
            this.areaAllDay.TabIndex = 0;
            // 
            // panelColumnHeader
            // 
            this.panelColumnHeader.BackColor = System.Drawing.Color.Transparent;
            this.panelColumnHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelColumnHeader.Location = new System.Drawing.Point(0, 25);
            this.panelColumnHeader.Name = "panelColumnHeader";
            this.panelColumnHeader.Size = new System.Drawing.Size(509, 25);
            this.panelColumnHeader.TabIndex = 1;
            this.panelColumnHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColumnHeader_Paint);
            // 
            // panelNameHeader
            // 
            this.panelNameHeader.BackColor = System.Drawing.Color.Transparent;
            this.panelNameHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNameHeader.Location = new System.Drawing.Point(0, 0);
            this.panelNameHeader.Name = "panelNameHeader";
            this.panelNameHeader.Size = new System.Drawing.Size(509, 25);
            this.panelNameHeader.TabIndex = 0;
            this.panelNameHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.panelNameHeader_Paint);
            // 
            // UserCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.areaMain);
            this.Controls.Add(this.areaAllDay);
            this.Controls.Add(this.panelColumnHeader);
            this.Controls.Add(this.panelNameHeader);
            this.Name = "UserCalendar";
            this.Size = new System.Drawing.Size(509, 575);
            this.ResumeLayout(false);
        }

        private Gartarel.Components.DoubleBufferedPanel panelColumnHeader;
        private AreaAllDay areaAllDay;
        private AreaMain areaMain;
        private Gartarel.Components.DoubleBufferedPanel panelNameHeader;
        private DevComponents.DotNetBar.SuperTooltip toolTip;
    }
}
