/*
 * Holds the metadata of one stored mail message. It is filled either from a database row (DataRow
 * or DataRowView, with the same column names) or by parsing a message file on disk with
 * Rebex.Mail. Row values are cast straight into the fields. ReadFromfile instead derives the
 * sender, recipients, preview, attachment flag and size from the parsed message, and marks the
 * message unread and body-fetched. DateGrouping labels the received date relative to the current
 * local day, using one of seven weekday helpers and a week that starts on Sunday for en-US and on
 * Monday otherwise. DateGroup maps that label back to an enum, and Create hands the object to the
 * data access layer for insertion.
 */
using System;
using System.Data;
using BLL;
namespace EmailModule.EmailDB.BLL
{
    using Utility = global::EmailModule.Utility;

	/// <summary>
	/// A plain data holder for one message. Nothing here validates fields, so whatever is set
	/// through the constructors or properties is kept as is and passed on by Create.
	/// </summary>
	public class Email
	{
		#region --- member ---

		/// <summary>
		/// Database key read from EMAILID. ReadFromfile does not set it, and Create itself does not
		/// copy the id returned by the insert into it.
		/// </summary>
		private int emailId;
        private int accountId;
        private int folderId;
        /// <summary>
        /// Only the DataRow constructor fills this, with -1 when ORGFOLDERID is absent or DBNull.
        /// The other constructors leave it at 0.
        /// </summary>
        private int orgFolderId;
        /// <summary>
        /// From a row, both address fields always hold exactly one contact built from a single
        /// address string. From a file they hold one contact per header address.
        /// </summary>
        private EmailAddressField from;
        private EmailAddressField to;
        private DateTime date;
        private string subject;
        private string fileName;
        private float size;
        private string preview;
        /// <summary>
        /// Only ReadFromfile sets this, to true. Both row constructors leave it false.
        /// </summary>
        private bool bodyFetched;
        /// <summary>
        /// Numeric status whose known values are listed in the statuses enum below. ReadFromfile
        /// resets it to 0.
        /// </summary>
        private int status;
        private int category;
        private bool hasAttachment;
        private bool unread;
        /// <summary>
        /// Message-ID taken from the parsed header, or an empty string when the message has none.
        /// From a row it is read as a string from EMAILIDSERVER.
        /// </summary>
        private string emailIdServer;

		#endregion --- member ---


		#region --- constructors ---

		/// <summary>
		/// Leaves every field at its default: null strings and address fields, 0, false and
		/// DateTime.MinValue. Fill it with ReadFromfile or the setters before calling Create.
		/// </summary>
		public Email()
		{
		}

        /// <summary>
        /// Builds the object from a view row. Every direct cast needs a non-null value of exactly
        /// that type, so a DBNull in SUBJECT, FILENAME or any other read column makes the cast
        /// throw. Only PREVIEW, FROMADDRESS and TOADDRESS may be missing, and ORGFOLDERID is not
        /// read here.
        /// </summary>
        public Email( DataRowView rowView )
		{
            // EMAILID, ACCOUNTID and FOLDERID must be int columns. These are unboxing casts, so a
            // long or decimal value throws InvalidCastException.
            this.emailId = (int)rowView["EMAILID"];
            this.accountId = (int)rowView["ACCOUNTID"];
            this.folderId = (int)rowView["FOLDERID"];
            // Queries that return one ADDRESS column instead of FROMADDRESS and TOADDRESS put that
            // same address into both From and To.
            if( rowView.Row.Table.Columns.Contains( "FROMADDRESS" ) )
                from = new EmailAddressField( (string)rowView["FROMADDRESS"] );
            else
                from = new EmailAddressField( (string)rowView["ADDRESS"] );
            // Checked separately from the From column, so a row that has FROMADDRESS but no
            // TOADDRESS still needs an ADDRESS column.
            if( rowView.Row.Table.Columns.Contains( "TOADDRESS" ) )
                to = new EmailAddressField( (string)rowView["TOADDRESS"] );
            else
                to = new EmailAddressField( (string)rowView["ADDRESS"] );
            this.subject = (string)rowView["SUBJECT"];
            // RECEIVED is stored as read, with no time-zone conversion, and is the value
            // DateGrouping compares against the local current time.
            this.date = (DateTime)rowView["RECEIVED"];
            this.fileName = (string)rowView["FILENAME"];
            // The field is a float, so FILESIZE must hold a System.Single. Unboxing a double or
            // decimal with this cast throws.
            this.size = (float)rowView["FILESIZE"];
            // A missing PREVIEW column gives an empty string rather than null.
            this.preview = ( rowView.Row.Table.Columns.Contains( "PREVIEW" ) ? (string)rowView["PREVIEW"] : "" );
            this.status = (int)rowView["STATUSVAL"];
            this.category = (int)rowView["CATEGORYVAL"];
            // HASATTACHMENT and UNREAD are stored as strings and turned into booleans by
            // Utility.getBoolFromChar.
            this.hasAttachment = Utility.getBoolFromChar( (string)rowView["HASATTACHMENT"] );
            this.unread = Utility.getBoolFromChar( (string)rowView["UNREAD"] );
            this.emailIdServer = (string)rowView["EMAILIDSERVER"];
        }

