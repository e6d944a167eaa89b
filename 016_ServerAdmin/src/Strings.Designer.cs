namespace ServerAdmin {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServerAdmin.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CANT_OVERWRITE {
            get {
                return ResourceManager.GetString("CANT_OVERWRITE", resourceCulture);
            }
        }
        
        internal static string CANT_READ_IMPORTDB {
            get {
                return ResourceManager.GetString("CANT_READ_IMPORTDB", resourceCulture);
            }
        }
        
        internal static string CANT_READ_SERVERDB {
            get {
                return ResourceManager.GetString("CANT_READ_SERVERDB", resourceCulture);
            }
        }
        
        internal static string CLOSE_BEFORE_RESTORE {
            get {
                return ResourceManager.GetString("CLOSE_BEFORE_RESTORE", resourceCulture);
            }
        }
        
        internal static string CLOSE_SERVICE_BEFORE_RESTORE {
            get {
                return ResourceManager.GetString("CLOSE_SERVICE_BEFORE_RESTORE", resourceCulture);
            }
        }
        
        internal static string DELBB {
            get {
                return ResourceManager.GetString("DELBB", resourceCulture);
            }
        }
        
        internal static string DELBB_HEAD {
            get {
                return ResourceManager.GetString("DELBB_HEAD", resourceCulture);
            }
        }
        
        internal static string DELGOOGLE {
            get {
                return ResourceManager.GetString("DELGOOGLE", resourceCulture);
            }
        }
        
        internal static string DELGOOGLE_HEAD {
            get {
                return ResourceManager.GetString("DELGOOGLE_HEAD", resourceCulture);
            }
        }
        
        internal static string DELIPHONE {
            get {
                return ResourceManager.GetString("DELIPHONE", resourceCulture);
            }
        }
        
        internal static string DELIPHONE_HEAD {
            get {
                return ResourceManager.GetString("DELIPHONE_HEAD", resourceCulture);
            }
        }
        
        internal static string DEST {
            get {
                return ResourceManager.GetString("DEST", resourceCulture);
            }
        }
        
        internal static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        internal static string ERROR_FIREWALLEXCEPTIONS {
            get {
                return ResourceManager.GetString("ERROR_FIREWALLEXCEPTIONS", resourceCulture);
            }
        }
        
        internal static string FOLDER_PUBLIC {
            get {
                return ResourceManager.GetString("FOLDER_PUBLIC", resourceCulture);
            }
        }
        
        internal static string INSTALLED {
            get {
                return ResourceManager.GetString("INSTALLED", resourceCulture);
            }
        }
        
        internal static string INSTALL_SERVICE1 {
            get {
                return ResourceManager.GetString("INSTALL_SERVICE1", resourceCulture);
            }
        }
        
        internal static string KEY_ERROR_HEAD {
            get {
                return ResourceManager.GetString("KEY_ERROR_HEAD", resourceCulture);
            }
        }
        
        internal static string KEY_ERROR_MSG {
            get {
                return ResourceManager.GetString("KEY_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string KEY_FILE_PRESENT_HEAD {
            get {
                return ResourceManager.GetString("KEY_FILE_PRESENT_HEAD", resourceCulture);
            }
        }
        
        internal static string KEY_FILE_PRESENT_MSG {
            get {
                return ResourceManager.GetString("KEY_FILE_PRESENT_MSG", resourceCulture);
            }
        }
        
        internal static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }
        
        internal static string MSG_CAPTION_WARIN {
            get {
                return ResourceManager.GetString("MSG_CAPTION_WARIN", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_DEVICE {
            get {
                return ResourceManager.GetString("MSG_DELETE_DEVICE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_LOG {
            get {
                return ResourceManager.GetString("MSG_DELETE_LOG", resourceCulture);
            }
        }
        
        internal static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        internal static string NO_ADMIN {
            get {
                return ResourceManager.GetString("NO_ADMIN", resourceCulture);
            }
        }
        
        internal static string NO_ADMIN_HEAD {
            get {
                return ResourceManager.GetString("NO_ADMIN_HEAD", resourceCulture);
            }
        }
        
        internal static string OVERWRITTEN {
            get {
                return ResourceManager.GetString("OVERWRITTEN", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT {
            get {
                return ResourceManager.GetString("PLEASE_SELECT", resourceCulture);
            }
        }
        
        internal static string PW_WRONG {
            get {
                return ResourceManager.GetString("PW_WRONG", resourceCulture);
            }
        }
        
        internal static string PW_WRONG_HEAD {
            get {
                return ResourceManager.GetString("PW_WRONG_HEAD", resourceCulture);
            }
        }
        
        internal static string RESTARTING {
            get {
                return ResourceManager.GetString("RESTARTING", resourceCulture);
            }
        }
        
        internal static string RESTART_PROBLEM {
            get {
                return ResourceManager.GetString("RESTART_PROBLEM", resourceCulture);
            }
        }
        
        internal static string RESTORE_FAIL {
            get {
                return ResourceManager.GetString("RESTORE_FAIL", resourceCulture);
            }
        }
        
        internal static string RESTORE_SUCC {
            get {
                return ResourceManager.GetString("RESTORE_SUCC", resourceCulture);
            }
        }
        
        internal static string SAVE_SERVER_SETTINGS {
            get {
                return ResourceManager.GetString("SAVE_SERVER_SETTINGS", resourceCulture);
            }
        }
        
        internal static string SOURCE {
            get {
                return ResourceManager.GetString("SOURCE", resourceCulture);
            }
        }
        
        internal static string SOURCE_TARGET_ID {
            get {
                return ResourceManager.GetString("SOURCE_TARGET_ID", resourceCulture);
            }
        }
        
        internal static string START_SERVICE {
            get {
                return ResourceManager.GetString("START_SERVICE", resourceCulture);
            }
        }
        
        internal static string STOP_SERVICE {
            get {
                return ResourceManager.GetString("STOP_SERVICE", resourceCulture);
            }
        }
        
        internal static string UNDEL_ERR {
            get {
                return ResourceManager.GetString("UNDEL_ERR", resourceCulture);
            }
        }
        
        internal static string UNDEL_SUCC {
            get {
                return ResourceManager.GetString("UNDEL_SUCC", resourceCulture);
            }
        }
        
        internal static string UNINSTALL_SERVICE {
            get {
                return ResourceManager.GetString("UNINSTALL_SERVICE", resourceCulture);
            }
        }
        
        internal static string UNPACKING {
            get {
                return ResourceManager.GetString("UNPACKING", resourceCulture);
            }
        }
        
        internal static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }
        
        internal static string WAIT {
            get {
                return ResourceManager.GetString("WAIT", resourceCulture);
            }
        }
        
        internal static string YES {
            get {
                return ResourceManager.GetString("YES", resourceCulture);
            }
        }
    }
}
