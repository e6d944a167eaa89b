namespace EmailModule.Res {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EmailModule.Res.Strings", typeof(Strings).Assembly);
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

        public static string ASK_DELETERULE {
            get {
                return ResourceManager.GetString("ASK_DELETERULE", resourceCulture);
            }
        }

        public static string BOOL_FALSE {
            get {
                return ResourceManager.GetString("BOOL_FALSE", resourceCulture);
            }
        }

        public static string BOOL_TRUE {
            get {
                return ResourceManager.GetString("BOOL_TRUE", resourceCulture);
            }
        }

        public static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }

        public static string CAP_SHOWHEADER {
            get {
                return ResourceManager.GetString("CAP_SHOWHEADER", resourceCulture);
            }
        }

        public static string CAT_NOCAT {
            get {
                return ResourceManager.GetString("CAT_NOCAT", resourceCulture);
            }
        }

        public static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }

        public static string CREATEFOLDER_EXISTS {
            get {
                return ResourceManager.GetString("CREATEFOLDER_EXISTS", resourceCulture);
            }
        }

        public static string CREATEIMAPFOLDER_SELECT_DRAFT {
            get {
                return ResourceManager.GetString("CREATEIMAPFOLDER_SELECT_DRAFT", resourceCulture);
            }
        }

        public static string CREATEIMAPFOLDER_SELECT_INBOX {
            get {
                return ResourceManager.GetString("CREATEIMAPFOLDER_SELECT_INBOX", resourceCulture);
            }
        }

        public static string CREATEIMAPFOLDER_SELECT_SENT {
            get {
                return ResourceManager.GetString("CREATEIMAPFOLDER_SELECT_SENT", resourceCulture);
            }
        }

        public static string CREATEIMAPFOLDER_SELECT_TRASH {
            get {
                return ResourceManager.GetString("CREATEIMAPFOLDER_SELECT_TRASH", resourceCulture);
            }
        }

        public static string DELETE_ALLMAILSFROMSERVER {
            get {
                return ResourceManager.GetString("DELETE_ALLMAILSFROMSERVER", resourceCulture);
            }
        }

        public static string DELETE_LOCALFOLDER {
            get {
                return ResourceManager.GetString("DELETE_LOCALFOLDER", resourceCulture);
            }
        }

        public static string ERR_ACCOUNT {
            get {
                return ResourceManager.GetString("ERR_ACCOUNT", resourceCulture);
            }
        }

        public static string ERR_CHKSMTPCONNECTION {
            get {
                return ResourceManager.GetString("ERR_CHKSMTPCONNECTION", resourceCulture);
            }
        }

        public static string ERR_CHKSMTP_BADCHARS {
            get {
                return ResourceManager.GetString("ERR_CHKSMTP_BADCHARS", resourceCulture);
            }
        }

        public static string ERR_IMAPCONN {
            get {
                return ResourceManager.GetString("ERR_IMAPCONN", resourceCulture);
            }
        }

        public static string ERR_IMAPNOFOLDERS {
            get {
                return ResourceManager.GetString("ERR_IMAPNOFOLDERS", resourceCulture);
            }
        }

        public static string ERR_LOGIN {
            get {
                return ResourceManager.GetString("ERR_LOGIN", resourceCulture);
            }
        }

        public static string ERR_MESSAGE {
            get {
                return ResourceManager.GetString("ERR_MESSAGE", resourceCulture);
            }
        }

        public static string ERR_NEWPOPACCOUNT {
            get {
                return ResourceManager.GetString("ERR_NEWPOPACCOUNT", resourceCulture);
            }
        }

        public static string ERR_NO_PREVIEW {
            get {
                return ResourceManager.GetString("ERR_NO_PREVIEW", resourceCulture);
            }
        }

        public static string ERR_NO_PREVIEW_CAPTION {
            get {
                return ResourceManager.GetString("ERR_NO_PREVIEW_CAPTION", resourceCulture);
            }
        }

        public static string ERR_REJECTED_REC {
            get {
                return ResourceManager.GetString("ERR_REJECTED_REC", resourceCulture);
            }
        }

        public static string ERR_SEND {
            get {
                return ResourceManager.GetString("ERR_SEND", resourceCulture);
            }
        }

        public static string FOL_ARCHIVE {
            get {
                return ResourceManager.GetString("FOL_ARCHIVE", resourceCulture);
            }
        }

        public static string FOL_CONCEPT {
            get {
                return ResourceManager.GetString("FOL_CONCEPT", resourceCulture);
            }
        }

        public static string FOL_INBOX {
            get {
                return ResourceManager.GetString("FOL_INBOX", resourceCulture);
            }
        }

        public static string FOL_LOCALFOLDERS {
            get {
                return ResourceManager.GetString("FOL_LOCALFOLDERS", resourceCulture);
            }
        }

        public static string FOL_OUTBOX {
            get {
                return ResourceManager.GetString("FOL_OUTBOX", resourceCulture);
            }
        }

        public static string FOL_SENT {
            get {
                return ResourceManager.GetString("FOL_SENT", resourceCulture);
            }
        }

        public static string FOL_TRASH {
            get {
                return ResourceManager.GetString("FOL_TRASH", resourceCulture);
            }
        }

        public static string FORWARD_HEADER {
            get {
                return ResourceManager.GetString("FORWARD_HEADER", resourceCulture);
            }
        }

        public static string GROUP_FRIDAY {
            get {
                return ResourceManager.GetString("GROUP_FRIDAY", resourceCulture);
            }
        }

        public static string GROUP_LASTWEEK {
            get {
                return ResourceManager.GetString("GROUP_LASTWEEK", resourceCulture);
            }
        }

        public static string GROUP_MONDAY {
            get {
                return ResourceManager.GetString("GROUP_MONDAY", resourceCulture);
            }
        }

        public static string GROUP_OLD {
            get {
                return ResourceManager.GetString("GROUP_OLD", resourceCulture);
            }
        }

        public static string GROUP_SATURDAY {
            get {
                return ResourceManager.GetString("GROUP_SATURDAY", resourceCulture);
            }
        }

        public static string GROUP_SUNDAY {
            get {
                return ResourceManager.GetString("GROUP_SUNDAY", resourceCulture);
            }
        }

        public static string GROUP_THREEWEEKS {
            get {
                return ResourceManager.GetString("GROUP_THREEWEEKS", resourceCulture);
            }
        }

        public static string GROUP_THURSDAY {
            get {
                return ResourceManager.GetString("GROUP_THURSDAY", resourceCulture);
            }
        }

        public static string GROUP_TODAY {
            get {
                return ResourceManager.GetString("GROUP_TODAY", resourceCulture);
            }
        }

        public static string GROUP_TUESDAY {
            get {
                return ResourceManager.GetString("GROUP_TUESDAY", resourceCulture);
            }
        }

        public static string GROUP_TWOWEEKS {
            get {
                return ResourceManager.GetString("GROUP_TWOWEEKS", resourceCulture);
            }
        }

        public static string GROUP_WEDNESDAY {
            get {
                return ResourceManager.GetString("GROUP_WEDNESDAY", resourceCulture);
            }
        }

        public static string GROUP_YESTERDAY {
            get {
                return ResourceManager.GetString("GROUP_YESTERDAY", resourceCulture);
            }
        }

        public static string IMAP_SYNC_REQUIRED {
            get {
                return ResourceManager.GetString("IMAP_SYNC_REQUIRED", resourceCulture);
            }
        }

        public static string IMPORT_BUTTONTEXT {
            get {
                return ResourceManager.GetString("IMPORT_BUTTONTEXT", resourceCulture);
            }
        }

        public static string IMPORT_BUTTONTEXT_CANCEL {
            get {
                return ResourceManager.GetString("IMPORT_BUTTONTEXT_CANCEL", resourceCulture);
            }
        }

        public static string IMPORT_CURRENTFOLDER {
            get {
                return ResourceManager.GetString("IMPORT_CURRENTFOLDER", resourceCulture);
            }
        }

        public static string IMPORT_DONT_ASSIGN {
            get {
                return ResourceManager.GetString("IMPORT_DONT_ASSIGN", resourceCulture);
            }
        }

        public static string IMPORT_FINISHED {
            get {
                return ResourceManager.GetString("IMPORT_FINISHED", resourceCulture);
            }
        }

        public static string IMPORT_FOLDER_NAME {
            get {
                return ResourceManager.GetString("IMPORT_FOLDER_NAME", resourceCulture);
            }
        }

        public static string IMPORT_NOFOLDER {
            get {
                return ResourceManager.GetString("IMPORT_NOFOLDER", resourceCulture);
            }
        }

        public static string IMPORT_NOTPOSSIBLE {
            get {
                return ResourceManager.GetString("IMPORT_NOTPOSSIBLE", resourceCulture);
            }
        }

        public static string MSG_IMAPCHILDS {
            get {
                return ResourceManager.GetString("MSG_IMAPCHILDS", resourceCulture);
            }
        }

        public static string MSG_IMAPCHILDS_CAPTION {
            get {
                return ResourceManager.GetString("MSG_IMAPCHILDS_CAPTION", resourceCulture);
            }
        }

        public static string MSG_NOEMAILDATA {
            get {
                return ResourceManager.GetString("MSG_NOEMAILDATA", resourceCulture);
            }
        }

        public static string MSG_NO_RECIPIENT {
            get {
                return ResourceManager.GetString("MSG_NO_RECIPIENT", resourceCulture);
            }
        }

        public static string MSG_NO_SENDERACCOUNT {
            get {
                return ResourceManager.GetString("MSG_NO_SENDERACCOUNT", resourceCulture);
            }
        }

        public static string MSG_SWITCHT_HTML_TO_TEXT {
            get {
                return ResourceManager.GetString("MSG_SWITCHT_HTML_TO_TEXT", resourceCulture);
            }
        }

        public static string NAVBAR_ALLACCS {
            get {
                return ResourceManager.GetString("NAVBAR_ALLACCS", resourceCulture);
            }
        }

        public static string OP_ABORTED {
            get {
                return ResourceManager.GetString("OP_ABORTED", resourceCulture);
            }
        }

        public static string OP_SUCCESS {
            get {
                return ResourceManager.GetString("OP_SUCCESS", resourceCulture);
            }
        }

        public static string PROPOSEDCONTACTS_FOLDERNAME {
            get {
                return ResourceManager.GetString("PROPOSEDCONTACTS_FOLDERNAME", resourceCulture);
            }
        }

        public static string RECEIPT_TEXT {
            get {
                return ResourceManager.GetString("RECEIPT_TEXT", resourceCulture);
            }
        }

        public static string REPLAY_CC {
            get {
                return ResourceManager.GetString("REPLAY_CC", resourceCulture);
            }
        }

        public static string REPLY_HEADER {
            get {
                return ResourceManager.GetString("REPLY_HEADER", resourceCulture);
            }
        }

        public static string RESPONSE_SUBJECT {
            get {
                return ResourceManager.GetString("RESPONSE_SUBJECT", resourceCulture);
            }
        }

        public static string RESPONSE_TEXT {
            get {
                return ResourceManager.GetString("RESPONSE_TEXT", resourceCulture);
            }
        }

        public static string RICHEDIT_CUSTOM_CONTEXT_PASTEFORMATTED {
            get {
                return ResourceManager.GetString("RICHEDIT_CUSTOM_CONTEXT_PASTEFORMATTED", resourceCulture);
            }
        }

        public static string RICHEDIT_CUSTOM_CONTEXT_PASTEPLAIN {
            get {
                return ResourceManager.GetString("RICHEDIT_CUSTOM_CONTEXT_PASTEPLAIN", resourceCulture);
            }
        }

        public static string SAVEFILEDIALOG_FILTER {
            get {
                return ResourceManager.GetString("SAVEFILEDIALOG_FILTER", resourceCulture);
            }
        }

        public static string SAVEFILEDIALOG_FILTER_HTML {
            get {
                return ResourceManager.GetString("SAVEFILEDIALOG_FILTER_HTML", resourceCulture);
            }
        }

        public static string SENDRECEIVE_SENDINGLINE {
            get {
                return ResourceManager.GetString("SENDRECEIVE_SENDINGLINE", resourceCulture);
            }
        }

        public static string SENDRECEIVE_STATUS_DONE {
            get {
                return ResourceManager.GetString("SENDRECEIVE_STATUS_DONE", resourceCulture);
            }
        }

        public static string SENDRECEIVE_STATUS_HEADERFINISHED {
            get {
                return ResourceManager.GetString("SENDRECEIVE_STATUS_HEADERFINISHED", resourceCulture);
            }
        }

        public static string SENDRECEIVE_STATUS_INPROGRESS {
            get {
                return ResourceManager.GetString("SENDRECEIVE_STATUS_INPROGRESS", resourceCulture);
            }
        }

        public static string SENDRECEIVE_STATUS_LOADBODY {
            get {
                return ResourceManager.GetString("SENDRECEIVE_STATUS_LOADBODY", resourceCulture);
            }
        }

        public static string SENDRECEIVE_STATUS_LOADHEADER {
            get {
                return ResourceManager.GetString("SENDRECEIVE_STATUS_LOADHEADER", resourceCulture);
            }
        }

        public static string SIG_COMBO_NO {
            get {
                return ResourceManager.GetString("SIG_COMBO_NO", resourceCulture);
            }
        }

        public static string STR_ADRESS_LIST {
            get {
                return ResourceManager.GetString("STR_ADRESS_LIST", resourceCulture);
            }
        }

        public static string TESTMSG_BODY {
            get {
                return ResourceManager.GetString("TESTMSG_BODY", resourceCulture);
            }
        }

        public static string TESTMSG_SUBJEXT {
            get {
                return ResourceManager.GetString("TESTMSG_SUBJEXT", resourceCulture);
            }
        }

        public static string VAL_ADDRESSNOTVALID {
            get {
                return ResourceManager.GetString("VAL_ADDRESSNOTVALID", resourceCulture);
            }
        }

        public static string VAL_CONNECTIONERROR {
            get {
                return ResourceManager.GetString("VAL_CONNECTIONERROR", resourceCulture);
            }
        }

        public static string VAL_EMPTYFOLDERNAME {
            get {
                return ResourceManager.GetString("VAL_EMPTYFOLDERNAME", resourceCulture);
            }
        }

        public static string VAL_INTERVALNOTVALID {
            get {
                return ResourceManager.GetString("VAL_INTERVALNOTVALID", resourceCulture);
            }
        }

        public static string VAL_INVALIDFOLDERNAME {
            get {
                return ResourceManager.GetString("VAL_INVALIDFOLDERNAME", resourceCulture);
            }
        }

        public static string VAL_PORTNOTVALID {
            get {
                return ResourceManager.GetString("VAL_PORTNOTVALID", resourceCulture);
            }
        }

        public static string VAL_RULENAMEEMPTY {
            get {
                return ResourceManager.GetString("VAL_RULENAMEEMPTY", resourceCulture);
            }
        }

        public static string VAL_SUCCESS {
            get {
                return ResourceManager.GetString("VAL_SUCCESS", resourceCulture);
            }
        }

        public static string VAL_TESTINGCONNECTION {
            get {
                return ResourceManager.GetString("VAL_TESTINGCONNECTION", resourceCulture);
            }
        }

        public static string VIRTUALFOLDER_INBOX {
            get {
                return ResourceManager.GetString("VIRTUALFOLDER_INBOX", resourceCulture);
            }
        }

        public static string VIRTUALFOLDER_ROOT {
            get {
                return ResourceManager.GetString("VIRTUALFOLDER_ROOT", resourceCulture);
            }
        }

        public static string VIRTUALFOLDER_UNREAD {
            get {
                return ResourceManager.GetString("VIRTUALFOLDER_UNREAD", resourceCulture);
            }
        }
    }
}
