using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using BLL.LowLevelTools;
using BLL.Resources;

namespace BLL
{
    /// <summary>
    /// Base of every stored entity: identity (OID), creation and modification times, and the
    /// property change tracking that the loaders (BeginLoad/EndLoad) and the store rely on.
    /// A change made outside of loading stamps LastModified and raises PropertyChanged; values
    /// assigned while loading are taken as they are.
    /// </summary>
    public abstract class SyncronizableItem : INotifyPropertyChanged
    {
        /// <summary>
        /// XPObjectType codes written to the ObjectType column of "SyncronizableItem".
        /// </summary>
        public enum ObjectType
        {
            Folder = 2,
            ApptFolder = 3,
            TaskFolder = 4,
            NoteFolder = 5,
            ContactFolder = 6,
            User = 7,
            Group = 8,
            Category = 9,
            CustomField = 10,
            UserRight = 11,
            GroupRight = 12,
            FolderApptItem = 13,
            UserApptReminder = 15,
            CustomValue = 16,
            FolderTaskItem = 17,
            UserTaskReminder = 18,
            FolderNoteItem = 20,
            PhoneNumber = 23
        }

        private Guid oid;
        private DateTime created;
        private DateTime lastModified;
        private int loadLevel;
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid OID
        {
            get { return oid; }
            set { SetPropertyValue<Guid>("OID", ref oid, value); }
        }

        public string OidString
        {
            get { return oid.ToString(); }
        }

        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }

        public DateTime LastModified
        {
            get { return lastModified; }
            set { lastModified = value; }
        }

        /// <summary>
        /// True once the item is held by the ObjectStore (loaded from or saved to the database).
        /// </summary>
        public bool IsStoreItem { get; set; }

        private bool IsLoading
        {
            get { return loadLevel > 0; }
        }

        public void BeginLoad()
        {
            loadLevel++;
        }

        public void EndLoad()
        {
            if (loadLevel > 0)
                loadLevel--;
        }