        /// <summary>
        /// Same column mapping as the DataRowView constructor, plus ORGFOLDERID. Because the two
        /// keep the same rules, a change to column handling in one usually needs the same change in
        /// the other.
        /// </summary>
        public Email( DataRow row )
		{
            this.emailId = (int)row["EMAILID"];
            this.accountId = (int)row["ACCOUNTID"];
            this.folderId = (int)row["FOLDERID"];
            if( row.Table.Columns.Contains( "FROMADDRESS" ) )
                from = new EmailAddressField( (string)row["FROMADDRESS"] );
            else
                from = new EmailAddressField( (string)row["ADDRESS"] );
            if( row.Table.Columns.Contains( "TOADDRESS" ) )
                to = new EmailAddressField( (string)row["TOADDRESS"] );
            else
                to = new EmailAddressField( (string)row["ADDRESS"] );
            this.subject = (string)row["SUBJECT"];
            this.date = (DateTime)row["RECEIVED"];
            this.fileName = (string)row["FILENAME"];
            this.size = (float)row["FILESIZE"];
            this.preview = ( row.Table.Columns.Contains( "PREVIEW" ) ? (string)row["PREVIEW"] : "" );
            // The column must both exist and hold a non-DBNull value before the cast runs. Rows
            // from queries without it, or with an empty value, get -1.
            if( row.Table.Columns.Contains( "ORGFOLDERID" ) && row["ORGFOLDERID"].GetType() != typeof( System.DBNull ) )
                orgFolderId = (int)row["ORGFOLDERID"];
            else
                orgFolderId = -1;
            this.status = (int)row["STATUSVAL"];
            this.category = (int)row["CATEGORYVAL"];
            this.hasAttachment = Utility.getBoolFromChar( (string)row["HASATTACHMENT"] );
            this.unread = Utility.getBoolFromChar( (string)row["UNREAD"] );
            this.emailIdServer = (string)row["EMAILIDSERVER"];
        }

		#endregion --- constructors ---


		#region --- properties ---

