namespace EvbeBex.Resources.Plastic {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Images {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Images() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EvbeBex.Resources.Plastic.Images", typeof(Images).Assembly);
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
        
        internal static System.Drawing.Bitmap anniversary_16_hot {
            get {
                object obj = ResourceManager.GetObject("anniversary_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap business_16_hot {
            get {
                object obj = ResourceManager.GetObject("business_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap chat_16_hot {
            get {
                object obj = ResourceManager.GetObject("chat_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap conference_16_hot {
            get {
                object obj = ResourceManager.GetObject("conference_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap configlocal_16_hot {
            get {
                object obj = ResourceManager.GetObject("configlocal_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dateadd_16_hot {
            get {
                object obj = ResourceManager.GetObject("dateadd_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Example {
            get {
                object obj = ResourceManager.GetObject("Example", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap finddate_16_hot {
            get {
                object obj = ResourceManager.GetObject("finddate_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap holiday_16_hot {
            get {
                object obj = ResourceManager.GetObject("holiday_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap import_outlook_16_hot {
            get {
                object obj = ResourceManager.GetObject("import_outlook_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap important_16_hot {
            get {
                object obj = ResourceManager.GetObject("important_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_ADMIN_OPTIONS_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_ADMIN_OPTIONS_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_CHAT_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_CHAT_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_DELETEUSER_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_DELETEUSER_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_EDITUSER_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_EDITUSER_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_ENTER_KEY_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_ENTER_KEY_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_EXPORT_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_EXPORT_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_FIND_DATE_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_FIND_DATE_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_IMPORT_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_IMPORT_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_NEW_DATE_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_NEW_DATE_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_NEW_TODO_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_NEW_TODO_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MENU_NEWUSER_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_NEWUSER_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_OLDDATES_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_OLDDATES_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_OPTIONS_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_OPTIONS_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_GARTAREL_WEBSITE_BUY_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_GARTAREL_WEBSITE_BUY_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_PRINT_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_PRINT_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_PRINT_PREVIEW_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_PRINT_PREVIEW_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_QUIT_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_QUIT_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_SEARCH_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_SEARCH_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_SHOW_HELP_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_SHOW_HELP_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MENU_SHOW_INFO_16_hot {
            get {
                object obj = ResourceManager.GetObject("MENU_SHOW_INFO_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap normal_16_hot {
            get {
                object obj = ResourceManager.GetObject("normal_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Pfeil_links {
            get {
                object obj = ResourceManager.GetObject("Pfeil_links", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Pfeil_rechts {
            get {
                object obj = ResourceManager.GetObject("Pfeil_rechts", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap phonecall_16_hot {
            get {
                object obj = ResourceManager.GetObject("phonecall_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap print_16_hot {
            get {
                object obj = ResourceManager.GetObject("print_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap print_preview_16_hot {
            get {
                object obj = ResourceManager.GetObject("print_preview_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap private_16_hot {
            get {
                object obj = ResourceManager.GetObject("private_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap privateprotection_16_hot {
            get {
                object obj = ResourceManager.GetObject("privateprotection_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap quickview_16_hot {
            get {
                object obj = ResourceManager.GetObject("quickview_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap search_16_hot {
            get {
                object obj = ResourceManager.GetObject("search_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap star_16_hot {
            get {
                object obj = ResourceManager.GetObject("star_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap thismonth_16_hot {
            get {
                object obj = ResourceManager.GetObject("thismonth_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap thisweek_16_hot {
            get {
                object obj = ResourceManager.GetObject("thisweek_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap today_16_hot {
            get {
                object obj = ResourceManager.GetObject("today_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap todoadd_16_hot {
            get {
                object obj = ResourceManager.GetObject("todoadd_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap visit_16_hot {
            get {
                object obj = ResourceManager.GetObject("visit_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap workweek_16_hot {
            get {
                object obj = ResourceManager.GetObject("workweek_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