        protected bool SetPropertyValue<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            Changed(propertyName);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T value)
        {
            object old;
            if (values.TryGetValue(propertyName, out old) && old is T && EqualityComparer<T>.Default.Equals((T)old, value))
                return false;
            if (old == null && value == null && values.ContainsKey(propertyName))
                return false;
            values[propertyName] = value;
            Changed(propertyName);
            return true;
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            object value;
            if (values.TryGetValue(propertyName, out value) && value is T)
                return (T)value;
            return default(T);
        }

        private void Changed(string propertyName)
        {
            if (IsLoading)
                return;
            lastModified = DateTime.UtcNow;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Counts the property as changed (LastModified, PropertyChanged) without a new value.
        /// </summary>
        public void Touch(string propertyName)
        {
            Changed(propertyName);
        }

        /// <summary>
        /// A copy with the same identity and values to edit apart from the stored item; it has
        /// no listeners.
        /// </summary>
        public object Clone()
        {
            SyncronizableItem copy = (SyncronizableItem)MemberwiseClone();
            copy.values = new Dictionary<string, object>(values);
            copy.PropertyChanged = null;
            return copy;
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called before the item is written; subclasses add their checks.
        /// </summary>
        protected virtual void OnSaving()
        {
        }

        /// <summary>
        /// Resolves the references that were loaded as ids (Desired...Id) to objects.
        /// </summary>
        public abstract void SetDesiredReferences();

        /// <summary>
        /// Takes over the stored values of a freshly loaded copy of this item.
        /// </summary>
        public virtual void Reload(SyncronizableItem reloadedItem)
        {
            try
            {
                BeginLoad();
            }
            finally
            {
                EndLoad();
                LastModified = reloadedItem.LastModified;
            }
        }

        /// <summary>
        /// Copies the stored values (every public read/write property that is serialized) of
        /// another item of the same kind; the identity and the timestamps stay.
        /// </summary>
        public void CloneData(SyncronizableItem source)
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0
                    || property.IsDefined(typeof(XmlIgnoreAttribute), true)
                    || property.Name == "OID" || property.Name == "Created" || property.Name == "LastModified"
                    || !property.DeclaringType.IsAssignableFrom(source.GetType()))
                    continue;
                property.SetValue(this, property.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// Reload of the item kinds whose stored values are the named properties: copies them
        /// from the reloaded item in load mode, then takes its LastModified.
        /// </summary>
        protected void ReloadValues(SyncronizableItem reloadedItem, string[] propertyNames)
        {
            try
            {
                BeginLoad();
                foreach (string name in propertyNames)
                {
                    PropertyInfo property = GetType().GetProperty(name);
                    property.SetValue(this, property.GetValue(reloadedItem, null), null);
                }
            }
            finally
            {
                EndLoad();
                LastModified = reloadedItem.LastModified;
            }
        }

        /// <summary>
        /// The "text/xml" MIME form of an item: its XML serialization, base64-encoded.
        /// </summary>
        protected string ToXmlMimeString()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, this);
            return Tools.EncodeTo64(writer.ToString());
        }

        protected static T FromXmlMimeString<T>(string s, string mimeType) where T : SyncronizableItem
        {
            if (mimeType != "text/xml")
                throw new Exception("FromMimeString not implemented for specified ContentType.");
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(new StringReader(Tools.DecodeFrom64(s)));
        }

        /// <summary>
        /// Waits for a store task; the store returns none when there was nothing to do.
        /// </summary>
        protected static void WaitFor(System.Threading.Tasks.Task task)
        {
            if (task != null)
                task.Wait();
        }

        public abstract string ToMimeString(string mimeType);

        /// <summary>
        /// True when both are the same stored state of one item: same OID and same LastModified.
        /// Subclasses compare their content instead.
        /// </summary>
        public virtual bool Equals(SyncronizableItem other)
        {
            if (other == null || other.GetType() != GetType())
                return false;
            return OID == other.OID && LastModified == other.LastModified;
        }

        protected static bool StringEqual(string a, string b)
        {
            return (a ?? "") == (b ?? "");
        }

        public static string Truncate(string value, int maxLength)
        {
            if (value != null && value.Length > maxLength)
                return value.Substring(0, maxLength);
            return value;
        }

        public static string Truncate300(string value)
        {
            return Truncate(value, 300);
        }

        public static string Truncate400(string value)
        {
            return Truncate(value, 400);
        }

        /// <summary>
        /// The display name of an item type (full type name given), from the OBJNAME_ strings.
        /// </summary>
        public static string LocalizedName(string typeFullName)
        {
            switch (typeFullName.Substring(typeFullName.LastIndexOf('.') + 1))
            {
                case "FolderApptItem": return Strings.OBJNAME_APPT;
                case "FolderContactItem": return Strings.OBJNAME_CONTACT;
                case "FolderTaskItem": return Strings.OBJNAME_TASK;
                case "FolderNoteItem": return Strings.OBJNAME_NOTE;
                case "User": return Strings.OBJNAME_USER;
                case "Group": return Strings.OBJNAME_GROUP;
                case "Category": return Strings.OBJNAME_CATEGORY;
                case "CustomField": return Strings.OBJNAME_CUSTFIELD;
                case "CustomValue": return Strings.OBJNAME_CUSTVALUE;
                case "PhoneNumber": return Strings.OBJNAME_PHONENUMBER;
                case "UserRight":
                case "GroupRight": return Strings.OBJNAME_USERRIGHT;
                case "UserApptReminder":
                case "UserTaskReminder": return Strings.OBJNAME_REMINDER;
                case "Folder":
                case "ApptFolder":
                case "ContactFolder":
                case "TaskFolder":
                case "NoteFolder": return Strings.OBJNAME_FOLDER;
                default: return Strings.OBJNAME_OBJECTINFO;
            }
        }
    }
}
