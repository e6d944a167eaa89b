namespace GartarelUpdater {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GartarelUpdater.Strings", typeof(Strings).Assembly);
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
        
        internal static string FREE_ALREADY_DATA {
            get {
                return ResourceManager.GetString("FREE_ALREADY_DATA", resourceCulture);
            }
        }
        
        internal static string FREE_FAILED_EXCEPTION {
            get {
                return ResourceManager.GetString("FREE_FAILED_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string FREE_IMPORT_DATA {
            get {
                return ResourceManager.GetString("FREE_IMPORT_DATA", resourceCulture);
            }
        }
        
        internal static string FREE_IMPORT_EMAIL {
            get {
                return ResourceManager.GetString("FREE_IMPORT_EMAIL", resourceCulture);
            }
        }
        
        internal static string FREE_INSTALL_LOCAL {
            get {
                return ResourceManager.GetString("FREE_INSTALL_LOCAL", resourceCulture);
            }
        }
        
        internal static string FREE_INSTALL_LOCAL_FAIL {
            get {
                return ResourceManager.GetString("FREE_INSTALL_LOCAL_FAIL", resourceCulture);
            }
        }
        
        internal static string FREE_INSTALL_SERVER {
            get {
                return ResourceManager.GetString("FREE_INSTALL_SERVER", resourceCulture);
            }
        }
        
        internal static string FREE_NO_SERVER_CONFIG {
            get {
                return ResourceManager.GetString("FREE_NO_SERVER_CONFIG", resourceCulture);
            }
        }
        
        internal static string FREE_SERVER_FAILED {
            get {
                return ResourceManager.GetString("FREE_SERVER_FAILED", resourceCulture);
            }
        }
        
        internal static string FREE_SYNCING {
            get {
                return ResourceManager.GetString("FREE_SYNCING", resourceCulture);
            }
        }
        
        internal static string FREE_SYNC_FAILED {
            get {
                return ResourceManager.GetString("FREE_SYNC_FAILED", resourceCulture);
            }
        }
        
        internal static string FREE_UPDATE_OK {
            get {
                return ResourceManager.GetString("FREE_UPDATE_OK", resourceCulture);
            }
        }
        
        internal static string NO_IMPORT {
            get {
                return ResourceManager.GetString("NO_IMPORT", resourceCulture);
            }
        }
        
        internal static string SAVE_COMMON_DATA_MSG {
            get {
                return ResourceManager.GetString("SAVE_COMMON_DATA_MSG", resourceCulture);
            }
        }
        
        internal static string SAVE_USER_DATA_MSG {
            get {
                return ResourceManager.GetString("SAVE_USER_DATA_MSG", resourceCulture);
            }
        }
        
        internal static string START_SERVICE_MSG {
            get {
                return ResourceManager.GetString("START_SERVICE_MSG", resourceCulture);
            }
        }
    }
}
