namespace EmailModule.Res {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Images {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EmailModule.Res.Images", typeof(Images).Assembly);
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

        public static System.Drawing.Bitmap Error {
            get {
                object obj = ResourceManager.GetObject("Error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap FOLDER_16_hot {
            get {
                object obj = ResourceManager.GetObject("FOLDER_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap FOLDER_32_hot {
            get {
                object obj = ResourceManager.GetObject("FOLDER_32_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Icon_folderadd_16 {
            get {
                object obj = ResourceManager.GetObject("Icon_folderadd_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Icon_folderadd_32 {
            get {
                object obj = ResourceManager.GetObject("Icon_folderadd_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Icon_folderdel_16 {
            get {
                object obj = ResourceManager.GetObject("Icon_folderdel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Icon_folderdel_32 {
            get {
                object obj = ResourceManager.GetObject("Icon_folderdel_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap PRINTER_16 {
            get {
                object obj = ResourceManager.GetObject("PRINTER_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap PRINTER_32 {
            get {
                object obj = ResourceManager.GetObject("PRINTER_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap ViewMergedData_16x16 {
            get {
                object obj = ResourceManager.GetObject("ViewMergedData_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap ViewMergedData_32x32 {
            get {
                object obj = ResourceManager.GetObject("ViewMergedData_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap answeredmarker {
            get {
                object obj = ResourceManager.GetObject("answeredmarker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_switch_right {
            get {
                object obj = ResourceManager.GetObject("arrow_switch_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_switch_right16 {
            get {
                object obj = ResourceManager.GetObject("arrow_switch_right16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap attachment {
            get {
                object obj = ResourceManager.GetObject("attachment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap config_16_hot {
            get {
                object obj = ResourceManager.GetObject("config_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap config_32_hot {
            get {
                object obj = ResourceManager.GetObject("config_32_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_accounts_16 {
            get {
                object obj = ResourceManager.GetObject("email_accounts_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_accounts_32 {
            get {
                object obj = ResourceManager.GetObject("email_accounts_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_delete_16 {
            get {
                object obj = ResourceManager.GetObject("email_delete_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_delete_32 {
            get {
                object obj = ResourceManager.GetObject("email_delete_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_forward_16 {
            get {
                object obj = ResourceManager.GetObject("email_forward_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_forward_32 {
            get {
                object obj = ResourceManager.GetObject("email_forward_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_icon_attachment {
            get {
                object obj = ResourceManager.GetObject("email_icon_attachment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_icon_read {
            get {
                object obj = ResourceManager.GetObject("email_icon_read", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_icon_unread {
            get {
                object obj = ResourceManager.GetObject("email_icon_unread", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_new_16 {
            get {
                object obj = ResourceManager.GetObject("email_new_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_new_32 {
            get {
                object obj = ResourceManager.GetObject("email_new_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_reply_16 {
            get {
                object obj = ResourceManager.GetObject("email_reply_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_reply_32 {
            get {
                object obj = ResourceManager.GetObject("email_reply_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_reply_all_16 {
            get {
                object obj = ResourceManager.GetObject("email_reply_all_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_reply_all_32 {
            get {
                object obj = ResourceManager.GetObject("email_reply_all_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_restore_16 {
            get {
                object obj = ResourceManager.GetObject("email_restore_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_restore_32 {
            get {
                object obj = ResourceManager.GetObject("email_restore_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap folderback_16_hot {
            get {
                object obj = ResourceManager.GetObject("folderback_16_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap folderback_32_hot {
            get {
                object obj = ResourceManager.GetObject("folderback_32_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap icon_outlookImport_16 {
            get {
                object obj = ResourceManager.GetObject("icon_outlookImport_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap icon_outlookImport_32 {
            get {
                object obj = ResourceManager.GetObject("icon_outlookImport_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap mail_rb_torderel_24 {
            get {
                object obj = ResourceManager.GetObject("mail_rb_torderel_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap printok_16 {
            get {
                object obj = ResourceManager.GetObject("printok_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap printok_32 {
            get {
                object obj = ResourceManager.GetObject("printok_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap resendmarker {
            get {
                object obj = ResourceManager.GetObject("resendmarker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap save_16 {
            get {
                object obj = ResourceManager.GetObject("save_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap save_32 {
            get {
                object obj = ResourceManager.GetObject("save_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap sendReceive_16 {
            get {
                object obj = ResourceManager.GetObject("sendReceive_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap sendReceive_32 {
            get {
                object obj = ResourceManager.GetObject("sendReceive_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap sendReceive_stop_16 {
            get {
                object obj = ResourceManager.GetObject("sendReceive_stop_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap sendReceive_stop_32 {
            get {
                object obj = ResourceManager.GetObject("sendReceive_stop_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap splitter_16 {
            get {
                object obj = ResourceManager.GetObject("splitter_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap splitter_32 {
            get {
                object obj = ResourceManager.GetObject("splitter_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap template {
            get {
                object obj = ResourceManager.GetObject("template", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap trashdel_16 {
            get {
                object obj = ResourceManager.GetObject("trashdel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap trashdel_32 {
            get {
                object obj = ResourceManager.GetObject("trashdel_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap unreadmarker {
            get {
                object obj = ResourceManager.GetObject("unreadmarker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap world_16 {
            get {
                object obj = ResourceManager.GetObject("world_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
