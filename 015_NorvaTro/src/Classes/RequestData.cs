/*
 * Validates the parameters of one HTTP sync request and turns them into a read-only container
 * holding the command type, credentials, device, folder, date scope and deserialized appointment
 * or contact lists. All the work happens in the constructor. It checks fields in a fixed order and
 * reports each problem by throwing an exception whose message is a short code such as NOARG:user
 * or BAD_VERSION, so callers must catch it. Credentials are resolved to a user id through the
 * passed LocalDB before the command is dispatched, except for GET_USERS, and that LocalDB is
 * exposed afterwards through DB.
 */
#region

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NorvaTro.Classes.JSON;

#endregion

namespace NorvaTro.Classes
{
    #region Classes

    /// <summary>
    /// A class for storing the encapsulated appointment data.
    /// </summary>
    /// 

    // RequestData: Liest die Ã¼bermittelten Daten des CLients und transformiert sie in einen administrablen Datencontainer. Zuweisung des aktuellen Servers (Datenbank etc.)
    public class RequestData
    {
        #region Instance Variables

        private string _deviceId = "";
        private string _folderId = "";
        private string _userId = "";
        private string _username = "";
        private string _password = "";
        private RequestType _type;
        private string _transaction = "";
        private int _version = -1;
        /// <summary>
        /// Scope defaults to the widest possible range, and only SYNC_APPOINTMENTS narrows it.
        /// </summary>
        private DateTime _from = DateTime.MinValue;
        private DateTime _to = DateTime.MaxValue;
        private int _timezoneoffset;
        /// <summary>
        /// Both lists start empty, so commands other than the two sync commands expose empty lists
        /// rather than null.
        /// </summary>
        private List<Appointment> _data = new List<Appointment>();
        private List<Contact> _dataContacts = new List<Contact>();
        /// <summary>
        /// Stays null until the constructor's last step, so only a request that passed every check
        /// holds a database object.
        /// </summary>
        private LocalDB _db = null;

        #endregion Instance Variables

        #region Properties

        /// <summary>
        /// Gets the request command type
        /// </summary>
        public RequestType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the device ID of the request.
        /// </summary>
        public string DeviceID
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// Gets the folder ID of which to return the appointments
        /// </summary>
        public string FolderID
        {
            get { return _folderId; }
        }

        /// <summary>
        /// Gets the userId
        /// </summary>
        public string UserID
        {
            get { return _userId; }
        }

        /// <summary>
        /// Gets the username
        /// </summary>
        public string Username
        {
            get { return _username; }
        }

        /// <summary>
        /// Gets/sets the transaction ID
        /// </summary>
        /// 
        public string TransactionID
        {
            get { return _transaction; }
            // This is the only settable property; the constructor fills it only for the two
            // confirmation commands.
            set { _transaction = value; }
        }

        /// <summary>
        /// Gets the "from" time of the scope of the result.
        /// </summary>
        public DateTime ScopeFrom
        {
            get { return _from; }
        }

        /// <summary>
        /// Gets the "to" time of the scope of the result.
        /// </summary>
        public DateTime ScopeTo
        {
            get { return _to; }
        }

        /// <summary>
        /// Gets the data of appointments
        /// </summary>
        public List<Appointment> Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Gets the data of contacts
        /// </summary>
        public List<Contact> Data_Contacts
        {
            get { return _dataContacts; }
        }

        /// <summary>
        /// SQL Access Object
        /// </summary>
        public LocalDB DB
        {
            get { return _db; }
        }

        /// <summary>
        /// Gets the timezone offset
        /// </summary>
        public int TimezoneOffset
        {
            get { return _timezoneoffset; }
        }
		
