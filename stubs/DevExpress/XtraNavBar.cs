// Stands in for DevExpress (namespaces DevExpress.XtraNavBar and .ViewInfo): holds only the members this project calls.
// A navigation bar: one header button per group; the active group's control container fills the rest.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    /// <summary>
    /// Imitates a navigation bar, with one header button stacked per visible group and the active
    /// group's container filling the height that is left. Adding or removing groups, setting
    /// ActiveGroup, resizing or ending an update all lay the bar out again, and a change of active
    /// group raises ActiveGroupChanged.
    /// </summary>
    public enum NavBarGroupStyle { Default, LargeIconsText, SmallIconsText, LargeIconsList, SmallIconsList, ControlContainer }

    public class NavBarGroupControlContainer : Panel
    {
    }

    public class NavBarGroup
    {
        public NavBarGroup() : this("") { }
        public NavBarGroup(string caption) { Caption = caption; Visible = true; }

        public string Caption { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public bool Expanded { get; set; }
        public object Tag { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; }
        public NavBarGroupControlContainer ControlContainer { get; set; }
        public NavBarControl NavBar { get; internal set; }
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
        public bool ShowOverflowPanel { get; set; } = true;
    }

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; private set; }
    }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

    public class NavGroupCollection : CollectionBase
    {
        private readonly NavBarControl owner;

        internal NavGroupCollection(NavBarControl owner) { this.owner = owner; }

        public NavBarGroup this[int index] { get { return (NavBarGroup)List[index]; } }
        public NavBarGroup Add() { NavBarGroup g = new NavBarGroup(); Add(g); return g; }
        public int Add(NavBarGroup group) { return List.Add(group); }
        public void AddRange(NavBarGroup[] groups) { foreach (NavBarGroup g in groups) List.Add(g); }
        public void Remove(NavBarGroup group) { List.Remove(group); }
        public int IndexOf(NavBarGroup group) { return List.IndexOf(group); }

        protected override void OnInsertComplete(int index, object value) { ((NavBarGroup)value).NavBar = owner; owner.LayoutChanged(); }
        protected override void OnRemoveComplete(int index, object value) { owner.LayoutChanged(); }
        protected override void OnClearComplete() { owner.LayoutChanged(); }
    }

    public class NavBarControl : Control, ISupportInitialize
    {
        private NavBarGroup activeGroup;
        private int lockUpdate;

        public NavBarControl() { Groups = new NavGroupCollection(this); }

        public event NavBarGroupEventHandler ActiveGroupChanged;

        public NavGroupCollection Groups { get; private set; }
        public string ContentButtonHint { get; set; }
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        /// <summary>
        /// The view assigned here is stored and never read, so this stub draws the same stacked
        /// layout for every paint style, whereas DevExpress changes the bar's look according to it.
        /// </summary>
        public ViewInfo.BaseViewInfoRegistrator View { get; set; }

        public NavBarGroup ActiveGroup
        {
            get { return activeGroup; }
            set
            {
                if (activeGroup == value) return;
                activeGroup = value;
                LayoutChanged();
                if (ActiveGroupChanged != null) ActiveGroupChanged(this, new NavBarGroupEventArgs(value));
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { lockUpdate++; }

        public void EndUpdate()
        {
            if (--lockUpdate <= 0) { lockUpdate = 0; LayoutChanged(); }
        }

        /// <summary>Lays out the group headers and the active group's container.</summary>
        public void LayoutChanged()
        {
            if (lockUpdate > 0) return;
            // A control without an active group makes its first group active, and says so.
            NavBarGroup picked = null;
            if ((activeGroup == null || Groups.IndexOf(activeGroup) < 0) && Groups.Count > 0) picked = activeGroup = Groups[0];
            SuspendLayout();
            foreach (Control c in new ArrayList(Controls)) if (c is Button) { Controls.Remove(c); c.Dispose(); }
            // Only the active group's container shows; a container whose group was removed stays hidden.
            foreach (Control c in Controls)
                if (c is NavBarGroupControlContainer && (activeGroup == null || c != activeGroup.ControlContainer)) c.Visible = false;
            int top = 0;
            int headerHeight = 24;
            int visibleGroups = 0;
            foreach (NavBarGroup g in Groups) if (g.Visible) visibleGroups++;
            foreach (NavBarGroup g in Groups)
            {
                if (!g.Visible) continue;
                NavBarGroup current = g;
                Button header = new Button { Text = g.Caption, Bounds = new Rectangle(0, top, Width, headerHeight), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
                header.Click += (s, e) => ActiveGroup = current;
                Controls.Add(header);
                top += headerHeight;
                if (g.ControlContainer != null)
                {
                    g.ControlContainer.Visible = g == activeGroup;
                    if (g == activeGroup)
                    {
                        int height = Math.Max(0, Height - visibleGroups * headerHeight);
                        g.ControlContainer.Bounds = new Rectangle(0, top, Width, height);
                        top += height;
                    }
                }
            }
            ResumeLayout();
            if (picked != null && ActiveGroupChanged != null) ActiveGroupChanged(this, new NavBarGroupEventArgs(picked));
        }

        /// <summary>The active group's container takes the control's new height.</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>Names the paint style of a navigation bar; the stand-in draws one style.</summary>
    public class BaseViewInfoRegistrator
    {
    }

    public class SkinNavigationPaneViewInfoRegistrator : BaseViewInfoRegistrator
    {
    }
}
