// Stands in for DevExpress (namespace DevExpress.XtraEditors, the editors): holds only the members this project calls.
// Each editor is a Control hosting the nearest WinForms control ("inner"); EditValue is kept here, shown by the
// inner control, and set again from it when the user edits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class BaseEdit : Control
    {
        private readonly RepositoryItem properties;
        private object editValue;
        private bool showing;
        private bool created;

        public BaseEdit()
        {
            properties = CreateProperties();
            properties.OwnerEdit = this;
            Inner = CreateInner();
            Inner.Dock = DockStyle.Fill;
            Inner.KeyDown += (s, e) => OnKeyDown(e);
            Inner.KeyUp += (s, e) => OnKeyUp(e);
            Inner.KeyPress += (s, e) => OnKeyPress(e);
            Inner.Click += (s, e) => { OnClick(e); properties.RaiseClick(this, e); };
            Inner.DoubleClick += (s, e) => OnDoubleClick(e);
            Inner.MouseDown += (s, e) => OnMouseDown(e);
            Inner.MouseUp += (s, e) => { OnMouseUp(e); properties.RaiseMouseUp(this, e); };
            Inner.MouseMove += (s, e) => OnMouseMove(e);
            Inner.MouseEnter += (s, e) => OnMouseEnter(e);
            Inner.MouseLeave += (s, e) => OnMouseLeave(e);
            Inner.TextChanged += (s, e) => OnTextChanged(e);
            Controls.Add(Inner);
            Size = DefaultSize;
            ApplyProperties();
        }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        /// <summary>The WinForms control that shows the value.</summary>
        protected Control Inner { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties { get { return properties; } }

        /// <summary>The registered editor name; names a type's nearest registered base when it has none of its own.</summary>
        public virtual string EditorTypeName
        {
            get
            {
                for (Type t = GetType(); t != null; t = t.BaseType)
                    if (EditorRegistrationInfo.Default.Editors[t.Name] != null) return t.Name;
                return "TextEdit";
            }
        }

        public BorderStyles BorderStyle { get { return properties.BorderStyle; } set { properties.BorderStyle = value; ApplyProperties(); } }
        /// <summary>
        /// ErrorText is only stored: nothing shows it beside the editor here, whereas setting it on
        /// a DevExpress editor shows an error icon with that text.
        /// </summary>
        public string ErrorText { get; set; }
        /// <summary>
        /// These tooltip settings are only stored and never shown, unlike DevExpress, which
        /// displays them when the pointer rests on the editor.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public object MenuManager { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get { return new LookAndFeel.UserLookAndFeel(this); } }
        protected override Size DefaultSize { get { return new Size(100, 20); } }

        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                ChangingEventArgs e = new ChangingEventArgs(editValue, value);
                if (EditValueChanging != null) EditValueChanging(this, e);
                properties.RaiseEditValueChanging(this, e);
                if (e.Cancel)
                {
                    ShowValue();
                    return;
                }
                editValue = e.NewValue;
                ShowValue();
                OnEditValueChanged();
            }
        }

        public override string Text
        {
            get { return properties.GetDisplayText(properties.DisplayFormat, editValue); }
            set { EditValue = value; }
        }

        public bool ReadOnly
        {
            get { return properties.ReadOnly; }
            set { properties.ReadOnly = value; }
        }

        /// <summary>The value's text as the inner control shows it.</summary>
        protected virtual string GetEditText(object value)
        {
            return properties.GetDisplayText(properties.DisplayFormat, value);
        }

        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItem(); }
        protected virtual Control CreateInner() { return new TextBox(); }

        /// <summary>Shows EditValue in the inner control.</summary>
        protected virtual void UpdateInner() { Inner.Text = GetEditText(editValue); }

        /// <summary>Shows the editor's settings in the inner control.</summary>
        protected virtual void ApplyProperties()
        {
            properties.Appearance.ApplyTo(Inner);
        }

        /// <summary>Called when the user changed the value in the inner control.</summary>
        protected void SetValueFromInner(object value)
        {
            if (showing) return;
            EditValue = value;
        }

        protected void ShowValue()
        {
            if (showing) return;
            showing = true;
            try { UpdateInner(); }
            finally { showing = false; }
        }

        protected bool IsShowing { get { return showing; } }

        protected virtual void OnEditValueChanged()
        {
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            properties.RaiseEditValueChanged(this);
        }

        internal void OnPropertiesChanged()
        {
            if (Inner == null) return;
            showing = true;
            try
            {
                ApplyProperties();
                UpdateInner();
            }
            finally { showing = false; }
        }


        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Inner.Focus();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (created) return;
            created = true;
            properties.Load();
            OnLoaded();
        }

        /// <summary>Called once, when the editor's control is created.</summary>
        protected virtual void OnLoaded() { }

        private RepositoryItem CreateProperties()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            if (info != null && info.PropertiesType != null && info.EditorType != null && info.EditorType.IsAssignableFrom(GetType()))
                return (RepositoryItem)Activator.CreateInstance(info.PropertiesType);
            return CreateRepositoryItem();
        }
    }

    public class TextEdit : BaseEdit
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }

        protected override Control CreateInner()
        {
            TextBox box = new TextBox();
            box.TextChanged += (s, e) => { if (!IsShowing) SetValueFromInner(ParseText(box.Text)); };
            return box;
        }

        /// <summary>The value typed text stands for.</summary>
        protected virtual object ParseText(string text) { return text; }

        /// <summary>The text box that shows the value.</summary>
        public TextBox MaskBox { get { return Inner as TextBox; } }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            TextBox box = MaskBox;
            if (box == null) return;
            RepositoryItemTextEdit p = Properties;
            box.ReadOnly = p.ReadOnly;
            box.PasswordChar = p.PasswordChar;
            if (p.MaxLength > 0) box.MaxLength = p.MaxLength;
            box.BorderStyle = p.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            RepositoryItemButtonEdit b = p as RepositoryItemButtonEdit;
            if (b != null)
            {
                box.ReadOnly = p.ReadOnly || b.TextEditStyle != TextEditStyles.Standard;
                box.Visible = b.TextEditStyle != TextEditStyles.HideTextEditor;
            }
        }

        protected override string GetEditText(object value)
        {
            if (value is string) return (string)value;
            return base.GetEditText(value);
        }

        public int SelectionStart { get { return Box.SelectionStart; } set { Box.SelectionStart = value; } }
        public int SelectionLength { get { return Box.SelectionLength; } set { Box.SelectionLength = value; } }
        public string SelectedText { get { return Box.SelectedText; } set { Box.SelectedText = value; } }
        public void Select(int start, int length) { Box.Select(start, length); }
        public void ScrollToCaret() { Box.ScrollToCaret(); }
        public void Copy() { Box.Copy(); }
        public void Cut() { Box.Cut(); }
        public void Paste() { Box.Paste(); }

        /// <summary>
        /// When the inner control is not a TextBox, as in ComboBoxEdit, the selection members and
        /// clipboard calls act on a new detached text box. They then read empty values and change
        /// nothing the user sees, unlike DevExpress, where they act on the editor's text.
        /// </summary>
        private TextBoxBase Box { get { return MaskBox ?? new TextBox(); } }
    }

    public class MemoEdit : TextEdit
    {
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoEdit(); }
        protected override Size DefaultSize { get { return new Size(100, 96); } }

        protected override Control CreateInner()
        {
            TextBox box = (TextBox)base.CreateInner();
            box.Multiline = true;
            box.AcceptsReturn = true;
            return box;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            MaskBox.ScrollBars = Properties.ScrollBars;
            MaskBox.WordWrap = Properties.WordWrap;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Mono's multiline TextBox goes back to the height last set on it (not by docking) when its handle or font
            // is made: it is given the editor's height, so that it fills the editor.
            MaskBox.Height = ClientSize.Height;
            base.OnLayout(e);
        }

        public string[] Lines { get { return MaskBox.Lines; } set { EditValue = string.Join(Environment.NewLine, value); } }
    }

    /// <summary>A text editor with buttons beside it.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

        public ButtonEdit()
        {
            buttonPanel.Dock = DockStyle.Right;
            buttonPanel.AutoSize = true;
            buttonPanel.WrapContents = false;
            buttonPanel.Margin = Padding.Empty;
            buttonPanel.Padding = Padding.Empty;
            Controls.Add(buttonPanel);
            BuildButtons();
        }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }

        /// <summary>Whether the inner control has a drop-down button of its own (the Combo button is then not shown).</summary>
        protected virtual bool HasOwnDropDown { get { return false; } }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            BuildButtons();
        }

        private void BuildButtons()
        {
            if (buttonPanel == null) return;
            buttonPanel.Controls.Clear();
            foreach (EditorButton eb in Properties.Buttons)
            {
                if (!eb.Visible || (HasOwnDropDown && eb.Kind == ButtonPredefines.Combo)) continue;
                EditorButton current = eb;
                // (the layout in which Mono draws the glyph of an 18 px high button, as for SimpleButton)
                Button b = new Button { Text = eb.DisplayText, Image = eb.Image, Enabled = eb.Enabled, Margin = Padding.Empty, Tag = eb, TextImageRelation = TextImageRelation.ImageBeforeText };
                b.Size = new Size(eb.Width > 0 ? eb.Width : 20, 18);
                b.Click += (s, e) => PerformClick(current);
                buttonPanel.Controls.Add(b);
            }
            buttonPanel.Visible = buttonPanel.Controls.Count > 0;
        }

        /// <summary>
        /// ButtonPressed is raised here on the click, just before ButtonClick, whereas DevExpress
        /// raises ButtonPressed when the mouse button goes down and ButtonClick when it is released
        /// over the button.
        /// </summary>
        public void PerformClick(EditorButton button)
        {
            ButtonPressedEventArgs e = new ButtonPressedEventArgs(button);
            if (ButtonPressed != null) ButtonPressed(this, e);
            if (ButtonClick != null) ButtonClick(this, e);
            Properties.RaiseButtonClick(this, e);
            OnButtonClick(e);
        }

        protected virtual void OnButtonClick(ButtonPressedEventArgs e) { }
    }

    /// <summary>A button editor that opens a drop-down with its Combo button.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private ToolStripDropDown popup;

        public event ClosedEventHandler Closed
        {
            add { Properties.Closed += value; }
            remove { Properties.Closed -= value; }
        }

        public event CancelEventHandler QueryPopUp
        {
            add { Properties.QueryPopUp += value; }
            remove { Properties.QueryPopUp -= value; }
        }

        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }

        public bool IsPopupOpen { get { return popup != null && popup.Visible; } }

        /// <summary>The control shown in the drop-down; null when there is none.</summary>
        protected virtual Control GetPopupContent() { return null; }

        protected override void OnButtonClick(ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Combo || e.Button.Kind == ButtonPredefines.DropDown)
            {
                if (IsPopupOpen) ClosePopup();
                else ShowPopup();
            }
        }

        public virtual void ShowPopup()
        {
            if (!Properties.RaiseQueryPopUp(this)) return;
            Control content = GetPopupContent();
            if (content == null) return;
            popup = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
            ToolStripControlHost host = new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size };
            popup.Items.Add(host);
            // The close mode is always Normal here, even when the drop-down is dismissed with
            // Escape or a click elsewhere, whereas DevExpress reports a cancelling close in such
            // cases.
            popup.Closed += (s, e) => OnPopupClosed(PopupCloseMode.Normal);
            Properties.RaisePopup(this);
            popup.Show(this, new Point(0, Height));
        }

        public void ClosePopup()
        {
            if (IsPopupOpen) popup.Close();
        }


        protected virtual void OnPopupClosed(PopupCloseMode mode)
        {
            ToolStripControlHost host = popup != null && popup.Items.Count > 0 ? popup.Items[0] as ToolStripControlHost : null;
            if (host != null) popup.Items.Remove(host);
            Properties.RaiseClosed(this, mode);
        }
    }

    public class PopupContainerEdit : PopupBaseEdit
    {
        public event QueryDisplayTextEventHandler QueryDisplayText;

        protected override string GetEditText(object value)
        {
            QueryDisplayTextEventArgs e = new QueryDisplayTextEventArgs(value, base.GetEditText(value));
            if (QueryDisplayText != null) QueryDisplayText(this, e);
            return e.DisplayText;
        }

        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupContainerEdit(); }

        protected override Control GetPopupContent()
        {
            PopupContainerControl c = Properties.PopupControl;
            if (c != null)
            {
                c.OwnerEdit = this;
                c.Visible = true;
            }
            return c;
        }
    }

    /// <summary>A drop-down list of Properties.Items; EditValue is the chosen item or the typed text.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        private int lastIndex = -1;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }
        protected override bool HasOwnDropDown { get { return true; } }

        protected ComboBox Combo { get { return (ComboBox)Inner; } }

        protected override Control CreateInner()
        {
            ComboBox combo = new ComboBox();
            combo.SelectedIndexChanged += (s, e) => { if (!IsShowing && combo.SelectedIndex >= 0) SetValueFromInner(ItemValue(combo.SelectedItem)); };
            combo.TextChanged += (s, e) => { if (!IsShowing && combo.DropDownStyle == ComboBoxStyle.DropDown && combo.SelectedIndex < 0) SetValueFromInner(combo.Text); };
            return combo;
        }

        /// <summary>The EditValue an item stands for.</summary>
        protected virtual object ItemValue(object item) { return item; }

        protected virtual IList ItemsToShow { get { return Properties.Items; } }

        protected override void ApplyProperties()
        {
            Properties.Appearance.ApplyTo(Inner);
            ComboBox combo = Combo;
            // A read-only combo is disabled here, so it greys out and cannot take focus, whereas a
            // read-only DevExpress editor stays enabled and only refuses edits.
            combo.Enabled = !Properties.ReadOnly;
            combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            combo.MaxDropDownItems = Math.Max(1, Properties.DropDownRows);
            combo.Sorted = Properties.Sorted;
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (object o in ItemsToShow) combo.Items.Add(o);
            combo.EndUpdate();
        }

        protected override void UpdateInner()
        {
            ComboBox combo = Combo;
            int index = IndexOfValue(EditValue);
            if (index >= 0 && index < combo.Items.Count) combo.SelectedIndex = index;
            else
            {
                combo.SelectedIndex = -1;
                if (combo.DropDownStyle == ComboBoxStyle.DropDown) combo.Text = GetEditText(EditValue);
            }
        }

        protected virtual int IndexOfValue(object value)
        {
            IList items = ItemsToShow;
            for (int i = 0; i < items.Count; i++)
                if (Equals(ItemValue(items[i]), value)) return i;
            return -1;
        }

        public int SelectedIndex
        {
            get { return IndexOfValue(EditValue); }
            set
            {
                IList items = ItemsToShow;
                EditValue = value >= 0 && value < items.Count ? ItemValue(items[value]) : null;
            }
        }

        public object SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? ItemsToShow[i] : null; }
            set { int i = ItemsToShow.IndexOf(value); SelectedIndex = i; if (i < 0) EditValue = value; }
        }

        public override void ShowPopup() { if (Properties.RaiseQueryPopUp(this)) Combo.DroppedDown = true; }

        /// <summary>The text of an item chosen from the list stands selected whole, as the editor selects it on a choice.</summary>
        public new string SelectedText { get { return SelectedIndex >= 0 ? Text : Combo.SelectedText; } }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int index = SelectedIndex;
            if (index == lastIndex) return;
            lastIndex = index;
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            if (SelectedValueChanged != null) SelectedValueChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The WinForms combo box draws each item as text only, so item images are never shown, unlike
    /// DevExpress, which draws them from the editor's image list.
    /// </summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemImageComboBox(); }

        protected override object ItemValue(object item)
        {
            ImageComboBoxItem i = item as ImageComboBoxItem;
            return i != null ? i.Value : item;
        }
    }

    /// <summary>A drop-down of the installed font names; EditValue is the chosen name.</summary>
    public class FontEdit : ComboBoxEdit
    {
        private static List<string> fontNames;

        public new RepositoryItemFontEdit Properties { get { return (RepositoryItemFontEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemFontEdit(); }

        protected override IList ItemsToShow
        {
            get
            {
                if (fontNames == null)
                {
                    fontNames = new List<string>();
                    foreach (FontFamily f in FontFamily.Families) fontNames.Add(f.Name);
                }
                return fontNames;
            }
        }
    }

    /// <summary>A drop-down of the rows of Properties.DataSource; EditValue is the chosen row's ValueMember.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        public new RepositoryItemLookUpEditBase Properties { get { return (RepositoryItemLookUpEditBase)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEditBase(); }
        protected override bool HasOwnDropDown { get { return true; } }

        private ComboBox Combo { get { return (ComboBox)Inner; } }
        private IList Rows { get { return RepositoryItemLookUpEditBase.ListOf(Properties.DataSource) ?? new object[0]; } }

        /// <summary>
        /// The drop-down here is a plain list of the rows' DisplayMember texts, without the column
        /// headers and several columns that the DevExpress lookup drop-down shows.
        /// </summary>
        protected override Control CreateInner()
        {
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            combo.SelectedIndexChanged += (s, e) =>
            {
                if (IsShowing) return;
                IList rows = Rows;
                int i = combo.SelectedIndex;
                SetValueFromInner(i >= 0 && i < rows.Count ? RepositoryItemLookUpEditBase.GetMember(rows[i], Properties.ValueMember) : null);
            };
            // The list closes as the drop-down does: Closed, with the choice made.
            combo.DropDownClosed += (s, e) => Properties.RaiseClosed(this, PopupCloseMode.Normal);
            return combo;
        }

        protected override void ApplyProperties()
        {
            Properties.Appearance.ApplyTo(Inner);
            ComboBox combo = Combo;
            // As in ComboBoxEdit, read-only disables the list here, unlike DevExpress, which keeps
            // a read-only editor enabled.
            combo.Enabled = !Properties.ReadOnly;
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (object row in Rows)
                combo.Items.Add(Convert.ToString(RepositoryItemLookUpEditBase.GetMember(row, Properties.DisplayMember)));
            combo.EndUpdate();
        }

        protected override void UpdateInner()
        {
            int i = ItemIndex;
            Combo.SelectedIndex = i < Combo.Items.Count ? i : -1;
        }

        private string shownText;

        /// <summary>The drop-down list raises no TextChanged of its own: the edit raises it when its text changes.</summary>
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            string text = Text;
            if (text == shownText) return;
            shownText = text;
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>The index of the chosen row in the data source, -1 for none.</summary>
        public int ItemIndex
        {
            get
            {
                IList rows = Rows;
                for (int i = 0; i < rows.Count; i++)
                    if (Equals(RepositoryItemLookUpEditBase.GetMember(rows[i], Properties.ValueMember), EditValue)) return i;
                return -1;
            }
            set
            {
                IList rows = Rows;
                EditValue = value >= 0 && value < rows.Count ? RepositoryItemLookUpEditBase.GetMember(rows[value], Properties.ValueMember) : null;
            }
        }



        public override void ShowPopup() { if (Properties.RaiseQueryPopUp(this)) Combo.DroppedDown = true; }
    }

    public class LookUpEdit : LookUpEditBase
    {
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEdit(); }
    }

    /// <summary>A date editor: a text box for the date and a calendar drop-down. EditValue is a DateTime or null.</summary>
    public class DateEdit : PopupBaseEdit
    {
        private MonthCalendar calendar;

        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }

        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override object ParseText(string text)
        {
            DateTime d;
            if (string.IsNullOrEmpty(text.Trim())) return null;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? (object)d : EditValue;
        }

        /// <summary>The typed text is taken as a date when the box is left or Enter is pressed, not on each key (a part
        /// such as "12/1" would be a date already); text that is no date gives way to the value again.</summary>
        protected override Control CreateInner()
        {
            DateBox box = new DateBox();
            box.Commit = () => { SetValueFromInner(ParseText(box.Text)); ShowValue(); };
            box.Leave += (s, e) => box.Commit();
            return box;
        }

        /// <summary>The date's text box; Enter takes its text before the form's accept button sees the key.</summary>
        private class DateBox : TextBox
        {
            public Action Commit;

            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (keyData == Keys.Enter) Commit();
                return base.ProcessDialogKey(keyData);
            }
        }

        protected override Control GetPopupContent()
        {
            if (calendar == null)
            {
                calendar = new MonthCalendar { MaxSelectionCount = 1 };
                calendar.DateSelected += (s, e) =>
                {
                    DateTime old = DateTime;
                    SetValueFromInner(e.Start.Date + (EditValue is DateTime ? old.TimeOfDay : TimeSpan.Zero));
                    ClosePopup();
                };
            }
            if (EditValue is DateTime) calendar.SetDate(DateTime);
            return calendar;
        }
    }

    /// <summary>A time editor; EditValue is a DateTime whose time of day is edited.</summary>
    public class TimeEdit : ButtonEdit
    {
        public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTimeEdit(); }

        public DateTime Time
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override object ParseText(string text)
        {
            DateTime d;
            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out d)) return EditValue;
            return Time.Date + d.TimeOfDay;
        }

        protected override void OnButtonClick(ButtonPressedEventArgs e)
        {
            int step = e.Button.Kind == ButtonPredefines.SpinDown || e.Button.Kind == ButtonPredefines.Down ? -1 : 1;
            Time = Time.AddMinutes(step * 15);
        }
    }

    /// <summary>A number editor; EditValue and Value are decimals.</summary>
    public class SpinEdit : BaseEdit
    {
        public SpinEdit() { EditValue = 0m; }

        public event EventHandler ValueChanged;

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }

        private NumericUpDown Spin { get { return (NumericUpDown)Inner; } }

        protected override Control CreateInner()
        {
            NumericUpDown spin = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
            spin.ValueChanged += (s, e) => { if (!IsShowing) SetValueFromInner(spin.Value); };
            // Mono's spin box does not always take typed text when it is left (a limited range never): it is taken here.
            spin.Leave += (s, e) =>
            {
                decimal typed;
                if (decimal.TryParse(spin.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out typed))
                    SetValueFromInner(Math.Max(spin.Minimum, Math.Min(spin.Maximum, typed)));
                ShowValue();
            };
            return spin;
        }

        public decimal Value
        {
            get { return EditValue == null || EditValue == DBNull.Value ? 0m : Convert.ToDecimal(EditValue); }
            set { EditValue = value; }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            RepositoryItemSpinEdit p = Properties;
            Spin.ReadOnly = p.ReadOnly;
            bool limited = p.MinValue != 0 || p.MaxValue != 0;
            Spin.Minimum = limited ? p.MinValue : decimal.MinValue;
            Spin.Maximum = limited ? p.MaxValue : decimal.MaxValue;
        }

        protected override void UpdateInner()
        {
            decimal v = Math.Max(Spin.Minimum, Math.Min(Spin.Maximum, Value));
            Spin.DecimalPlaces = Properties.IsFloatValue ? Math.Min(4, (decimal.GetBits(v)[3] >> 16) & 0xFF) : 0;
            Spin.Value = v;
        }
    }

    /// <summary>A check box; EditValue is ValueChecked, ValueUnchecked or ValueGrayed of Properties.</summary>
    public class CheckEdit : BaseEdit
    {
        public CheckEdit() { EditValue = Properties.ValueUnchecked; }

        public event EventHandler CheckedChanged;

        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }

        private CheckBox Box { get { return (CheckBox)Inner; } }

        protected override Control CreateInner()
        {
            CheckBox box = new CheckBox();
            EventHandler changed = (s, e) => { if (!IsShowing) SetValueFromInner(ValueOf(box.CheckState)); };
            box.CheckStateChanged += changed;
            box.CheckedChanged += changed;
            return box;
        }

        public override string Text
        {
            get { return Properties.Caption; }
            set { Properties.Caption = value; }
        }

        public bool Checked
        {
            get { return CheckState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public CheckState CheckState
        {
            get
            {
                RepositoryItemCheckEdit p = Properties;
                if (Equals(EditValue, p.ValueChecked)) return CheckState.Checked;
                if (Equals(EditValue, p.ValueUnchecked)) return CheckState.Unchecked;
                if (p.AllowGrayed) return CheckState.Indeterminate;
                return p.NullStyle == StyleIndeterminate.Checked ? CheckState.Checked : CheckState.Unchecked;
            }
            set { EditValue = ValueOf(value); }
        }

        private object ValueOf(CheckState state)
        {
            RepositoryItemCheckEdit p = Properties;
            return state == CheckState.Checked ? p.ValueChecked : state == CheckState.Unchecked ? p.ValueUnchecked : p.ValueGrayed;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            Box.Text = Properties.Caption;
            Box.ThreeState = Properties.AllowGrayed;
            Box.AutoCheck = !Properties.ReadOnly;
        }

        protected override void UpdateInner() { Box.CheckState = CheckState; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }
    }

    /// <summary>Radio buttons for Properties.Items; EditValue is the chosen item's Value. The chosen index is kept
    /// apart from the value, so items that share a value (the designer's null) are still told apart.</summary>
    public class RadioGroup : BaseEdit
    {
        private int selectedIndex = -1;
        private int settingIndex = -1;

        public event EventHandler SelectedIndexChanged;

        public new RepositoryItemRadioGroup Properties { get { return (RepositoryItemRadioGroup)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemRadioGroup(); }

        protected override Control CreateInner() { return new FlowLayoutPanel(); }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                int index = value >= 0 && value < Properties.Items.Count ? value : -1;
                if (index == selectedIndex) return;
                object item = index >= 0 ? Properties.Items[index].Value : null;
                if (!Equals(EditValue, item))
                {
                    settingIndex = index;
                    try { EditValue = item; }
                    finally { settingIndex = -1; }
                    return;
                }
                selectedIndex = index;
                ShowValue();
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            FlowLayoutPanel panel = (FlowLayoutPanel)Inner;
            panel.Controls.Clear();
            panel.FlowDirection = Properties.Columns == 1 ? FlowDirection.TopDown : FlowDirection.LeftToRight;
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                RadioButton rb = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true, Enabled = Properties.Items[i].Enabled && !Properties.ReadOnly };
                rb.CheckedChanged += (s, e) => { if (!IsShowing && rb.Checked) SelectedIndex = index; };
                panel.Controls.Add(rb);
            }
        }

        protected override void UpdateInner()
        {
            int selected = SelectedIndex;
            FlowLayoutPanel panel = (FlowLayoutPanel)Inner;
            for (int i = 0; i < panel.Controls.Count; i++) ((RadioButton)panel.Controls[i]).Checked = i == selected;
        }

        protected override void OnEditValueChanged()
        {
            selectedIndex = settingIndex >= 0 ? settingIndex : Properties.Items.GetItemIndexByValue(EditValue);
            ShowValue();
            base.OnEditValueChanged();
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows an image; EditValue is the Image (or the bytes of an image).</summary>
    public class PictureEdit : BaseEdit
    {
        public new RepositoryItemPictureEdit Properties { get { return (RepositoryItemPictureEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPictureEdit(); }
        protected override Control CreateInner() { return new PictureBox(); }

        public Image Image
        {
            get
            {
                Image img = EditValue as Image;
                byte[] bytes = EditValue as byte[];
                if (img == null && bytes != null && bytes.Length > 0)
                {
                    try { img = Image.FromStream(new MemoryStream(bytes)); }
                    catch (ArgumentException) { }
                }
                return img;
            }
            set { EditValue = value; }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            PictureBox box = (PictureBox)Inner;
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch: box.SizeMode = PictureBoxSizeMode.StretchImage; break;
                case PictureSizeMode.Zoom: case PictureSizeMode.Squeeze: box.SizeMode = PictureBoxSizeMode.Zoom; break;
                default: box.SizeMode = PictureBoxSizeMode.CenterImage; break;
            }
        }

        protected override void UpdateInner() { ((PictureBox)Inner).Image = Image; }
    }

    /// <summary>A progress bar; EditValue and Position are the position.</summary>
    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl() { EditValue = 0; }

        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemProgressBar(); }
        protected override Control CreateInner() { return new ProgressBar(); }

        private ProgressBar Bar { get { return (ProgressBar)Inner; } }

        public int Position
        {
            get { return EditValue == null ? 0 : Convert.ToInt32(EditValue); }
            set { EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); }
        }


        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            Bar.Minimum = Properties.Minimum;
            Bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
        }

        protected override void UpdateInner() { Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, Position)); }
    }

    /// <summary>A track bar; EditValue and Value are the position.</summary>
    public class TrackBarControl : BaseEdit
    {
        public TrackBarControl() { EditValue = 0; }

        public event EventHandler ValueChanged;

        public new RepositoryItemTrackBar Properties { get { return (RepositoryItemTrackBar)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTrackBar(); }

        private TrackBar Bar { get { return (TrackBar)Inner; } }

        protected override Control CreateInner()
        {
            TrackBar bar = new TrackBar();
            bar.ValueChanged += (s, e) => { if (!IsShowing) SetValueFromInner(bar.Value); };
            return bar;
        }

        public int Value
        {
            get { return EditValue == null ? 0 : Convert.ToInt32(EditValue); }
            set { EditValue = value; }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            Bar.Minimum = Properties.Minimum;
            Bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            Bar.SmallChange = Properties.SmallChange;
            Bar.LargeChange = Properties.LargeChange;
        }

        protected override void UpdateInner() { Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, Value)); }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>A colour editor; EditValue and Color are the colour, the button opens a colour dialog.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        public ColorEdit() { EditValue = Color.Empty; }

        public new RepositoryItemColorEdit Properties { get { return (RepositoryItemColorEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemColorEdit(); }

        public Color Color
        {
            get { return EditValue is Color ? (Color)EditValue : EditValue is int ? Color.FromArgb((int)EditValue) : Color.Empty; }
            set { EditValue = value; }
        }

        protected override object ParseText(string text) { return EditValue; }

        protected override void UpdateInner()
        {
            base.UpdateInner();
            if (MaskBox != null && !Color.IsEmpty) MaskBox.BackColor = Color;
        }

        protected override string GetEditText(object value) { return Color.IsEmpty ? "" : Color.Name; }

        /// <summary>
        /// The button opens the standard WinForms colour dialog as a modal window, not the palette
        /// drop-down of DevExpress. Closed is raised with Normal whether the dialog was accepted or
        /// cancelled.
        /// </summary>
        public override void ShowPopup()
        {
            if (!Properties.RaiseQueryPopUp(this)) return;
            using (ColorDialog dialog = new ColorDialog { Color = Color })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) SetValueFromInner(dialog.Color);
            }
            Properties.RaiseClosed(this, PopupCloseMode.Normal);
        }
    }
}
