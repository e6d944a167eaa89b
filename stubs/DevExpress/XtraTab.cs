// Stands in for DevExpress (namespace DevExpress.XtraTab): holds only the members this project calls.
// XtraTabControl/XtraTabPage are a WinForms TabControl/TabPage; a page with PageVisible false is taken out of
// the tab strip and put back at its place when shown again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;

        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Image, SuperTip and Tooltip (with Appearance above) are only stored in this stub and
        /// change nothing on screen, unlike DevExpress, which draws the page's tab header with its
        /// image and appearance and shows the tooltips over it.
        /// </summary>
        public Image Image { get; set; }
        public bool PageEnabled { get { return Enabled; } set { Enabled = value; } }
        public SuperToolTip SuperTip { get; set; }
        public string Tooltip { get; set; }

        /// <summary>The control that holds the page, also while the page is hidden.</summary>
        public XtraTabControl TabControl { get; internal set; }

        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (pageVisible == value) return;
                pageVisible = value;
                if (TabControl != null) TabControl.ShowPages();
            }
        }
    }

    /// <summary>All pages of an XtraTabControl, shown or hidden.</summary>
    public class XtraTabPageCollection : IEnumerable
    {
        private readonly XtraTabControl owner;
        private readonly List<XtraTabPage> pages = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public int Count { get { return pages.Count; } }
        public XtraTabPage this[int index] { get { return pages[index]; } }

        public XtraTabPage Add() { return Add(""); }
        public XtraTabPage Add(string text) { XtraTabPage p = new XtraTabPage(text); Add(p); return p; }
        public void Add(XtraTabPage page) { Insert(pages.Count, page); }
        public void AddRange(XtraTabPage[] list) { foreach (XtraTabPage p in list) Add(p); }

        public void Insert(int index, XtraTabPage page)
        {
            if (pages.Contains(page)) return;
            pages.Insert(Math.Min(index, pages.Count), page);
            page.TabControl = owner;
            owner.ShowPages();
        }

        public void Remove(XtraTabPage page)
        {
            pages.Remove(page);
            page.TabControl = null;
            owner.ShowPages();
        }

        public void RemoveAt(int index) { Remove(pages[index]); }
        public void Clear() { foreach (XtraTabPage p in pages.ToArray()) Remove(p); }
        public bool Contains(XtraTabPage page) { return pages.Contains(page); }
        public int IndexOf(XtraTabPage page) { return pages.IndexOf(page); }
        public IEnumerator GetEnumerator() { return pages.GetEnumerator(); }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        private bool updating;
        private XtraTabPage lastPage;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            LookAndFeel = new UserLookAndFeel(this);
        }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;

        public new XtraTabPageCollection TabPages { get; private set; }
        /// <summary>
        /// LookAndFeel and Appearance are only kept in this stub, and the control is painted as a
        /// plain TabControl; DevExpress paints its tab control according to these settings.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        private DefaultBoolean showTabHeader = DefaultBoolean.Default;

        /// <summary>False: the pages fill the whole control, over the tab strip.</summary>
        public DefaultBoolean ShowTabHeader
        {
            get { return showTabHeader; }
            set { showTabHeader = value; foreach (TabPage p in base.TabPages) p.Bounds = DisplayRectangle; }
        }

        public override Rectangle DisplayRectangle
        {
            get { return showTabHeader == DefaultBoolean.False ? ClientRectangle : base.DisplayRectangle; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                // Before the control has its handle, TabControl selects without Selecting and SelectedIndexChanged.
                if (value != null && value.Parent == this && value != SelectedTab && (IsHandleCreated || updating || Changing(value))) SelectedTab = value;
                if (!updating && SelectedTabPage != lastPage) RaiseChanged();
            }
        }

        public int SelectedTabPageIndex
        {
            get { return TabPages.IndexOf(SelectedTabPage); }
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        /// <summary>Puts the visible pages into the tab strip, in collection order.</summary>
        internal void ShowPages()
        {
            updating = true;
            try
            {
                XtraTabPage selected = SelectedTabPage;
                List<TabPage> shown = new List<TabPage>();
                foreach (XtraTabPage p in TabPages) if (p.PageVisible) shown.Add(p);
                foreach (TabPage t in new ArrayList(base.TabPages))
                    if (!shown.Contains(t)) base.TabPages.Remove(t);
                for (int i = 0; i < shown.Count; i++)
                {
                    int at = base.TabPages.IndexOf(shown[i]);
                    if (at == i) continue;
                    if (at >= 0) base.TabPages.Remove(shown[i]);
                    base.TabPages.Insert(i, shown[i]);
                }
                if (selected != null && selected.Parent == this) SelectedTab = selected;
            }
            finally { updating = false; }
            if (SelectedTabPage != lastPage) RaiseChanged();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            XtraTabPage p = e.Control as XtraTabPage;
            if (p != null && !updating && !TabPages.Contains(p)) TabPages.Add(p);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (updating || e.Cancel) return;
            e.Cancel = !Changing(e.TabPage as XtraTabPage);
        }

        /// <summary>Raises SelectedPageChanging; false: a handler cancelled the change.</summary>
        private bool Changing(XtraTabPage page)
        {
            TabPageChangingEventArgs a = new TabPageChangingEventArgs(lastPage, page);
            if (SelectedPageChanging != null) SelectedPageChanging(this, a);
            return !a.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!updating) RaiseChanged();
        }

        private void RaiseChanged()
        {
            XtraTabPage prev = lastPage;
            lastPage = SelectedTabPage;
            if (prev != lastPage && SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs(prev, lastPage));
        }
    }
}
