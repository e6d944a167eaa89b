/*
 * Handles one request per call, chosen by the 'command' parameter. It first checks that the three
 * required parameters are present. It then builds a settings object and a result object, and a
 * GSyncService that receives both along with the Application state and the session id. It connects
 * to Firebird and reads the user's stored sync configuration string before any branch runs. Each
 * branch writes its answer through OutputHelper and calls Response.End, whose ThreadAbortException
 * the first catch swallows. SYNC_ALL splits the configuration into appointment and contact folder
 * pairs, stores scope dates and progress divisors on the shared settings, and runs the per-folder
 * sync calls between startLogger and endLogger.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Threading;
using Google.GData.Client;
using Google.Contacts;


using System.IO;
using SyncService.Classes;

namespace GoogleSyncService
{
    public class Service : System.Web.UI.Page
    {
        /// <summary>
        /// Handed to the GSyncService constructor and filled in afterwards; the folder, scope and
        /// divisor fields are reassigned before each sync call.
        /// </summary>
        private GSyncServiceSettings gsettings;
        /// <summary>
        /// The same instance given to gss is the one SYNC_ALL writes to the response.
        /// </summary>
        private GSyncServiceResult gresult;
        private GSyncService gss;
        /// <summary>
        /// Request-supplied prefix for the Application keys prozent, text and url that the status
        /// page reads; Application is shared by the whole application, so the prefix is what keeps
        /// requests apart.
        /// </summary>
        private String sessionid;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Progress entries are reset before validation, so the status page shows a fresh state
            // even if this request fails at once. A missing sessionid concatenates as an empty
            // prefix, making the keys plain 'prozent', 'text' and 'url'.
            sessionid = Request["sessionid"];
            Application[sessionid + "prozent"] = "0";
            Application[sessionid + "text"] = Resources.Strings.INITIALIZING;
            Application[sessionid + "url"] = "";

            try
            {
                #region Parameter
                // Only these three are required; googleuser may be absent, leaving googleUsername
                // null until SYNC_ALL overwrites it from the stored configuration.
                if(String.IsNullOrEmpty(Request["command"])) throw new ArgumentException("No 'command'");
                if(String.IsNullOrEmpty(Request["pimerouser"])) throw new ArgumentException("No 'pimerouser' specified");
                if(String.IsNullOrEmpty(Request["pimeropass"])) throw new ArgumentException("No 'pimeropass' specified");
                #endregion

                gsettings = new GSyncServiceSettings();
                gresult = new GSyncServiceResult();
                gss = new GSyncService(gsettings, gresult, Application, sessionid);

                gsettings.gartarelUsername = Request["pimerouser"];
                gsettings.gartarelPassword = Request["pimeropass"];
                gsettings.googleUsername = Request["googleuser"];

                // Runs before every command, including LOGIN_CHECK, so a connection failure
                // reaches the generic catch.
                gss.connectToFirebird();

                // Fetched for every command, so wrong credentials throw here; LOGIN_CHECK
                // therefore answers LOGIN_SUCCESSFUL only when the lookup found a matching row.
                String googleSyncString = getGoogleSyncString();

                String command = Request["command"];

                //LOGIN_CHECK
                if(command == "LOGIN_CHECK")
                {
                    OutputHelper.WriteMessage(Response, "LOGIN_SUCCESSFUL");
                    Response.End();
                    return;
                }

                //GET_GOOGLE_SYNC_STRING
                if(command == "GET_GOOGLE_SYNC_STRING")
                {
                    OutputHelper.WriteMessage(Response, googleSyncString);
                    Response.End();
                    return;
                }

                //GET_GOOGLE_SYNC_INFO
                if(command == "GET_GOOGLE_SYNC_INFO")
                {
                    String result = "";
                    //GoogleSyncString -> Custom1---Benutzername---Termine aktiv---uncc---0---CalFolder1$$$CalFolder2$$$CalFolder3---Kontakte aktiv---uncc---0---KonFolder1$$$KonFolder2$$$KonFoldern
                    //ServiceInfoString
                    String[] parts = googleSyncString.Split(new string[] {"---"}, StringSplitOptions.None);

                    // Exactly eight fields are required. An empty configuration splits to one
                    // element, so it yields NO_SYNC_CONFIG like any other field count.
                    if(parts.Count() == 8)
                    {
                        // Output is googleUser---apptPairs---contactPairs, each pair written as
                        // localName%%%googleName§§§, or 0 when a list is empty. Example: two
                        // appointment pairs and no contact pairs give 'u---A%%%§§§B%%%§§§---0';
                        // the appointment Google names are blank.
                        result = parts[0] + "---";

                        // Empty entries are dropped, so a trailing or doubled $$$ produces no
                        // pair. Each remaining entry must contain %%%, or reading sparts[1]
                        // throws.
                        String[] subparts = parts[5].Split(new string[] { "$$$" }, StringSplitOptions.RemoveEmptyEntries);
                        for(int i = 0; i < subparts.Count(); i++)
                        {
                            String[] sparts = subparts[i].Split(new string[] { "%%%" }, StringSplitOptions.None);
                            result += gss.localDB.getGartarelFolderName(sparts[0]) + "%%%";
                            // getGoogleApptFolderName always returns an empty string, so the
                            // Google half of every appointment pair stays blank.
                            result += getGoogleApptFolderName(parts[0], parts[1], sparts[1]) + "§§§";
                        }
                        if(subparts.Count() == 0) result += "0";

                        result += "---";

                        subparts = parts[7].Split(new string[] { "$$$" }, StringSplitOptions.RemoveEmptyEntries);
                        for(int i = 0; i < subparts.Count(); i++)
                        {
                            String[] sparts = subparts[i].Split(new string[] { "%%%" }, StringSplitOptions.None);
                            result += gss.localDB.getGartarelFolderName(sparts[0]) + "%%%";
                            // Unlike the appointment case, this makes one live Contacts request
                            // per pair, and any failure ends the whole command with the
                            // folder-not-existing message.
                            result += getGoogleContactFolderName(parts[0], parts[1], sparts[1]) + "§§§";
                        }
                        if(subparts.Count() == 0) result += "0";
                    }
                    else
                    {
                        result = "NO_SYNC_CONFIG";
                    }

                    OutputHelper.WriteMessage(Response, result);
                    Response.End();
                    return;
                }

                //GET_GARTAREL_APPT_FOLDERS
                if(command == "GET_GARTAREL_APPT_FOLDERS")
                {
                    DataTable table = gss.GetApptFoldersForUser(gsettings.gartarelUserId);
                    // The third argument tags where the folder list came from; the Google branches
                    // pass GOOGLE instead.
                    OutputHelper.WriteFolderList(Response, table, "GARTAREL");
                    Response.End();
                    return;
                }

                //GET_GARTAREL_CONTACT_FOLDERS
                if(command == "GET_GARTAREL_CONTACT_FOLDERS")
                {
                    DataTable table = gss.GetContactFoldersForUser(gsettings.gartarelUserId);
                    OutputHelper.WriteFolderList(Response, table, "GARTAREL");
                    Response.End();
                    return;
                }

                //GET_GOOGLE_APPT_FOLDERS
                if(command == "GET_GOOGLE_APPT_FOLDERS")
                {
                    DataTable table = gss.GetGoogleApptFoldersForUser();
                    OutputHelper.WriteFolderList(Response, table, "GOOGLE");
                    Response.End();
                    return;
                }

                //GET_GOOGLE_CONTACT_FOLDERS
                if(command == "GET_GOOGLE_CONTACT_FOLDERS")
                {
                    DataTable table = gss.GetGoogleContactFoldersForUser();
                    OutputHelper.WriteFolderList(Response, table, "GOOGLE");
                    Response.End();
                    return;
                }

                //RESULT_TEST
                if(command == "RESULT_TEST")
                {
                    //Test GSyncServiceResult
                    GSyncServiceResult result = new GSyncServiceResult();

                    //contacts google
                    SyncResultList list = new SyncResultList();
                    // Builds a fixed GSyncServiceResult with one list per category and writes it.
                    // This exercises the result writer without reading either data store.
                    list.foldername = "System Group: My Contacts";
                    list.lNew.Add(new SyncResultListEntry("GN Max Muster", "Firma MM"));
                    list.lNew.Add(new SyncResultListEntry("GN Erika Beispiel", "Firma EB"));
                    list.lUpdate.Add(new SyncResultListEntry("GU Jonas Beispiel", "Firma JB"));
                    list.lDelete.Add(new SyncResultListEntry("GD Karl Probe", "Firma KP"));
                    result.lContactsGoogle.Add(list);

                    //contacts gartarel
                    list = new SyncResultList();
                    list.foldername = "Kontakte";
                    list.lNew.Add(new SyncResultListEntry("PN Max Muster", "Firma MM"));
                    list.lNew.Add(new SyncResultListEntry("PN Erika Beispiel", "Firma MM"));
                    list.lUpdate.Add(new SyncResultListEntry("PU Jonas Beispiel", "Firma MM"));
                    list.lDelete.Add(new SyncResultListEntry("PD Karl Probe", "Firma MM"));
                    result.lContactsGartarel.Add(list);

                    //appts google
                    list = new SyncResultList();
                    list.foldername = "m.muster@mail.example";
                    list.lNew.Add(new SyncResultListEntry("GN Schwimmen", "Di. 25.1. 10:00 - 11:00"));
                    list.lNew.Add(new SyncResultListEntry("GN Urlaub", "Di. 25.1. 10:00 - 11:00"));
                    list.lUpdate.Add(new SyncResultListEntry("GU Arztbesucht", "Di. 25.1. 10:00 - 11:00"));
                    list.lDelete.Add(new SyncResultListEntry("GD Geburtstagsfeier", "Di. 25.1. 10:00 - 11:00"));
                    result.lApptsGoogle.Add(list);

                    //appts gartarel
                    list = new SyncResultList();
                    list.foldername = "GartarelKalender";
                    list.lNew.Add(new SyncResultListEntry("PN Schwimmen", "Di. 25.1. 10:00 - 11:00"));
                    list.lNew.Add(new SyncResultListEntry("PN Urlaub", "Di. 25.1. 10:00 - 11:00"));
                    list.lUpdate.Add(new SyncResultListEntry("PU Arztbesucht", "Di. 25.1. 10:00 - 11:00"));
                    list.lDelete.Add(new SyncResultListEntry("PD Geburtstagsfeier", "Di. 25.1. 10:00 - 11:00"));
                    result.lApptsGartarel.Add(list);

                    OutputHelper.WriteGSyncServiceResult(Response, result);
                    Response.End();
                    return;
                }

                //STORE_USER_CONSENT
                if(command == "STORE_USER_CONSENT")
                {
                    string tokenResponse = Request["tokenResponse"];
                    // tokenResponse is passed on as received, even when absent, and whatever
                    // string StoreUserConsent returns is echoed back.
                    OutputHelper.WriteMessage(Response, gss.StoreUserConsent(tokenResponse));
                    Response.End();
                    return;
                }

                //TEST_USER_CONSENT
                if (command == "TEST_USER_CONSENT")
                {
                    OutputHelper.WriteMessage(Response, gss.TestUserConsent());
                    Response.End();
                    return;
                }


                //Sync All
                if(command == "SYNC_ALL")
                {
                    // A null column value has already become an empty string through ToString, so
                    // both cases stop here with NO_SYNC_CONFIG.
                    if(googleSyncString.Equals("")) 
                    {
                        OutputHelper.WriteMessage(Response, "NO_SYNC_CONFIG");
                        Response.End();
                        return;
                    }
                    else
                    {
                        string[] googleSync = googleSyncString.Split(new String[] { "---" }, StringSplitOptions.None);
                        // Unlike GET_GOOGLE_SYNC_INFO, more than eight fields are accepted here;
                        // only fewer is an error.
                        if (googleSync.Count()<8) throw new Exception(Resources.Strings.UNKNOWN_SYNCSTRING);

                        // Replaces the googleuser request parameter with the account stored in the
                        // configuration.
                        gsettings.googleUsername = googleSync[0];

                        bool sync_appts = false;
                        bool sync_contacts = false;

                        // Fields 2 and 6 enable appointments and contacts. Each enabled category
                        // adds one to divpercent_appt_contact, so enabling both adds 2.
                        if (googleSync[2] == "1")
                        {
                            sync_appts = true;
                            gsettings.divpercent_appt_contact++;
                        }

                        if (googleSync[6] == "1")
                        {
                            sync_contacts = true;
                            gsettings.divpercent_appt_contact++;
                        }

                        // Fields 3 and 4 are week counts, parsed with the current culture. For
                        // example, 2 and 4 give a window from 14 days back to 28 days ahead.
                        double scopeStart = Double.Parse(googleSync[3]);
                        double scopeEnd = Double.Parse(googleSync[4]);

                        gsettings.scopeStartDate = DateTime.Now.AddDays(scopeStart * -7);
                        gsettings.scopeEndDate = DateTime.Now.AddDays(scopeEnd * 7);
                        // A count of 54 weeks or more switches off that side of the window; the
                        // date is still computed but flagged as unused.
                        gsettings.noScopeStart = Double.Parse(googleSync[3]) >= 54;
                        gsettings.noScopeEnd = Double.Parse(googleSync[4]) >= 54;

                        // Logging starts here, so the SyncAppts and SyncContacts elements nest
                        // inside it until endLogger closes it.
                        gss.startLogger();

                        //Sync Appts
                        if (sync_appts)
                        {
                            // Each entry has the form localFolder%%%googleFolder, and the entry
                            // count becomes the folder divisor while these folders run.
                            String[] calThisInst = googleSync[5].Split(new string[] { "$$$" }, StringSplitOptions.RemoveEmptyEntries);
                            gsettings.divpercent_folders = calThisInst.Count();
                            gss.logger.WriteStartElement("SyncAppts");
                            for (int i = 0; i < calThisInst.Count(); i++)
                            {
                                string[] splitsub = calThisInst[i].Split(new string[] { "%%%" }, StringSplitOptions.None);
                                // sync_appts takes its folders from gsettings, so these two fields
                                // are set before each call; the same settings object is reused for
                                // every pair.
                                gsettings.gartarelCalendarFolder = splitsub[0]; //CalFolder1
                                gsettings.googleCalendarFolder = splitsub[1]; //CalFolder2
                                gss.sync_appts(); //sync folder 
                            }
                            gss.logger.WriteEndElement();
                        }

                        // Sync Contacts
                        if (sync_contacts)
                        {
                            String[] conThisInst = googleSync[7].Split(new string[] { "$$$" }, StringSplitOptions.RemoveEmptyEntries);
                            // Replaces the appointment folder count set above with the contact
                            // folder count.
                            gsettings.divpercent_folders = conThisInst.Count();
                            gss.logger.WriteStartElement("SyncContacts");
                            for (int i = 0; i < conThisInst.Count(); i++)
                            {
                                string[] splitsub = conThisInst[i].Split(new string[] { "%%%" }, StringSplitOptions.None);
                                gsettings.gartarelContactFolder = splitsub[0];
                                gsettings.googleContactFolder = splitsub[1];
                                gss.sync_contacts(); //sync folder 
                            }
                            gss.logger.WriteEndElement();
                        }

                        gss.endLogger();

                        // Set only after both phases finish, which is when the status page reports
                        // 100.
                        Application[sessionid + "prozent"] = "100";
                        Application[sessionid + "text"] = Resources.Strings.FINISHED;

                        OutputHelper.WriteGSyncServiceResult(Response, gresult);
                        Response.End();
                        return;
                    }
                }

                // Reached when no branch matched; the command comparisons are case-sensitive.
                OutputHelper.WriteMessage(Response, "UNKNOWN_COMMAND");
                Response.End();
            }
            catch (ThreadAbortException) { /* ignore thread interruption, comes from Response.End() in other function*/ }
            catch(Google.GData.Client.GDataRequestException gdataException)
            {
                // The logger is opened only to record this exception if SYNC_ALL had not started
                // it yet.
                if(gss.logger == null) gss.startLogger();
                gss.logger.WriteException(gdataException);
                // ResponseString is the reply body from Google, appended after the localized error
                // text.
                OutputHelper.WriteMessage(Response, Resources.Strings.GOOGLE_ERROR+"\r\n"+gdataException.ResponseString+"\r\n");
                gss.endLogger();
            }
            catch (Exception ex) 
            {
                OutputHelper.WriteException(Response, ex);
                // gss is still null when parameter validation failed, so those errors go only to
                // the response and are not logged.
                if(gss != null)
                {
                    if(gss.logger == null) gss.startLogger();
                    gss.logger.WriteException(ex);
                    gss.endLogger();
                }
            }
        }


        /// <summary>
        /// Always returns an empty string and ignores the credentials and folderid.
        /// </summary>
        private String getGoogleApptFolderName(String googleUsername, String googlePassword, String folderid)
        {
            // Don't implement. IPhone Fire Exception -> IPhone won't load Cal client
            return "";
        }

        /// <summary>
        /// Fetches a contact group by its URI with the given credentials and returns its title,
        /// with the 'System Group: ' prefix removed. Any error, including a malformed URI, is
        /// replaced by one localized not-existing message, and the original exception is dropped.
        /// </summary>
        private String getGoogleContactFolderName(String googleUsername, String googlePassword, String folderid)
        {
            try
            {
                RequestSettings settings = new RequestSettings("GSyncService", googleUsername, googlePassword);
                ContactsRequest cr = new ContactsRequest(settings);
                Group group = cr.Retrieve<Group>(new Uri(folderid));
                return group.Title.Replace("System Group: ", "");
            }
            catch (Exception)
            {
                throw new Exception(Resources.Strings.GOOGLE_CONTACTS_FOLDER_NOT_EXISTING);
            }
        }

        /// <summary>
        /// Looks up the requesting user in the local Firebird database and returns its
        /// XConfigGoogle column, the '---'-separated configuration the commands above parse. Throws
        /// a localized error when no row matches the credentials.
        /// </summary>
        private String getGoogleSyncString()
        {
            FbConnection myConnection = null;

            String firebirdinstString = "9.2"; //MajorMinor - string sample 10.1 ;  9.2 - steht im Config file neben Exe o. Customizing, "technischer Root-Pfad"

            // Placeholders are {0} user, {1} password, {2} database file and {3} port; the server
            // is always reached on the loopback address.
            String connectionString = "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";

            String firebirdinstVersion = firebirdinstString.Replace(".", ""); //MajorMinor - toString "PIMEROSERVER_10" "PIMEROSERVER_92"; hängt von firebirdinstString ab
            String localServerPath = "";
            String commonAppIn = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData).ToString();
            String commonapp = Path.Combine(commonAppIn, "talbelio\\Gartarel\\9.2");

            // With an empty localServerPath and version '92', this yields PIMEROSERVER_92.FDB.
            String serverDbName = string.Format("{0}PIMEROSERVER_{1}.FDB", localServerPath, firebirdinstVersion);
            String serverDbFile = (commonapp + @"\" + serverDbName).Replace('\\', Path.DirectorySeparatorChar); // the server opens it: this machine's separators
            
            connectionString = string.Format(connectionString,
                                              "SYSDBA",
                                              "masterkey",
                                              serverDbFile, ApplicationConfig.DbServerPort);
            
            try
            {
                myConnection = new FbConnection(connectionString);
                myConnection.Open();

                String gartarelSQL;
                // When a user id is already known, the row is matched by OID and password.
                // Otherwise it is matched by login and password, restricted to rows joined to
                // SyncronizableItem whose GCRecord is null.
                if (!String.IsNullOrEmpty(gsettings.gartarelUserId))
                {
                    gartarelSQL = "SELECT * FROM \"User\" WHERE \"OID\" = @oid AND \"Password\" = @password";
                }
                else
                {
                    gartarelSQL = @"SELECT * 
                                          FROM ""User"" U
                                          INNER JOIN ""SyncronizableItem"" S On S.OID = U.OID
                                          WHERE S.""GCRecord"" IS NULL AND U.""Login"" = @login AND U.""Password"" = @password";
                }

                // The login, OID and password go in as parameters, not into the SQL text.
                FbDataAdapter myCommand = new FbDataAdapter(gartarelSQL, myConnection);
                try
                {
                    if (!String.IsNullOrEmpty(gsettings.gartarelUserId))
                        myCommand.SelectCommand.Parameters.AddWithValue("@oid", gsettings.gartarelUserId);
                    else
                        myCommand.SelectCommand.Parameters.AddWithValue("@login", gsettings.gartarelUsername);
                    myCommand.SelectCommand.Parameters.AddWithValue("@password", gsettings.gartarelPassword);

                    DataSet ds = new DataSet();
                    myCommand.Fill(ds);
                    // Only the first matching row is read; any further matches are ignored.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        return ds.Tables[0].Rows[0]["XConfigGoogle"].ToString();
                    }
                    else
                    {
                        throw new Exception(Resources.Strings.PIMEROUSER_NOT_EXISTING);
                    }
                }
                finally
                {
                    // Runs before the outer finally, so the adapter is disposed and then the
                    // connection is closed, even when Fill throws or no user matches.
                    if (myCommand != null)
                        myCommand.Dispose();
                }
            }
            finally
            {
                if (myConnection != null)
                    myConnection.Close();
            }
        }
    }
}
