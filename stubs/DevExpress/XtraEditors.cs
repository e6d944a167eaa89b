// Stands in for DevExpress (namespace DevExpress.XtraEditors): holds only the members this project calls.
// Forms, labels, buttons and panels derive from their WinForms counterparts. The editors (BaseEdit and its
// kinds) are WinForms controls hosting the nearest WinForms control (TextBox, CheckBox, ComboBox, PictureBox,
// ProgressBar ...): EditValue is kept in the editor and shown by that control, and user input in it updates
// EditValue and raises EditValueChanged. Settings live in the editor's Properties (a RepositoryItem).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum NavigatorButtonsTextLocation { None, Begin, Center, End }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show(text, caption, buttons, icon, defaultButton); }
        public static DialogResult Show(IWin32Window owner, string text) { return MessageBox.Show(owner, text); }
        public static DialogResult Show(IWin32Window owner, string text, string caption) { return MessageBox.Show(owner, text, caption); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton); }
    }

    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel = new UserLookAndFeel(this); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UserLookAndFeel LookAndFeel { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl() { LookAndFeel = new UserLookAndFeel(this); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UserLookAndFeel LookAndFeel { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { ApplyAppearance(); };
        }

        public AppearanceObject Appearance { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public bool AllowHtmlString { get; set; }
        public SuperToolTip SuperTip { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                if (value == LabelAutoSizeMode.Vertical && Width > 0)
                    Height = TextRenderer.MeasureText(Text, Font, new Size(Width, 0), TextFormatFlags.WordBreak).Height;
            }
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            bool right = Appearance.TextOptions.HAlignment == HorzAlignment.Far;
            bool center = Appearance.TextOptions.HAlignment == HorzAlignment.Center;
            TextAlign = right ? ContentAlignment.MiddleRight : center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
        }
    }

    public class BaseButton : Button
    {
        public BaseButton()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { Appearance.ApplyTo(this); };
            LookAndFeel = new UserLookAndFeel(this);
            UseVisualStyleBackColor = true;
            // The image stands left of the caption, as DevExpress places it; in this layout Mono also draws a caption
            // taller than the face less its borders (the 20 px high buttons), which it leaves out when overlaid.
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public new AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public BorderStyles ButtonStyle { get; set; }
        public bool AllowFocus { get; set; } = true;
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
    }

    public class SimpleButton : BaseButton
    {
        public ImageLocation ImageLocation { get; set; }
    }

    public class CheckButton : SimpleButton
    {
        private bool isChecked;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            }
        }

        public int GroupIndex { get; set; } = -1;

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }
    }

    public class DropDownButton : SimpleButton
    {
        public Component DropDownControl { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DevExpress.XtraBars.PopupMenu menu = DropDownControl as DevExpress.XtraBars.PopupMenu;
            if (menu != null) menu.ShowPopup(PointToScreen(new Point(0, Height)));
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public GroupControl()
        {
            AppearanceCaption = new AppearanceObject();
            Appearance = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += delegate { Appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceCaption { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        private BorderStyles borderStyle = BorderStyles.Default;

        public PanelControl()
        {
            Appearance = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += delegate { Appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }

    public class PopupContainerControl : PanelControl
    {
        /// <summary>The editor whose popup currently shows this control.</summary>
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }


    public class SplitGroupPanel : Panel
    {
        public int MinSize { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ShowCaption { get; set; }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
    }

    /// <summary>Two panels with a movable splitter between them.</summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        private readonly SplitContainer split = new SplitContainer();

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
            split.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(Panel1);
            split.Panel2.Controls.Add(Panel2);
            split.SplitterMoved += delegate { if (!applying && SplitterPositionChanged != null) SplitterPositionChanged(this, EventArgs.Empty); };
            // Panel1 keeps its size; a position set before the control has its size is applied once it fits (no change event).
            split.FixedPanel = FixedPanel.Panel1;
            split.SizeChanged += delegate { ApplyWantedPosition(); };
            Controls.Add(split);
        }

        private int wantedPosition;
        private bool applying;

        private void ApplyWantedPosition()
        {
            int room = (Horizontal ? split.Width : split.Height) - split.SplitterWidth;
            if (wantedPosition <= 0 || room <= wantedPosition) return;
            applying = true;
            try { split.SplitterDistance = wantedPosition; wantedPosition = 0; } catch (InvalidOperationException) { }
            finally { applying = false; }
        }

        public event EventHandler SplitterPositionChanged;

        public SplitGroupPanel Panel1 { get; private set; }
        public SplitGroupPanel Panel2 { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get { return new UserLookAndFeel(this); } }
        public BorderStyles BorderStyle { get; set; }

        public bool Horizontal
        {
            get { return split.Orientation == Orientation.Vertical; }
            set { split.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }

        public int SplitterPosition
        {
            get { return split.SplitterDistance; }
            set { if (value > 0) { wantedPosition = value; ApplyWantedPosition(); } }
        }


    }

    /// <summary>A list box whose Items is a ListBoxItemCollection.</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public ListBoxControl()
        {
            Items = new ListBoxItemCollection(this);
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { Appearance.ApplyTo(this); };
        }

        public new ListBoxItemCollection Items { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public BorderStyles BorderStyle { get; set; }

        public SortOrder SortOrder
        {
            get { return Sorted ? SortOrder.Ascending : SortOrder.None; }
            set { Sorted = value != SortOrder.None; }
        }

    }

    /// <summary>A list box with check boxes.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public CheckedListBoxControl()
        {
            CheckOnClick = true;
            Appearance = new AppearanceObject();
            base.ItemCheck += delegate(object sender, System.Windows.Forms.ItemCheckEventArgs e)
            {
                CheckedListBoxItem item = base.Items[e.Index] as CheckedListBoxItem;
                if (item != null) item.CheckState = e.NewValue;
                // Raised after the state changed, as the callers read the new state.
                BeginInvokeIfCreated(() => { if (ItemCheck != null) ItemCheck(this, new Controls.ItemCheckEventArgs(e.Index, e.NewValue)); });
            };
        }

        public new event Controls.ItemCheckEventHandler ItemCheck;

        public AppearanceObject Appearance { get; private set; }
        public BorderStyles BorderStyle { get; set; }




        private void BeginInvokeIfCreated(Action action)
        {
            if (IsHandleCreated) BeginInvoke(action);
            else action();
        }
    }
}
