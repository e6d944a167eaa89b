/*
 * Builds the row state for one email in a mail column, either from a DataRow of query results or
 * from an Email object. Both factories cut the preview to 100 characters and fill the same set of
 * properties. Preview, Unread, StatusVal and Removing raise change notifications, and the other
 * values are plain auto-properties set during construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using StandardModules.Agenda;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class MailViewModel: ListItemViewModel
	{
        public MailViewModel()
        {
        }

        /// <summary>
        /// Any missing column or failed cast is logged as FatalError, and the partly filled object
        /// is still returned. For example, a DBNull in EMAILID makes its cast throw, so Address and
        /// Preview are already set while EmailId and the fields after it keep their defaults.
        /// </summary>
        public static MailViewModel FromDataRow(ColumnMailViewModel parentViewModel, DataRow row)
        {
            MailViewModel result = new MailViewModel();
            result.ParentViewModel = parentViewModel;
            try
            {
                // Converting a DBNull value with ToString gives an empty string, so these text
                // columns do not throw on null.
                result.EmailIdServer = row["EMAILIDSERVER"].ToString();

                result.Address = row["ADDRESS"].ToString().Trim();
                result.AddressShort = row["ADDRESS_SHORT"].ToString().Trim();
                result.Preview = row["PREVIEW"].ToString().Trim();
                // A 250-character preview keeps only its first 100 characters.
                if (result.Preview.Length > 100)
                    result.Preview = result.Preview.Substring(0, 100);

                // These unboxing casts need the column to hold exactly an int or a DateTime. Any
                // other stored type throws and ends up in the catch below.
                result.EmailId = (int)row["EMAILID"];
                result.FolderId = (int)row["FOLDERID"];
                result.AccountId = (int)row["ACCOUNTID"];
                result.Subject = row["SUBJECT"].ToString().Trim();
                result.Received = (DateTime)row["RECEIVED"];
                // Writing the backing fields directly raises no notifications while the object is
                // being built.
                result.statusVal = (int)row["STATUSVAL"];
                // Only the exact text "1" counts as true.
                result.HasAttachment = (row["HASATTACHMENT"].ToString() == "1") ? true : false;
                result.unread = (row["UNREAD"].ToString() == "1") ? true : false;

                result.TimeString = row["TIMESTRING"].ToString().Trim();
                result.FileName = row["FILENAME"].ToString();
                
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.FatalError);
                
            }
            return result;
        }

        /// <summary>
        /// No exception handling here, and email.Preview must be non-null because its Length is
        /// read.
        /// </summary>
        public static MailViewModel FromBLLEMail(ColumnMailViewModel parentViewModel, Email email)
        {
            MailViewModel result = new MailViewModel();
            result.ParentViewModel = parentViewModel;
            result.EmailIdServer = email.EmailIdServer;
            result.Address = email.From.ToString();
            // The short address is computed from the formatted sender with MakeShortAddress,
            // instead of being read from a stored column.
            result.AddressShort = EmailModule.EmailDB.DAL.DataAccess.MakeShortAddress(result.Address);
            result.Preview = email.Preview;
            if (result.Preview.Length > 100)
                result.Preview = result.Preview.Substring(0, 100);

            result.EmailId = email.EmailId;
            result.FolderId = email.FolderId;
            result.AccountId = email.AccountId;
            result.Subject = email.Subject;
            result.Received = email.Date;
            result.statusVal = email.Status;
            result.HasAttachment = email.HasAttachment;
            result.unread = email.Unread;
            // The display time string is derived from the email date through
            // DataAccess.getTimeString.
            result.TimeString = EmailModule.EmailDB.DAL.DataAccess.getTimeString(email.Date);
            result.FileName = email.Filename;
            return result;
        }
        new public ColumnMailViewModel ParentViewModel
        {
            get { return base.ParentViewModel as ColumnMailViewModel; }
            set
            {
                base.ParentViewModel = value;
            }
        }
        public string EmailIdServer { get; set; }
        public int EmailId { get; set; }
        public int FolderId { get; set; }
        public int AccountId { get; set; }
        
        public string Subject { get; set; }

        private string preview;
        public string Preview
        {
            get { return preview; }
            set
            {
                this.SetProperty(ref preview, value, "Preview");
            }
        }

        public string TimeString { get; set; }        

        public string Address { get; set; }
        public string AddressShort { get; set; }

        public DateTime Received { get; set; }

        public bool HasAttachment { get; set; }
        public string FileName { get; set; }

        private bool unread;
        public bool Unread
        {
            get { return this.unread; }
            set
            {
                 this.SetProperty(ref unread, value, "Unread");
            }
        }

        private int statusVal;
        public int StatusVal
        {
            get { return this.statusVal; }
            set
            {
                // AnsweredOrForwarded depends on this value, so it is re-raised whenever the
                // status changes.
                if (this.SetProperty(ref statusVal, value, "StatusVal"))
                    this.FirePropertyChanged("AnsweredOrForwarded");
            }
        }

        public bool AnsweredOrForwarded
        {
            // True when the status equals either the Answered or the Forwarded EmailStatus value.
            get { return this.statusVal == (int)EmailStatus.Answered || this.statusVal == (int)EmailStatus.Forwarded; }
        }
        
        private bool removing;
        public bool Removing
        {
            get { return removing; }
            set
            {
                this.SetProperty(ref removing, value, "Removing");
            }

        }

    }
}
