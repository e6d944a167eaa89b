// Stands in for DevExpress (namespace DevExpress.XtraEditors.Controls): holds only the members this project calls.
// Enums, editor buttons, item collections and event argument types of the editors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    // Default first: an editor whose border style is left unset has its border (Mono draws a borderless text box
    // no higher than the font, cutting off the text's descenders and underscores).
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, SpinRight, SpinLeft, SpinUp, SpinDown, Minus, Plus, Redo, Undo, Delete, OK, DropDown, Search, Clear }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum StyleIndeterminate { Unchecked, Checked, Grayed, Inactive, InactiveChecked }
    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey }

    /// <summary>A button shown at the side of a ButtonEdit.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
            Visible = true;
            Enabled = true;
            Caption = "";
            Width = -1;
            Appearance = new AppearanceObject();
        }

        /// <summary>
        /// The imageLocation and enableImageTransparency arguments are dropped in this stub, while
        /// DevExpress keeps them as the button's image location and image transparency settings.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance,
            string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind)
        {
            Caption = caption;
            Width = width;
            Enabled = enabled;
            Visible = visible;
            IsLeft = isLeft;
            Image = image;
            Shortcut = shortcut;
            Appearance = appearance ?? new AppearanceObject();
            ToolTip = toolTip;
            Tag = tag;
            SuperTip = superTip;
        }

        private bool visible;

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Enabled { get; set; }

        /// <summary>A button shown or hidden later (a search box's clear button) shows so in its editor at once.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (Collection != null) Collection.Changed();
            }
        }
        public bool IsLeft { get; set; }
        public Image Image { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }

        public int Index { get { return Collection != null ? Collection.IndexOf(this) : -1; } }
        internal EditorButtonCollection Collection { get; set; }

        /// <summary>The text of the WinForms button that shows this button.</summary>
        internal string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                // With no caption, this stub shows a predefined kind as a text character, where
                // DevExpress paints a glyph image for it; Glyph gives an empty text, and any kind
                // not listed, such as Ellipsis or Search, shows as an ellipsis.
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: case ButtonPredefines.DropDown: case ButtonPredefines.SpinDown: return "▾";
                    case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "▴";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "×";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Glyph: return "";
                    default: return "…";
                }
            }
        }
    }

    public class EditorButtonCollection : CollectionBase
    {
        private readonly RepositoryItem owner;
        private EditorButton defaultButton;

        internal EditorButtonCollection(RepositoryItem owner) { this.owner = owner; }

        public EditorButton this[int index] { get { return (EditorButton)List[index]; } }

        /// <summary>The first button a collection gets is its editor's default button.</summary>
        public int Add(EditorButton button)
        {
            if (defaultButton == null && Count == 0) defaultButton = button;
            return List.Add(button);
        }

        /// <summary>The designer lists all of an editor's buttons: they take the place of the default button.</summary>
        public void AddRange(EditorButton[] buttons)
        {
            if (Count == 1 && this[0] == defaultButton) List.RemoveAt(0);
            foreach (EditorButton b in buttons) List.Add(b);
        }

        public int IndexOf(EditorButton button) { return List.IndexOf(button); }

        public void Remove(EditorButton button) { List.Remove(button); }

        protected override void OnInsertComplete(int index, object value)
        {
            ((EditorButton)value).Collection = this;
            Changed();
        }

        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnClearComplete() { Changed(); }

        internal void Changed()
        {
            if (owner != null) owner.OnPropertiesChanged();
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; private set; }
    }

    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>An item of a CheckedListBoxControl: a value with its check state.</summary>
    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }

        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;

        public override string ToString() { return Description ?? Convert.ToString(Value); }
    }

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; private set; }
        public string DisplayText { get; set; }
    }

    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; private set; }
        public CheckState State { get; private set; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class BeforeShowMenuEventArgs : EventArgs
    {
        public BeforeShowMenuEventArgs(Utils.Menu.DXPopupMenu menu) { Menu = menu; }
        public Utils.Menu.DXPopupMenu Menu { get; private set; }
    }

    public delegate void BeforeShowMenuEventHandler(object sender, BeforeShowMenuEventArgs e);

    /// <summary>The item list of a combo box editor.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        private readonly RepositoryItem owner;
        private int lockUpdate;

        internal ComboBoxItemCollection(RepositoryItem owner) { this.owner = owner; }

        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        public int Add(object item) { return List.Add(item); }

        public void AddRange(ICollection items)
        {
            BeginUpdate();
            foreach (object o in items) List.Add(o);
            EndUpdate();
        }

        public void Insert(int index, object item) { List.Insert(index, item); }
        public void Remove(object item) { List.Remove(item); }
        public bool Contains(object item) { return List.Contains(item); }
        public int IndexOf(object item) { return List.IndexOf(item); }

        public void BeginUpdate() { lockUpdate++; }

        public void EndUpdate()
        {
            if (--lockUpdate == 0) Changed();
        }

        protected override void OnInsertComplete(int index, object value) { Changed(); }
        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { Changed(); }
        protected override void OnClearComplete() { Changed(); }

        private void Changed()
        {
            if (lockUpdate == 0 && owner != null) owner.OnPropertiesChanged();
        }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() : this("", null, -1) { }
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }
        public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }
        public ImageComboBoxItem(string description, int imageIndex) : this(description, null, imageIndex) { }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }

        public override string ToString() { return Description; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() : this(null, "") { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; Enabled = true; }

        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }

        public override string ToString() { return Description; }
    }

    public class RadioGroupItemCollection : CollectionBase
    {
        private readonly RepositoryItem owner;

        internal RadioGroupItemCollection(RepositoryItem owner) { this.owner = owner; }

        public RadioGroupItem this[int index] { get { return (RadioGroupItem)List[index]; } }

        public int Add(RadioGroupItem item) { return List.Add(item); }

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem i in items) InnerList.Add(i);
            Changed();
        }

        public int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++)
                if (Equals(this[i].Value, value)) return i;
            return -1;
        }

        protected override void OnInsertComplete(int index, object value) { Changed(); }
        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnClearComplete() { Changed(); }

        private void Changed()
        {
            if (owner != null) owner.OnPropertiesChanged();
        }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() : this("", "", 0) { }
        public LookUpColumnInfo(string fieldName) : this(fieldName, fieldName, 0) { }
        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName, caption, 0) { }
        public LookUpColumnInfo(string fieldName, int width) : this(fieldName, fieldName, width) { }
        public LookUpColumnInfo(string fieldName, string caption, int width)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            Visible = true;
        }
        public LookUpColumnInfo(string fieldName, int width, string caption) : this(fieldName, caption, width) { }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }

    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { base.AddRange(columns); }
        public LookUpColumnInfo this[string fieldName] { get { return Find(c => c.FieldName == fieldName); } }
    }

    /// <summary>The items of a ListBoxControl; a view on the list box's own item list.</summary>
    public class ListBoxItemCollection : IList
    {
        private readonly ListBox.ObjectCollection items;
        private readonly ListBox owner;

        internal ListBoxItemCollection(ListBox owner)
        {
            this.owner = owner;
            items = owner.Items;
        }

        public int Count { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public int Add(object item) { return items.Add(item); }
        public void AddRange(object[] list) { items.AddRange(list); }
        public void Insert(int index, object item) { items.Insert(index, item); }
        public void Remove(object item) { items.Remove(item); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public void Clear() { items.Clear(); }
        public bool Contains(object item) { return items.Contains(item); }
        public int IndexOf(object item) { return items.IndexOf(item); }
        public void BeginUpdate() { owner.BeginUpdate(); }
        public void EndUpdate() { owner.EndUpdate(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        bool IList.IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        object ICollection.SyncRoot { get { return items; } }
        bool ICollection.IsSynchronized { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
    }
}
