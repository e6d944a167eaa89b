using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;
using DevComponents.DotNetBar;

namespace Gartarel.Components
{
    public class TodoMap : UserControl
    {
        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;
        private Panel panelNameHeader;
        private ExpandablePanel expandablePanel3;
        private ExpandablePanel expandablePanel2;
        private ExpandablePanel expandablePanel1;
        private ExpandableSplitter expandableSplitter3;
        private ExpandableSplitter expandableSplitter2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        internal ListViewTodo listView1;
        internal ListViewTodo listView2;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader10;
        internal ListViewTodo listView3;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        /// <summary>
        /// List view whose selection SelectedTodos reports; updated by mouse-up and double-click on
        /// any of the three lists.
        /// </summary>
        private ListView selectedListView;

        /// <summary>
        /// One sorter per list, so each list keeps its own sort column and direction.
        /// </summary>
        private ListViewTodoSorter listView1Sorter;
        private ListViewTodoSorter listView2Sorter;
        private ListViewTodoSorter listView3Sorter;

        /// <summary>
        /// InitializeComponent must run first, because it creates the list views that the sorters
        /// and selectedListView refer to.
        /// </summary>
        public TodoMap()
        {
            InitializeComponent();
            // Defaults to the urgent list, so SelectedTodos has a source before the user clicks
            // anything.
            selectedListView = listView1;
            listView1Sorter = new ListViewTodoSorter();
            listView1Sorter.Order = SortOrder.Ascending;
            // Column 1 is the deadline column, which UpdateData fills with date and time text, so
            // each list starts sorted on it in ascending order.
            listView1Sorter.SortColumn = 1;
            this.listView1.ListViewItemSorter = listView1Sorter;

            listView2Sorter = new ListViewTodoSorter();
            listView2Sorter.Order = SortOrder.Ascending;
            listView2Sorter.SortColumn = 1;
            this.listView2.ListViewItemSorter = listView2Sorter;

            listView3Sorter = new ListViewTodoSorter();
            listView3Sorter.Order = SortOrder.Ascending;
            listView3Sorter.SortColumn = 1;
            this.listView3.ListViewItemSorter = listView3Sorter;

            // Applies the configured header height and urgency barrier once at construction;
            // callers can call it again after the configuration changes.
            AdaptToConfig();
        }

        #region -- Component Designer generated code --

