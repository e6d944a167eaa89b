namespace ServerAdmin.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource1() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ServerAdmin.Resources.Resource1", typeof(Resource1).Assembly);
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
        
        internal static string AVAILCHECK_NO {
            get {
                return ResourceManager.GetString("AVAILCHECK_NO", resourceCulture);
            }
        }
        
        internal static string AVAILCHECK_OK {
            get {
                return ResourceManager.GetString("AVAILCHECK_OK", resourceCulture);
            }
        }
        
        internal static string AVAILCHECK_UNKNOWN {
            get {
                return ResourceManager.GetString("AVAILCHECK_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string AVAILCHECK_USED {
            get {
                return ResourceManager.GetString("AVAILCHECK_USED", resourceCulture);
            }
        }
        
        internal static string CHECKING_AVAIL {
            get {
                return ResourceManager.GetString("CHECKING_AVAIL", resourceCulture);
            }
        }
    }
}
