/*
 * Opens or builds a per-user Firebird email database and seeds it with a default folder tree. Both
 * constructors resolve the file path through DalSettings, build the connection string from it, and
 * then run initializeDB followed by initializeFolders. When the database file is missing,
 * initializeDB creates the file, tables, generators, triggers and foreign keys in that order, and
 * each step uses its own connection and transaction. initializeFolders then inserts the root,
 * local and standard folders through MailFolder.Create, unless a folder named 'localfolders' is
 * already present.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.IO;
using EmailModule.EmailDB.ExceptionHandling;

using EmailModule.EmailDB.BLL;
using BLL.Trace;
using DAL;

namespace EmailModule.EmailDB.DAL
{
    public partial class DataAccess
    {
		/// <summary>
		/// Settings built from the user OID. EmailDbPath drives both the file-existence checks and
		/// the connection string, and EmailUserBase is the value passed with the error raised by
		/// CreateDB.
		/// </summary>
		private DalSettings dalSettings;
		/// <summary>
		/// Set once in each constructor. Every method here opens and closes its own FbConnection
		/// with it instead of keeping one open.
		/// </summary>
		private string connectionString;

		#region Constructor
		/// <summary>
		/// The order matters. The connection string must exist before initializeDB, because every
		/// step it runs reads it. initializeFolders comes last, because it queries MAILFOLDER,
		/// which only exists once the schema has been built.
		/// </summary>
		public DataAccess(string userOID)
		{
			dalSettings = new DalSettings(userOID);
			connectionString = GetConnectionString(dalSettings.EmailDbPath);
			initializeDB();
			initializeFolders();
		}

		/// <summary>
		/// Same sequence as the other constructor, except that the data directory is handed to
		/// DalSettings, so EmailDbPath can point elsewhere.
		/// </summary>
		public DataAccess(string userOID, string dataDir)
		{
			dalSettings = new DalSettings(userOID, dataDir);
			connectionString = GetConnectionString(dalSettings.EmailDbPath);
			initializeDB();
			initializeFolders();
		}
		#endregion

		/// <summary>
		/// Geeft de connectie tekst voor een Firebird DB
		/// </summary>
		/// <param name="dbFileFullPath">Volledig pad van de Firebird DB file</param>
		/// <returns></returns>
		public static string GetConnectionString(string dbFileFullPath)
		{
            // Placeholders {0} and {1} take the credentials, {2} the database file and {3} the
            // port, which FindFirebirdPort looks up on every call. The server is reached on the
            // loopback address with ServerType=0 (a server rather than embedded connection), and
            // Pooling lets the many short open/close cycles in this class reuse connections.
            string strConn = String.Format(
				"Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;ServerType=0;Charset=UTF8;Pooling=true",
				"SYSDBA",
                "masterkey",
				dbFileFullPath,
                FirebirdServerDataLayer.FindFirebirdPort()
            );

			return strConn;
		}

		#region Database related code
		/// <summary>
		/// Controleert de DB integriteit. Indien nodig wordt de DB opgebouwd.
		/// </summary>
		internal void initializeDB()
		{
            // Whether the file exists decides everything. A file that exists but cannot be opened
            // is only logged, never rebuilt, and a missing file triggers a full build.
            if (File.Exists(dalSettings.EmailDbPath))
            {
                // Datebase gebruiker bestaat: controleer geldigheid door een connectie op te bouwen
                FbConnection conn = new FbConnection(connectionString);
                try
                {
                    // If Open or UpdateDB throws, control jumps to the catch and the remaining
                    // lines in this block are skipped.
                    conn.Open();
                    this.UpdateDB(conn);
                    conn.Close();
                }
                catch (Exception ex)
                {
                    // Foutmelding wordt gegeven de eerste keer dat de MailPanel geinitialiseerd wordt, omdat er dan nog geen Users DB (en dus ook geen e-mail database) is.
                    // Na het aanmelden is wel een Users DB en wordt de Email DB correct geinitializeerd.
                    Tracer.Instance.WriteLine("EmailModule::DataAccess::InitializeDB::DB exists but failed to open connection (?). DB Path: " + dalSettings.EmailDbPath, Tracer.MessageTypes.General);
                    // The exception is only traced, not rethrown, so the constructor still goes on
                    // to initializeFolders.
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.General);
                }
            }
            else
            {
                // Datebase gebruiker bestaat niet: bouw een nieuwe DB op
                this.CreateDB();
                // Steps run in dependency order: tables first, then generators, then triggers
                // (which call GEN_ID on those generators), and foreign keys last because they
                // reference the tables. Each step commits separately, so a failure in a later step
                // does not undo the earlier ones.
                this.CreateTables();
                this.CreateGenerators();
                this.CreateTriggers();
                this.AddFKs();
            }           
		}

        private void UpdateDB(FbConnection con)
        {
        }

		/// <summary>
		/// Database aanmaken.
		/// </summary>
		private void CreateDB()
		{
			// Refuses to touch an existing file and raises PublicException 20002. CreateDatabase
			// is also called with overwrite false, so an existing file is never replaced.
			if (File.Exists(dalSettings.EmailDbPath))
			{
				throw new PublicException(20002, dalSettings.EmailUserBase);
			}

			// DB aanmaken
			// ===========
			FbConnection.CreateDatabase(connectionString, overwrite: false);
		}

		/// <summary>
		/// Tables aanmaken.
		/// </summary>
		private void CreateTables()
		{
			// Initialised to null so that catch and finally can tell whether the connection and
			// transaction were actually created before something failed.
			FbConnection conn = null;
			FbTransaction tr = null;

			try
			{
				conn = new FbConnection(connectionString);
				conn.Open();

				// All table DDL runs in this one transaction, so a failure in any statement rolls
				// back every table created by this call.
				tr = conn.BeginTransaction();

				string strSql;
				FbCommand cmd;

                #region Create EMAIL Table
                // EMAILID is filled by trigger BI_EMAIL_EMID when an insert leaves it null.
                // FOLDERID and EMAILIDSERVER are NOT NULL, so inserts must supply both.
                strSql = @"CREATE TABLE EMAIL
					(
				EMAILID            INTEGER        NOT NULL,
				ACCOUNTID          INTEGER,
				FOLDERID           INTEGER        NOT NULL,
				FROMADDRESS        VARCHAR(255),
				TOADDRESS          VARCHAR(255),
				SUBJECT            VARCHAR(255),
				RECEIVED           TIMESTAMP,
				FILENAME           VARCHAR(255),
				FILESIZE           FLOAT,
				STATUSVAL          INTEGER,
				CATEGORYVAL        INTEGER,
				ORGFOLDERID        INTEGER,
				HASATTACHMENT      CHAR(1),
				UNREAD             CHAR(1),
				EMAILIDSERVER	   VARCHAR(50)	NOT NULL,
                PREVIEW            VARCHAR(4000),
                BODYFETCHED        CHAR(1),
				
				CONSTRAINT PK_EMAIL PRIMARY KEY (EMAILID)
				)";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				// Descending index on the receive time, for reads ordered newest first.
				strSql = "CREATE DESC INDEX EMAIL_RECEIVED ON EMAIL (RECEIVED)";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create MAILFOLDER Table
                // PARENTFOLDERID links folders into a tree. createDefaultFolder relies on this by
                // passing each new folder's ID as the parent of the next level.
                strSql = @"CREATE TABLE MAILFOLDER
					(
				FOLDERID        INTEGER        NOT NULL,
				FOLDERNAME      VARCHAR(255)   NOT NULL,
				DISPLAYNAME     VARCHAR(255),
				PARENTFOLDERID  INTEGER,
				ISIMAP          CHAR(1),
				ISSTATIC        CHAR(1),
				ISINCOMING      CHAR(1),
				ACCOUNTID       INTEGER,
						
				CONSTRAINT PK_MAILFOLDER PRIMARY KEY (FOLDERID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create MAILACCOUNT Table
                // One row per mail account with its incoming and outgoing server settings. The
                // three *_SIGNATUREID columns are tied to SIGNATURE later by AddFKs.
                strSql = @"CREATE TABLE MAILACCOUNT
					(
				ACCOUNTID           INTEGER        NOT NULL,
				ACCOUNTNAME         VARCHAR(255),
				OWNERNAME           VARCHAR(255),
				MAILADDRESS         VARCHAR(255),
				INSERVER            VARCHAR(255),
				INPORT              INTEGER,
				INUSER              VARCHAR(255),
				INPASS              VARCHAR(255),
				INSECURE            CHAR(1),
				INAUTOGET           CHAR(1),
				ININTERVAL          INTEGER,
				RECEIVEONSTART      CHAR(1),
				OUTSERVER           VARCHAR(255),
				OUTPORT             INTEGER,
				OUTUSER             VARCHAR(255),
				OUTPASS             VARCHAR(255),
                OUTNEEDSAUTH        CHAR(1),
				OUTSECURE           CHAR(1),
				IMAP                CHAR(1),
				POPLEAVEONSERVER    CHAR(1),
				IMAPSAVEDRAFTS      CHAR(1),
				IMAPSAVESENT        CHAR(1),
				IMAPDRAFTFOLDER     VARCHAR(255),
				IMAPSENTFOLDER      VARCHAR(255),
				IMAPTRASHFOLDER     VARCHAR(255),
				IMAPINBOXFOLDER     VARCHAR(255),
				IMAPOFFLINE         CHAR(1),
				IMAPDELIMITER       VARCHAR(255),
				REQUESTREADRECEIPT  CHAR(1),
				REQUESTDELIVERYRECEIPT CHAR(1),
				RESPONDREADRECEIPT  VARCHAR(255),
				USEHTML             CHAR(1),
				ISDEFAULT           CHAR(1),
				NEW_SIGNATUREID     INTEGER,
				REPLY_SIGNATUREID   INTEGER,
				FWD_SIGNATUREID     INTEGER,
                COLORVALUE          INTEGER,

				CONSTRAINT PK_MAILACCOUNT PRIMARY KEY (ACCOUNTID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create SIGNATURE Table
                // CONTENT is a text blob, so signatures are not limited to 255 characters like the
                // VARCHAR columns.
                strSql = @"CREATE TABLE SIGNATURE
					(
				SIGNATUREID    INTEGER         NOT NULL,
				NAME           VARCHAR(255)    NOT NULL,
				CONTENT        BLOB sub_type text,

				CONSTRAINT PK_SIGNATURE PRIMARY KEY (SIGNATUREID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create RULE Table
                // Every rule must belong to an account, since ACCOUNTID is NOT NULL here and
                // linked to MAILACCOUNT in AddFKs.
                strSql = @"CREATE TABLE RULE
					(
				RULEID         INTEGER         NOT NULL,
				ACCOUNTID      INTEGER         NOT NULL,
				NAME           VARCHAR(255)    NOT NULL,
				DESCRIPTION    VARCHAR(255),
				MATCHINGTYPE   VARCHAR(255),
				ISACTIVE       CHAR(1),					
				
				CONSTRAINT PK_RULE PRIMARY KEY (RULEID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create RULECONDITION Table
                // Conditions hang off a rule through RULEID. Each row holds a field name, an
                // operator and a value to compare against.
                strSql = @"CREATE TABLE RULECONDITION
					(
				RULECONDITIONID    INTEGER      NOT NULL,
				RULEID             INTEGER      NOT NULL,
				FIELDNAME          VARCHAR(255),
				OPERATOR           VARCHAR(255),
				CONDITIONVALUE	   VARCHAR (255),

				CONSTRAINT PK_RULECONDITION PRIMARY KEY (RULECONDITIONID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create RULEACTION Table
                // Actions also hang off a rule through RULEID, with an action name and an optional
                // value.
                strSql = @"CREATE TABLE RULEACTION
					(
				RULEACTIONID     INTEGER      NOT NULL,
				RULEID           INTEGER      NOT NULL,
				ACTION           VARCHAR(255),
				ACTIONVALUE      VARCHAR (255),
				
				CONSTRAINT PK_RULEACTION PRIMARY KEY (RULEACTIONID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create DOWNLOADLIST Table
                // Holds server-side message identifiers per account.
                strSql = @"CREATE TABLE DOWNLOADLIST
					(
				DOWNLOADLISTID     INTEGER      NOT NULL,
				ACCOUNTID          INTEGER      NOT NULL,
				EMAILIDSERVER      VARCHAR(255),
				
				CONSTRAINT PK_DOWNLOADLIST PRIMARY KEY (DOWNLOADLISTID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

                #region Create LASTIMAPSYNC Table
                // Stores one sync timestamp row per entry, keyed by its own generated ID and
                // linked to an account.
                strSql = @"CREATE TABLE LASTIMAPSYNC
					(
				LASTIMAPSYNCID     INTEGER      NOT NULL,
				ACCOUNTID          INTEGER      NOT NULL,
                LASTSYNCDATE       TIMESTAMP,
				
				CONSTRAINT PK_LASTIMAPSYNC PRIMARY KEY (LASTIMAPSYNCID)
				);";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();
                #endregion

				// Committed only after every CREATE statement above has succeeded.
				tr.Commit();

			}
			catch
			{
				// tr stays null if Open or BeginTransaction failed, so there is nothing to roll
				// back. The exception is swallowed and the method returns normally, so
				// initializeDB continues with CreateGenerators.
				if (tr != null)
					tr.Rollback();
			}
			finally
			{
				// Runs on success and on failure alike, returning the connection to the pool.
				if (conn != null)
					conn.Close();
			}
		}

		/// <summary>
		/// Generators aanmaken.
		/// </summary>
		private void CreateGenerators()
		{
			FbConnection conn = null;
			FbTransaction tr = null;

			try
			{
				conn = new FbConnection(connectionString);
				conn.Open();

				tr = conn.BeginTransaction();
				string strSql;
				FbCommand cmd;

				// One generator per table key. Each name must match the one called by the matching
				// trigger in CreateTriggers, or creating that trigger fails and rolls back the
				// whole trigger step.
				strSql = "CREATE GENERATOR GEN_MAILFOLDER_FOLDERID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_EMAIL_EMAILID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_MAILACCOUNT_ACCOUNTID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_SIGNATURE_SIGNATUREID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_RULE_RULEID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_RULECON_CONDITIONID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_RULEAC_ACTIONID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_DOWNLIST_DOWNLISTID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "CREATE GENERATOR GEN_IMAPSYNC_IMAPSYNCID;";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				tr.Commit();
			}
			catch
			{
				if (tr != null)
					tr.Rollback();
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
		}

		/// <summary>
		/// Triggers aanmaken.
		/// </summary>
		private void CreateTriggers()
		{
			FbConnection conn = null;
			FbTransaction tr = null;

			try
			{
				conn = new FbConnection(connectionString);
				conn.Open();

				tr = conn.BeginTransaction();
				string strSql;
				FbCommand cmd;

				// Each trigger fills the key only when the insert leaves it null, so an explicitly
				// given ID is kept. Example: a new generator starts at 0, so the first insert with
				// a null FOLDERID gets GEN_ID(...,1) = 1 and the next gets 2.
				strSql = @"CREATE TRIGGER BI_MAILFOLDER_FOLDERID FOR MAILFOLDER
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.FOLDERID IS NULL) THEN
						  NEW.FOLDERID = GEN_ID(GEN_MAILFOLDER_FOLDERID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = @"CREATE TRIGGER BI_EMAIL_EMID FOR EMAIL
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.EMAILID IS NULL) THEN
						  NEW.EMAILID = GEN_ID(GEN_EMAIL_EMAILID, 1);
					END;";

				// Same pattern for EMAIL: EMAILID is assigned from GEN_EMAIL_EMAILID only when
				// left null.
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = @"CREATE TRIGGER BI_MAILACCOUNT_ACCOUNTID FOR MAILACCOUNT
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.ACCOUNTID IS NULL) THEN
						  NEW.ACCOUNTID = GEN_ID(GEN_MAILACCOUNT_ACCOUNTID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();


				strSql = @"CREATE TRIGGER BI_SIGNATURE_SIGNATUREID FOR SIGNATURE
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.SIGNATUREID IS NULL) THEN
						  NEW.SIGNATUREID = GEN_ID(GEN_SIGNATURE_SIGNATUREID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();



				strSql = @"CREATE TRIGGER BI_RULE_RULEID FOR RULE
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.RULEID IS NULL) THEN
						  NEW.RULEID = GEN_ID(GEN_RULE_RULEID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();


				strSql = @"CREATE TRIGGER BI_RULECON_CONDITIONID FOR RULECONDITION
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.RULECONDITIONID IS NULL) THEN
						  NEW.RULECONDITIONID = GEN_ID(GEN_RULECON_CONDITIONID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();


				strSql = @"CREATE TRIGGER BI_RULEAC_ACTIONID FOR RULEACTION
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.RULEACTIONID IS NULL) THEN
						  NEW.RULEACTIONID = GEN_ID(GEN_RULEAC_ACTIONID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();


				strSql = @"CREATE TRIGGER BI_DOWNLIST_DOWNLISTID FOR DOWNLOADLIST
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.DOWNLOADLISTID IS NULL) THEN
						  NEW.DOWNLOADLISTID = GEN_ID(GEN_DOWNLIST_DOWNLISTID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();


				// Last trigger in the step. All eight are committed together below, or rolled back
				// together if any one fails.
				strSql = @"CREATE TRIGGER BI_IMAPSYNC_IMAPSYNCID FOR LASTIMAPSYNC
					ACTIVE BEFORE INSERT POSITION 0
					AS
					BEGIN
					  IF (NEW.LASTIMAPSYNCID IS NULL) THEN
						  NEW.LASTIMAPSYNCID = GEN_ID(GEN_IMAPSYNC_IMAPSYNCID, 1);
					END;";

				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				tr.Commit();
			}
			catch
			{
				if (tr != null)
					tr.Rollback();
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
		}

		/// <summary>
		/// Foreign keys aanmaken.
		/// </summary>
		private void AddFKs()
		{
			FbConnection conn = null;
			FbTransaction tr = null;

			try
			{
				conn = new FbConnection(connectionString);
				conn.Open();

				tr = conn.BeginTransaction();
				string strSql;
				FbCommand cmd;

				// Links mail to its account. ACCOUNTID is nullable in EMAIL, so mail rows with a
				// null account pass the check.
				strSql = "ALTER TABLE EMAIL ADD CONSTRAINT FK_EMAIL_ACCOUNTID FOREIGN KEY (ACCOUNTID) REFERENCES MAILACCOUNT";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE EMAIL ADD CONSTRAINT FK_EMAIL_FOLDERID FOREIGN KEY (FOLDERID) REFERENCES MAILFOLDER";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE EMAIL ADD CONSTRAINT FK_EMAIL_ORGFOLDERID FOREIGN KEY (FOLDERID) REFERENCES MAILFOLDER";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE MAILFOLDER ADD CONSTRAINT FK_FOLDER_PARENTFOLDERID FOREIGN KEY (FOLDERID) REFERENCES MAILFOLDER";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				// The three signature columns each reference SIGNATURE. Because the columns are
				// nullable, an account may leave any of them unset.
				strSql = "ALTER TABLE MAILACCOUNT ADD CONSTRAINT FK_ACCOUNT_NEW_SIGNATUREID FOREIGN KEY (NEW_SIGNATUREID) REFERENCES SIGNATURE";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE MAILACCOUNT ADD CONSTRAINT FK_ACCOUNT_REPLY_SIGNATUREID FOREIGN KEY (REPLY_SIGNATUREID) REFERENCES SIGNATURE";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE MAILACCOUNT ADD CONSTRAINT FK_ACCOUNT_FWD_SIGNATUREID FOREIGN KEY (FWD_SIGNATUREID) REFERENCES SIGNATURE";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE RULE ADD CONSTRAINT FK_RULE_ACCOUNTID FOREIGN KEY (ACCOUNTID) REFERENCES MAILACCOUNT";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				// Conditions and actions both point at RULE, so a rule must exist before its
				// conditions or actions are inserted.
				strSql = "ALTER TABLE RULECONDITION ADD CONSTRAINT FK_RULECONDITION_RULEID FOREIGN KEY (RULEID) REFERENCES RULE";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE RULEACTION ADD CONSTRAINT FK_RULEACTION_RULEID FOREIGN KEY (RULEID) REFERENCES RULE";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				// DOWNLOADLIST and LASTIMAPSYNC both require an existing MAILACCOUNT row.
				strSql = "ALTER TABLE DOWNLOADLIST ADD CONSTRAINT FK_DOWNLIST_ACCOUNTID FOREIGN KEY (ACCOUNTID) REFERENCES MAILACCOUNT";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				strSql = "ALTER TABLE LASTIMAPSYNC ADD CONSTRAINT FK_IMAPSYNC_ACCOUNTID FOREIGN KEY (ACCOUNTID) REFERENCES MAILACCOUNT";
				cmd = new FbCommand(strSql, conn, tr);
				cmd.ExecuteNonQuery();

				// All constraints are committed as one unit, as in the other build steps.
				tr.Commit();
			}
			catch
			{
				if (tr != null)
					tr.Rollback();
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
		}
		#endregion

		/// <summary>
		/// Makes seeding repeatable: when the 'localfolders' row exists, nothing is inserted, so
		/// constructing DataAccess again does not duplicate folders.
		/// </summary>
		internal void initializeFolders()
		{
			if (folderExist())
				return;

			createDefaultFolder();
		}

		private bool folderExist()
		{
			FbConnection conn = null;			

			// Declared outside the try so the filled rows are still readable after finally has
			// closed the connection.
			DataTable dt = new DataTable();

			try
			{
				conn = new FbConnection(connectionString);
				conn.Open();


				// Looks up the internal FOLDERNAME rather than DISPLAYNAME, because display names
				// come from localised resources.
				string strSql = "SELECT FOLDERID FROM MAILFOLDER WHERE FOLDERNAME = 'localfolders';";
	
				FbDataAdapter da = new FbDataAdapter(strSql, conn);
				// There is no catch here, so a query failure propagates out through the
				// constructor after finally has closed the connection.
				da.Fill(dt);
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}

			//fetch result
			if (dt.Rows.Count >= 1)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Creates default folders in the database (localfolders + standard)
		/// </summary>
		private void createDefaultFolder()
		{
			//root
			int localfolderID; //record ID (autonumber/generator)

			// The root gets ParentFolderID -1 and AccountID -1. Since generated IDs start at 1, -1
			// never matches a real row.
			MailFolder folder = new MailFolder();
			folder.FolderName = "data";
			folder.DisplayName = "Root";
			folder.ParentFolderID = -1;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = false;
			folder.AccountID = -1;

			// Create returns the new record's ID, and that ID becomes the parent of the next
			// level.
			localfolderID = folder.Create(this); //root record ID

			//localfolders
			folder = new MailFolder();
			folder.FolderName = "localfolders";
			folder.DisplayName = Res.Strings.FOL_LOCALFOLDERS;
            // TreeSort is only set for this folder, as the prefix "02" followed by its display
            // name.
            folder.TreeSort = "02" + folder.DisplayName;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = true;
			folder.AccountID = -1;

			// localfolderID is reused and now holds the localfolders ID, which is the parent of
			// all six standard folders below.
			localfolderID = folder.Create(this); //localfolder record ID

			//inbox
			folder = new MailFolder();
			// Inbox, archive and trash are created with IsIncoming true; outbox, sent and draft
			// with false.
			folder.FolderName = "inbox";
			folder.DisplayName = Res.Strings.FOL_INBOX;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = true;
			folder.AccountID = -1;

			folder.Create(this);
           
			//archive
			folder = new MailFolder();
			folder.FolderName = "archive";
			folder.DisplayName = Res.Strings.FOL_ARCHIVE;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = true;
			folder.AccountID = -1;

			folder.Create(this);

			//outbox
			folder = new MailFolder();
			folder.FolderName = "outbox";
			folder.DisplayName = Res.Strings.FOL_OUTBOX;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = false;
			folder.AccountID = -1;

			folder.Create(this);

			//sent
			folder = new MailFolder();
			folder.FolderName = "sent";
			folder.DisplayName = Res.Strings.FOL_SENT;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = false;
			folder.AccountID = -1;

			folder.Create(this);

			//draft
			folder = new MailFolder();
			folder.FolderName = "draft";
			// The draft folder takes its display name from FOL_CONCEPT.
			folder.DisplayName = Res.Strings.FOL_CONCEPT;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = false;
			folder.AccountID = -1;

			folder.Create(this);

			//trash
			folder = new MailFolder();
			folder.FolderName = "trash";
			folder.DisplayName = Res.Strings.FOL_TRASH;
			folder.ParentFolderID = localfolderID;
			folder.IsImap = false;
			folder.IsStatic = true;
			folder.IsIncoming = true;
			folder.AccountID = -1;

			// Trash is the last default folder. Its ID is not kept, since no folder is created
			// beneath it.
			folder.Create(this);            
		}
    }
}
