using System.Data;
using System;
using System.Collections.Generic;
using Rebex.Mail;
using EmailModule.EmailDB.BLL;
using BLL.Trace;

namespace EmailModule
{
    /// <summary>
    /// Class to save the email from the communication layer to the Integration client
    /// </summary>
    public class MCEmail
    {

        //DB Stuff
        /// <summary>
        /// Account Id
        /// </summary>
        public int accountId;
        /// <summary>
        /// Folder Id
        /// </summary>
        public int folderId;
        /// <summary>
        /// Local Id
        /// </summary>
        public int localId;
        /// <summary>
        /// ServerId
        /// </summary>
        public string serverId;
        /// <summary>
        /// Email Filename
        /// </summary>
        public string emailFileName;
        /// <summary>
        /// Body of the email
        /// </summary>
        public string body;
        /// <summary>
        /// Body of the email is in HTML Format
        /// </summary>
        public bool isBodyHtml;
        /// <summary>
        /// Email unread or already read
        /// </summary>
        public bool unread;
        /// <summary>
        /// Status Id of the email
        /// </summary>
        public int statusval;
        /// <summary>
        /// Category Id of the email
        /// </summary>
        public int categoryval;
        /// <summary>
        /// Date of the email received
        /// </summary>
        public DateTime receivedDate;
        /// <summary>
        /// Preview
        /// </summary>
        public string preview;
        /// <summary>
        /// Folder Priority (Inbox, Sentbox, ect...)
        /// </summary>
        public int folderPrioriry;
        /// <summary>
        /// List of the Attachments
        /// </summary>
        public List<AttachedFile> attachments;

        /// <summary>
        /// Mail message
        /// </summary>
        public MailMessage mailMessage;



        //Funcs
        /// <summary>
        /// Default Constructor
        /// </summary>

        public MCEmail()
        {
            // The attachments list is created in every constructor, so callers may add to it
            // without a null check.
            attachments = new List<AttachedFile>();
        }
        /// <summary>
        /// Constructor with base variables
        /// </summary>
        public MCEmail(int accountId, int folderId, int localId, string serverId, string emailFileName)
        {
            this.accountId = accountId;
            this.folderId = folderId;
            this.localId = localId;
            this.serverId = serverId;
            this.emailFileName = emailFileName;
            attachments = new List<AttachedFile>();
        }
        /// <summary>
        /// Constructor with base variables
        /// </summary>
        public MCEmail(int accountId, int folderId, int localId, string serverId,
            string emailFileName, string body, bool isBodyHtml)
        {
            this.accountId = accountId;
            this.folderId = folderId;
            this.localId = localId;
            this.serverId = serverId;
            this.emailFileName = emailFileName;
            this.body = body;
            this.isBodyHtml = isBodyHtml;
            attachments = new List<AttachedFile>();
        }

        /// <summary>
        /// Builds a MCEmail from a DataRowView
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static MCEmail FromDataRowView(DataRowView row)
        {
            // The returned object is never null; fields not read from the row keep their defaults.
            MCEmail mc = new MCEmail();
            try
            {
                // Columns are read in this order; a missing column or a value that is not an int
                // stops the rest, so later fields stay at their defaults and only a warning is
                // logged.
                mc.serverId = row["EMAILIDSERVER"].ToString();
                mc.localId = (int)row["EMAILID"];
                mc.folderId = (int)row["FOLDERID"];
                mc.accountId = (int)row["ACCOUNTID"];
                // Only the string "1" counts as unread; any other value, including DBNull, gives
                // false.
                mc.unread = row["UNREAD"].ToString() == "1" ? true : false;
                mc.emailFileName = row["FILENAME"].ToString();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Warning);
            }
            return mc;
        }

        /// <summary>
        /// Builds a MCEmail from a BLL Email
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static MCEmail FromBLLEmail(Email row)
        {
            // Unlike FromDataRowView, this also copies the received date; body, preview, status,
            // category and attachments are left empty here too.
            MCEmail mc = new MCEmail();
            try
            {
                // If the entity is null, the first access throws, the exception is logged as a
                // warning, and an empty MCEmail is returned instead.
                mc.serverId = row.EmailIdServer;
                mc.localId = row.EmailId;
                mc.folderId = row.FolderId;
                mc.accountId = row.AccountId;
                mc.unread = row.Unread;
                mc.emailFileName = row.Filename;
                mc.receivedDate = row.Date;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Warning);
            }
            return mc;
        }
    }
}
