//------------------------------------------------------------------------------
// Strongly typed resource class of the contacts module (StringRes.resx beside it).
//------------------------------------------------------------------------------

namespace Gartarel.StandardModules {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class StringRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal StringRes() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Gartarel.StandardModules.StringRes", typeof(StringRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tasks.
        /// </summary>
        internal static string MOD_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("MOD_DISPLAY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to....
        /// </summary>
        internal static string MOD_FUNC_ADD_TO {
            get {
                return ResourceManager.GetString("MOD_FUNC_ADD_TO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add selected task(s) to:.
        /// </summary>
        internal static string MOD_FUNC_ADD_TO_FOLDER {
            get {
                return ResourceManager.GetString("MOD_FUNC_ADD_TO_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_CALL {
            get {
                return ResourceManager.GetString("MOD_FUNC_CALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_CARDS {
            get {
                return ResourceManager.GetString("MOD_FUNC_CARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Categorize....
        /// </summary>
        internal static string MOD_FUNC_CATEGORIZE {
            get {
                return ResourceManager.GetString("MOD_FUNC_CATEGORIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove all categories.
        /// </summary>
        internal static string MOD_FUNC_CAT_REMALL {
            get {
                return ResourceManager.GetString("MOD_FUNC_CAT_REMALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        internal static string MOD_FUNC_COPY {
            get {
                return ResourceManager.GetString("MOD_FUNC_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut.
        /// </summary>
        internal static string MOD_FUNC_CUT {
            get {
                return ResourceManager.GetString("MOD_FUNC_CUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_DELCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_DELCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EDITCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_EDITCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EXPORT {
            get {
                return ResourceManager.GetString("MOD_FUNC_EXPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EXPORT_HTML {
            get {
                return ResourceManager.GetString("MOD_FUNC_EXPORT_HTML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EXPORT_PDF {
            get {
                return ResourceManager.GetString("MOD_FUNC_EXPORT_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EXPORT_RTF {
            get {
                return ResourceManager.GetString("MOD_FUNC_EXPORT_RTF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EXPORT_VCF {
            get {
                return ResourceManager.GetString("MOD_FUNC_EXPORT_VCF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_EXPORT_XLS {
            get {
                return ResourceManager.GetString("MOD_FUNC_EXPORT_XLS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_JOURNAL {
            get {
                return ResourceManager.GetString("MOD_FUNC_JOURNAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_MAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_MAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_NEWCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_NEWCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page setup.
        /// </summary>
        internal static string MOD_FUNC_PAGESET {
            get {
                return ResourceManager.GetString("MOD_FUNC_PAGESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        internal static string MOD_FUNC_PASTE {
            get {
                return ResourceManager.GetString("MOD_FUNC_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print....
        /// </summary>
        internal static string MOD_FUNC_PRINT {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_ACT_VIEW {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_ACT_VIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_ACT_VIEW_SEL {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_ACT_VIEW_SEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_CARD {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_CARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_EMAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_EMAILLIST {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_EMAILLIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_LABEL_BUSINESS {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_LABEL_BUSINESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_LABEL_PRIVATE {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_LABEL_PRIVATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_PHONELIST {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_PHONELIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_PHONEMAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_PHONEMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_PRINT_TABLE {
            get {
                return ResourceManager.GetString("MOD_FUNC_PRINT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from....
        /// </summary>
        internal static string MOD_FUNC_REM_FROM {
            get {
                return ResourceManager.GetString("MOD_FUNC_REM_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove selected tasks(s) from:.
        /// </summary>
        internal static string MOD_FUNC_REM_FROM_FOLDER {
            get {
                return ResourceManager.GetString("MOD_FUNC_REM_FROM_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        internal static string MOD_FUNC_SEARCH {
            get {
                return ResourceManager.GetString("MOD_FUNC_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_SPLIT {
            get {
                return ResourceManager.GetString("MOD_FUNC_SPLIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TABLE {
            get {
                return ResourceManager.GetString("MOD_FUNC_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_CALL {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_CALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_CARDS {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_CARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy entries.
        /// </summary>
        internal static string MOD_FUNC_TTT_COPY {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut.
        /// </summary>
        internal static string MOD_FUNC_TTT_CUT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_CUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_DELCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_DELCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_EDITCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_EDITCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_EXPORT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_EXPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_JOURNAL {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_JOURNAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_MAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_MAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_NEWCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_NEWCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page setup.
        /// </summary>
        internal static string MOD_FUNC_TTT_PAGESET {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_PAGESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste entries.
        /// </summary>
        internal static string MOD_FUNC_TTT_PASTE {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string MOD_FUNC_TTT_PRINT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_PRINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the search dialog.
        /// </summary>
        internal static string MOD_FUNC_TTT_SEARCH {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_SPLIT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_SPLIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TTT_TABLE {
            get {
                return ResourceManager.GetString("MOD_FUNC_TTT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_CALL {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_CALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_CARDS {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_CARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add selected entries to the clipboard..
        /// </summary>
        internal static string MOD_FUNC_TT_COPY {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cutting out entries and add them to the clipboard..
        /// </summary>
        internal static string MOD_FUNC_TT_CUT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_CUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_DELCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_DELCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_EDITCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_EDITCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_EXPORT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_EXPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_JOURNAL {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_JOURNAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_MAIL {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_MAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_NEWCONTACT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_NEWCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the dialog for setting up the print page.
        /// </summary>
        internal static string MOD_FUNC_TT_PAGESET {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_PAGESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adds the entries from the clipboard to the current list..
        /// </summary>
        internal static string MOD_FUNC_TT_PASTE {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print a contact in different formats.
        /// </summary>
        internal static string MOD_FUNC_TT_PRINT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_PRINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search for entries.
        /// </summary>
        internal static string MOD_FUNC_TT_SEARCH {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_SPLIT {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_SPLIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_FUNC_TT_TABLE {
            get {
                return ResourceManager.GetString("MOD_FUNC_TT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clipboard.
        /// </summary>
        internal static string MOD_GROUP_CLIPBOARD {
            get {
                return ResourceManager.GetString("MOD_GROUP_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_GROUP_COMM {
            get {
                return ResourceManager.GetString("MOD_GROUP_COMM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MOD_GROUP_CONTACT {
            get {
                return ResourceManager.GetString("MOD_GROUP_CONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string MOD_GROUP_PRINT {
            get {
                return ResourceManager.GetString("MOD_GROUP_PRINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        internal static string MOD_GROUP_SEARCH {
            get {
                return ResourceManager.GetString("MOD_GROUP_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        internal static string MOD_GROUP_VIEW {
            get {
                return ResourceManager.GetString("MOD_GROUP_VIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MSG_MULTIPRINT_HEAD {
            get {
                return ResourceManager.GetString("MSG_MULTIPRINT_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MSG_MULTIPRINT_TEXT {
            get {
                return ResourceManager.GetString("MSG_MULTIPRINT_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string MSG_NO_OPEN_FOLDER {
            get {
                return ResourceManager.GetString("MSG_NO_OPEN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Anniversary {
            get {
                return ResourceManager.GetString("cardViewContacts_Anniversary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Birthday {
            get {
                return ResourceManager.GetString("cardViewContacts_Birthday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessAddressCity {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessAddressCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessAddressCountry {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessAddressCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessAddressPostOfficeBox {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessAddressPostOfficeBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessAddressPostalCode {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessAddressPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessAddressState {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessAddressState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessAddressStreet {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessAddressStreet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessFax {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessFax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessMobilePhone {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessMobilePhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessPhone {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_BusinessPhone2 {
            get {
                return ResourceManager.GetString("cardViewContacts_BusinessPhone2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_CarPhone {
            get {
                return ResourceManager.GetString("cardViewContacts_CarPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_CompanyName {
            get {
                return ResourceManager.GetString("cardViewContacts_CompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Department {
            get {
                return ResourceManager.GetString("cardViewContacts_Department", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Email1Address {
            get {
                return ResourceManager.GetString("cardViewContacts_Email1Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Email2Address {
            get {
                return ResourceManager.GetString("cardViewContacts_Email2Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Email3Address {
            get {
                return ResourceManager.GetString("cardViewContacts_Email3Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Firstname {
            get {
                return ResourceManager.GetString("cardViewContacts_Firstname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_GenderString {
            get {
                return ResourceManager.GetString("cardViewContacts_GenderString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Hobby {
            get {
                return ResourceManager.GetString("cardViewContacts_Hobby", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeAddressCity {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeAddressCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeAddressCountry {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeAddressCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeAddressPostOfficeBox {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeAddressPostOfficeBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeAddressPostalCode {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeAddressPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeAddressState {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeAddressState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeAddressStreet {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeAddressStreet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeFax {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeFax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomeMobilePhone {
            get {
                return ResourceManager.GetString("cardViewContacts_HomeMobilePhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomePhone {
            get {
                return ResourceManager.GetString("cardViewContacts_HomePhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_HomePhone2 {
            get {
                return ResourceManager.GetString("cardViewContacts_HomePhone2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_JobTitle {
            get {
                return ResourceManager.GetString("cardViewContacts_JobTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Language {
            get {
                return ResourceManager.GetString("cardViewContacts_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Lastname {
            get {
                return ResourceManager.GetString("cardViewContacts_Lastname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Middlename {
            get {
                return ResourceManager.GetString("cardViewContacts_Middlename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Pager {
            get {
                return ResourceManager.GetString("cardViewContacts_Pager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Picture {
            get {
                return ResourceManager.GetString("cardViewContacts_Picture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Salutation {
            get {
                return ResourceManager.GetString("cardViewContacts_Salutation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Skype {
            get {
                return ResourceManager.GetString("cardViewContacts_Skype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_Title {
            get {
                return ResourceManager.GetString("cardViewContacts_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string cardViewContacts_WebPage {
            get {
                return ResourceManager.GetString("cardViewContacts_WebPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string colPictureCaption {
            get {
                return ResourceManager.GetString("colPictureCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridColumnCCategoriesCaption {
            get {
                return ResourceManager.GetString("gridColumnCCategoriesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridColumnCFoldersCaption {
            get {
                return ResourceManager.GetString("gridColumnCFoldersCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContactsGroupPanelText {
            get {
                return ResourceManager.GetString("gridViewContactsGroupPanelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Anniversary {
            get {
                return ResourceManager.GetString("gridViewContacts_Anniversary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Birthday {
            get {
                return ResourceManager.GetString("gridViewContacts_Birthday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessAddressCity {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessAddressCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessAddressCountry {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessAddressCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessAddressPostOfficeBox {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessAddressPostOfficeBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessAddressPostalCode {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessAddressPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessAddressState {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessAddressState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessAddressStreet {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessAddressStreet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessFax {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessFax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessMobilePhone {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessMobilePhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessPhone {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_BusinessPhone2 {
            get {
                return ResourceManager.GetString("gridViewContacts_BusinessPhone2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_CarPhone {
            get {
                return ResourceManager.GetString("gridViewContacts_CarPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_CompanyName {
            get {
                return ResourceManager.GetString("gridViewContacts_CompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Created {
            get {
                return ResourceManager.GetString("gridViewContacts_Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Department {
            get {
                return ResourceManager.GetString("gridViewContacts_Department", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Description {
            get {
                return ResourceManager.GetString("gridViewContacts_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Email1Address {
            get {
                return ResourceManager.GetString("gridViewContacts_Email1Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Email2Address {
            get {
                return ResourceManager.GetString("gridViewContacts_Email2Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Email3Address {
            get {
                return ResourceManager.GetString("gridViewContacts_Email3Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Firstname {
            get {
                return ResourceManager.GetString("gridViewContacts_Firstname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_GenderString {
            get {
                return ResourceManager.GetString("gridViewContacts_GenderString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Hobby {
            get {
                return ResourceManager.GetString("gridViewContacts_Hobby", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeAddressCity {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeAddressCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeAddressCountry {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeAddressCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeAddressPostOfficeBox {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeAddressPostOfficeBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeAddressPostalCode {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeAddressPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeAddressState {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeAddressState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeAddressStreet {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeAddressStreet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeFax {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeFax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomeMobilePhone {
            get {
                return ResourceManager.GetString("gridViewContacts_HomeMobilePhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomePhone {
            get {
                return ResourceManager.GetString("gridViewContacts_HomePhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_HomePhone2 {
            get {
                return ResourceManager.GetString("gridViewContacts_HomePhone2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_JobTitle {
            get {
                return ResourceManager.GetString("gridViewContacts_JobTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Language {
            get {
                return ResourceManager.GetString("gridViewContacts_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_LastModified {
            get {
                return ResourceManager.GetString("gridViewContacts_LastModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Lastname {
            get {
                return ResourceManager.GetString("gridViewContacts_Lastname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Middlename {
            get {
                return ResourceManager.GetString("gridViewContacts_Middlename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Pager {
            get {
                return ResourceManager.GetString("gridViewContacts_Pager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Salutation {
            get {
                return ResourceManager.GetString("gridViewContacts_Salutation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Skype {
            get {
                return ResourceManager.GetString("gridViewContacts_Skype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Subject {
            get {
                return ResourceManager.GetString("gridViewContacts_Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_Title {
            get {
                return ResourceManager.GetString("gridViewContacts_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string gridViewContacts_WebPage {
            get {
                return ResourceManager.GetString("gridViewContacts_WebPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string radioGroupContactGropuping0 {
            get {
                return ResourceManager.GetString("radioGroupContactGropuping0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string radioGroupContactGropuping1 {
            get {
                return ResourceManager.GetString("radioGroupContactGropuping1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string radioGroupContactGropuping2 {
            get {
                return ResourceManager.GetString("radioGroupContactGropuping2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string radioGroupContactGropuping3 {
            get {
                return ResourceManager.GetString("radioGroupContactGropuping3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string textEditContactLiveSearchToolTip {
            get {
                return ResourceManager.GetString("textEditContactLiveSearchToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string textEditContactLiveSearchValuePrompt {
            get {
                return ResourceManager.GetString("textEditContactLiveSearchValuePrompt", resourceCulture);
            }
        }
    }
}