        public int EmailId
        {
            get { return emailId; }
            set { emailId = value; }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public int FolderId
        {
            get { return folderId; }
            set { folderId = value; }
        }

        public int OrgFolderId
        {
            get { return orgFolderId; }
            set { orgFolderId = value; }
        }

        public EmailAddressField From
        {
            get { return from; }
            set { from = value; }
        }

        public EmailAddressField To
        {
            get { return to; }
            set { to = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public string Filename
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public bool HasAttachment
        {
            get { return hasAttachment; }
            set { hasAttachment = value; }
        }

        public bool Unread
        {
            get { return unread; }
            set { unread = value; }
        }

        public string EmailIdServer
        {
            get { return emailIdServer; }
            set { emailIdServer = value; }
        }

        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        public int Category
        {
            get { return category; }
            set { category = value; }
        }

        public float Size
        {
            get { return size; }
            set { size = value; }
        }

        public string Preview
        {
            get { return preview; }
            set { preview = value; }
        }

        public bool BodyFetched
        {
            get { return bodyFetched; }
            set { bodyFetched = value; }
        }

        /// <summary>
        /// Recomputed from DateTime.Now on every read and never cached. The same message can
        /// therefore move to an older label as days pass.
        /// </summary>
        public string DateGrouping
        {
            get
            {
                string ret = null;
                DateTime currdt = DateTime.Now;

                // Each weekday has its own helper because the number of named days between
                // yesterday and last week depends on how far into the week today is.
                switch( currdt.DayOfWeek )
                {
                    case DayOfWeek.Monday:
                        ret = monday();
                        break;
                    case DayOfWeek.Tuesday:
                        ret = tuesday();
                        break;
                    case DayOfWeek.Wednesday:
                        ret = wednesday();
                        break;
                    case DayOfWeek.Thursday:
                        ret = thursday();
                        break;
                    case DayOfWeek.Friday:
                        ret = friday();
                        break;
                    case DayOfWeek.Saturday:
                        ret = saturday();
                        break;
                    case DayOfWeek.Sunday:
                    default:
                        ret = sunday();
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// Goes through the label string and matches it back by string equality in
        /// GetGroupFromString. The result therefore depends on the resource labels being distinct.
        /// </summary>
        public DateGroups DateGroup
        {
            get { return GetGroupFromString( this.DateGrouping ); }
        }

		#endregion --- properties ---


        #region --- private methods ---

        /// <summary>
        /// Does nothing when fullpath does not exist: all fields stay as they were and the caller
        /// gets no sign of it. fileName, accountId and folderId come from the arguments, not from
        /// the path.
        /// </summary>
        public void ReadFromfile( string fullpath, string filename, int accountId, int folderId )
        {
            if( System.IO.File.Exists( fullpath ) )
            {
                Rebex.Mail.MailMessage mail = new Rebex.Mail.MailMessage();
                // ORs the charset-autodetect flag into the existing options, so the other options
                // already set are kept.
                mail.Options = mail.Options | Rebex.Mime.MimeOptions.AutodetectCharset;
                mail.Load( fullpath );

                // From and To both go through the collection constructor. Each header address
                // becomes its own contact with its display name, and a null collection gives an
                // empty field.
                this.from = new EmailAddressField( mail.From );
                this.to = new EmailAddressField( mail.To );
                this.subject = mail.Subject;
                // If reading the header date throws for any reason, the load continues and the
                // date falls back to the current local time.
                try
                {
                    this.date = mail.Date.LocalTime;
                }
                catch
                {
                    this.date = DateTime.Now.ToLocalTime();
                }
                this.fileName = filename;
                this.accountId = accountId;
                this.folderId = folderId;
                this.preview = Utility.getPreviewText( mail );
                // The whole message has just been read from disk, so the body counts as fetched. A
                // new message starts unread, with status and category 0.
                this.bodyFetched = true;
                this.hasAttachment = ( mail.Attachments != null && mail.Attachments.Count > 0 );
                this.unread = true;
                this.status = 0;
                this.category = 0;
                // Size comes from the length in bytes of the file on disk, passed through
                // Utility.calcMailSize, not from the parsed message.
                System.IO.FileInfo info = new System.IO.FileInfo( fullpath );
                this.size = Utility.calcMailSize( info.Length );
                // Uses an empty string rather than null when the message has no Message-ID.
                this.EmailIdServer = (mail.MessageId != null ? mail.MessageId.Id : string.Empty );
            }
        }

        /// <summary>
        /// expects fullpath from root of account directory of the format: /inbox/inbox/datafile.ecm
        /// </summary>
        public void setFileName( string path )
        {
            this.fileName = Utility.stripFolderName( path );
        }
        
        /// <summary>
        /// All seven day helpers share one scheme: the date is tested against cut-offs from newest
        /// to oldest and the first match wins. Day names fill the days between yesterday and the
        /// start of the current week. Last week, two weeks and three weeks are 7-day steps back
        /// from that start. Here, for en-US, Sunday is yesterday, so the week began at -1 and last
        /// week reaches -8; otherwise the week began today and last week reaches -7.
        /// </summary>
        private string monday()
        {
            DateTime now = DateTime.Now;
            // Midnight plus one second of the current day. A message at 23:59 yesterday is at or
            // after today.AddDays(-1), which is 00:00:01 yesterday, so it gets yesterday. A
            // message at exactly 00:00:00 today also falls to yesterday, not today.
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            // Compares the exact name of the current thread's culture. Only en-US takes the
            // Sunday-start branch; en-GB or neutral en take the Monday-start branch.
            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -8 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -15 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -22 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -7 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -14 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -21 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// For en-US, -2 is Sunday, the first day of the week, so last week begins 7 days earlier
        /// at -9. Otherwise Monday is yesterday and last week reaches back to -8.
        /// </summary>
        private string tuesday()
        {
            DateTime now = DateTime.Now;
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_SUNDAY;
                if( date >= today.AddDays( -9 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -16 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -23 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -8 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -15 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -22 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// en-US names Monday (-2) and Sunday (-3) and starts last week at -10. The Monday-start
        /// branch names only Monday and starts last week at -9.
        /// </summary>
        private string wednesday()
        {
            DateTime now = DateTime.Now;
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_SUNDAY;
                if( date >= today.AddDays( -10 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -17 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -24 ) )
                    return Res.Strings.GROUP_THREEWEEKS;

                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -9 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -16 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -23 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// en-US names Tuesday, Monday and Sunday (-2 to -4) and sets last week at -11. The other
        /// branch stops at Monday (-3) and sets last week at -10.
        /// </summary>
        private string thursday()
        {
            DateTime now = DateTime.Now;
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -4 ) )
                    return Res.Strings.GROUP_SUNDAY;
                if( date >= today.AddDays( -11 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -18 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -25 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -10 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -17 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -24 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// en-US names Wednesday back to Sunday (-2 to -5), with last week at -12. Otherwise it
        /// names Wednesday back to Monday (-2 to -4), with last week at -11.
        /// </summary>
        private string friday()
        {
            DateTime now = DateTime.Now;
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_WEDNESDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -4 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -5 ) )
                    return Res.Strings.GROUP_SUNDAY;
                if( date >= today.AddDays( -12 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -19 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -26 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_WEDNESDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -4 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -11 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -18 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -25 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// en-US names Thursday back to Sunday (-2 to -6), with last week at -13. Otherwise it
        /// names Thursday back to Monday (-2 to -5), with last week at -12.
        /// </summary>
        private string saturday()
        {
            DateTime now = DateTime.Now;
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_THURSDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_WEDNESDAY;
                if( date >= today.AddDays( -4 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -5 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -6 ) )
                    return Res.Strings.GROUP_SUNDAY;
                if( date >= today.AddDays( -13 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -20 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -27 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_THURSDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_WEDNESDAY;
                if( date >= today.AddDays( -4 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -5 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -12 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -19 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -26 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// The two branches differ most here. For en-US, Sunday opens a new week, so after today
        /// and yesterday the next cut-off is last week at -7, with no day names. For other cultures
        /// Sunday closes the week, so Friday back to Monday (-2 to -6) are named and last week
        /// reaches -13.
        /// </summary>
        private string sunday()
        {
            DateTime now = DateTime.Now;
            DateTime today = new DateTime( now.Year, now.Month, now.Day, 0, 0, 1 );

            if( System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US" )
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -7 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -14 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -21 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
            else
            {
                if( date >= today )
                    return Res.Strings.GROUP_TODAY;
                if( date >= today.AddDays( -1 ) )
                    return Res.Strings.GROUP_YESTERDAY;
                if( date >= today.AddDays( -2 ) )
                    return Res.Strings.GROUP_FRIDAY;
                if( date >= today.AddDays( -3 ) )
                    return Res.Strings.GROUP_THURSDAY;
                if( date >= today.AddDays( -4 ) )
                    return Res.Strings.GROUP_WEDNESDAY;
                if( date >= today.AddDays( -5 ) )
                    return Res.Strings.GROUP_TUESDAY;
                if( date >= today.AddDays( -6 ) )
                    return Res.Strings.GROUP_MONDAY;
                if( date >= today.AddDays( -13 ) )
                    return Res.Strings.GROUP_LASTWEEK;
                if( date >= today.AddDays( -20 ) )
                    return Res.Strings.GROUP_TWOWEEKS;
                if( date >= today.AddDays( -27 ) )
                    return Res.Strings.GROUP_THREEWEEKS;
                return Res.Strings.GROUP_OLD;
            }
        }

        /// <summary>
        /// Compares the string against each resource label in turn and returns the first that is
        /// equal. Any string that matches none, including null, ends as l_older. The order of the
        /// checks matters only if two labels ever share the same text.
        /// </summary>
        private DateGroups GetGroupFromString( string dateString )
        {
            if( dateString == Res.Strings.GROUP_TODAY )
                return DateGroups.a_today;
            if( dateString == Res.Strings.GROUP_YESTERDAY )
                return DateGroups.b_yesterday;
            if( dateString == Res.Strings.GROUP_SATURDAY )
                return DateGroups.m_saturday;
            if( dateString == Res.Strings.GROUP_FRIDAY )
                return DateGroups.c_friday;
            if( dateString == Res.Strings.GROUP_THURSDAY )
                return DateGroups.d_thursday;
            if( dateString == Res.Strings.GROUP_WEDNESDAY )
                return DateGroups.e_wednesday;
            if( dateString == Res.Strings.GROUP_TUESDAY )
                return DateGroups.f_tuesday;
            if( dateString == Res.Strings.GROUP_MONDAY )
                return DateGroups.g_monday;
            if( dateString == Res.Strings.GROUP_SUNDAY )
                return DateGroups.h_sunday;
            if( dateString == Res.Strings.GROUP_LASTWEEK )
                return DateGroups.i_lastweek;
            if( dateString == Res.Strings.GROUP_TWOWEEKS )
                return DateGroups.j_last2weeks;
            if( dateString == Res.Strings.GROUP_THREEWEEKS )
                return DateGroups.k_last3weeks;
            return DateGroups.l_older;
        }

        #endregion --- private methods ---


        #region --- public methods ---

        /// <summary>
        /// Passes the insert to the data access layer and returns whatever id InsertEmail gives
        /// back. addDownloadedEntry is passed through unchanged, and this method itself does not
        /// store the id in EmailId.
        /// </summary>
        public int Create( EmailDB.DAL.DataAccess dataAccess, bool addDownloadedEntry )
        {
            int id = dataAccess.InsertEmail( this, addDownloadedEntry );
            return id;
        }

		#endregion --- public methods ---

        /// <summary>
        /// Values of STATUSVAL, as the views draw them.
        /// </summary>
        public enum statuses
        {
            /// <summary>
            /// 0 is the value ReadFromfile assigns to status for a message read from disk.
            /// </summary>
            fresh = 0,
            read = 1,
            answered = 2,
            resend = 3
        }

        /// <summary>
        /// Values run from newest (0) to oldest (12), except m_saturday. Its value 2 sits between
        /// yesterday and Friday, while its name sorts last, so ordering by value and ordering by
        /// name differ only for it.
        /// </summary>
        public enum DateGroups
        {
            a_today = 0,
            b_yesterday = 1,
            m_saturday = 2,
            c_friday = 3,
            d_thursday = 4,
            e_wednesday = 5,
            f_tuesday = 6,
            g_monday = 7,
            h_sunday = 8,
            i_lastweek = 9,
            j_last2weeks = 10,
            k_last3weeks = 11,
            l_older = 12
        }
    }
}
