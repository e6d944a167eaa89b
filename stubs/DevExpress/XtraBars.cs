// Stands in for DevExpress (namespace DevExpress.XtraBars): holds only the members this project calls.
// Bar items are Components that raise ItemClick; a bar shows its item links as a WinForms ToolStrip in the
// BarDockControl of its side, a popup menu shows them as a ContextMenuStrip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph, CaptionInMenu }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }
    [Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public abstract class BarItem : Component
    {
        private string caption = "";
        private bool enabled = true;
        private BarItemVisibility visibility;
        private Image glyph, largeGlyph;

        protected BarItem() { }

        protected BarItem(BarManager manager, string caption)
        {
            this.caption = caption ?? "";
            if (manager != null) manager.Items.Add(this);
        }

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;
        public event ItemClickEventHandler ItemDoubleClick;
        internal event EventHandler Changed;

        public BarManager Manager { get; internal set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public string Description { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public int Width { get; set; }
        /// <summary>
        /// ImageIndex is stored but never read, so no image is taken from the manager's Images,
        /// unlike DevExpress, which draws the image at this index.
        /// </summary>
        public int ImageIndex { get; set; } = -1;
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        /// <summary>
        /// This Appearance is never applied to the WinForms item, while DevExpress paints the item
        /// with it.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public string Caption { get { return caption; } set { caption = value ?? ""; OnChanged(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; OnChanged(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; OnChanged(); } }
        public Image LargeGlyph { get { return largeGlyph; } set { largeGlyph = value; OnChanged(); } }
        public bool Visible { get { return visibility != BarItemVisibility.Never; } }

        protected void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>Clicks the item as a user would.</summary>
        public virtual void PerformClick() { PerformClick(null); }

        internal virtual void PerformClick(BarItemLink link)
        {
            if (!enabled) return;
            ItemClickEventArgs e = new ItemClickEventArgs(this, link);
            if (Manager != null) Manager.SetPressedLink(link);
            try
            {
                // The item's handlers get the manager as sender (the callers read its PressedLink).
                object sender = (object)Manager ?? this;
                // ItemPress fires here only on a click, just before ItemClick, while DevExpress
                // raises it when the item is pressed with the mouse.
                if (ItemPress != null) ItemPress(sender, e);
                if (ItemClick != null) ItemClick(sender, e);
                if (Manager != null) Manager.RaiseItemClick(e);
            }
            finally
            {
                if (Manager != null) Manager.SetPressedLink(null);
            }
        }

        /// <summary>The WinForms item that shows this item in a tool strip or menu.</summary>
        internal virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            Bind(item, link, inMenu);
            item.Click += (s, e) => PerformClick(link);
            return item;
        }

        protected void Bind(ToolStripItem item, BarItemLink link, bool inMenu)
        {
            item.DoubleClickEnabled = true;
            item.DoubleClick += (s, e) => { if (enabled && ItemDoubleClick != null) ItemDoubleClick((object)Manager ?? this, new ItemClickEventArgs(this, link)); };
            EventHandler update = null;
            update = (s, e) =>
            {
                item.Text = caption;
                item.Image = glyph ?? largeGlyph;
                item.Enabled = enabled;
                item.Visible = visibility != BarItemVisibility.Never;
                item.ToolTipText = SuperTip != null ? SuperTip.ToString() : Hint;
                // The caption is drawn always, the image (a blank placeholder here) beside it.
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                UpdateToolStripItem(item);
            };
            update(null, EventArgs.Empty);
            Changed += update;
            item.Disposed += (s, e) => Changed -= update;
        }

        protected virtual void UpdateToolStripItem(ToolStripItem item) { }
    }

    public class BarButtonItem : BarItem
    {
        private bool down;

        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption) { ImageIndex = imageIndex; }

        public BarButtonStyle ButtonStyle { get; set; }
        public Component DropDownControl { get; set; }
        public int GroupIndex { get; set; }

        /// <summary>Whether a check-style button is pressed.</summary>
        public bool Down { get { return down; } set { down = value; OnChanged(); } }

        internal override void PerformClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
                Down = GroupIndex == 0 ? !Down : true;
            base.PerformClick(link);
        }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            PopupMenu menu = DropDownControl as PopupMenu;
            if (menu == null) return base.CreateToolStripItem(link, inMenu);
            // In a menu the item opens its sub-menu and is clicked as a whole.
            ToolStripDropDownItem drop = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new SplitButton();
            Bind(drop, link, inMenu);
            drop.DropDownOpening += (s, e) =>
            {
                drop.DropDownItems.Clear();
                menu.AddTo(drop.DropDownItems);
            };
            drop.DropDownItems.Add(new ToolStripMenuItem());
            if (inMenu)
            {
                drop.Click += (s, e) => PerformClick(link);
                return drop;
            }
            ToolStripSplitButton split = (ToolStripSplitButton)drop;
            split.ButtonClick += (s, e) => PerformClick(link);
            // The button's hint (shown a moment after the pointer came) would lie over its open drop-down
            // and take the click meant for the items there: no hint while it is open.
            string hint = null;
            split.AutoToolTip = false;
            split.DropDownOpened += (s, e) => { hint = split.ToolTipText; split.ToolTipText = null; };
            split.DropDownClosed += (s, e) => split.ToolTipText = hint;
            return split;
        }

        /// <summary>
        /// Mono keeps the arrow part's bounds (DropDownButtonBounds) on a tool strip's first row, so a
        /// press on the arrow of an item on a later row of a Flow layout falls in neither part: it
        /// opens (or closes) the drop-down here.
        /// </summary>
        private class SplitButton : ToolStripSplitButton
        {
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (Bounds.Contains(e.Location) && !ButtonBounds.Contains(e.Location) && !DropDownButtonBounds.Contains(e.Location))
                {
                    if (DropDown.Visible) HideDropDown(); else ShowDropDown();
                    return;
                }
                base.OnMouseDown(e);
            }
        }

        protected override void UpdateToolStripItem(ToolStripItem item)
        {
            ToolStripButton b = item as ToolStripButton;
            if (b != null) b.Checked = down;
            ToolStripMenuItem m = item as ToolStripMenuItem;
            if (m != null) m.Checked = down;
        }
    }

    public class BarCheckItem : BarItem
    {
        private bool isChecked;

        public BarCheckItem() { }
        public BarCheckItem(BarManager manager) : base(manager, "") { }
        public BarCheckItem(BarManager manager, bool check) : base(manager, "") { isChecked = check; }
        public BarCheckItem(BarManager manager, string caption) : base(manager, caption) { }

        public event ItemClickEventHandler CheckedChanged;

        public int GroupIndex { get; set; }
        public BarCheckStyles CheckStyle { get; set; }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                OnChanged();
                if (CheckedChanged != null) CheckedChanged(this, new ItemClickEventArgs(this, null));
            }
        }

        internal override void PerformClick(BarItemLink link)
        {
            if (!Enabled) return;
            // As with BarButtonItem, a nonzero GroupIndex checks this item without unchecking the
            // others of its group, which DevExpress does uncheck.
            Checked = GroupIndex == 0 ? !Checked : true;
            base.PerformClick(link);
        }

        protected override void UpdateToolStripItem(ToolStripItem item)
        {
            ToolStripButton b = item as ToolStripButton;
            if (b != null) b.Checked = isChecked;
            ToolStripMenuItem m = item as ToolStripMenuItem;
            if (m != null) m.Checked = isChecked;
        }
    }

    public enum BarCheckStyles { Standard, Radio }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
        /// <summary>
        /// TextAlignment and AutoSize are never read, so a Spring item does not stretch to fill the
        /// bar as it does in DevExpress.
        /// </summary>
        public BarStaticItemSize AutoSize { get; set; }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripLabel label = new ToolStripLabel();
            Bind(label, link, inMenu);
            return label;
        }
    }

    public enum BarStaticItemSize { None, Content, Spring }

    /// <summary>An editor on a bar; EditValue is the value of an editor made from Edit.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit { get; set; }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                OnChanged();
                if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            XtraEditors.BaseEdit editor = Edit != null ? Edit.CreateEditor() : new XtraEditors.TextEdit();
            editor.EditValue = editValue;
            editor.Width = Width > 0 ? Width : 120;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            // The editor holds only its value; the caption stands left of it, where DevExpress shows
            // it: in a ribbon and a menu, and in a bar when the paint style names the caption.
            bool captioned = inMenu || Manager is Ribbon.RibbonBarManager || PaintStyle == BarItemPaintStyle.Caption || PaintStyle == BarItemPaintStyle.CaptionGlyph;
            Label label = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft };
            int editorWidth = editor.Width;
            editor.Dock = DockStyle.Fill;
            // A plain control: Mono's tool strip sizes a hosted Panel to its children's preferred size.
            Control box = new Control { Height = editor.Height };
            box.Controls.Add(editor);
            box.Controls.Add(label);
            ToolStripControlHost host = new ToolStripControlHost(box) { AutoSize = false };
            // The label grows with the strip's font: the host grows with it.
            EventHandler fit = (s, e) => host.Size = new Size((label.Text.Length > 0 ? label.Width : 0) + editorWidth, box.Height);
            label.SizeChanged += fit;
            EventHandler update = (s, e) =>
            {
                editor.EditValue = editValue;
                label.Text = captioned ? Caption : "";
                label.Visible = label.Text != "";
                fit(null, EventArgs.Empty);
                host.Enabled = Enabled;
                host.Visible = Visible;
            };
            update(null, EventArgs.Empty);
            Changed += update;
            host.Disposed += (s, e) => Changed -= update;
            if (Edit != null)
            {
                // Settings changed later (a combo's items filled by the code) reach the editor made from them.
                EventHandler assign = (s, e) => { editor.Properties.Assign(Edit); editor.EditValue = editValue; };
                Edit.PropertiesChanged += assign;
                host.Disposed += (s, e) => Edit.PropertiesChanged -= assign;
            }
            return host;
        }
    }

    /// <summary>An item holding item links of its own.</summary>
    public abstract class BarLinkContainerItem : BarItem
    {
        protected BarLinkContainerItem() { ItemLinks = new BarItemLinkCollection(); }

        public BarItemLinkCollection ItemLinks { get; private set; }

        public void AddItem(BarItem item) { ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { foreach (BarItem i in items) ItemLinks.Add(i); }

        public LinksInfo LinksPersistInfo { get { return new LinksInfo(ItemLinks); } }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            Bind(item, link, inMenu);
            item.DropDownOpening += (s, e) =>
            {
                item.DropDownItems.Clear();
                ItemLinks.AddTo(item.DropDownItems, true);
            };
            item.DropDownItems.Add(new ToolStripMenuItem());
            return item;
        }
    }

    public class BarSubItem : BarLinkContainerItem
    {
        public BarSubItem() { }
        public BarSubItem(BarManager manager, string caption) { Caption = caption; if (manager != null) manager.Items.Add(this); }
    }

    /// <summary>
    /// A button group is shown here as a drop-down button, where DevExpress lays its items out side
    /// by side on the bar.
    /// </summary>
    public class BarButtonGroup : BarLinkContainerItem
    {
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
        public string Caption { get { return Item.Caption; } }
        /// <summary>
        /// Width is stored on the link but never read when the WinForms item is built.
        /// </summary>
        public int Width { get; set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
        internal BarButtonItemLink(BarButtonItem item, bool beginGroup) : base(item, beginGroup) { }

        /// <summary>Shows the item's drop-down menu at the mouse position.</summary>
        public void ShowPopup()
        {
            PopupMenu menu = ((BarButtonItem)Item).DropDownControl as PopupMenu;
            if (menu != null) menu.ShowPopup(Cursor.Position);
        }
    }

    /// <summary>Item links of a bar, menu, group or container item.</summary>
    public class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> links = new List<BarItemLink>();

        internal event EventHandler Changed;

        public int Count { get { return links.Count; } }
        public BarItemLink this[int index] { get { return links[index]; } }

        public BarItemLink Add(BarItem item) { return Add(item, false); }

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = Create(item, beginGroup);
            links.Add(link);
            OnChanged();
            return link;
        }

        public BarItemLink Insert(int index, BarItem item)
        {
            BarItemLink link = Create(item, false);
            links.Insert(index, link);
            OnChanged();
            return link;
        }

        private static BarItemLink Create(BarItem item, bool beginGroup)
        {
            BarButtonItem button = item as BarButtonItem;
            return button != null ? new BarButtonItemLink(button, beginGroup) : new BarItemLink(item, beginGroup);
        }

        public void Remove(BarItemLink link) { links.Remove(link); OnChanged(); }
        public void RemoveAt(int index) { links.RemoveAt(index); OnChanged(); }
        public void Clear() { links.Clear(); OnChanged(); }
        public IEnumerator GetEnumerator() { return links.GetEnumerator(); }

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds a WinForms item for every link, with separators where a group begins; an item whose
        /// Visibility is Never is there hidden, and shows when its Visibility changes.
        /// </summary>
        internal void AddTo(ToolStripItemCollection target, bool inMenu)
        {
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                ToolStripItem item = link.Item.CreateToolStripItem(link, inMenu);
                if (link.Item.Visibility == BarItemVisibility.Never) item.Visible = false;
                target.Add(item);
            }
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// The userDefine argument and the caption, visible and enabled values are ignored, where
        /// DevExpress applies to the link those that userDefine names.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false) { PaintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool enabled, int width)
            : this(item, beginGroup) { Width = width; }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
        public BarItemPaintStyle PaintStyle { get; private set; }
        public int Width { get; private set; }
    }

    /// <summary>The LinksPersistInfo of a bar or container: AddRange adds item links.</summary>
    public class LinksInfo
    {
        private readonly BarItemLinkCollection links;

        internal LinksInfo(BarItemLinkCollection links) { this.links = links; }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo i in infos)
            {
                BarItemLink link = links.Add(i.Item, i.BeginGroup);
                // Only BeginGroup and Width reach the new link; the info's PaintStyle is dropped.
                link.Width = i.Width;
            }
        }
    }

    public class BarItems : IEnumerable
    {
        private readonly BarManager manager;
        private readonly List<BarItem> items = new List<BarItem>();

        internal BarItems(BarManager manager) { this.manager = manager; }

        public int Count { get { return items.Count; } }
        public BarItem this[int index] { get { return items[index]; } }

        public void Add(BarItem item)
        {
            if (items.Contains(item)) return;
            items.Add(item);
            item.Manager = manager;
            if (item.Id == 0) item.Id = manager.MaxItemId++;
        }

        public void AddRange(BarItem[] list) { foreach (BarItem i in list) Add(i); }
        public void Insert(int index, BarItem item) { Add(item); items.Remove(item); items.Insert(index, item); }
        public void Remove(BarItem item) { items.Remove(item); }
        public bool Contains(BarItem item) { return items.Contains(item); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class OptionsBar
    {
        public bool UseWholeRow { get; set; }
        public bool MultiLine { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool Hidden { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DisableClose { get; set; }
    }

    /// <summary>A tool bar: its links are shown as a ToolStrip in the BarDockControl of its DockStyle.</summary>
    public class Bar : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public Bar() { ItemLinks = new BarItemLinkCollection(); Visible = true; OptionsBar = new OptionsBar(); }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// DockCol, DockRow and Offset are never read: a side's bars are stacked in the order of
        /// Bars, one per row, while DevExpress places them by row and column.
        /// </summary>
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int Offset { get; set; }
        public bool Visible { get; set; }
        public int BarItemVertIndent { get; set; }
        /// <summary>
        /// These options are stored but never read when the bar is shown.
        /// </summary>
        public OptionsBar OptionsBar { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get { return new LinksInfo(ItemLinks); } }

        public void AddItem(BarItem item) { ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { foreach (BarItem i in items) ItemLinks.Add(i); }
    }

    public class Bars : List<Bar>
    {
        private readonly BarManager manager;

        internal Bars(BarManager manager) { this.manager = manager; }

        public new void Add(Bar bar) { bar.Manager = manager; base.Add(bar); }
        public void AddRange(Bar[] bars) { foreach (Bar b in bars) Add(b); }
        public Bar this[string name] { get { return Find(b => b.BarName == name); } }
    }

    /// <summary>The strip at one side of a form where the bars of that side are shown.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl() { CausesValidation = false; }
        public BarManager Manager { get; set; }

        internal void Show(IEnumerable<Bar> bars)
        {
            Controls.Clear();
            int size = 0;
            foreach (Bar bar in bars)
            {
                ToolStrip strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Text = bar.Text, Tag = bar };
                if (Dock == DockStyle.Left || Dock == DockStyle.Right) strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                bar.ItemLinks.AddTo(strip.Items, false);
                Controls.Add(strip);
                size += Dock == DockStyle.Left || Dock == DockStyle.Right ? strip.PreferredSize.Width : strip.PreferredSize.Height;
            }
            if (Dock == DockStyle.Left || Dock == DockStyle.Right) Width = size;
            else Height = size;
        }
    }

    public class BarDockControls : List<BarDockControl>
    {
    }

    /// <summary>Holds the bar items and bars of a form; shows the bars when initialisation ends.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager() { Items = new BarItems(this); Bars = new Bars(this); DockControls = new BarDockControls(); RepositoryItems = new RepositoryItemCollection(); }
        public BarManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public event ItemClickEventHandler ItemClick;

        public BarItems Items { get; private set; }
        public Bars Bars { get; private set; }
        public BarDockControls DockControls { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        /// <summary>
        /// MainMenu and StatusBar are only stored: such a bar is shown by its DockStyle like any
        /// other, not as the full-width main menu or status bar DevExpress makes of it.
        /// </summary>
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public object Images { get; set; }
        /// <summary>
        /// These customization flags are never read, and this stub offers no runtime customization
        /// at all.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool TransparentEditors { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>The link last clicked (until the click is handled).</summary>
        public BarItemLink PressedLink { get; private set; }

        internal void RaiseItemClick(ItemClickEventArgs e)
        {
            if (ItemClick != null) ItemClick(this, e);
        }

        internal void SetPressedLink(BarItemLink link) { PressedLink = link; }

        public void BeginInit() { }

        /// <summary>Shows the bars in the dock controls; dock controls without a side take Top, Bottom, Left, Right in order.</summary>
        public void EndInit()
        {
            DockStyle[] sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
            for (int i = 0; i < DockControls.Count && i < sides.Length; i++)
                if (DockControls[i].Dock == DockStyle.None) DockControls[i].Dock = sides[i];
            foreach (BarDockControl dock in DockControls)
            {
                BarDockStyle side = dock.Dock == DockStyle.Top ? BarDockStyle.Top : dock.Dock == DockStyle.Bottom ? BarDockStyle.Bottom : dock.Dock == DockStyle.Left ? BarDockStyle.Left : BarDockStyle.Right;
                dock.Manager = this;
                dock.Show(Bars.FindAll(b => (b.DockStyle == BarDockStyle.None ? BarDockStyle.Top : b.DockStyle) == side && b.Visible));
            }
        }
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { base.AddRange(items); }
    }

    /// <summary>A context menu of item links.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public PopupMenu() { ItemLinks = new BarItemLinkCollection(); }
        public PopupMenu(IContainer container) : this() { if (container != null) container.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }

        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;

        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public string MenuCaption { get; set; }
        public string Name { get; set; }
        public bool ShowCaption { get; set; }
        public bool Visible { get { return strip != null && strip.Visible; } }
        public LinksInfo LinksPersistInfo { get { return new LinksInfo(ItemLinks); } }

        private ContextMenuStrip strip;

        public void AddItem(BarItem item) { ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { foreach (BarItem i in items) ItemLinks.Add(i); }

        /// <summary>Adds the menu's items as it opens: BeforePopup first (false: it cancelled), Popup after.</summary>
        internal bool AddTo(ToolStripItemCollection target)
        {
            CancelEventArgs e = new CancelEventArgs();
            if (BeforePopup != null) BeforePopup(this, e);
            if (e.Cancel) return false;
            ItemLinks.AddTo(target, true);
            if (Popup != null) Popup(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Shows the menu at a screen point.</summary>
        public void ShowPopup(Point screenPoint)
        {
            HidePopup();
            strip = new ContextMenuStrip();
            if (ShowCaption && !string.IsNullOrEmpty(MenuCaption)) strip.Items.Add(new ToolStripLabel(MenuCaption));
            if (AddTo(strip.Items)) strip.Show(screenPoint);
        }

        /// <summary>
        /// The manager argument is ignored and the menu opens as with ShowPopup(Point), unlike
        /// DevExpress, which shows the popup through the given manager.
        /// </summary>
        public void ShowPopup(BarManager manager, Point screenPoint) { ShowPopup(screenPoint); }

        private void HidePopup()
        {
            if (strip != null && strip.Visible) strip.Close();
        }
    }

    /// <summary>A panel shown as a drop-down at a screen point.</summary>
    public class PopupControlContainer : XtraEditors.PanelControl
    {
        private ToolStripDropDown dropDown;

        public PopupControlContainer() { Visible = false; }
        public PopupControlContainer(IContainer container) : this() { if (container != null) container.Add(this); }

        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }

        public void ShowPopup(Point screenPoint)
        {
            if (Parent != null) Parent.Controls.Remove(this);
            Visible = true;
            dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            dropDown.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Size = Size, Margin = Padding.Empty });
            dropDown.Show(screenPoint);
        }

        /// <summary>
        /// The manager argument is ignored here as well, unlike DevExpress, which uses the given
        /// manager to show the container.
        /// </summary>
        public void ShowPopup(BarManager manager, Point screenPoint) { ShowPopup(screenPoint); }
    }
}