        /// <summary>
        /// Disposes the designer container along with the base control when disposing explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, sizes, texts and column captions come from the resource file through
        /// ApplyResources. The urgent panel hides its expand button, so only the normal and done
        /// panels can be collapsed. Neither splitter is expandable. Only listView1 subscribes to
        /// ColumnWidthChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TodoMap));
            this.panelNameHeader = new Panel();
            this.expandablePanel3 = new ExpandablePanel();
            this.expandablePanel2 = new ExpandablePanel();
            this.expandablePanel1 = new ExpandablePanel();
            this.expandableSplitter3 = new ExpandableSplitter();
            this.expandableSplitter2 = new ExpandableSplitter();
            this.listView1 = new ListViewTodo();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.listView3 = new ListViewTodo();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.listView2 = new ListViewTodo();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader9 = new ColumnHeader();
            this.columnHeader10 = new ColumnHeader();
            this.expandablePanel3.SuspendLayout();
            this.expandablePanel2.SuspendLayout();
            this.expandablePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNameHeader
            // 
            this.panelNameHeader.AccessibleDescription = null;
            this.panelNameHeader.AccessibleName = null;
            resources.ApplyResources(this.panelNameHeader, "panelNameHeader");
            this.panelNameHeader.BackgroundImage = null;
            this.panelNameHeader.Font = null;
            this.panelNameHeader.Name = "panelNameHeader";
            this.panelNameHeader.Paint += new PaintEventHandler(this.panelNameHeader_Paint);
            // 
            // expandablePanel3
            // 
            this.expandablePanel3.AccessibleDescription = null;
            this.expandablePanel3.AccessibleName = null;
            resources.ApplyResources(this.expandablePanel3, "expandablePanel3");
            this.expandablePanel3.CanvasColor = SystemColors.Control;
            this.expandablePanel3.CollapseDirection = eCollapseDirection.TopToBottom;
            this.expandablePanel3.ColorScheme.ItemDesignTimeBorder = Color.Black;
            this.expandablePanel3.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.expandablePanel3.Controls.Add(this.listView3);
            this.expandablePanel3.Font = null;
            this.expandablePanel3.Name = "expandablePanel3";
            this.expandablePanel3.Style.Alignment = StringAlignment.Center;
            this.expandablePanel3.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandablePanel3.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.expandablePanel3.Style.Border = eBorderType.SingleLine;
            this.expandablePanel3.Style.BorderColor.ColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.expandablePanel3.Style.ForeColor.ColorSchemePart = eColorSchemePart.ItemText;
            this.expandablePanel3.Style.GradientAngle = 90;
            this.expandablePanel3.TitleStyle.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandablePanel3.TitleStyle.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.expandablePanel3.TitleStyle.Border = eBorderType.RaisedInner;
            this.expandablePanel3.TitleStyle.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandablePanel3.TitleStyle.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.expandablePanel3.TitleStyle.GradientAngle = 90;
            this.expandablePanel3.ExpandedChanged += new ExpandChangeEventHandler(this.expandablePanel3_ExpandedChanged);
            // 
            // expandablePanel2
            // 
            this.expandablePanel2.AccessibleDescription = null;
            this.expandablePanel2.AccessibleName = null;
            resources.ApplyResources(this.expandablePanel2, "expandablePanel2");
            this.expandablePanel2.CanvasColor = SystemColors.Control;
            this.expandablePanel2.CollapseDirection = eCollapseDirection.TopToBottom;
            this.expandablePanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.expandablePanel2.Controls.Add(this.listView2);
            this.expandablePanel2.Font = null;
            this.expandablePanel2.Name = "expandablePanel2";
            this.expandablePanel2.Style.Alignment = StringAlignment.Center;
            this.expandablePanel2.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandablePanel2.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.expandablePanel2.Style.Border = eBorderType.SingleLine;
            this.expandablePanel2.Style.BorderColor.ColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.expandablePanel2.Style.ForeColor.ColorSchemePart = eColorSchemePart.ItemText;
            this.expandablePanel2.Style.GradientAngle = 90;
            this.expandablePanel2.TitleStyle.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandablePanel2.TitleStyle.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.expandablePanel2.TitleStyle.Border = eBorderType.RaisedInner;
            this.expandablePanel2.TitleStyle.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandablePanel2.TitleStyle.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.expandablePanel2.TitleStyle.GradientAngle = 90;
            this.expandablePanel2.ExpandedChanged += new ExpandChangeEventHandler(this.expandablePanel2_ExpandedChanged);
            // 
            // expandablePanel1
            // 
            this.expandablePanel1.AccessibleDescription = null;
            this.expandablePanel1.AccessibleName = null;
            resources.ApplyResources(this.expandablePanel1, "expandablePanel1");
            this.expandablePanel1.CanvasColor = SystemColors.Control;
            this.expandablePanel1.CollapseDirection = eCollapseDirection.TopToBottom;
            this.expandablePanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.expandablePanel1.Controls.Add(this.listView1);
            this.expandablePanel1.ExpandButtonVisible = false;
            this.expandablePanel1.Font = null;
            this.expandablePanel1.Name = "expandablePanel1";
            this.expandablePanel1.Style.Alignment = StringAlignment.Center;
            this.expandablePanel1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandablePanel1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.expandablePanel1.Style.Border = eBorderType.SingleLine;
            this.expandablePanel1.Style.BorderColor.ColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.expandablePanel1.Style.ForeColor.ColorSchemePart = eColorSchemePart.ItemText;
            this.expandablePanel1.Style.GradientAngle = 90;
            this.expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandablePanel1.TitleStyle.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.expandablePanel1.TitleStyle.BackgroundImagePosition = eBackgroundImagePosition.Tile;
            this.expandablePanel1.TitleStyle.Border = eBorderType.RaisedInner;
            this.expandablePanel1.TitleStyle.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.expandablePanel1.TitleStyle.GradientAngle = 90;
            // 
            // expandableSplitter3
            // 
            this.expandableSplitter3.AccessibleDescription = null;
            this.expandableSplitter3.AccessibleName = null;
            resources.ApplyResources(this.expandableSplitter3, "expandableSplitter3");
            this.expandableSplitter3.BackColor2 = Color.FromArgb(101, 147, 207);
            this.expandableSplitter3.BackColor2SchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter3.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandableSplitter3.BackgroundImage = null;
            this.expandableSplitter3.Expandable = false;
            this.expandableSplitter3.ExpandFillColor = Color.FromArgb(101, 147, 207);
            this.expandableSplitter3.ExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter3.ExpandLineColor = Color.FromArgb(0, 0, 0);
            this.expandableSplitter3.ExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.expandableSplitter3.Font = null;
            this.expandableSplitter3.GripDarkColor = Color.FromArgb(0, 0, 0);
            this.expandableSplitter3.GripDarkColorSchemePart = eColorSchemePart.ItemText;
            this.expandableSplitter3.GripLightColor = Color.FromArgb(227, 239, 255);
            this.expandableSplitter3.GripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.expandableSplitter3.HotBackColor = Color.FromArgb(252, 151, 61);
            this.expandableSplitter3.HotBackColor2 = Color.FromArgb(255, 184, 94);
            this.expandableSplitter3.HotBackColor2SchemePart = eColorSchemePart.ItemPressedBackground2;
            this.expandableSplitter3.HotBackColorSchemePart = eColorSchemePart.ItemPressedBackground;
            this.expandableSplitter3.HotExpandFillColor = Color.FromArgb(101, 147, 207);
            this.expandableSplitter3.HotExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter3.HotExpandLineColor = Color.FromArgb(0, 0, 0);
            this.expandableSplitter3.HotExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.expandableSplitter3.HotGripDarkColor = Color.FromArgb(101, 147, 207);
            this.expandableSplitter3.HotGripDarkColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter3.HotGripLightColor = Color.FromArgb(227, 239, 255);
            this.expandableSplitter3.HotGripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.expandableSplitter3.Name = "expandableSplitter3";
            this.expandableSplitter3.Style = eSplitterStyle.Office2007;
            this.expandableSplitter3.TabStop = false;
            // 
            // expandableSplitter2
            // 
            this.expandableSplitter2.AccessibleDescription = null;
            this.expandableSplitter2.AccessibleName = null;
            resources.ApplyResources(this.expandableSplitter2, "expandableSplitter2");
            this.expandableSplitter2.BackColor2 = Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.BackColor2SchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter2.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.expandableSplitter2.BackgroundImage = null;
            this.expandableSplitter2.Expandable = false;
            this.expandableSplitter2.ExpandFillColor = Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.ExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter2.ExpandLineColor = Color.FromArgb(0, 0, 0);
            this.expandableSplitter2.ExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.expandableSplitter2.Font = null;
            this.expandableSplitter2.GripDarkColor = Color.FromArgb(0, 0, 0);
            this.expandableSplitter2.GripDarkColorSchemePart = eColorSchemePart.ItemText;
            this.expandableSplitter2.GripLightColor = Color.FromArgb(227, 239, 255);
            this.expandableSplitter2.GripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.expandableSplitter2.HotBackColor = Color.FromArgb(252, 151, 61);
            this.expandableSplitter2.HotBackColor2 = Color.FromArgb(255, 184, 94);
            this.expandableSplitter2.HotBackColor2SchemePart = eColorSchemePart.ItemPressedBackground2;
            this.expandableSplitter2.HotBackColorSchemePart = eColorSchemePart.ItemPressedBackground;
            this.expandableSplitter2.HotExpandFillColor = Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.HotExpandFillColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter2.HotExpandLineColor = Color.FromArgb(0, 0, 0);
            this.expandableSplitter2.HotExpandLineColorSchemePart = eColorSchemePart.ItemText;
            this.expandableSplitter2.HotGripDarkColor = Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.HotGripDarkColorSchemePart = eColorSchemePart.PanelBorder;
            this.expandableSplitter2.HotGripLightColor = Color.FromArgb(227, 239, 255);
            this.expandableSplitter2.HotGripLightColorSchemePart = eColorSchemePart.BarBackground;
            this.expandableSplitter2.Name = "expandableSplitter2";
            this.expandableSplitter2.Style = eSplitterStyle.Office2007;
            this.expandableSplitter2.TabStop = false;
            // 
            // listView1
            // 
            this.listView1.AccessibleDescription = null;
            this.listView1.AccessibleName = null;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BackgroundImage = null;
            this.listView1.Border.Class = "ListViewBorder";
            this.listView1.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3});
            this.listView1.DoneImage = null;
            this.listView1.Font = null;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.OverDueImage = (Image)resources.GetObject("listView1.OverDueImage");
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.listView1.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.listView_ColumnWidthChanged);
            this.listView1.DoubleClick += new EventHandler(this.HandleListViewDoubleClicked);
            this.listView1.MouseUp += new MouseEventHandler(this.ListViewMouseUp);
            this.listView1.ColumnClick += new ColumnClickEventHandler(this.listView1_ColumnClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // listView3
            // 
            this.listView3.AccessibleDescription = null;
            this.listView3.AccessibleName = null;
            resources.ApplyResources(this.listView3, "listView3");
            this.listView3.BackgroundImage = null;
            this.listView3.Border.Class = "ListViewBorder";
            this.listView3.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader5,
                this.columnHeader6,
                this.columnHeader7});
            this.listView3.DoneImage = (Image)resources.GetObject("listView3.DoneImage");
            this.listView3.Font = null;
            this.listView3.FullRowSelect = true;
            this.listView3.Name = "listView3";
            this.listView3.OverDueImage = (Image)resources.GetObject("listView3.OverDueImage");
            this.listView3.UseCompatibleStateImageBehavior = false;
            this.listView3.View = View.Details;
            this.listView3.DoubleClick += new EventHandler(this.HandleListViewDoubleClicked);
            this.listView3.MouseUp += new MouseEventHandler(this.ListViewMouseUp);
            this.listView3.ColumnClick += new ColumnClickEventHandler(this.listView3_ColumnClick);
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // listView2
            // 
            this.listView2.AccessibleDescription = null;
            this.listView2.AccessibleName = null;
            resources.ApplyResources(this.listView2, "listView2");
            this.listView2.BackgroundImage = null;
            this.listView2.Border.Class = "ListViewBorder";
            this.listView2.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader4,
                this.columnHeader9,
                this.columnHeader10});
            this.listView2.DoneImage = null;
            this.listView2.Font = null;
            this.listView2.FullRowSelect = true;
            this.listView2.Name = "listView2";
            this.listView2.OverDueImage = (Image)resources.GetObject("listView2.OverDueImage");
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = View.Details;
            this.listView2.DoubleClick += new EventHandler(this.HandleListViewDoubleClicked);
            this.listView2.MouseUp += new MouseEventHandler(this.ListViewMouseUp);
            this.listView2.ColumnClick += new ColumnClickEventHandler(this.listView2_ColumnClick);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader9
            // 
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // columnHeader10
            // 
            resources.ApplyResources(this.columnHeader10, "columnHeader10");
            // 
            // TodoMap
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.expandableSplitter2);
            this.Controls.Add(this.expandablePanel1);
            this.Controls.Add(this.expandablePanel2);
            this.Controls.Add(this.panelNameHeader);
            this.Controls.Add(this.expandableSplitter3);
            this.Controls.Add(this.expandablePanel3);
            this.DoubleBuffered = true;
            this.Font = null;
            this.Name = "TodoMap";
            this.expandablePanel3.ResumeLayout(false);
            this.expandablePanel2.ResumeLayout(false);
            this.expandablePanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public void AdaptToConfig()
        {
            if( Controller.ConfigLocal != null )
            {
                Todo.DaysBeforeUrgent = Controller.ConfigLocal.urgentTodoBarrier;
                if( Controller.ConfigLocal.currentTheme.StartsWith("Glass") )
                {
                    // Glass themes get a taller header, for example Font.Height 13 gives 25 pixels
                    // here and 20 in the other branch.
                    this.panelNameHeader.Height = this.Font.Height + 12;
                }
                else
                {
                    this.panelNameHeader.Height = this.Font.Height + 7;
                }
            }
        }

        /// <summary>
        /// Inverted view of the normal panel's Expanded flag; setting true collapses the panel.
        /// </summary>
        public bool Panel2Collapsed
        {
            get { return !this.expandablePanel2.Expanded; }
            set { this.expandablePanel2.Expanded = !value;  }
        }

        public bool Panel3Collapsed
        {
            get { return !this.expandablePanel3.Expanded; }
            set { this.expandablePanel3.Expanded = !value; }
        }

        /// <summary>
        /// Returns the live height while the panel is expanded and the remembered ExpandedBounds
        /// height while it is collapsed, so the value can be saved in either state.
        /// </summary>
        public int Panel2ExpandedHeight
        {
            get
            {
                if (this.expandablePanel2.Expanded) 
                {
                    return this.expandablePanel2.Height;
                }
                else
                {
                    return this.expandablePanel2.ExpandedBounds.Height;
                }
            }

            set
            {
                // Assignments are ignored while the panel is collapsed or when the value is zero
                // or negative.
                if ( this.expandablePanel2.Expanded && value > 0 )
                {
                    this.expandablePanel2.Height = value;
                }
            }
        }

        /// <summary>
        /// Same rules as Panel2ExpandedHeight, applied to the done panel.
        /// </summary>
        public int Panel3ExpandedHeight
        {
            get
            {
                if( this.expandablePanel3.Expanded )
                {
                    return this.expandablePanel3.Height;
                }
                else
                {
                    return this.expandablePanel3.ExpandedBounds.Height;
                }
            }

            set
            {
                if( this.expandablePanel3.Expanded && value > 0 )
                {
                    this.expandablePanel3.Height = value;
                }
            }
        }

        #region "-- Painting --"

        private void panelNameHeader_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The handler draws only for Glass themes, using the user's RealName, or an empty
            // string when no user is set. Other themes get no drawing from this handler.
            if( Controller.ConfigLocal.currentTheme.StartsWith("Glass") )
            {
                ComponentTools.PaintHorizontalGlasBar(e.Graphics, this.panelNameHeader.Bounds, this.User != null ? this.User.RealName : "", this.Font);
            }
        }

        #endregion

        #region -- Properties --
        public List<Todo> SelectedTodos
        {
            get
            {
                List<Todo> arrTodos = new List<Todo>();
                if ( this.selectedListView != null )
                {
                    foreach (ListViewItem item in this.selectedListView.SelectedItems)
                    {
                        arrTodos.Add(item.Tag as Todo);
                    }
                }
                return arrTodos;
            }
        }

        public void AddSelectedTodo(Todo todo, bool addToExisting)
        {
            if (addToExisting == false)
            {
                this.listView1.SelectedItems.Clear();
                this.listView2.SelectedItems.Clear();
                this.listView3.SelectedItems.Clear();
            }
            foreach (ListViewItem item in this.listView1.Items)
            {
                if ((item.Tag as Todo) == todo)
                {
                    item.Selected = true;
                    return;
                }
            }
            foreach (ListViewItem item in this.listView2.Items)
            {
                if ((item.Tag as Todo) == todo)
                {
                    item.Selected = true;
                    return;
                }
            }
            foreach (ListViewItem item in this.listView3.Items)
            {
                if ((item.Tag as Todo) == todo)
                {
                    item.Selected = true;
                    return;
                }
            }
        }

        private User user;
        public User User { get { return this.user; } }
        /// <summary>
        /// The only way to set User. The new user takes effect at the next UpdateData and header
        /// repaint.
        /// </summary>
        internal void ChangeMapUser(User user)
        {
            this.user = user;
        }

        /// <summary>
        /// Single callback held as a property, not an event, so assigning it replaces any earlier
        /// handler.
        /// </summary>
        private TodoDoubleClickedDelegate todoDoubleClickedDelegate;
        public TodoDoubleClickedDelegate TodoDoubleClicked
        {
            get { return this.todoDoubleClickedDelegate; }
            set { this.todoDoubleClickedDelegate = value; }
        }

        private TodoClickedDelegate todoClickedDelegate;
        public TodoClickedDelegate TodoClicked
        {
            get { return this.todoClickedDelegate; }
            set { this.todoClickedDelegate = value; }
        }
        #endregion

        #region -- Methods --
        internal void UpdateData()
        {
            try
            {
                InfoItemCollection todos = this.user.GetTodos(TodoClassification.TodoUrgent, Controller.ApplicationSession.ActingUser, Model.Instance.TodoViewFilter);
                // BeginUpdate and EndUpdate wrap each rebuild, so the list redraws once instead of
                // once per added item.
                this.listView1.BeginUpdate();
                this.listView1.Items.Clear();

                foreach(Todo todo in todos.Values)
                {
                    ListViewItem item = new ListViewItem(todo.Subject(Controller.ApplicationSession.ActingUser,Model.Instance),todo.CategoryId);
                    item.Name = todo.ItemId;
                    item.Tag = todo;
                    // Selection is taken from SelectedTodos at this moment, which reads the list
                    // view that was clicked last.
                    item.Selected = this.SelectedTodos.Contains(todo);
                    // Sub-items follow the three columns: deadline as short date plus short time,
                    // then priority.
                    item.SubItems.AddRange(new ListViewItem.ListViewSubItem[] { 
                        new ListViewItem.ListViewSubItem(item,todo.Deadline.ToShortDateString()+" "+todo.Deadline.ToShortTimeString()), 
                        new ListViewItem.ListViewSubItem(item,todo.Priority.ToString())
                    } );
                    this.listView1.Items.Add(item);
                }
                this.listView1.EndUpdate();
                {
                InfoItemCollection todos2 = this.user.GetTodos(TodoClassification.TodoNormal, Controller.ApplicationSession.ActingUser, Model.Instance.TodoViewFilter);
                this.listView2.BeginUpdate();
                this.listView2.Items.Clear();

                foreach (Todo todo in todos2.Values)
                {
                    ListViewItem item = new ListViewItem(todo.Subject(Controller.ApplicationSession.ActingUser,Model.Instance), todo.CategoryId);
                    item.Name = todo.ItemId;
                    item.Tag = todo;
                    item.Selected = this.SelectedTodos.Contains(todo);
                    item.SubItems.AddRange(new ListViewItem.ListViewSubItem[] { 
                        new ListViewItem.ListViewSubItem(item,todo.Deadline.ToShortDateString()+" "+todo.Deadline.ToShortTimeString()), 
                        new ListViewItem.ListViewSubItem(item,todo.Priority.ToString())
                    });
                    this.listView2.Items.Add(item);
                }
                this.listView2.EndUpdate();
                    {
                        InfoItemCollection todos3 = this.user.GetTodos(TodoClassification.TodoDone, Controller.ApplicationSession.ActingUser, Model.Instance.TodoViewFilter);
                        this.listView3.BeginUpdate();
                        this.listView3.Items.Clear();

                        foreach (Todo todo in todos3.Values)
                        {
                            ListViewItem item = new ListViewItem(todo.Subject(Controller.ApplicationSession.ActingUser,Model.Instance), todo.CategoryId);
                            item.Name = todo.ItemId;
                            item.Tag = todo;
                            item.Selected = this.SelectedTodos.Contains(todo);
                            item.SubItems.AddRange(new ListViewItem.ListViewSubItem[] { 
                                new ListViewItem.ListViewSubItem(item,todo.Deadline.ToShortDateString()+" "+todo.Deadline.ToShortTimeString()), 
                                new ListViewItem.ListViewSubItem(item,todo.Priority.ToString())
                            });
                            this.listView3.Items.Add(item);
                        }
                        this.listView3.EndUpdate();
                        // Repaints the header, so a user change made through ChangeMapUser shows
                        // up with the new data.
                        this.panelNameHeader.Invalidate();
                    }
                }
            }
            catch (Exception ex1) { Debug.WriteLogLine(ex1); }
        }
        #endregion

        #region -- Events --

        /// <summary>
        /// Handles the ListView DoubleClick event.
        /// </summary>
        private void HandleListViewDoubleClicked(object sender, EventArgs e)
        {
            // The cast assumes the sender is a ListView; only the three list views are wired to
            // this handler.
            try
            {
                ListView listView = (ListView)sender;

                // Sets the clicked list as the source before the delegate reads SelectedTodos.
                this.selectedListView = listView;

                // execute the delegate if valid
                if (this.todoDoubleClickedDelegate != null)
                {
                    this.todoDoubleClickedDelegate.Invoke(this.User, this.SelectedTodos);
                }
            }
            catch (Exception ex1) { Debug.WriteLogLine(ex1); }
        }

        private void HandleListViewClicked(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Runs for any mouse button and passes the button through, so the callback can tell, for
        /// example, a right click from a left click.
        /// </summary>
        private void ListViewMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                ListView listView = (ListView)sender;

                this.selectedListView = listView;

                // execute the delegate if valid
                if (this.todoClickedDelegate != null)
                {
                    this.todoClickedDelegate.Invoke(this.User, this.SelectedTodos, e.Button);
                }
            }
            catch (Exception ex1) { Debug.WriteLogLine(ex1); }
        }

        /// <summary>
        /// Clicking the current sort column reverses its direction, and clicking another column
        /// sorts that column ascending. For example, a second click on the deadline column gives
        /// descending order, and a click on column 2 then gives priority ascending.
        /// </summary>
        private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is 
            // being sorted.
            if (e.Column == this.listView1Sorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.listView1Sorter.Order == SortOrder.Ascending)
                {
                    this.listView1Sorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.listView1Sorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.listView1Sorter.SortColumn = e.Column;
                this.listView1Sorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listView1.Sort();
        }

        /// <summary>
        /// Same toggle logic for the normal list with its own sorter.
        /// </summary>
        private void listView2_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is 
            // being sorted.
            if (e.Column == this.listView2Sorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.listView2Sorter.Order == SortOrder.Ascending)
                {
                    this.listView2Sorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.listView2Sorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.listView2Sorter.SortColumn = e.Column;
                this.listView2Sorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listView2.Sort();
        }

        /// <summary>
        /// Same toggle logic for the done list with its own sorter.
        /// </summary>
        private void listView3_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is 
            // being sorted.
            if (e.Column == this.listView3Sorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.listView3Sorter.Order == SortOrder.Ascending)
                {
                    this.listView3Sorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.listView3Sorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.listView3Sorter.SortColumn = e.Column;
                this.listView3Sorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listView3.Sort();
        }

        /// <summary>
        /// Hides the splitter while the normal panel is collapsed and shows it again on expand.
        /// </summary>
        private void expandablePanel2_ExpandedChanged(object sender, ExpandedChangeEventArgs e)
        {
            this.expandableSplitter2.Visible = this.expandablePanel2.Expanded;
        }

        /// <summary>
        /// Same for the done panel and its splitter.
        /// </summary>
        private void expandablePanel3_ExpandedChanged(object sender, ExpandedChangeEventArgs e)
        {
            this.expandableSplitter3.Visible = this.expandablePanel3.Expanded;
        }

        #endregion

        /// <summary>
        /// Copies every column width of the sender to the column at the same index in the other two
        /// lists. For example, widening column 0 of listView1 to 200 sets column 0 of listView2 and
        /// listView3 to 200. This relies on all three lists having the same number of columns,
        /// which is three each.
        /// </summary>
        private void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView != null)
            {
                int index = 0;
                foreach (ColumnHeader columnHeader in listView.Columns)
                {
                    if (listView != this.listView1)
                    {
                        this.listView1.Columns[index].Width = columnHeader.Width;
                    }
                    if (listView != this.listView2)
                    {
                        this.listView2.Columns[index].Width = columnHeader.Width;
                    }
                    if (listView != this.listView3)
                    {
                        this.listView3.Columns[index].Width = columnHeader.Width;
                    }
                    index++;
                }
            }
        }

        #region -- Delegates --
        public delegate void TodoDoubleClickedDelegate(User calendarUser, List<Todo> todos);
        public delegate void TodoClickedDelegate(User calendarUser, List<Todo> todos, System.Windows.Forms.MouseButtons button);
        #endregion
    }
}
