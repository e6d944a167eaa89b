namespace GoogleSyncService.Resources {
    using System.Reflection;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GoogleSyncService.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string FINISHED {
            get {
                return ResourceManager.GetString("FINISHED", resourceCulture);
            }
        }
        
        internal static string GOOGLE_CALENDAR_FOLDER_NOT_EXISTING {
            get {
                return ResourceManager.GetString("GOOGLE_CALENDAR_FOLDER_NOT_EXISTING", resourceCulture);
            }
        }
        
        internal static string GOOGLE_CONTACTS_FOLDER_NOT_EXISTING {
            get {
                return ResourceManager.GetString("GOOGLE_CONTACTS_FOLDER_NOT_EXISTING", resourceCulture);
            }
        }
        
        internal static string GOOGLE_ERROR {
            get {
                return ResourceManager.GetString("GOOGLE_ERROR", resourceCulture);
            }
        }
        
        internal static string INITIALIZING {
            get {
                return ResourceManager.GetString("INITIALIZING", resourceCulture);
            }
        }
        
        internal static string LOADING_CALENDAR {
            get {
                return ResourceManager.GetString("LOADING_CALENDAR", resourceCulture);
            }
        }
        
        internal static string LOADING_CONTACTS {
            get {
                return ResourceManager.GetString("LOADING_CONTACTS", resourceCulture);
            }
        }
        
        internal static string NO_GOOGLE_CALENDAR_FOLDER_SPECIFIED {
            get {
                return ResourceManager.GetString("NO_GOOGLE_CALENDAR_FOLDER_SPECIFIED", resourceCulture);
            }
        }
        
        internal static string NO_GOOGLE_CONTACT_FOLDER_SPECIFIED {
            get {
                return ResourceManager.GetString("NO_GOOGLE_CONTACT_FOLDER_SPECIFIED", resourceCulture);
            }
        }
        
        internal static string NO_GARTAREL_CALENDAR_FOLDER_SPECIFIED {
            get {
                return ResourceManager.GetString("NO_GARTAREL_CALENDAR_FOLDER_SPECIFIED", resourceCulture);
            }
        }
        
        internal static string NO_GARTAREL_CONTACT_FOLDER_SPECIFIED {
            get {
                return ResourceManager.GetString("NO_GARTAREL_CONTACT_FOLDER_SPECIFIED", resourceCulture);
            }
        }
        
        internal static string PIMEROUSER_NOT_EXISTING {
            get {
                return ResourceManager.GetString("PIMEROUSER_NOT_EXISTING", resourceCulture);
            }
        }
        
        internal static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_SYNCSTRING {
            get {
                return ResourceManager.GetString("UNKNOWN_SYNCSTRING", resourceCulture);
            }
        }
        
        internal static string UPDATING_GOOGLE_CALENDAR {
            get {
                return ResourceManager.GetString("UPDATING_GOOGLE_CALENDAR", resourceCulture);
            }
        }
        
        internal static string UPDATING_GOOGLE_CONTACTS {
            get {
                return ResourceManager.GetString("UPDATING_GOOGLE_CONTACTS", resourceCulture);
            }
        }
        
        internal static string UPDATING_GARTAREL_CALENDAR {
            get {
                return ResourceManager.GetString("UPDATING_GARTAREL_CALENDAR", resourceCulture);
            }
        }
        
        internal static string UPDATING_GARTAREL_CONTACTS {
            get {
                return ResourceManager.GetString("UPDATING_GARTAREL_CONTACTS", resourceCulture);
            }
        }
    }
}
