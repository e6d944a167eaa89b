namespace BLL.Resources {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BLL.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ALLDAY {
            get {
                return ResourceManager.GetString("ALLDAY", resourceCulture);
            }
        }

        public static string APPOINTMENT_FOLDER {
            get {
                return ResourceManager.GetString("APPOINTMENT_FOLDER", resourceCulture);
            }
        }

        public static string BUSY {
            get {
                return ResourceManager.GetString("BUSY", resourceCulture);
            }
        }

        public static string CONTACT_FOLDER {
            get {
                return ResourceManager.GetString("CONTACT_FOLDER", resourceCulture);
            }
        }

        public static string DAY {
            get {
                return ResourceManager.GetString("DAY", resourceCulture);
            }
        }

        public static string DAYS {
            get {
                return ResourceManager.GetString("DAYS", resourceCulture);
            }
        }

        public static string DB_IMPORTING {
            get {
                return ResourceManager.GetString("DB_IMPORTING", resourceCulture);
            }
        }

        public static string DB_IMPORTING_TABLE {
            get {
                return ResourceManager.GetString("DB_IMPORTING_TABLE", resourceCulture);
            }
        }

        public static string DB_IMPORT_FIN {
            get {
                return ResourceManager.GetString("DB_IMPORT_FIN", resourceCulture);
            }
        }

        public static string DEF_FODER_CAL {
            get {
                return ResourceManager.GetString("DEF_FODER_CAL", resourceCulture);
            }
        }

        public static string ERROR_REGISTRY {
            get {
                return ResourceManager.GetString("ERROR_REGISTRY", resourceCulture);
            }
        }

        public static string ERROR_SKYPE_CONNECT {
            get {
                return ResourceManager.GetString("ERROR_SKYPE_CONNECT", resourceCulture);
            }
        }

        public static string FEMALE {
            get {
                return ResourceManager.GetString("FEMALE", resourceCulture);
            }
        }

        public static string FOLDER_PUBLIC_PREFIX {
            get {
                return ResourceManager.GetString("FOLDER_PUBLIC_PREFIX", resourceCulture);
            }
        }

        public static string FREE {
            get {
                return ResourceManager.GetString("FREE", resourceCulture);
            }
        }

        public static string GENERAL_FOLDER {
            get {
                return ResourceManager.GetString("GENERAL_FOLDER", resourceCulture);
            }
        }

        public static string HIDDEN_BY_PRIVACY {
            get {
                return ResourceManager.GetString("HIDDEN_BY_PRIVACY", resourceCulture);
            }
        }

        public static string HOUR {
            get {
                return ResourceManager.GetString("HOUR", resourceCulture);
            }
        }

        public static string HOURS {
            get {
                return ResourceManager.GetString("HOURS", resourceCulture);
            }
        }

        public static string IMPORT_SUMMARY {
            get {
                return ResourceManager.GetString("IMPORT_SUMMARY", resourceCulture);
            }
        }

        public static string INSTANCY_LATER {
            get {
                return ResourceManager.GetString("INSTANCY_LATER", resourceCulture);
            }
        }

        public static string INSTANCY_NONE {
            get {
                return ResourceManager.GetString("INSTANCY_NONE", resourceCulture);
            }
        }

        public static string INSTANCY_OVERDUE {
            get {
                return ResourceManager.GetString("INSTANCY_OVERDUE", resourceCulture);
            }
        }

        public static string INSTANCY_THISWEEK {
            get {
                return ResourceManager.GetString("INSTANCY_THISWEEK", resourceCulture);
            }
        }

        public static string INSTANCY_TODAY {
            get {
                return ResourceManager.GetString("INSTANCY_TODAY", resourceCulture);
            }
        }

        public static string ITEMS_ADDED {
            get {
                return ResourceManager.GetString("ITEMS_ADDED", resourceCulture);
            }
        }

        public static string ITEMS_DELETED {
            get {
                return ResourceManager.GetString("ITEMS_DELETED", resourceCulture);
            }
        }

        public static string ITEMS_UPDATED {
            get {
                return ResourceManager.GetString("ITEMS_UPDATED", resourceCulture);
            }
        }

        public static string MALE {
            get {
                return ResourceManager.GetString("MALE", resourceCulture);
            }
        }

        public static string MINUTE {
            get {
                return ResourceManager.GetString("MINUTE", resourceCulture);
            }
        }

        public static string MINUTES {
            get {
                return ResourceManager.GetString("MINUTES", resourceCulture);
            }
        }

        public static string NC_CANTCONNECT {
            get {
                return ResourceManager.GetString("NC_CANTCONNECT", resourceCulture);
            }
        }

        public static string NC_CONNECTING {
            get {
                return ResourceManager.GetString("NC_CONNECTING", resourceCulture);
            }
        }

        public static string NC_DISCONNECTED {
            get {
                return ResourceManager.GetString("NC_DISCONNECTED", resourceCulture);
            }
        }

        public static string NC_INIT {
            get {
                return ResourceManager.GetString("NC_INIT", resourceCulture);
            }
        }

        public static string NC_INVALID_CREDS {
            get {
                return ResourceManager.GetString("NC_INVALID_CREDS", resourceCulture);
            }
        }

        public static string NC_INVALID_SERVER {
            get {
                return ResourceManager.GetString("NC_INVALID_SERVER", resourceCulture);
            }
        }

        public static string NC_INVALID_VERSION {
            get {
                return ResourceManager.GetString("NC_INVALID_VERSION", resourceCulture);
            }
        }

        public static string NC_InsufficientLicenses {
            get {
                return ResourceManager.GetString("NC_InsufficientLicenses", resourceCulture);
            }
        }

        public static string NC_SYNCING {
            get {
                return ResourceManager.GetString("NC_SYNCING", resourceCulture);
            }
        }

        public static string NC_SYNC_COMPLETE {
            get {
                return ResourceManager.GetString("NC_SYNC_COMPLETE", resourceCulture);
            }
        }

        public static string NOTE_FOLDER {
            get {
                return ResourceManager.GetString("NOTE_FOLDER", resourceCulture);
            }
        }

        public static string NO_CHANGES {
            get {
                return ResourceManager.GetString("NO_CHANGES", resourceCulture);
            }
        }

        public static string NO_OUTLOOK {
            get {
                return ResourceManager.GetString("NO_OUTLOOK", resourceCulture);
            }
        }

        public static string OBJNAME_APPT {
            get {
                return ResourceManager.GetString("OBJNAME_APPT", resourceCulture);
            }
        }

        public static string OBJNAME_ATTENDEE {
            get {
                return ResourceManager.GetString("OBJNAME_ATTENDEE", resourceCulture);
            }
        }

        public static string OBJNAME_CATEGORY {
            get {
                return ResourceManager.GetString("OBJNAME_CATEGORY", resourceCulture);
            }
        }

        public static string OBJNAME_CONTACT {
            get {
                return ResourceManager.GetString("OBJNAME_CONTACT", resourceCulture);
            }
        }

        public static string OBJNAME_CUSTFIELD {
            get {
                return ResourceManager.GetString("OBJNAME_CUSTFIELD", resourceCulture);
            }
        }

        public static string OBJNAME_CUSTVALUE {
            get {
                return ResourceManager.GetString("OBJNAME_CUSTVALUE", resourceCulture);
            }
        }

        public static string OBJNAME_FILTER {
            get {
                return ResourceManager.GetString("OBJNAME_FILTER", resourceCulture);
            }
        }

        public static string OBJNAME_FOLDER {
            get {
                return ResourceManager.GetString("OBJNAME_FOLDER", resourceCulture);
            }
        }

        public static string OBJNAME_FOLDERITEM {
            get {
                return ResourceManager.GetString("OBJNAME_FOLDERITEM", resourceCulture);
            }
        }

        public static string OBJNAME_FOLDERRECURITEM {
            get {
                return ResourceManager.GetString("OBJNAME_FOLDERRECURITEM", resourceCulture);
            }
        }

        public static string OBJNAME_FOLDERREFERENCE {
            get {
                return ResourceManager.GetString("OBJNAME_FOLDERREFERENCE", resourceCulture);
            }
        }

        public static string OBJNAME_GROUP {
            get {
                return ResourceManager.GetString("OBJNAME_GROUP", resourceCulture);
            }
        }

        public static string OBJNAME_NOTE {
            get {
                return ResourceManager.GetString("OBJNAME_NOTE", resourceCulture);
            }
        }

        public static string OBJNAME_OBJECTINFO {
            get {
                return ResourceManager.GetString("OBJNAME_OBJECTINFO", resourceCulture);
            }
        }

        public static string OBJNAME_PHONENUMBER {
            get {
                return ResourceManager.GetString("OBJNAME_PHONENUMBER", resourceCulture);
            }
        }

        public static string OBJNAME_REMINDER {
            get {
                return ResourceManager.GetString("OBJNAME_REMINDER", resourceCulture);
            }
        }

        public static string OBJNAME_TASK {
            get {
                return ResourceManager.GetString("OBJNAME_TASK", resourceCulture);
            }
        }

        public static string OBJNAME_USER {
            get {
                return ResourceManager.GetString("OBJNAME_USER", resourceCulture);
            }
        }

        public static string OBJNAME_USERRIGHT {
            get {
                return ResourceManager.GetString("OBJNAME_USERRIGHT", resourceCulture);
            }
        }

        public static string OPENFILEFILTER_IMAGES {
            get {
                return ResourceManager.GetString("OPENFILEFILTER_IMAGES", resourceCulture);
            }
        }

        public static string OUT_OF_OFFICE {
            get {
                return ResourceManager.GetString("OUT_OF_OFFICE", resourceCulture);
            }
        }

        public static string PRIVATE {
            get {
                return ResourceManager.GetString("PRIVATE", resourceCulture);
            }
        }

        public static string PUBLIC {
            get {
                return ResourceManager.GetString("PUBLIC", resourceCulture);
            }
        }

        public static string REMINDER_AFTER {
            get {
                return ResourceManager.GetString("REMINDER_AFTER", resourceCulture);
            }
        }

        public static string REMINDER_BEFORE {
            get {
                return ResourceManager.GetString("REMINDER_BEFORE", resourceCulture);
            }
        }

        public static string SUMINFO_ADD {
            get {
                return ResourceManager.GetString("SUMINFO_ADD", resourceCulture);
            }
        }

        public static string SUMINFO_ADD1 {
            get {
                return ResourceManager.GetString("SUMINFO_ADD1", resourceCulture);
            }
        }

        public static string SUMINFO_CHANGE {
            get {
                return ResourceManager.GetString("SUMINFO_CHANGE", resourceCulture);
            }
        }

        public static string SUMINFO_CHANGE1 {
            get {
                return ResourceManager.GetString("SUMINFO_CHANGE1", resourceCulture);
            }
        }

        public static string SUMINFO_DEL {
            get {
                return ResourceManager.GetString("SUMINFO_DEL", resourceCulture);
            }
        }

        public static string SUMINFO_DEL1 {
            get {
                return ResourceManager.GetString("SUMINFO_DEL1", resourceCulture);
            }
        }

        public static string SUMINFO_NULL {
            get {
                return ResourceManager.GetString("SUMINFO_NULL", resourceCulture);
            }
        }

        public static string TASK_FOLDER {
            get {
                return ResourceManager.GetString("TASK_FOLDER", resourceCulture);
            }
        }

        public static string TENTATIVE {
            get {
                return ResourceManager.GetString("TENTATIVE", resourceCulture);
            }
        }

        public static string TODAY {
            get {
                return ResourceManager.GetString("TODAY", resourceCulture);
            }
        }

        public static string TOMORROW {
            get {
                return ResourceManager.GetString("TOMORROW", resourceCulture);
            }
        }

        public static string UNLIMITED_WEEKS {
            get {
                return ResourceManager.GetString("UNLIMITED_WEEKS", resourceCulture);
            }
        }

        public static string WAIT_FOR_SERVER {
            get {
                return ResourceManager.GetString("WAIT_FOR_SERVER", resourceCulture);
            }
        }

        public static string WEEKS {
            get {
                return ResourceManager.GetString("WEEKS", resourceCulture);
            }
        }

        public static string SAVE_CHANGES {
            get {
                return ResourceManager.GetString("SAVE_CHANGES", resourceCulture);
            }
        }

        public static string SAVE_CHANGESH {
            get {
                return ResourceManager.GetString("SAVE_CHANGESH", resourceCulture);
            }
        }

        public static string MSG_EMPTY_RECEIVERS {
            get {
                return ResourceManager.GetString("MSG_EMPTY_RECEIVERS", resourceCulture);
            }
        }

        public static string ERROR_SKYPE_ACCESS {
            get {
                return ResourceManager.GetString("ERROR_SKYPE_ACCESS", resourceCulture);
            }
        }
    }
}
