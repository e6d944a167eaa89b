// Stands in for DevExpress (namespace DevExpress.XtraEditors.Repository): holds only the members this project calls.
// A repository item is the settings object of an editor (its "Properties"); an editor created for it reads them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings objects for each editor kind. A notified property change goes through
    /// OnPropertiesChanged to the owning editor and to PropertiesChanged handlers, unless
    /// BeginUpdate holds it back. CreateEditor looks up the registered editor type, creates that
    /// editor and copies these settings into it through the Assign chain, where each subclass
    /// copies its own fields after the base. Display text comes from image items, check values or
    /// lookup rows first, and from the format only after those.
    /// </summary>
    public enum ExportMode { Default, Value, DisplayText }

    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;
        private int lockUpdate;
        private bool loaded;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            AppearanceFocused = new AppearanceObject();
            AppearanceReadOnly = new AppearanceObject();
            AppearanceDisabled = new AppearanceObject();
            DisplayFormat = new FormatInfo();
            EditFormat = new FormatInfo();
            AutoHeight = true;
            AllowFocused = true;
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Click;
        public event MouseEventHandler MouseUp;

        /// <summary>The editor this item belongs to (null for an item used by a grid column).</summary>
        public BaseEdit OwnerEdit { get; internal set; }
        /// <summary>The registered editor name of these settings (RepositoryItemComboBox: ComboBoxEdit).</summary>
        public virtual string EditorTypeName
        {
            get
            {
                EditorClassInfo info = EditorRegistrationInfo.Default.Editors.ForProperties(GetType());
                return info != null ? info.Name : GetType().Name.Replace("RepositoryItem", "");
            }
        }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool AutoHeight { get; set; }
        public bool AllowFocused { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public string NullText { get; set; } = "";
        public bool UseParentBackground { get; set; }
        public ExportMode ExportMode { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceFocused { get; private set; }
        public AppearanceObject AppearanceReadOnly { get; private set; }
        public AppearanceObject AppearanceDisabled { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }
        public new bool DesignMode { get { return base.DesignMode; } }
        /// <summary>
        /// Always false in this stub, while in DevExpress it is true between BeginInit and EndInit.
        /// </summary>
        protected bool IsLoading { get { return false; } }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnPropertiesChanged(); }
        }

        public virtual void BeginUpdate() { lockUpdate++; }

        public virtual void EndUpdate()
        {
            if (lockUpdate > 0) lockUpdate--;
            OnPropertiesChanged();
        }

        /// <summary>Raised when the settings change, for an editor made from them (a bar item's).</summary>
        public event EventHandler PropertiesChanged;

        /// <summary>Tells the owning editor that settings changed, so it shows them.</summary>
        protected internal virtual void OnPropertiesChanged()
        {
            if (lockUpdate > 0) return;
            if (OwnerEdit != null) OwnerEdit.OnPropertiesChanged();
            if (PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>Called once, when the owning editor's control is created.</summary>
        protected virtual void OnLoaded() { }

        internal void Load()
        {
            if (loaded) return;
            loaded = true;
            OnLoaded();
        }

        /// <summary>The settings object itself (a repository item is its own Properties).</summary>
        public RepositoryItem Properties { get { return this; } }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }

        /// <summary>
        /// Copies only the fields listed here, leaving out the appearances, AllowFocused and
        /// ExportMode. It writes them without raising PropertiesChanged, whereas DevExpress Assign
        /// also copies the appearances.
        /// </summary>
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            readOnly = item.readOnly;
            AutoHeight = item.AutoHeight;
            NullText = item.NullText;
            BorderStyle = item.BorderStyle;
            DisplayFormat.FormatType = item.DisplayFormat.FormatType;
            DisplayFormat.FormatString = item.DisplayFormat.FormatString;
            EditFormat.FormatType = item.EditFormat.FormatType;
            EditFormat.FormatString = item.EditFormat.FormatString;
            EditValueChanged = item.EditValueChanged;
            EditValueChanging = item.EditValueChanging;
        }

        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            if (editValue == null || editValue == DBNull.Value) return NullText ?? "";
            return (format ?? DisplayFormat).GetDisplayText(editValue);
        }

        public string GetDisplayText(object editValue) { return GetDisplayText(DisplayFormat, editValue); }

        /// <summary>Creates an editor of this item's kind, set up with this item's settings.</summary>
        public virtual BaseEdit CreateEditor()
        {
            // A name missing from this stub's registry gives a plain TextEdit. For example,
            // RepositoryItemGridLookUpEdit resolves to "GridLookUpEdit", which is not registered,
            // whereas DevExpress creates a GridLookUpEdit.
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            BaseEdit edit = info != null ? (BaseEdit)Activator.CreateInstance(info.EditorType) : new TextEdit();
            edit.Properties.Assign(this);
            return edit;
        }

        internal void RaiseEditValueChanged(object sender)
        {
            if (EditValueChanged != null) EditValueChanged(sender, EventArgs.Empty);
        }

        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e)
        {
            if (EditValueChanging != null) EditValueChanging(sender, e);
        }

        internal void RaiseClick(object sender, EventArgs e) { if (Click != null) Click(sender, e); }
        internal void RaiseMouseUp(object sender, MouseEventArgs e) { if (MouseUp != null) MouseUp(sender, e); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char passwordChar;
        private int maxLength;

        public MaskProperties Mask { get; } = new MaskProperties();
        public string NullValuePrompt { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public bool HideSelection { get; set; } = true;

        public char PasswordChar
        {
            get { return passwordChar; }
            set { passwordChar = value; OnPropertiesChanged(); }
        }

        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; OnPropertiesChanged(); }
        }

        /// <summary>The edit mask (Mask.EditMask).</summary>
        public string EditMask
        {
            get { return Mask.EditMask; }
            set { Mask.EditMask = value; }
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemTextEdit source = item as RepositoryItemTextEdit;
            if (source == null) return;
            passwordChar = source.passwordChar;
            maxLength = source.maxLength;
            NullValuePrompt = source.NullValuePrompt;
            Mask.EditMask = source.Mask.EditMask;
            Mask.MaskType = source.Mask.MaskType;
        }
    }

    /// <summary>
    /// Has no Assign override, so ScrollBars and WordWrap are not copied to a created editor,
    /// unlike DevExpress.
    /// </summary>
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection(this);
            Buttons.Add(new EditorButton());
        }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        public EditorButtonCollection Buttons { get; private set; }
        public BorderStyles ButtonsStyle { get; set; }

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; OnPropertiesChanged(); }
        }

        /// <summary>
        /// Raises ButtonPressed and ButtonClick together in one call. DevExpress raises
        /// ButtonPressed when the button is pressed and ButtonClick when it is clicked.
        /// </summary>
        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (ButtonPressed != null) ButtonPressed(sender, e);
            if (ButtonClick != null) ButtonClick(sender, e);
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemButtonEdit source = item as RepositoryItemButtonEdit;
            if (source == null) return;
            textEditStyle = source.textEditStyle;
            ButtonClick = source.ButtonClick;
            Buttons.Clear();
            foreach (EditorButton b in source.Buttons) Buttons.Add(b);
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons[0].Kind = ButtonPredefines.Combo; }

        public event CancelEventHandler QueryPopUp;
        public event ClosedEventHandler Closed;
        public event EventHandler Popup;

        public bool PopupSizeable { get; set; } = true;

        internal bool RaiseQueryPopUp(object sender)
        {
            CancelEventArgs e = new CancelEventArgs();
            if (QueryPopUp != null) QueryPopUp(sender, e);
            return !e.Cancel;
        }

        internal void RaisePopup(object sender) { if (Popup != null) Popup(sender, EventArgs.Empty); }

        internal void RaiseClosed(object sender, PopupCloseMode mode)
        {
            if (Closed != null) Closed(sender, new ClosedEventArgs(mode));
        }
    }

    public class RepositoryItemPopupBaseAutoSearchEdit : RepositoryItemPopupBase
    {
        public bool ImmediatePopup { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBaseAutoSearchEdit
    {
        public RepositoryItemComboBox() { Items = new ComboBoxItemCollection(this); }

        public ComboBoxItemCollection Items { get; private set; }
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
        public bool AutoComplete { get; set; } = true;

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemComboBox source = item as RepositoryItemComboBox;
            if (source == null) return;
            Items.Clear();
            foreach (object o in source.Items) Items.Add(o);
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {

        /// <summary>The item whose Value equals the given value.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (object o in Items)
            {
                ImageComboBoxItem item = o as ImageComboBoxItem;
                if (item != null && Equals(item.Value, value)) return item;
            }
            return null;
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            ImageComboBoxItem item = GetItem(editValue);
            return item != null ? item.Description : base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemFontEdit : RepositoryItemComboBox
    {
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public HorzAlignment ColorAlignment { get; set; }
    }

    /// <summary>
    /// Has no Assign override, so MinValue and MaxValue are not copied to a created editor, unlike
    /// DevExpress.
    /// </summary>
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit()
        {
            VistaTimeProperties = new RepositoryItemTimeEdit();
            CalendarTimeProperties = new RepositoryItemTimeEdit();
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "d";
            EditFormat.FormatType = FormatType.DateTime;
            EditFormat.FormatString = "d";
        }

        public RepositoryItemTimeEdit VistaTimeProperties { get; private set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; private set; }
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit()
        {
            Buttons[0].Kind = ButtonPredefines.SpinUp;
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "t";
            EditFormat.FormatType = FormatType.DateTime;
            EditFormat.FormatString = "t";
        }
    }

    /// <summary>
    /// Has no Assign override, so an editor created from this item keeps MinValue, MaxValue and
    /// IsFloatValue at their defaults, whereas DevExpress Assign copies them.
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue, maxValue;

        public bool IsFloatValue { get; set; } = true;

        public decimal MinValue
        {
            get { return minValue; }
            set { minValue = value; OnPropertiesChanged(); }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
    {
    }

    /// <summary>The check edit's settings (RepositoryItemCheckEdit adds nothing to them).</summary>
    public class BaseRepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "";

        public BaseRepositoryItemCheckEdit()
        {
            ValueChecked = true;
            ValueUnchecked = false;
            ValueGrayed = null;
        }

        public event EventHandler CheckedChanged;

        public CheckStyles CheckStyle { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public bool AllowGrayed { get; set; }
        public object ValueChecked { get; set; }
        public object ValueUnchecked { get; set; }
        public object ValueGrayed { get; set; }
        public string DisplayValueChecked { get; set; }
        public string DisplayValueUnchecked { get; set; }
        public string DisplayValueGrayed { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; OnPropertiesChanged(); }
        }

        internal void RaiseCheckedChanged(object sender)
        {
            if (CheckedChanged != null) CheckedChanged(sender, EventArgs.Empty);
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            BaseRepositoryItemCheckEdit source = item as BaseRepositoryItemCheckEdit;
            if (source == null) return;
            caption = source.caption;
            ValueChecked = source.ValueChecked;
            ValueUnchecked = source.ValueUnchecked;
            ValueGrayed = source.ValueGrayed;
            AllowGrayed = source.AllowGrayed;
            CheckedChanged = source.CheckedChanged;
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            if (Equals(editValue, ValueChecked) && DisplayValueChecked != null) return DisplayValueChecked;
            if (Equals(editValue, ValueUnchecked) && DisplayValueUnchecked != null) return DisplayValueUnchecked;
            return base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBaseAutoSearchEdit
    {
        private object dataSource;
        private string displayMember = "", valueMember = "";

        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public int DropDownRows { get; set; } = 7;

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; OnPropertiesChanged(); }
        }

        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value ?? ""; OnPropertiesChanged(); }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value ?? ""; OnPropertiesChanged(); }
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemLookUpEditBase source = item as RepositoryItemLookUpEditBase;
            if (source == null) return;
            dataSource = source.dataSource;
            displayMember = source.displayMember;
            valueMember = source.valueMember;
        }

        /// <summary>The row of the data source whose ValueMember equals the value.</summary>
        public object GetRowByKeyValue(object keyValue)
        {
            IList rows = ListOf(dataSource);
            if (rows == null) return null;
            foreach (object row in rows)
                if (Equals(GetMember(row, valueMember), keyValue)) return row;
            return null;
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            object row = GetRowByKeyValue(editValue);
            if (row != null) return Convert.ToString(GetMember(row, displayMember));
            return base.GetDisplayText(format, editValue);
        }

        internal static IList ListOf(object source)
        {
            IListSource ls = source as IListSource;
            if (ls != null) return ls.GetList();
            return source as IList;
        }

        internal static object GetMember(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(row).Find(member, true);
            return pd != null ? pd.GetValue(row) : null;
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        /// <summary>
        /// No Assign override copies Columns or BestFitMode, so a created editor starts with an
        /// empty column list, unlike DevExpress.
        /// </summary>
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public BestFitMode BestFitMode { get; set; }
    }

    /// <summary>A lookup editor whose drop-down list is a grid view of the data source.</summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        public event BeforeShowMenuEventHandler BeforeShowMenu;

        public XtraGrid.Views.Grid.GridView View { get; set; }
        public BestFitMode BestFitMode { get; set; }

        /// <summary>Adds a view column for every field of the data source that has none yet.</summary>
        public void PopulateViewColumns()
        {
            IList rows = ListOf(DataSource);
            ITypedList typed = rows as ITypedList;
            PropertyDescriptorCollection fields = typed != null ? typed.GetItemProperties(null) : rows != null && rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : null;
            if (fields == null || View == null) return;
            foreach (PropertyDescriptor pd in fields)
                if (View.Columns[pd.Name] == null) View.Columns.AddVisible(pd.Name);
        }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        private PopupContainerControl popupControl;

        public new RepositoryItemPopupContainerEdit Properties { get { return this; } }

        public PopupContainerControl PopupControl
        {
            get { return popupControl; }
            set { popupControl = value; OnPropertiesChanged(); }
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemPopupContainerEdit source = item as RepositoryItemPopupContainerEdit;
            if (source != null) popupControl = source.popupControl;
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public bool ShowMenu { get; set; } = true;
        public int CustomHeight { get; set; }
        public bool UseParentBackground { get; set; }
    }

    /// <summary>
    /// Has no Assign override, so Minimum, Maximum and Step are not copied to a created editor,
    /// unlike DevExpress.
    /// </summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int minimum, maximum = 100;

        public int Step { get; set; } = 10;
        public bool ShowTitle { get; set; }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; OnPropertiesChanged(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// Has no Assign override, so Minimum, Maximum and the change steps are not copied to a created
    /// editor, unlike DevExpress.
    /// </summary>
    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int minimum, maximum = 10;

        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; OnPropertiesChanged(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// Has no Assign override, so Items and Columns are not copied to a created editor, unlike
    /// DevExpress.
    /// </summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items = new RadioGroupItemCollection(this); }

        public RadioGroupItemCollection Items { get; private set; }
        public int Columns { get; set; }
    }

}
