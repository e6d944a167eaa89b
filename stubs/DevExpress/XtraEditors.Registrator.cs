// Stands in for DevExpress (namespace DevExpress.XtraEditors.Registrator): holds only the members this project calls.
// The editor registry: which editor and settings types belong to an editor name.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>
    /// Maps editor names to editor and settings types in a single static registry that is filled
    /// when the type is first used. RepositoryItem looks up its editor name by settings type here,
    /// and it creates editors by name through the same registry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; private set; }
    }

    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
            ViewInfoType = viewInfoType;
            Painter = painter;
            DesignTimeVisible = designTimeVisible;
            Image = image;
        }

        public string Name { get; private set; }
        public Type EditorType { get; private set; }
        public Type PropertiesType { get; private set; }
        public Type ViewInfoType { get; private set; }
        public BaseEditPainter Painter { get; private set; }
        public bool DesignTimeVisible { get; private set; }
        public Image Image { get; private set; }
    }

    public class EditorClassInfoCollection
    {
        private readonly Dictionary<string, EditorClassInfo> items = new Dictionary<string, EditorClassInfo>();

        /// <summary>Registers the editor; a name registered again keeps its first registration.</summary>
        public void Add(EditorClassInfo info)
        {
            if (!items.ContainsKey(info.Name)) items.Add(info.Name, info);
        }

        public EditorClassInfo this[string name]
        {
            get
            {
                EditorClassInfo info;
                return name != null && items.TryGetValue(name, out info) ? info : null;
            }
        }

        /// <summary>The registration whose settings type is the given one, or null.</summary>
        internal EditorClassInfo ForProperties(Type propertiesType)
        {
            foreach (EditorClassInfo info in items.Values)
                if (info.PropertiesType == propertiesType) return info;
            return null;
        }
    }

    public class EditorRegistrationInfo
    {
        private static readonly EditorRegistrationInfo defaultInfo = new EditorRegistrationInfo();

        private EditorRegistrationInfo()
        {
            Editors = new EditorClassInfoCollection();
            Register("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit));
            Register("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit));
            Register("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit));
            Register("PopupBaseEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase));
            Register("PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit));
            Register("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox));
            Register("ImageComboBoxEdit", typeof(ImageComboBoxEdit), typeof(RepositoryItemImageComboBox));
            Register("FontEdit", typeof(FontEdit), typeof(RepositoryItemFontEdit));
            Register("LookUpEditBase", typeof(LookUpEditBase), typeof(RepositoryItemLookUpEditBase));
            Register("LookUpEdit", typeof(LookUpEdit), typeof(RepositoryItemLookUpEdit));
            Register("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit));
            Register("TimeEdit", typeof(TimeEdit), typeof(RepositoryItemTimeEdit));
            Register("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit));
            Register("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit));
            Register("RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup));
            Register("PictureEdit", typeof(PictureEdit), typeof(RepositoryItemPictureEdit));
            Register("ProgressBarControl", typeof(ProgressBarControl), typeof(RepositoryItemProgressBar));
            Register("TrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemTrackBar));
            Register("ColorEdit", typeof(ColorEdit), typeof(RepositoryItemColorEdit));
        }

        public static EditorRegistrationInfo Default { get { return defaultInfo; } }

        public EditorClassInfoCollection Editors { get; private set; }

        private void Register(string name, Type editorType, Type propertiesType)
        {
            // Every registration here has no view-info type, painter or image, and only these
            // nineteen editors are listed. DevExpress gives its registrations painters and
            // view-info types and registers many more editors. A settings type that is not
            // registered falls back to its class name minus "RepositoryItem".
            Editors.Add(new EditorClassInfo(name, editorType, propertiesType, null, null, true, null));
        }
    }
}
