namespace BLL.Resources {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BLL.Resources.Images", typeof(Images).Assembly);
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

        public static System.Drawing.Bitmap ADD_16 {
            get {
                object obj = ResourceManager.GetObject("ADD_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap ADD_BW16 {
            get {
                object obj = ResourceManager.GetObject("ADD_BW16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap ADMINISTRATOR_16 {
            get {
                object obj = ResourceManager.GetObject("ADMINISTRATOR_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap CALENDAR31_16 {
            get {
                object obj = ResourceManager.GetObject("CALENDAR31_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap CLOCK_16 {
            get {
                object obj = ResourceManager.GetObject("CLOCK_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap DOCUMENT_16 {
            get {
                object obj = ResourceManager.GetObject("DOCUMENT_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap FILES_16 {
            get {
                object obj = ResourceManager.GetObject("FILES_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap GROUP_32s {
            get {
                object obj = ResourceManager.GetObject("GROUP_32s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap NOTEPAD_16 {
            get {
                object obj = ResourceManager.GetObject("NOTEPAD_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap NOTEPAD_32 {
            get {
                object obj = ResourceManager.GetObject("NOTEPAD_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap PASTE_32 {
            get {
                object obj = ResourceManager.GetObject("PASTE_32", resourceCulture);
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

        public static System.Drawing.Bitmap adminadd_16 {
            get {
                object obj = ResourceManager.GetObject("adminadd_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap admindel_16 {
            get {
                object obj = ResourceManager.GetObject("admindel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap clockadd_16 {
            get {
                object obj = ResourceManager.GetObject("clockadd_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap clockdel_16 {
            get {
                object obj = ResourceManager.GetObject("clockdel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap delete_16 {
            get {
                object obj = ResourceManager.GetObject("delete_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap delete_BW16 {
            get {
                object obj = ResourceManager.GetObject("delete_BW16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap docadd_16 {
            get {
                object obj = ResourceManager.GetObject("docadd_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap docdel_16 {
            get {
                object obj = ResourceManager.GetObject("docdel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_categorize_16 {
            get {
                object obj = ResourceManager.GetObject("email_categorize_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap email_categorize_32 {
            get {
                object obj = ResourceManager.GetObject("email_categorize_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap foldersave_16 {
            get {
                object obj = ResourceManager.GetObject("foldersave_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap foldersave_32 {
            get {
                object obj = ResourceManager.GetObject("foldersave_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap gender_male {
            get {
                object obj = ResourceManager.GetObject("gender_male", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap notepadadd_16 {
            get {
                object obj = ResourceManager.GetObject("notepadadd_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap notepadadd_32 {
            get {
                object obj = ResourceManager.GetObject("notepadadd_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap notepaddel_16 {
            get {
                object obj = ResourceManager.GetObject("notepaddel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap notepaddel_32 {
            get {
                object obj = ResourceManager.GetObject("notepaddel_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap notepadprev_16 {
            get {
                object obj = ResourceManager.GetObject("notepadprev_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap notepadprev_32 {
            get {
                object obj = ResourceManager.GetObject("notepadprev_32", resourceCulture);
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

        public static System.Drawing.Bitmap scissors_32 {
            get {
                object obj = ResourceManager.GetObject("scissors_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap zoom_32 {
            get {
                object obj = ResourceManager.GetObject("zoom_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap BusinessCards_32 {
            get {
                object obj = ResourceManager.GetObject("BusinessCards_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap FILES_32 {
            get {
                object obj = ResourceManager.GetObject("FILES_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap MAIL_BOX_16 {
            get {
                object obj = ResourceManager.GetObject("MAIL_BOX_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap MAIL_BOX_32 {
            get {
                object obj = ResourceManager.GetObject("MAIL_BOX_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap TELEPHONE_16 {
            get {
                object obj = ResourceManager.GetObject("TELEPHONE_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap TELEPHONE_32 {
            get {
                object obj = ResourceManager.GetObject("TELEPHONE_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap adminadd_32 {
            get {
                object obj = ResourceManager.GetObject("adminadd_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap admindel_32 {
            get {
                object obj = ResourceManager.GetObject("admindel_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap adminprev_16 {
            get {
                object obj = ResourceManager.GetObject("adminprev_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap adminprev_32 {
            get {
                object obj = ResourceManager.GetObject("adminprev_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bookclock_16 {
            get {
                object obj = ResourceManager.GetObject("bookclock_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bookclock_32 {
            get {
                object obj = ResourceManager.GetObject("bookclock_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap copyprev_16 {
            get {
                object obj = ResourceManager.GetObject("copyprev_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap copyprev_32 {
            get {
                object obj = ResourceManager.GetObject("copyprev_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap docadd_32 {
            get {
                object obj = ResourceManager.GetObject("docadd_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap docdel_32 {
            get {
                object obj = ResourceManager.GetObject("docdel_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap docok_16 {
            get {
                object obj = ResourceManager.GetObject("docok_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap docok_32 {
            get {
                object obj = ResourceManager.GetObject("docok_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap splitview {
            get {
                object obj = ResourceManager.GetObject("splitview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
