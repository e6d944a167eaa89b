// Stands in for DevExpress (namespaces DevExpress.XtraBars.Ribbon and .Ribbon.ViewInfo): holds only the members
// this project calls. The ribbon is a control docked at the top of its form: one tab per page, each tab showing
// the item links of the page's groups as a ToolStrip (a separator between groups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }
    public enum RibbonVisibility { Auto, Visible, Hidden }

    public class RibbonPageChangingEventArgs : CancelEventArgs
    {
        public RibbonPageChangingEventArgs(RibbonPage page) { Page = page; }
        public RibbonPage Page { get; private set; }
    }

    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);

    public class RibbonPageGroup
    {
        public RibbonPageGroup() : this("") { }
        public RibbonPageGroup(string text)
        {
            Text = text;
            Visible = true;
            ItemLinks = new BarItemLinkCollection();
        }

        public string Text { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public Image Glyph { get; set; }
        public object Tag { get; set; }
        public RibbonPage Page { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
    }

    public class RibbonPageGroupCollection : CollectionBase
    {
        private readonly RibbonPage page;

        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }

        public RibbonPageGroup this[int index] { get { return (RibbonPageGroup)List[index]; } }
        public int Add(RibbonPageGroup group) { return List.Add(group); }
        public void AddRange(RibbonPageGroup[] groups) { foreach (RibbonPageGroup g in groups) List.Add(g); }
        public void Insert(int index, RibbonPageGroup group) { List.Insert(index, group); }
        public void Remove(RibbonPageGroup group) { List.Remove(group); }
        public bool Contains(RibbonPageGroup group) { return List.Contains(group); }

        protected override void OnInsertComplete(int index, object value)
        {
            RibbonPageGroup g = (RibbonPageGroup)value;
            g.Page = page;
            g.ItemLinks.Changed += (s, e) => page.OnChanged();
            page.OnChanged();
        }

        protected override void OnRemoveComplete(int index, object value) { page.OnChanged(); }
        protected override void OnClearComplete() { page.OnChanged(); }
    }

    public class RibbonPage
    {
        private string text;

        public RibbonPage() : this("") { }
        public RibbonPage(string text)
        {
            this.text = text;
            Visible = true;
            Groups = new RibbonPageGroupCollection(this);
        }

        public string Text { get { return text; } set { text = value; OnChanged(); } }
        public string Name { get; set; }
        /// <summary>
        /// Visible is stored, but the page still gets its tab in this stub, unlike DevExpress,
        /// which hides a page whose Visible is false.
        /// </summary>
        public bool Visible { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public RibbonPageGroupCollection Groups { get; private set; }
        public RibbonControl Ribbon { get; internal set; }

        internal void OnChanged()
        {
            if (Ribbon != null) Ribbon.ShowPage(this);
        }
    }

    public class RibbonPageCollection : CollectionBase
    {
        private readonly RibbonControl ribbon;

        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }

        public RibbonPage this[int index] { get { return (RibbonPage)List[index]; } }
        public RibbonPage this[string text] { get { foreach (RibbonPage p in List) if (p.Text == text) return p; return null; } }
        public int Add(RibbonPage page) { return List.Add(page); }
        public void AddRange(RibbonPage[] pages) { foreach (RibbonPage p in pages) List.Add(p); }
        public void Insert(int index, RibbonPage page) { List.Insert(index, page); }
        public void Remove(RibbonPage page) { List.Remove(page); }
        public bool Contains(RibbonPage page) { return List.Contains(page); }
        public int IndexOf(RibbonPage page) { return List.IndexOf(page); }

        protected override void OnInsertComplete(int index, object value) { ribbon.OnPageAdded((RibbonPage)value, index); }
        protected override void OnRemoveComplete(int index, object value) { ribbon.OnPageRemoved((RibbonPage)value); }
        protected override void OnClearComplete() { ribbon.OnPagesCleared(); }
    }

    /// <summary>The bar manager of a ribbon: it holds the ribbon's items.</summary>
    public class RibbonBarManager : BarManager
    {
        public RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; }
        public RibbonControl Ribbon { get; private set; }
    }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
        /// <summary>
        /// These links are never drawn in this stub, while DevExpress shows them in the quick
        /// access toolbar.
        /// </summary>
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl();
        private RibbonPage selectedPage;
        private bool changing;

        public RibbonControl()
        {
            Manager = new RibbonBarManager(this);
            Pages = new RibbonPageCollection(this);
            Toolbar = new RibbonQuickAccessToolbar();
            Dock = DockStyle.Top;
            Height = 100;
            tabs.Dock = DockStyle.Fill;
            tabs.Selecting += (s, e) =>
            {
                if (changing || e.TabPage == null) return;
                RibbonPageChangingEventArgs a = new RibbonPageChangingEventArgs((RibbonPage)e.TabPage.Tag);
                if (SelectedPageChanging != null) SelectedPageChanging(this, a);
                e.Cancel = a.Cancel;
            };
            tabs.Selected += (s, e) =>
            {
                if (changing) return;
                selectedPage = e.TabPage != null ? (RibbonPage)e.TabPage.Tag : null;
                FitHeight();
                if (SelectedPageChanged != null) SelectedPageChanged(this, EventArgs.Empty);
            };
            tabs.SizeChanged += (s, e) => FitHeight();
            Controls.Add(tabs);
        }

        public event EventHandler SelectedPageChanged;
        public event RibbonPageChangingEventHandler SelectedPageChanging;
        public event ItemClickEventHandler ItemClick
        {
            add { Manager.ItemClick += value; }
            remove { Manager.ItemClick -= value; }
        }

        public RibbonBarManager Manager { get; private set; }
        public RibbonPageCollection Pages { get; private set; }
        public BarItems Items { get { return Manager.Items; } }
        public RepositoryItemCollection RepositoryItems { get { return Manager.RepositoryItems; } }
        public int MaxItemId { get { return Manager.MaxItemId; } set { Manager.MaxItemId = value; } }
        public RibbonQuickAccessToolbar Toolbar { get; private set; }
        /// <summary>
        /// ToolbarLocation and ShowPageHeadersMode are stored but never read: page headers always
        /// show and no quick access toolbar is drawn, whatever the value.
        /// </summary>
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public RibbonStatusBar StatusBar { get; set; }
        public Component ApplicationButtonDropDownControl { get; set; }
        public Image ApplicationIcon { get; set; }
        public object Images { get; set; }
        /// <summary>
        /// Minimized is never read, so the ribbon never collapses to its page headers as DevExpress
        /// does when it is true.
        /// </summary>
        public bool Minimized { get; set; }

        public RibbonPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == null || value == selectedPage) return;
                TabPage tab = TabOf(value);
                if (tab != null) tabs.SelectedTab = tab;
                else
                {
                    selectedPage = value;
                    if (SelectedPageChanged != null) SelectedPageChanged(this, EventArgs.Empty);
                }
            }
        }

        public RibbonHitInfo CalcHitInfo(Point point)
        {
            // Only page headers are detected here: any other point leaves HitTest at None, while
            // DevExpress also reports groups, items and the other RibbonHitTest areas.
            RibbonHitInfo info = new RibbonHitInfo();
            for (int i = 0; i < tabs.TabCount; i++)
                if (tabs.GetTabRect(i).Contains(point))
                {
                    info.HitTest = RibbonHitTest.PageHeader;
                    info.Page = (RibbonPage)tabs.TabPages[i].Tag;
                }
            return info;
        }

        public void BeginInit() { }
        public void EndInit() { }

        private TabPage TabOf(RibbonPage page)
        {
            foreach (TabPage t in tabs.TabPages)
                if (t.Tag == page) return t;
            return null;
        }

        internal void OnPageAdded(RibbonPage page, int index)
        {
            page.Ribbon = this;
            TabPage tab = new TabPage(page.Text) { Tag = page };
            changing = true;
            try
            {
                tabs.TabPages.Insert(Math.Min(index, tabs.TabPages.Count), tab);
                // A page inserted before the selected one leaves that page selected.
                if (selectedPage != null) tabs.SelectedTab = TabOf(selectedPage);
            }
            finally { changing = false; }
            ShowPage(page);
            if (selectedPage == null) selectedPage = page;
        }

        internal void OnPageRemoved(RibbonPage page)
        {
            TabPage tab = TabOf(page);
            if (tab != null) tabs.TabPages.Remove(tab);
            if (selectedPage == page) selectedPage = tabs.SelectedTab != null ? (RibbonPage)tabs.SelectedTab.Tag : null;
        }

        internal void OnPagesCleared()
        {
            tabs.TabPages.Clear();
            selectedPage = null;
        }

        /// <summary>Rebuilds the tool strip that shows the page's groups.</summary>
        internal void ShowPage(RibbonPage page)
        {
            TabPage tab = TabOf(page);
            if (tab == null) return;
            tab.Text = page.Text;
            ToolStrip strip = tab.Controls.Count > 0 ? (ToolStrip)tab.Controls[0] : null;
            if (strip == null)
            {
                strip = new ToolStrip { Dock = DockStyle.Top, AutoSize = true, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.Flow };
                tab.Controls.Add(strip);
            }
            strip.SuspendLayout();
            foreach (ToolStripItem old in new ArrayList(strip.Items)) old.Dispose();
            strip.Items.Clear();
            foreach (RibbonPageGroup group in page.Groups)
            {
                if (!group.Visible) continue;
                if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                group.ItemLinks.AddTo(strip.Items, false);
            }
            strip.ResumeLayout();
            FitHeight();
        }

        /// <summary>The ribbon is as high as the rows of the selected page's items.</summary>
        private void FitHeight()
        {
            TabPage tab = tabs.SelectedTab;
            if (tab == null || tab.Controls.Count == 0) return;
            ToolStrip strip = (ToolStrip)tab.Controls[0];
            int rows = strip.Items.Count == 0 ? 0 : strip.GetPreferredSize(new Size(tabs.Width - 8, 0)).Height;
            // The page headers take a row of the font's height and their margins.
            int height = tabs.Font.Height + 8 + rows + 6;
            if (height != Height) Height = height;
        }
    }

    public class RibbonStatusBar : Control
    {
        private RibbonControl ribbon;
        private readonly StatusStrip strip = new StatusStrip();

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 24;
            ItemLinks = new BarItemLinkCollection();
            ItemLinks.Changed += (s, e) => Rebuild();
            strip.Dock = DockStyle.Fill;
            strip.SizingGrip = false;
            Controls.Add(strip);
        }

        public BarItemLinkCollection ItemLinks { get; private set; }

        public RibbonControl Ribbon
        {
            get { return ribbon; }
            set { ribbon = value; if (value != null) value.StatusBar = this; }
        }

        private void Rebuild()
        {
            strip.Items.Clear();
            ItemLinks.AddTo(strip.Items, false);
        }
    }

    /// <summary>The menu of the ribbon's application button.</summary>
    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) : base(container) { }

        public PopupControlContainer RightPaneControlContainer { get; set; }
        public PopupControlContainer BottomPaneControlContainer { get; set; }
        public string Name { get; set; }
    }

    public class RibbonForm : Form
    {
        private RibbonControl ribbon;

        public RibbonControl Ribbon
        {
            get { return ribbon; }
            set { ribbon = value; }
        }

        public RibbonStatusBar StatusBar { get; set; }

        /// <summary>Hidden hides the ribbon control.</summary>
        public RibbonVisibility RibbonVisibility
        {
            // The getter only ever gives Auto or Hidden, so Visible set here reads back as Auto,
            // unlike DevExpress, which returns the value set.
            get { return ribbon != null && !ribbon.Visible ? RibbonVisibility.Hidden : RibbonVisibility.Auto; }
            set { if (ribbon != null) ribbon.Visible = value != RibbonVisibility.Hidden; }
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public enum RibbonHitTest { None, PageHeader, PageGroup, Item, Panel, ApplicationButton, Toolbar, StatusBar }

    public class RibbonHitInfo
    {
        public RibbonHitTest HitTest { get; set; }
        public RibbonPage Page { get; set; }
    }
}
