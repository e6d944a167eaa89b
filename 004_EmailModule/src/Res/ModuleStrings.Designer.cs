namespace EmailModule.Res {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class ModuleStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ModuleStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EmailModule.Res.ModuleStrings", typeof(ModuleStrings).Assembly);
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
        
        internal static string GRIDCOLUMNCAPTION_DATE {
            get {
                return ResourceManager.GetString("GRIDCOLUMNCAPTION_DATE", resourceCulture);
            }
        }
        
        internal static string GRIDCOLUMNCAPTION_FROM {
            get {
                return ResourceManager.GetString("GRIDCOLUMNCAPTION_FROM", resourceCulture);
            }
        }
        
        internal static string GRIDCOLUMNCAPTION_SIZE {
            get {
                return ResourceManager.GetString("GRIDCOLUMNCAPTION_SIZE", resourceCulture);
            }
        }
        
        internal static string GRIDCOLUMNCAPTION_SUBJECT {
            get {
                return ResourceManager.GetString("GRIDCOLUMNCAPTION_SUBJECT", resourceCulture);
            }
        }
        
        internal static string GRIDCOLUMNCAPTION_TO {
            get {
                return ResourceManager.GetString("GRIDCOLUMNCAPTION_TO", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_CLIPBOARD {
            get {
                return ResourceManager.GetString("MAILDETAIL_CLIPBOARD", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_COPY {
            get {
                return ResourceManager.GetString("MAILDETAIL_COPY", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_CUT {
            get {
                return ResourceManager.GetString("MAILDETAIL_CUT", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_FONT {
            get {
                return ResourceManager.GetString("MAILDETAIL_FONT", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_INSERTPICTURE {
            get {
                return ResourceManager.GetString("MAILDETAIL_INSERTPICTURE", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_MEDIA {
            get {
                return ResourceManager.GetString("MAILDETAIL_MEDIA", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_PARAGRAPH {
            get {
                return ResourceManager.GetString("MAILDETAIL_PARAGRAPH", resourceCulture);
            }
        }
        
        internal static string MAILDETAIL_PASTE {
            get {
                return ResourceManager.GetString("MAILDETAIL_PASTE", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_CATMAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_CATMAIL", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_CLEARTRASH {
            get {
                return ResourceManager.GetString("MOD_FUNC_CLEARTRASH", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_CREATERULE {
            get {
                return ResourceManager.GetString("MOD_FUNC_CREATERULE", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_DELETE {
            get {
                return ResourceManager.GetString("MOD_FUNC_DELETE", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_DELETEFOLDER {
            get {
                return ResourceManager.GetString("MOD_FUNC_DELETEFOLDER", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_FORWARDMAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_FORWARDMAIL", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_MARKASREAD {
            get {
                return ResourceManager.GetString("MOD_FUNC_MARKASREAD", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_MARKASUNREAD {
            get {
                return ResourceManager.GetString("MOD_FUNC_MARKASUNREAD", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_MOVEMAILS {
            get {
                return ResourceManager.GetString("MOD_FUNC_MOVEMAILS", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_NEWFOLDER {
            get {
                return ResourceManager.GetString("MOD_FUNC_NEWFOLDER", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_NEWMAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_NEWMAIL", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_PAGESETUP {
            get {
                return ResourceManager.GetString("MOD_FUNC_PAGESETUP", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_PRINT {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_PRINTFULL {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINTFULL", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_RENAMEFOLDER {
            get {
                return ResourceManager.GetString("MOD_FUNC_RENAMEFOLDER", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_REPLYALL {
            get {
                return ResourceManager.GetString("MOD_FUNC_REPLYALL", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_REPLYMAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_REPLYMAIL", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_RESTORE {
            get {
                return ResourceManager.GetString("MOD_FUNC_RESTORE", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_SAVE {
            get {
                return ResourceManager.GetString("MOD_FUNC_SAVE", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_SAVE_EML {
            get {
                return ResourceManager.GetString("MOD_FUNC_SAVE_EML", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_SAVE_HTML {
            get {
                return ResourceManager.GetString("MOD_FUNC_SAVE_HTML", resourceCulture);
            }
        }
        
        internal static string MOD_FUNC_SHOWHEADER {
            get {
                return ResourceManager.GetString("MOD_FUNC_SHOWHEADER", resourceCulture);
            }
        }
    }
}
