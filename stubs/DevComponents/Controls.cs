// Stand-in for the DotNetBar controls of DevComponents: plain WinForms controls that hold only the
// members this project calls (010 designer and view code); style settings are kept as plain values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Adds nothing to Form in this stub, so the window keeps the standard Windows frame rather
    /// than the Office 2007 styled frame that DotNetBar draws.
    /// </summary>
    public class Office2007Form : Form
    {
    }

    public class ButtonX : Button
    {
        private readonly SubItemsCollection subItems = new SubItemsCollection();

        /// <summary>Items shown as a drop-down menu below the button when it is clicked.</summary>
        public SubItemsCollection SubItems { get { return subItems; } }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (subItems.Count == 0) return;
            var menu = new ContextMenuStrip();
            foreach (BaseItem item in subItems)
            {
                BaseItem target = item;
                var button = item as ButtonItem;
                menu.Items.Add(new ToolStripMenuItem(item.Text, button != null ? button.Image : null, delegate { target.PerformClick(); }));
            }
            menu.Show(this, new Point(0, Height));
        }
    }

    public class LabelX : Label
    {
        private StringAlignment textAlignment, textLineAlignment = StringAlignment.Center;

        public LabelX()
        {
            SetAlign();
        }

        public eBorderSide BorderSide { get; set; }
        public eBorderType BorderType { get; set; }
        public bool WordWrap { get; set; }

        public StringAlignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value; SetAlign(); }
        }

        public StringAlignment TextLineAlignment
        {
            get { return textLineAlignment; }
            set { textLineAlignment = value; SetAlign(); }
        }

        private void SetAlign()
        {
            int column = (int)textAlignment, row = (int)textLineAlignment;
            // ContentAlignment: rows of TopLeft = 1, MiddleLeft = 16, BottomLeft = 256; columns shift by one bit each.
            TextAlign = (ContentAlignment)((1 << column) << (4 * row));
        }
    }

    public class ColorPickerButton : Button
    {
        private Color selectedColor = Color.Black;

        public event EventHandler SelectedColorChanged;

        public Rectangle SelectedColorImageRectangle { get; set; }

        public Color SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                var handler = SelectedColorChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dialog = new ColorDialog { Color = selectedColor })
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK) SelectedColor = dialog.Color;
        }
    }

    public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

    public class ExpandedChangeEventArgs : EventArgs
    {
        public ExpandedChangeEventArgs(bool newExpandedValue) { NewExpandedValue = newExpandedValue; }
        public bool NewExpandedValue { get; private set; }
    }

    /// <summary>A panel under a title bar; a click on the title collapses it to the title's height or expands it again.</summary>
    public class ExpandablePanel : Panel
    {
        private const int TitleHeight = 26;
        /// <summary>
        /// Style, TitleStyle and ColorScheme are kept but never read here. The title is painted
        /// with a system 3D border and the control's ForeColor instead of the DotNetBar styles.
        /// </summary>
        private readonly ItemStyle style = new ItemStyle(), titleStyle = new ItemStyle();
        private readonly ColorScheme colorScheme = new ColorScheme();
        private bool expanded = true;
        private string titleText = "";

        public ExpandablePanel()
        {
            Padding = new Padding(0, TitleHeight, 0, 0);
            ExpandButtonVisible = true;
        }

        public event ExpandChangeEventHandler ExpandedChanged;

        public Color CanvasColor { get; set; }
        /// <summary>
        /// Stored but ignored: this stub always collapses upward to the title's height. DotNetBar
        /// can also collapse the panel sideways according to this setting.
        /// </summary>
        public eCollapseDirection CollapseDirection { get; set; }
        public ColorScheme ColorScheme { get { return colorScheme; } }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public bool ExpandButtonVisible { get; set; }
        public ItemStyle Style { get { return style; } }
        public ItemStyle TitleStyle { get { return titleStyle; } }

        /// <summary>The bounds the panel had while expanded.</summary>
        public Rectangle ExpandedBounds { get; private set; }

        public string TitleText
        {
            get { return titleText; }
            set { titleText = value ?? ""; Invalidate(); }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                if (!value) ExpandedBounds = Bounds;
                expanded = value;
                Height = expanded ? ExpandedBounds.Height : TitleHeight;
                var handler = ExpandedChanged;
                if (handler != null) handler(this, new ExpandedChangeEventArgs(value));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var title = new Rectangle(0, 0, Width, TitleHeight);
            ControlPaint.DrawBorder3D(e.Graphics, title, Border3DStyle.RaisedInner);
            TextRenderer.DrawText(e.Graphics, (ExpandButtonVisible ? (expanded ? "\u25B2 " : "\u25BC ") : "") + titleText, Font, title, ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (ExpandButtonVisible && e.Y < TitleHeight) Expanded = !Expanded;
        }
    }

    /// <summary>
    /// Expandable and every colour setting are only stored, so this splitter looks and behaves like
    /// a plain WinForms Splitter. The DotNetBar splitter paints its grip in these colours and
    /// collapses its expandable control when clicked.
    /// </summary>
    public class ExpandableSplitter : Splitter
    {
        public bool Expandable { get; set; }
        public eSplitterStyle Style { get; set; }
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }
    }

    public class TabControlPanel : Panel
    {
        private readonly ItemStyle style = new ItemStyle();

        public ItemStyle Style { get { return style; } }
        public TabItem TabItem { get; set; }
    }

    /// <summary>Tabs shown as a row of toggle buttons; the selected tab's attached panel is the one visible.</summary>
    public class TabControl : Control, ISupportInitialize
    {
        private readonly TabsCollection tabs;
        private readonly FlowLayoutPanel strip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
        private int selectedTabIndex;

        public TabControl()
        {
            tabs = new TabsCollection(this);
            Controls.Add(strip);
        }

        /// <summary>
        /// Ignored in this stub: the tab buttons cannot be dragged to a new order, unlike DotNetBar
        /// tabs when this is true.
        /// </summary>
        public bool CanReorderTabs { get; set; }
        public ImageList ImageList { get; set; }
        public Font SelectedTabFont { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public TabsCollection Tabs { get { return tabs; } }

        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set { selectedTabIndex = value; UpdateTabs(); }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { UpdateTabs(); }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Docking runs from the back of the z-order: the strip docks first, the panels fill the rest.
            strip.SendToBack();
        }

        internal void UpdateTabs()
        {
            strip.Controls.Clear();
            for (int i = 0; i < tabs.Count; i++)
            {
                TabItem item = tabs[i];
                int index = i;
                var button = new RadioButton
                {
                    Appearance = Appearance.Button, AutoSize = true, Text = item.Text, Image = item.Image,
                    TextImageRelation = TextImageRelation.ImageBeforeText, Checked = i == selectedTabIndex
                };
                button.Click += delegate { SelectedTabIndex = index; };
                strip.Controls.Add(button);
                if (item.AttachedControl != null)
                {
                    item.AttachedControl.Visible = i == selectedTabIndex;
                    if (i == selectedTabIndex) item.AttachedControl.BringToFront();
                }
            }
        }

        public class TabsCollection : List<TabItem>
        {
            private readonly TabControl owner;

            internal TabsCollection(TabControl owner) { this.owner = owner; }

            public new void Add(TabItem item)
            {
                base.Add(item);
                item.Owner = owner;
                owner.UpdateTabs();
            }
        }
    }

    /// <summary>A balloon-like tooltip over a plain ToolTip: header, body and footer text.</summary>
    public class SuperTooltip : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<Control, SuperTooltipInfo> infos = new Dictionary<Control, SuperTooltipInfo>();
        private Control shownOn;

        /// <summary>
        /// CheckTooltipPosition, DelayTooltipHideDuration, LicenseKey and ShowTooltipImmediately
        /// are only stored here; none of them changes when or how the tooltip appears. Only
        /// PositionBelowControl is used.
        /// </summary>
        public bool CheckTooltipPosition { get; set; }
        public int DelayTooltipHideDuration { get; set; }
        public string LicenseKey { get; set; }
        public bool PositionBelowControl { get; set; }
        public bool ShowTooltipImmediately { get; set; }

        public SuperTooltipInfo GetSuperTooltip(Control control)
        {
            SuperTooltipInfo info;
            return control != null && infos.TryGetValue(control, out info) ? info : null;
        }

        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            if (info == null)
            {
                infos.Remove(control);
                toolTip.SetToolTip(control, null);
            }
            else
            {
                infos[control] = info;
                toolTip.SetToolTip(control, info.ToString());
            }
        }

        public void ShowTooltip(object control)
        {
            var c = control as Control;
            SuperTooltipInfo info = GetSuperTooltip(c);
            if (info == null) return;
            shownOn = c;
            toolTip.Show(info.ToString(), c, PositionBelowControl ? new Point(0, c.Height) : c.PointToClient(Cursor.Position) + new Size(16, 16));
        }

        public void HideTooltip()
        {
            if (shownOn != null) toolTip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SuperTooltipInfo
    {
        public string HeaderText { get; set; }
        public string BodyText { get; set; }
        public string FooterText { get; set; }
        /// <summary>
        /// Never shown in this stub: ToString joins only the three texts, and the tooltip displays
        /// that plain string. DotNetBar draws header, body, footer and this image as separate
        /// styled parts.
        /// </summary>
        public Image FooterImage { get; set; }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (string s in new[] { HeaderText, BodyText, FooterText })
                if (!string.IsNullOrEmpty(s)) parts.Add(s);
            return string.Join(Environment.NewLine + Environment.NewLine, parts);
        }
    }

    /// <summary>Shows a real message box.</summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    public static class RibbonPredefinedColorSchemes
    {
        /// <summary>Changes the colour table of the DotNetBar renderer; the plain controls here keep their system colours.</summary>
        public static void ChangeOffice2007ColorTable(Control control, Rendering.eOffice2007ColorScheme scheme)
        {
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        /// <summary>
        /// The border style is only stored and never drawn here, unlike the DotNetBar control,
        /// which paints it.
        /// </summary>
        private readonly ElementStyle border = new ElementStyle();
        public ElementStyle Border { get { return border; } }
    }

    public class ListViewEx : ListView
    {
        private readonly ElementStyle border = new ElementStyle();
        public ElementStyle Border { get { return border; } }
    }

    /// <summary>A combo box; in an owner-drawn mode it draws its items (image and text) itself unless DisableInternalDrawing.</summary>
    public class ComboBoxEx : ComboBox
    {
        public bool DisableInternalDrawing { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (!DisableInternalDrawing && e.Index >= 0)
            {
                e.DrawBackground();
                var comboItem = Items[e.Index] as Editors.ComboItem;
                int left = e.Bounds.X + 2;
                if (comboItem != null && comboItem.Image != null)
                {
                    e.Graphics.DrawImage(comboItem.Image, left, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height);
                    left += e.Bounds.Height + 2;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, new Point(left, e.Bounds.Y), e.ForeColor);
                e.DrawFocusRectangle();
            }
            base.OnDrawItem(e);
        }
    }

    /// <summary>A check box; with the radio-button style, checking it unchecks the radio-style siblings.</summary>
    public class CheckBoxX : CheckBox
    {
        public eCheckBoxStyle CheckBoxStyle { get; set; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && CheckBoxStyle == eCheckBoxStyle.RadioButton && Parent != null)
                foreach (Control c in Parent.Controls)
                {
                    var other = c as CheckBoxX;
                    if (other != null && other != this && other.CheckBoxStyle == eCheckBoxStyle.RadioButton) other.Checked = false;
                }
            base.OnCheckedChanged(e);
        }
    }

    public class GroupPanel : Panel
    {
        private readonly ElementStyle style = new ElementStyle();

        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ElementStyle Style { get { return style; } }
        public eTitleImagePosition TitleImagePosition { get; set; }
    }
}

namespace DevComponents.Editors
{
    /// <summary>An entry of ComboBoxEx; the list shows its Text.</summary>
    public class ComboItem
    {
        public string Text { get; set; }
        public object Tag { get; set; }
        public System.Drawing.Image Image { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