		/// <summary>
		/// This is the only accepted protocol version, and any other number in the version
		/// parameter is rejected with BAD_VERSION.
		/// </summary>
		const int VERSION = 2;

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Parses the HttpRequest to create a data list.
        /// </summary>
        /// 
        public RequestData(System.Web.HttpRequest r, LocalDB db)
        {
            // Command is checked first because every later step branches on it.
            if (string.IsNullOrEmpty(r["command"]))
                throw new ArgumentException("NOARG:command");

            // PING is answered before any version or credential check by throwing an exception
            // whose message is PONG, so the reply travels through the caller's exception handling.
            if (r["command"].ToString() == "PING")
                throw new Exception("PONG");

            if (string.IsNullOrEmpty(r["version"]))
                throw new ArgumentException("NOARG:version");

            // Convert.ToInt32 throws a FormatException for non-numeric text, so a value like "abc"
            // fails with that exception rather than BAD_VERSION.
            if (Convert.ToInt32(r["version"]) != VERSION)
                throw new NotSupportedException("BAD_VERSION");

            // Every command except GET_USERS must authenticate here, before the switch runs, so an
            // unknown command sent with bad credentials reports BAD_USER rather than BAD_COMMAND.
            if (r["command"].ToString() != "GET_USERS")
            {
                if (string.IsNullOrEmpty(r["user"]))
                    throw new ArgumentException("NOARG:user");
                if (string.IsNullOrEmpty(r["pass"]))
                    throw new ArgumentException("NOARG:pass");

                // An empty or null result from GetUserId means the user/password pair was not
                // accepted and becomes BAD_USER.
                string uid = db.GetUserId(r["user"].ToString(), r["pass"].ToString());

				if (String.IsNullOrEmpty(uid))
					throw new Exception("BAD_USER");
				
                _userId = uid;
                _username = r["user"] ?? "";
                _password = r["pass"] ?? "";
            }

            // Maps the wire command string to RequestType, and each sync command then enforces its
            // own required fields.
            switch (r["command"].ToString())
            {
                case "LOGIN":
                    _type = RequestType.LOGIN;
                    break;

                case "SYNC_APPOINTMENTS":
                    _type = RequestType.SYNC;
                    if (string.IsNullOrEmpty(r["folderId"]))
                        throw new ArgumentException("NOARG:folderId");
                    if (string.IsNullOrEmpty(r["from"]))
                        throw new ArgumentException("NOARG:from");
                    if (string.IsNullOrEmpty(r["to"]))
                        throw new ArgumentException("NOARG:to");
                    if (string.IsNullOrEmpty(r["appdata"]))
                        throw new ArgumentException("NOARG:appdata");

                    _folderId = r["folderId"] ?? "";
                    // Both scope ends are parsed through JSHelper.Date and become ScopeFrom and
                    // ScopeTo.
                    _from = JSHelper.Date(r["from"]);
                    _to = JSHelper.Date(r["to"]);
                    // The appdata JSON replaces the empty default appointment list.
                    _data = Converter.DeserializeFromJson(r["appdata"]);
                    break;
                case "SYNC_CONTACTS":
                    _type = RequestType.SYNC_CONTACTS;
                    if (string.IsNullOrEmpty(r["folderId"]))
                        throw new ArgumentException("NOARG:folderId");
                    if (string.IsNullOrEmpty(r["contactdata"]))
                        throw new ArgumentException("NOARG:contactdata");

                    _folderId = r["folderId"] ?? "";
                    // The contactdata JSON replaces the empty default contact list.
                    _dataContacts = Converter.DeserializeFromJson_Contacts(r["contactdata"]);
                    break;
                case "SYNC_OK":
                    _type = RequestType.SYNC_CONFIRM;
                    if (string.IsNullOrEmpty(r["transactionId"]))
                        throw new ArgumentException("NOARG:transactionId");

                    _transaction = r["transactionId"] ?? "";
                    break;
                case "SYNC_CONTACTS_OK":
                    _type = RequestType.SYNC_CONTACTS_CONFIRM;
                    if (string.IsNullOrEmpty(r["transactionId"]))
                        throw new ArgumentException("NOARG:transactionId");

                    _transaction = r["transactionId"] ?? "";
                    break;
                case "GET_FOLDERS":
                    _type = RequestType.GET_FOLDERS;
                    break;
                case "GET_USERS":
                    _type = RequestType.GET_USERS;
                    break;
                case "GET_PHONETYPES":
                    _type = RequestType.GET_PHONETYPES;
                    break;
                case "GET_PHONES":
                    _type = RequestType.GET_PHONES;
                    break;
                default:
                    _type = RequestType.INVALID; //BAD_COMMAND
                    throw new ArgumentException("BAD_COMMAND");
            }

            // Device is required only after the command is known, and LOGIN and GET_USERS may omit
            // it.
            if (_type != RequestType.LOGIN && _type != RequestType.GET_USERS)
            {
                if (string.IsNullOrEmpty(r["device"]))
                    throw new ArgumentException("NOARG:device");
            }

            // A missing device becomes an empty string, which can only happen for LOGIN and
            // GET_USERS.
            _deviceId = r["device"] ?? "";

            // Keeps the caller's LocalDB so later handlers reach the same database through DB.
            _db = db;
        }

        #endregion Public Methods
    }

    #endregion Classes

} // end namespace NorvaTro.Classes
