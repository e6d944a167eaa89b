/*
 * Holds one user's login state: credentials, auto-login flags, database login data and the Sf_
 * login data. It saves that state as a single encrypted text record of fields separated by '§',
 * with Header first and Trailer last. All three writers build the fields in the same order and
 * encrypt them with the cipher from CreateAlgorithm. ReadSessionFromFile decrypts the record,
 * splits it and maps the fields back by position, so field order must stay identical in every
 * writer and in the reader. The two connection strings are built on first read, cached, and
 * rebuilt after ResetDbConnectionString.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using DAL;

using BLL.Trace;

namespace BLL
{
    namespace Config
    {
        /// <summary>
        /// This class manages the current Gartarel session. It holds all important information during
        /// a user login and all the data necessary to login automatically.
        /// A session can be written to file with all data or the auto login data. 
        /// </summary>
        public class LoginSession
        {
            private string userId = null;                   //the login of the user who should be automatically logged in
            private string userPassword = null;             //the login password of the user
            private bool autoUserLogin = false;             //if true autologin with this data
            private User actingUser = null;                 //the current as which the user works
            private bool autoNetworkLogin = false;          //if true, login to network database with network password automatically
            private string networkPassword = null;          //the password to connect to the network database (username und db name must be given in App)

            // ------------------------------------------------------------------
            /// <summary>
            /// Database name or alias. 
            /// </summary>
            public string DbName { get; set; }
            /// <summary>
            /// Read into DbConnectionString only when that string is built, so changing the login
            /// or password later has no effect until ResetDbConnectionString is called.
            /// </summary>
            public string DbUserLogin { get; set; }
            public string DbUserPassword { get; set; }
            /// <summary>
            /// Stored in a record as its integer value (field 9) and cast back when reading, so the
            /// numeric values of the enum members must stay stable between writing and reading.
            /// </summary>
            public App.DatabaseModes DbMode { get; set; }

            // ------------------------------------------------------------------
            public string Sf_User { get; set; }
            /// <summary>
            /// Sf_User and Sf_Password feed SfConnectionString the way DbUserLogin and
            /// DbUserPassword feed DbConnectionString; Sf_DbName is stored and restored as field
            /// 12.
            /// </summary>
            public string Sf_Password { get; set; }
            public string Sf_DbName { get; set; }

            // ------------------------------------------------------------------
            /// <summary>
            /// The first and last entries of a session file and its cipher (key and IV).
            /// </summary>
            public const string Header = "--------------------Gartarel-Session--------------------";
            /// <summary>
            /// Every writer appends this as the final field, after the connection strings, or
            /// directly after field 12 in GetSessionBytes.
            /// </summary>
            public const string Trailer = "----------------------------------------------------------";

            /// <summary>
            /// Returns a new Rijndael instance with a fixed 16-byte key and IV, so every writer and
            /// the reader build matching ciphers; callers may change settings such as padding on
            /// the returned object.
            /// </summary>
            public static SymmetricAlgorithm CreateAlgorithm()
            {
                // A new instance is made on each call, so the padding change in
                // ReadSessionFromFile never affects the writers.
                SymmetricAlgorithm alg = new RijndaelManaged();
                alg.Key = new byte[]{ 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
                alg.IV = new byte[]{ 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 0, 0, 1, 0 };
                return alg;
            }

            // ------------------------------------------------------------------
            private string dbConnectionString = null;
            /// <summary>
            /// Built once and cached: later reads return the same string until
            /// ResetDbConnectionString clears the cache.
            /// </summary>
            public string DbConnectionString {
                get {
                    // Null and the empty string both count as not built, which is how the empty
                    // assignment in ResetDbConnectionString forces a rebuild.
                    if ( string.IsNullOrEmpty( dbConnectionString ) ) {
                        string full_path = DbName;

                        // Only an absolute file path is accepted; an alias or relative name throws
                        // here, and the writers that embed this string then fail before opening
                        // the file.
                        if ( !System.IO.Path.IsPathRooted( full_path ) ) {
                            throw new Exception( "Using unrooted (alias) db-name in LoginSession.DbConnectionString. DbName: " + DbName );
                        }

                        // The port is looked up again each time the string is rebuilt, so a reset
                        // also picks up a changed port.
                        int gartarel_server_port = FirebirdServerDataLayer.FindFirebirdPort();
                        dbConnectionString = string.Format( "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8",
                            DbUserLogin, DbUserPassword, full_path, gartarel_server_port );
                    }
                    return dbConnectionString;
                }
            }

            /// <summary>
            /// Must be called if database was leaved, becaus database might change (Alias-Renaming)
            /// </summary>
            public void ResetDbConnectionString()
            {
                // Both caches are cleared together, so the next read of either property rebuilds
                // it from the current DbName and credentials.
                dbConnectionString = "";
                sfConnectionString = "";
            }

            // ------------------------------------------------------------------
            private string sfConnectionString = null;
            /// <summary>
            /// Same lazy caching and rooted-path rule as DbConnectionString. It uses the Sf_
            /// credentials and DbName, sets no ServerType, and adds a zero connection timeout with
            /// pooling switched off.
            /// </summary>
            public string SfConnectionString {
                get {
                    if ( string.IsNullOrEmpty( sfConnectionString ) ) {
                        string full_path = DbName;

                        if ( !System.IO.Path.IsPathRooted( full_path ) ) {
                            throw new Exception( "Using unrooted (alias) db-name in LoginSession.SfConnectionString. DbName: " + DbName );
                        }

                        int gartarel_server_port = FirebirdServerDataLayer.FindFirebirdPort();
                        sfConnectionString = string.Format( "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;Charset=UTF8;Connection timeout=0;Pooling=false;",
                            Sf_User, Sf_Password, full_path, gartarel_server_port );
                    }
                    return sfConnectionString;
                }
            }

            
            
            /// <summary>
            /// Reads a file with session data and builds up a session from this data
            /// </summary>
            /// <param name="path">file path in which session data is saved</param>
            /// <returns>session object with all data from the input file</returns>
            static public LoginSession ReadSessionFromFile( string path )
            {
                // Every field starts with a default, so a record without the optional database or
                // Sf_ blocks still yields a session with empty values there. The session is
                // returned only if reading ends without an exception.
                LoginSession session = new LoginSession();
                bool file_ok = true;
                string userId = "";
                string userPassword = "";
                bool autoUserLogin = false;
                bool autoNetworkLogin = false;
                string networkPassword = "";
                
                string db_name = "";
                string db_user = "";
                string db_pw = "";
                // Used when the record has no database block.
                App.DatabaseModes db_mode = App.DatabaseModes.AccessFileDB;
                
                string sf_user = "";
                string sf_pw = "";
                string sf_db = "";

                FileStream session_file = null;
                try {
                    SymmetricAlgorithm alg = CreateAlgorithm();
                    // With zero padding the decryptor removes no padding bytes, so any trailing
                    // bytes stay in the last field, after the trailer text.
                    alg.Padding = PaddingMode.Zeros;

                    // A missing or unreadable file throws here, and the method returns null.
                    session_file = File.Open( path, FileMode.Open, FileAccess.Read );
                    ICryptoTransform enc = alg.CreateDecryptor();
                    CryptoStream accum = new CryptoStream( session_file, enc, CryptoStreamMode.Read );
                    StreamReader reader = new StreamReader( accum );

                    // The whole decrypted text is read at once, which is why the file can be
                    // closed directly afterwards.
                    string content = reader.ReadToEnd();
                    session_file.Close();
                    // A '§' inside any stored value would shift every later field by one position.
                    char[] splitchar = new char[] { '§' }; //a chararacter that is very unlikely to be typed as a login password

                    string[] data = content.Split( splitchar );
                    // With fewer than six parts, the indexing below throws and the catch makes the
                    // method return null.
                    if ( data.Length < 6 )
                        file_ok = false;
                    if ( data[ 0 ] != Header )
                        file_ok = false;
                    if ( data[ 1 ] == string.Empty )
                        file_ok = false;

                    userId = data[ 1 ];
                    userPassword = data[ 2 ];
                    // bool.Parse accepts "true" or "false" in any letter case; any other text
                    // throws, so the whole read fails and returns null.
                    autoUserLogin = bool.Parse( data[ 3 ] );
                    autoNetworkLogin = bool.Parse( data[ 4 ] );
                    networkPassword = data[ 5 ];

                    // Fields 6 to 9 hold DbName, DbUserLogin, DbUserPassword and DbMode; all three
                    // writers produce them.
                    if ( data.Length > 7 ) {
                        db_name = data[ 6 ];
                        db_user = data[ 7 ];
                        db_pw = data[ 8 ];
                        // Non-numeric text makes Convert.ToInt32 throw, and the read returns null.
                        db_mode = (App.DatabaseModes)Convert.ToInt32( data[ 9 ] );
                    }

                    // Fields 10 to 12 hold the Sf_ values. A GetSessionBytes record has 14 parts
                    // (header, twelve values, trailer) and passes this check.
                    if ( data.Length > 11 ) {
                        sf_user = data[ 10 ];
                        sf_pw = data[ 11 ];
                        sf_db = data[ 12 ];
                    }

                    // Records from the file writers carry the two connection strings at 13 and 14.
                    // A GetSessionBytes record has the trailer at 13 and skips this block.
                    if ( data.Length > 14 ) {
                        string db_connectionString = data[ 13 ];
                        string sf_connectionString = data[ 14 ];
                    }

                    file_ok = true;
                }
                catch ( Exception ) {
                    // Closing is wrapped so that a second failure cannot escape the catch block.
                    try {
                        if ( session_file != null )
                            session_file.Close();
                    }
                    catch ( Exception ) {
                    }
                    file_ok = false;
                }
                //create session if file could be read checked

                if ( file_ok ) {
                    // Assigned straight to the private fields of the new instance.
                    session.userId = userId;
                    session.userPassword = userPassword;
                    session.autoUserLogin = autoUserLogin;
                    session.autoNetworkLogin = autoNetworkLogin;
                    session.networkPassword = networkPassword;

                    // The connection string caches stay null, so both strings are built fresh from
                    // these values on first use.
                    session.DbName = db_name;
                    session.DbUserLogin = db_user;
                    session.DbUserPassword = db_pw;
                    session.DbMode = db_mode;

                    session.Sf_User = sf_user;
                    session.Sf_Password = sf_pw;
                    session.Sf_DbName = sf_db;

                    return session;
                } else
                    return null;
            }
            // ----------------------------------------------------------

            /// <summary>
            /// Writes the data of this object in a file, from which it can be read.
            /// Will be used for saving the auto login data.
            /// </summary>
            /// <param name="path">the file path for the session file</param>
            /// <param name="newNetworkPassword">the new network password of the server</param>
            public void WriteSessionFile( string path, string newNetworkPassword )
            {
                // Writes the current state to path. Credentials come from the application's acting
                // user and the network password comes from the parameter.
                FileStream session_file = null;
                try {
                    User u = null;
                    // Credentials are written only when auto login is on and both UserId and
                    // UserPassword are set. Otherwise u stays null, appending null adds nothing,
                    // and fields 1 and 2 are empty.
                    if ( AutoUserLogin && !string.IsNullOrEmpty( UserId ) && !string.IsNullOrEmpty( UserPassword ) )
                        u = App.Instance.GetActingUser();

                    string data = Header;
                    data += "§";
                    data += ( u != null ) ? u.Login : null;
                    data += "§";
                    data += ( u != null ) ? u.Password : null;
                    data += "§";
                    // Field 3 follows App.LoginSession, which may be a different object than this
                    // one; it is "false" when that is null.
                    data += ( App.LoginSession != null && App.LoginSession.AutoUserLogin == true ) ? "true" : "false";
                    data += "§";
                    // Field 4 is always "true".
                    data += ( true ) ? "true" : "false";
                    data += "§";
                    // Field 5 is the parameter; this object's networkPassword is neither written
                    // nor changed.
                    data += newNetworkPassword;
                    data += "§";
                    data += DbName;
                    data += "§";
                    data += DbUserLogin;
                    data += "§";
                    data += DbUserPassword;
                    data += "§";
                    data += (int)DbMode;
                    data += "§";
                    data += Sf_User;
                    data += "§";
                    data += Sf_Password;
                    data += "§";
                    data += Sf_DbName;
                    data += "§";
                    // These getters may build and cache the strings. An unrooted DbName throws
                    // here, before the file is opened, so an existing session file is left
                    // untouched.
                    data += DbConnectionString;
                    data += "§";
                    data += SfConnectionString;
                    data += "§";
                    data += Trailer; //This last entry prevents a readout exception of the login password if file is modified. A readout exception will cause the software to crash. 

                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                    // Missing parent directories are created before the file is opened.
                    string dir = System.IO.Path.GetDirectoryName( path );

                    if ( !System.IO.Directory.Exists( dir ) )
                        System.IO.Directory.CreateDirectory( dir );

                    // FileMode.Create truncates an existing file, so a failure after this line can
                    // leave it empty or partly written.
                    session_file = File.Open( path, FileMode.Create, FileAccess.Write );

                    // The writer keeps the cipher's default padding, while the reader switches to
                    // zero padding.
                    SymmetricAlgorithm alg = CreateAlgorithm();
                    ICryptoTransform enc = alg.CreateEncryptor();
                    CryptoStream accum = new CryptoStream( session_file, enc, CryptoStreamMode.Write );
                    byte[] crypt = encoding.GetBytes( data );
                    accum.Write( crypt, 0, crypt.Length );
                    // FlushFinalBlock encrypts and writes the last padded block; without it the
                    // end of the record would be missing from the file.
                    accum.FlushFinalBlock();
                    accum.Close();
                    session_file.Close();
                }
                catch ( Exception ex ) {
                    if ( session_file != null )
                        session_file.Close();
                    // The failure is logged with a message meant for the user. Nothing is
                    // rethrown, so callers cannot tell whether the write succeeded.
                    Tracer.Instance.WriteLine( "Error during creation of session file " + ex.ToString(),
                        Tracer.MessageTypes.FailureAudit, "An error occured during the saving of your auto login data. Propably you need to enter your loginname/password again, when you start Gartarel." );
                }
            }

            // ------------------------------------------------------------------
            /// <summary>
            /// Same as WriteSessionFile() but saves the user and network password stored in this session. 
            /// </summary>
            public void WriteSessionNew( string path )
            {
                // Uses the same layout and rules as WriteSessionFile. Fields 1, 2 and 5 come from
                // this object's userId, userPassword and networkPassword, with no condition on
                // AutoUserLogin.
                FileStream session_file = null;
                try {
                    string data = Header;
                    data += "§";
                    data += userId;
                    data += "§";
                    data += userPassword;
                    data += "§";
                    data += ( App.LoginSession != null && App.LoginSession.AutoUserLogin == true ) ? "true" : "false";
                    data += "§";
                    data += ( true ) ? "true" : "false";
                    data += "§";
                    data += networkPassword;
                    data += "§";
                    data += DbName;
                    data += "§";
                    data += DbUserLogin;
                    data += "§";
                    data += DbUserPassword;
                    data += "§";
                    data += (int)DbMode;
                    data += "§";
                    data += Sf_User;
                    data += "§";
                    data += Sf_Password;
                    data += "§";
                    data += Sf_DbName;
                    data += "§";
                    data += DbConnectionString;
                    data += "§";
                    data += SfConnectionString;
                    data += "§";
                    data += Trailer; //This last entry prevents a readout exception of the login password if file is modified. A readout exception will cause the software to crash. 

                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                    string dir = System.IO.Path.GetDirectoryName( path );

                    if ( !System.IO.Directory.Exists( dir ) )
                        System.IO.Directory.CreateDirectory( dir );

                    session_file = File.Open( path, FileMode.Create, FileAccess.Write );

                    SymmetricAlgorithm alg = CreateAlgorithm();
                    ICryptoTransform enc = alg.CreateEncryptor();
                    CryptoStream accum = new CryptoStream( session_file, enc, CryptoStreamMode.Write );
                    byte[] crypt = encoding.GetBytes( data );
                    accum.Write( crypt, 0, crypt.Length );
                    accum.FlushFinalBlock();
                    accum.Close();
                    session_file.Close();
                }
                catch ( Exception ex ) {
                    if ( session_file != null )
                        session_file.Close();
                    Tracer.Instance.WriteLine( "Error during creation of session file " + ex.ToString(),
                        Tracer.MessageTypes.FailureAudit, "An error occured during the saving of your auto login data. Propably you need to enter your loginname/password again, when you start Gartarel." );
                }
            }

            // ------------------------------------------------------------------
            /// <summary>
            /// Same as WriteSessionNew() but returns the encrypted session data as a byte array, without the connection strings.
            /// </summary>
            public byte[] GetSessionBytes()
            {
                // Builds the same record without the two connection strings, so an unrooted DbName
                // does not throw here. The encrypted bytes are returned instead of being written
                // to a file.
                MemoryStream session_stream = new MemoryStream();
                try {
                    string data = Header;
                    data += "§";
                    data += userId;
                    data += "§";
                    data += userPassword;
                    data += "§";
                    // Field 3 is always "false" here, so a session read back from these bytes has
                    // AutoUserLogin false.
                    data += "false";
                    data += "§";
                    data += ( true ) ? "true" : "false";
                    data += "§";
                    data += networkPassword;
                    data += "§";
                    data += DbName;
                    data += "§";
                    data += DbUserLogin;
                    data += "§";
                    data += DbUserPassword;
                    data += "§";
                    data += (int)DbMode;
                    data += "§";
                    data += Sf_User;
                    data += "§";
                    data += Sf_Password;
                    data += "§";
                    data += Sf_DbName;
                    data += "§";
                    data += Trailer; //This last entry prevents a readout exception of the login password if file is modified. A readout exception will cause the software to crash. 

                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

                    SymmetricAlgorithm alg = CreateAlgorithm();
                    ICryptoTransform enc = alg.CreateEncryptor();
                    CryptoStream accum = new CryptoStream( session_stream, enc, CryptoStreamMode.Write );
                    byte[] crypt = encoding.GetBytes( data );
                    accum.Write( crypt, 0, crypt.Length );
                    accum.FlushFinalBlock();
                    accum.Close();
                    session_stream.Close();
                    // MemoryStream.ToArray still returns the contents after Close, so the buffer
                    // is read only after the crypto stream has flushed its final block.
                    return session_stream.ToArray();
                }
                catch ( Exception ex ) {
                    Tracer.Instance.WriteLine( "Error during creation of session file " + ex.ToString(),
                        Tracer.MessageTypes.FailureAudit, "An error occured during the saving of your auto login data. Propably you need to enter your loginname/password again, when you start Gartarel." );

                    // Null signals failure; the cause is only in the trace output.
                    return null;
                }
            }

            
            
            // ------------------------------------------------------------------
            public User ActingUser
            {
                // Not part of any session record; WriteSessionFile asks App for the acting user
                // instead of reading this.
                get { return actingUser; }
                set { actingUser = value; }
            }


            // ------------------------------------------------------------------
            public string UserId
            {
                get { return userId; }
                set { userId = value; }
            }

            // ------------------------------------------------------------------
            public string UserPassword
            {
                get { return userPassword; }
                set { userPassword = value; }
            }
            // ------------------------------------------------------------------
            public bool AutoUserLogin
            {
                // Decides whether WriteSessionFile includes the acting user's credentials, while
                // field 3 of its records follows App.LoginSession instead.
                get { return autoUserLogin; }
                set { autoUserLogin = value; }
            }
            // ------------------------------------------------------------------
            public string NetworkPassword
            {
                // Written as field 5 by WriteSessionNew and GetSessionBytes; WriteSessionFile
                // writes its parameter instead.
                get { return networkPassword; }
                set { networkPassword = value; }
            }
            // ------------------------------------------------------------------
            public bool AutoNetworkLogin
            {
                // Restored from field 4 when reading; every writer stores "true" there, whatever
                // this value is.
                get { return autoNetworkLogin; }
                set { autoNetworkLogin = value; }
            }
        }

    }
}
