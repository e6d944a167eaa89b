/*
 * Carries out one request chosen by its type: users, folders, phone types and phone numbers are
 * read from the database and serialized directly. SYNC and SYNC_CONTACTS first load the folder's
 * item tables and the device's SYNCRES_ rows, then run the shared Sync comparison, then save the
 * item tables and the changed SYNCRES_ rows. Sync works for appointments and contacts alike,
 * because each caller passes delegates that give an item's id, deleted flag and hash, load an item
 * outside the scope, store a device item and remove one. Rows written for a transaction stay
 * unconfirmed until a confirm request with that transaction id marks them, and only confirmed
 * hashes count as the device's known state in the next sync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using NorvaTro.Classes.JSON;

namespace NorvaTro.Classes
{
    /// <summary>
    /// Carries out one parsed request (RequestData) on the database and returns its JSON reply.
    /// Syncs run as transactions: the reply lists what the device has to create, change and delete
    /// (and which of the device's own changes were taken over), and SYNC_OK / SYNC_CONTACTS_OK with
    /// the reply's transactionId confirm that the device applied it.
    /// </summary>
    public class SyncWorker
    {
        private readonly RequestData req;
        private readonly LocalDB db;

        public SyncWorker(RequestData reqDat)
        {
            req = reqDat;
            // Every query and save goes through the database handle carried by the request.
            db = reqDat.DB;
        }

        public string Work()
        {
            switch (req.Type)
            {
                case RequestType.LOGIN:
                    // When no user has the request's UserID, Find yields the type's default value,
                    // and that is what gets serialized.
                    return Converter.SerializeToJson(GetUsers().Find(u => u.id == req.UserID));
                case RequestType.GET_USERS:
                    return Converter.SerializeToJson(GetUsers());
                case RequestType.GET_FOLDERS:
                    return Converter.SerializeToJson(GetFolders());
                case RequestType.GET_PHONETYPES:
                    List<PhoneType> types = new List<PhoneType>();
                    foreach (DataRow r in db.GetPhoneTypes().Rows)
                        types.Add(new PhoneType { id = r["OID"] + "", name_en = r["TypeName_EN"] + "", name_de = r["TypeName_DE"] + "" });
                    return Converter.SerializeToJson(types);
                case RequestType.GET_PHONES:
                    List<PhoneNumber> phones = new List<PhoneNumber>();
                    foreach (DataRow r in db.GetPhoneNumbers().Rows)
                        phones.Add(ToPhone(r));
                    return Converter.SerializeToJson(phones);
                case RequestType.SYNC:
                    return Converter.SerializeToJson(SyncAppointments());
                case RequestType.SYNC_CONFIRM:
                    // Confirms the SYNCRES_ rows of the request's transaction for appointments and
                    // echoes its id back; an unknown id confirms nothing but is still returned.
                    return Converter.SerializeToJson(new Transaction { transactionId = Confirm("APPT") });
                case RequestType.SYNC_CONTACTS:
                    return Converter.SerializeToJson(SyncContacts());
                case RequestType.SYNC_CONTACTS_CONFIRM:
                    return Converter.SerializeToJson(new Transaction_Contacts { transactionId = Confirm("CONTACT") });
                default:
                    throw new ArgumentException("BAD_COMMAND");
            }
        }

        #region users, folders

        private List<User> GetUsers()
        {
            List<User> users = new List<User>();
            // The picture is cast with "as", so a DBNull column gives a null picture.
            foreach (DataRow r in db.GetAllUsers().Rows)
                users.Add(new User { id = r["OID"] + "", username = r["Login"] + "", firstname = r["FirstName"] + "", lastname = r["LastName"] + "", email = r["Email"] + "", picture = r["Picture"] as byte[] });
            return users;
        }

        /// <summary>
        /// The appointment and contact folders the user owns, has a right on (directly or through a
        /// group) or that all users may read; a folder reached several ways is writable if any way
        /// allows writing.
        /// </summary>
        private FolderSet GetFolders()
        {
            List<Folder> folders = new List<Folder>();
            List<FolderRight> rights = new List<FolderRight>();
            string uid = req.UserID;
            // Owned folders are added first, so a folder also reached through a right, a group or
            // the all-users list keeps the OWNER, NAME and COLOR of its owning row; later tables
            // can only lift readOnly.
            AddFolders(folders, rights, db.GetApptFoldersOwning(uid), "APPT", uid);
            AddFolders(folders, rights, db.GetApptFoldersAccess(uid), "APPT", uid);
            AddFolders(folders, rights, db.GetApptFoldersGroup(uid), "APPT", uid);
            AddFolders(folders, rights, db.GetApptFoldersAll(), "APPT", uid);
            AddFolders(folders, rights, db.GetContactFoldersOwning(uid), "CONTACT", uid);
            AddFolders(folders, rights, db.GetContactFoldersAccess(uid), "CONTACT", uid);
            AddFolders(folders, rights, db.GetContactFoldersGroup(uid), "CONTACT", uid);
            AddFolders(folders, rights, db.GetContactFoldersAll(), "CONTACT", uid);
            return new FolderSet { folders = folders.ToArray(), rights = rights.ToArray() };
        }

        private static void AddFolders(List<Folder> folders, List<FolderRight> rights, DataTable table, string type, string userId)
        {
            foreach (DataRow r in table.Rows)
            {
                // Tables without an OWNER column are taken to list the user's own folders.
                string owner = table.Columns.Contains("OWNER") ? r["OWNER"] + "" : userId;
                bool writeable;
                if (table.Columns.Contains("AURead"))
                {
                    // A table with AURead is the all-users list: someone else's folder is skipped
                    // unless all users may read it, and it is writable only through AUWrite. The
                    // user's own folder is always kept there and is writable.
                    if (owner != userId && !IsTrue(r["AURead"]))
                        continue;
                    writeable = owner == userId || IsTrue(r["AUWrite"]);
                }
                else
                    writeable = !table.Columns.Contains("WRITEABLE") || IsTrue(r["WRITEABLE"]);

                string oid = r["OID"] + "";
                // Folders are keyed by OID across every table. For example, a folder first reached
                // read-only through a direct right and then writable through a group ends up with
                // readOnly false, and never the other way round.
                FolderRight right = rights.Find(x => x.id == oid);
                if (right == null)
                {
                    // A missing COLOR becomes 0 before it goes through LegacyHelper.Color and
                    // JSHelper.Color.
                    int ole = r["COLOR"] == DBNull.Value ? 0 : Convert.ToInt32(r["COLOR"]);
                    folders.Add(new Folder { OID = oid, NAME = r["NAME"] + "", COLOR = JSHelper.Color(LegacyHelper.Color(ole)), OWNER = owner, TYPE = type });
                    rights.Add(new FolderRight { id = oid, readOnly = !writeable });
                }
                else if (writeable)
                    right.readOnly = false;
            }
        }

        #endregion

        #region transactions

        /// <summary>
        /// What one sync decided, for either kind of item.
        /// </summary>
        private class Outcome<T>
        {
            /// <summary>
            /// create, change and deleted tell the device what to do; the accepted lists name the
            /// device's own edits that the server took over.
            /// </summary>
            public List<T> create = new List<T>();
            public List<T> change = new List<T>();
            public List<string> deleted = new List<string>();
            public List<T> acceptedNew = new List<T>();
            public List<T> acceptedChanges = new List<T>();
            public List<string> acceptedDeletions = new List<string>();
            /// <summary>
            /// A fresh id for each sync; the device sends it back to confirm, and Confirm finds the
            /// rows that Remember wrote for it.
            /// </summary>
            public string transactionId = Guid.NewGuid().ToString();
            /// <summary>
            /// The device's SYNCRES_ rows for this folder, edited in place; only the changes are
            /// saved afterwards.
            /// </summary>
            public DataSet syncRes;
        }

        /// <summary>
        /// Compares the device's items with the folder's (server) and the last state the device
        /// confirmed (SYNCRES_ rows: LID = item id, HASHVAL = its hash, RID = transaction).
        /// A side changed when its hash differs from the confirmed one; when both changed, the
        /// server's version wins. loadById finds an item of the folder outside the scope (null
        /// when it is gone); store writes a device item into the tables and returns it as stored.
        /// </summary>
        private Outcome<T> Sync<T>(string type, List<T> device, Dictionary<string, T> server, Func<T, string> idOf, Func<T, bool> deletedOf,
            Func<T, string> hashOf, Func<string, T> loadById, Func<T, bool, T> store, Action<string> remove) where T : class
        {
            Outcome<T> result = new Outcome<T>();
            result.syncRes = db.GetSyncRes(req.DeviceID, type, req.FolderID);
            Dictionary<string, DataRow> known = new Dictionary<string, DataRow>();
            // Extra rows for an LID already seen are deleted, so each item keeps exactly one row,
            // the first one read.
            foreach (DataRow r in result.syncRes.Tables[0].Rows)
            {
                if (known.ContainsKey(r["LID"] + ""))
                    r.Delete();
                else
                    known[r["LID"] + ""] = r;
            }

            // Ids the device sent; the two later loops skip them.
            HashSet<string> seen = new HashSet<string>();
            foreach (T d in device ?? new List<T>())
            {
                string id = idOf(d) ?? "";
                seen.Add(id);
                DataRow row;
                known.TryGetValue(id, out row);
                // An unconfirmed row counts as no base. Then the server hash can't match, so a
                // device edit that differs from the server is never taken over, and the server
                // version goes out instead.
                string confirmedHash = IsConfirmed(row) ? row["HASHVAL"] + "" : null;
                T s;
                // An item the scope query missed is fetched by id and cached in server; its id is
                // already in seen, so the create/change loop still skips it.
                if (!server.TryGetValue(id, out s))
                {
                    s = loadById(id);
                    if (s != null)
                        server[id] = s;
                }

                // No server item with this id exists, in scope or out.
                if (s == null)
                {
                    if (row != null)
                    {
                        // synced before and gone from the folder since
                        result.deleted.Add(id);
                        row.Delete();
                    }
                    else if (deletedOf(d))
                        result.acceptedDeletions.Add(id);
                    else
                    {
                        // NewId keeps the device's id only when it is an unused GUID, so the
                        // stored item reported in acceptedNew may carry another id, and its row is
                        // remembered under that id.
                        T stored = store(d, true);
                        result.acceptedNew.Add(stored);
                        // Confirmed at once because the device already holds this content; the
                        // null row makes Remember add a new SYNCRES_ row.
                        Remember(result, null, idOf(stored), hashOf(stored), true);
                    }
                    continue;
                }

                string serverHash = hashOf(s);
                if (deletedOf(d))
                {
                    // The device may delete only an item the server left unchanged since the last
                    // confirmed state; otherwise the server version is sent back as a change.
                    if (serverHash == confirmedHash)
                    {
                        remove(id);
                        result.acceptedDeletions.Add(id);
                        // Dropping the row makes a later sync treat this id as never synced.
                        row.Delete();
                    }
                    else
                    {
                        result.change.Add(s);
                        Remember(result, row, id, serverHash, false);
                    }
                }
                else if (hashOf(d) == serverHash)
                    Remember(result, row, id, serverHash, true);
                else if (serverHash == confirmedHash)
                {
                    T stored = store(d, false);
                    result.acceptedChanges.Add(stored);
                    Remember(result, row, id, hashOf(stored), true);
                }
                else
                {
                    // The server changed since the confirmed state, whether or not the device did,
                    // so the server version wins; its hash stays unconfirmed until the device
                    // confirms.
                    result.change.Add(s);
                    Remember(result, row, id, serverHash, false);
                }
            }

            // Server items the device didn't send: one without a confirmed row (even one sent
            // earlier but never confirmed) goes out as a create, a confirmed one with a new hash
            // as a change, and an unchanged one not at all.
            foreach (KeyValuePair<string, T> s in server)
            {
                if (seen.Contains(s.Key))
                    continue;
                DataRow row;
                known.TryGetValue(s.Key, out row);
                string hash = hashOf(s.Value);
                if (!IsConfirmed(row))
                {
                    result.create.Add(s.Value);
                    Remember(result, row, s.Key, hash, false);
                }
                else if (hash != row["HASHVAL"] + "")
                {
                    result.change.Add(s.Value);
                    Remember(result, row, s.Key, hash, false);
                }
            }

            // Rows for items that are neither sent nor in scope: only those whose item no longer
            // exists in the folder become deletions; items that still exist out of scope keep
            // their rows.
            foreach (KeyValuePair<string, DataRow> k in known)
            {
                // Rows deleted earlier in this run, as duplicates or accepted deletions, are
                // skipped.
                if (seen.Contains(k.Key) || server.ContainsKey(k.Key) || k.Value.RowState == DataRowState.Deleted)
                    continue;
                if (loadById(k.Key) == null)
                {
                    result.deleted.Add(k.Key);
                    k.Value.Delete();
                }
            }
            return result;
        }

        private static bool IsConfirmed(DataRow row)
        {
            // RowState is checked before CONFIRMED is read, because the current values of a
            // deleted DataRow can't be read.
            return row != null && row.RowState != DataRowState.Deleted && row["CONFIRMED"] != DBNull.Value && Convert.ToInt32(row["CONFIRMED"]) == 1;
        }

        /// <summary>
        /// Records the hash the device has (confirmed) or will have once it confirms this
        /// transaction (unconfirmed).
        /// </summary>
        private void Remember<T>(Outcome<T> result, DataRow row, string lid, string hash, bool confirmed)
        {
            SyncHelper helper = new SyncHelper(lid, hash, req.DeviceID);
            helper.TransactionId = result.transactionId;
            helper.FolderId = req.FolderID;
            if (confirmed)
                helper.Confirm();
            // An existing row is reused, otherwise a new one is added to syncRes, so each item has
            // a single row after SyncHelper.Apply fills it.
            DataRow target = row ?? result.syncRes.Tables[0].NewRow();
            helper.Apply(ref target);
            if (row == null)
                result.syncRes.Tables[0].Rows.Add(target);
        }

        /// <summary>
        /// Marks every SYNCRES_ row of the request's transaction as confirmed, so the hashes sent
        /// out unconfirmed become the base for the next sync.
        /// </summary>
        private string Confirm(string type)
        {
            DataSet ds = db.GetSyncResTransaction(req.TransactionID, type);
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                SyncHelper helper = new SyncHelper(r);
                helper.Confirm();
                DataRow row = r;
                helper.Apply(ref row);
            }
            db.SaveSyncRes(ds, type);
            return req.TransactionID;
        }

        #endregion

        #region appointments

        private Transaction SyncAppointments()
        {
            db.CleanSyncRes();
            string folder = req.FolderID;
            // These folder tables are edited in memory by store and the remove delegate, and saved
            // together only after Sync returns.
            DataTable sync = db.Get_Synchronizable(folder);
            DataTable fi = db.Get_FolderItem(folder);
            DataTable fri = db.Get_FolderRecurItem(folder);
            DataTable fai = db.Get_FolderApptItem(folder);
            DataTable links = db.Get_Appt2Folder(folder);
            // Looked up before the sync, so a missing object type fails before anything is stored.
            int objectType = ObjectType("BLL.FolderApptItem");

            Dictionary<string, Appointment> server = new Dictionary<string, Appointment>();
            // The scope bounds are converted to local time, as stored in the database; one joined
            // row serves as all three sources.
            foreach (DataRow r in db.GetAppointments(folder, ToLocal(req.ScopeFrom), ToLocal(req.ScopeTo)).Rows)
                server[r["OID"] + ""] = ToAppointment(r, r, r, folder);

            Func<string, Appointment> loadById = id =>
            {
                // Only an appointment whose trimmed Folders value is this folder counts; anything
                // else gives null, which Sync treats as gone.
                foreach (DataRow r in db.GetAppointmentByID(id).Rows)
                    if ((r["Folders"] + "").Trim() == folder)
                        return ToAppointment(r, r, r, folder);
                return null;
            };

            Func<Appointment, bool, Appointment> store = (a, isNew) =>
            {
                string oid = a.id;
                DateTime now = DateTime.Now;
                if (isNew)
                {
                    // A new appointment gets a Synchronizable row, FolderItem, FolderRecurItem and
                    // FolderApptItem rows and a folder link, and it is always non-recurring.
                    oid = NewId(oid);
                    AddSynchronizable(sync, oid, objectType, now);
                    DataRow row = fi.NewRow();
                    row["OID"] = oid;
                    row["Label"] = 0;
                    row["UPDATE_ORIGINATOR_ID"] = 0;
                    fi.Rows.Add(row);
                    row = fri.NewRow();
                    row["OID"] = oid;
                    row["IsRecurrening"] = "0";
                    row["AppointmentType"] = 0;
                    row["Status"] = 2;
                    row["UPDATE_ORIGINATOR_ID"] = 0;
                    fri.Rows.Add(row);
                    row = fai.NewRow();
                    row["OID"] = oid;
                    row["UPDATE_ORIGINATOR_ID"] = 0;
                    fai.Rows.Add(row);
                    AddLink(links, folder, oid);
                }
                else
                    Touch(Find(sync, oid), now);

                // For a new item these are the rows just added above.
                DataRow fiRow = Find(fi, oid);
                DataRow friRow = Find(fri, oid);
                fiRow["Subject"] = a.subject;
                fiRow["Description"] = a.description;
                fiRow["IsPrivate"] = a.isPrivate ? "1" : "0";
                friRow["Location"] = a.location;
                // Device times are parsed, then shifted to the local time the tables hold.
                friRow["Start"] = ToLocal(JSHelper.Date(a.start));
                friRow["End"] = ToLocal(JSHelper.Date(a.end));
                friRow["AllDay"] = a.allday ? "1" : "0";
                int status;
                // The stored status is kept when the device sends none or a non-numeric id.
                if (a.status != null && int.TryParse(a.status.id, out status))
                    friRow["Status"] = status;
                // Built from the edited rows; Sync remembers this appointment's hash as confirmed.
                return ToAppointment(fiRow, friRow, Find(sync, oid), folder);
            };

            Outcome<Appointment> o = Sync("APPT", req.Data, server, a => a.id, a => a.deleted, a => HashHelper.GetHash(a), loadById, store,
                id => Remove(sync, id));

            // Item tables are saved first, then only the changed SYNCRES_ rows.
            db.SaveNonRecurringTables(sync.DataSet, fi.DataSet, fri.DataSet, fai.DataSet, links.DataSet);
            db.SaveSyncRes(o.syncRes.GetChanges(), "APPT");

            return new Transaction
            {
                create = o.create, change = o.change, deleted = o.deleted,
                acceptedNew = o.acceptedNew, acceptedChanges = o.acceptedChanges, acceptedDeletions = o.acceptedDeletions,
                transactionId = o.transactionId
            };
        }

        /// <summary>
        /// An appointment from its FolderItem, FolderRecurItem and SyncronizableItem values (one
        /// joined row may serve as all three). Times go out in UTC.
        /// </summary>
        private static Appointment ToAppointment(DataRow fi, DataRow fri, DataRow si, string folder)
        {
            Appointment a = new Appointment();
            a.id = fri["OID"] + "";
            a.subject = fi["Subject"] + "";
            a.description = fi["Description"] + "";
            a.location = fri["Location"] + "";
            a.start = JSHelper.UTCTime(ToUtc(fri["Start"]));
            a.end = JSHelper.UTCTime(ToUtc(fri["End"]));
            a.allday = IsTrue(fri["AllDay"]);
            a.isPrivate = IsTrue(fi["IsPrivate"]);
            // lastmodified is 0 when there is no Synchronizable row or its LastModified isn't a
            // DateTime.
            a.lastmodified = si != null && si["LastModified"] is DateTime ? JSHelper.Timestamp((DateTime)si["LastModified"]) : 0;
            a.folder = new[] { folder };
            a.status = new Status { id = fri["Status"] + "" };
            return a;
        }

        #endregion

        #region contacts

        private Transaction_Contacts SyncContacts()
        {
            string folder = req.FolderID;
            DataTable sync = db.Get_Synchronizable();
            DataTable fi = db.Get_FolderItem(folder);
            DataTable fci = db.Get_FolderContactItem(folder);
            DataTable links = db.Get_Contact2Folder(folder);
            // All phone numbers are loaded, so store can match, add and delete a contact's numbers
            // in one table.
            DataTable phones = db.GetPhoneNumbers();
            int contactType = ObjectType("BLL.FolderContactItem");
            int phoneType = ObjectType("BLL.PhoneNumber");

            Dictionary<string, Contact> server = new Dictionary<string, Contact>();
            foreach (DataRow r in db.GetContacts(folder).Rows)
                server[r["OID"] + ""] = ToContact(r, phones, folder);

            Func<string, Contact> loadById = id =>
            {
                // A contact not linked to this folder gives null and is treated as gone.
                if (links.Select("Items = '" + Escape(id) + "'").Length == 0)
                    return null;
                foreach (DataRow r in db.GetContactById(id).Rows)
                    return ToContact(r, phones, folder);
                return null;
            };

            Func<Contact, bool, Contact> store = (c, isNew) =>
            {
                string oid = c.id;
                DateTime now = DateTime.Now;
                if (isNew)
                {
                    oid = NewId(oid);
                    AddSynchronizable(sync, oid, contactType, now);
                    DataRow row = fi.NewRow();
                    row["OID"] = oid;
                    row["Label"] = 0;
                    row["UPDATE_ORIGINATOR_ID"] = 0;
                    fi.Rows.Add(row);
                    row = fci.NewRow();
                    row["OID"] = oid;
                    row["UPDATE_ORIGINATOR_ID"] = 0;
                    fci.Rows.Add(row);
                    AddLink(links, folder, oid);
                }
                else
                    Touch(Find(sync, oid), now);

                DataRow fciRow = Find(fci, oid);
                // Fields are copied by reflection onto the column with the same name; id is
                // skipped and fields without a column are ignored. UTCTime values are stored as
                // local time, and null becomes DBNull.
                foreach (FieldInfo f in typeof(Contact).GetFields())
                {
                    if (f.Name == "id" || !fci.Columns.Contains(f.Name))
                        continue;
                    object value = f.GetValue(c);
                    if (value is UTCTime)
                        value = ToLocal(JSHelper.Date((UTCTime)value));
                    fciRow[f.Name] = value ?? DBNull.Value;
                }

                List<string> kept = new List<string>();
                foreach (PhoneNumber p in c.PhoneNumbers ?? new PhoneNumber[0])
                {
                    // A number is reused only when both its id and its contact match, otherwise a
                    // new row is added, keeping the device's id if it is a free GUID.
                    DataRow[] found = p.id == null ? new DataRow[0] : phones.Select("OID = '" + Escape(p.id) + "' AND Contact = '" + oid + "'");
                    DataRow pr;
                    if (found.Length > 0)
                        pr = found[0];
                    else
                    {
                        pr = phones.NewRow();
                        pr["OID"] = NewId(p.id);
                        pr["Contact"] = oid;
                        pr["IsMainNumber"] = "0";
                        pr["UPDATE_ORIGINATOR_ID"] = 0;
                        phones.Rows.Add(pr);
                        AddSynchronizable(sync, pr["OID"] + "", phoneType, now);
                    }
                    pr["Number"] = p.number;
                    pr["PhoneNumberType"] = p.type;
                    kept.Add(pr["OID"] + "");
                }
                // Numbers of this contact that the device no longer lists are removed. For
                // example, with P1 and P2 stored and the device sending P1 plus a number without
                // id, P1 is updated, a new row is added and P2 is deleted.
                foreach (DataRow pr in phones.Select("Contact = '" + oid + "'"))
                {
                    if (!kept.Contains(pr["OID"] + ""))
                    {
                        Remove(sync, pr["OID"] + "");
                        pr.Delete();
                    }
                }
                // Read back from the edited rows, so the returned phone numbers already reflect
                // this edit.
                return ToContact(fciRow, phones, folder);
            };

            Outcome<Contact> o = Sync("CONTACT", req.Data_Contacts, server, c => c.id, c => c.deleted, c => HashHelper.GetHash(c), loadById, store,
                id => Remove(sync, id));

            db.SaveContactTables(sync.DataSet, fi.DataSet, fci.DataSet, links.DataSet, phones.DataSet);
            db.SaveSyncRes(o.syncRes.GetChanges(), "CONTACT");

            return new Transaction_Contacts
            {
                create = o.create, change = o.change, deleted = o.deleted,
                acceptedNew = o.acceptedNew, acceptedChanges = o.acceptedChanges, acceptedDeletions = o.acceptedDeletions,
                transactionId = o.transactionId
            };
        }

        /// <summary>
        /// A contact from its FolderContactItem row (the JSON fields carry the column names) and
        /// its phone numbers.
        /// </summary>
        private static Contact ToContact(DataRow r, DataTable phones, string folder)
        {
            Contact c = new Contact();
            // Only string, UTCTime, int and byte[] fields are filled; DBNull columns and other
            // field types keep their defaults.
            foreach (FieldInfo f in typeof(Contact).GetFields())
            {
                if (!r.Table.Columns.Contains(f.Name) || r[f.Name] == DBNull.Value)
                    continue;
                object value = r[f.Name];
                if (f.FieldType == typeof(string))
                    f.SetValue(c, value + "");
                else if (f.FieldType == typeof(UTCTime))
                    f.SetValue(c, JSHelper.UTCTime(ToUtc(value)));
                else if (f.FieldType == typeof(int))
                    f.SetValue(c, Convert.ToInt32(value));
                else if (f.FieldType == typeof(byte[]))
                    f.SetValue(c, value);
            }
            // id and folder are set after the loop, so they override any matching column.
            c.id = r["OID"] + "";
            c.folder = new[] { folder };
            List<PhoneNumber> numbers = new List<PhoneNumber>();
            // Select leaves deleted rows out, so numbers removed in store no longer appear.
            foreach (DataRow p in phones.Select("Contact = '" + c.id + "'"))
                numbers.Add(ToPhone(p));
            c.PhoneNumbers = numbers.ToArray();
            return c;
        }

        private static PhoneNumber ToPhone(DataRow r)
        {
            // A missing phone type becomes 0.
            return new PhoneNumber { id = r["OID"] + "", number = r["Number"] + "", type = r["PhoneNumberType"] == DBNull.Value ? 0 : Convert.ToInt32(r["PhoneNumberType"]), contact = r["Contact"] + "" };
        }

        #endregion

        #region table helpers

        private int ObjectType(string typeName)
        {
            // Throws when no object type has that TypeName, since the index needs at least one
            // match.
            return (int)db.GetObjectTypesTable().Select("TypeName='" + typeName + "'")[0]["OID"];
        }

        /// <summary>
        /// The device's id when it is a free GUID, else a new one.
        /// </summary>
        private string NewId(string id)
        {
            Guid guid;
            if (id != null && Guid.TryParse(id, out guid) && !db.ItemExists(id))
                return id;
            return Guid.NewGuid().ToString();
        }

        private static void AddSynchronizable(DataTable sync, string oid, int objectType, DateTime now)
        {
            DataRow row = sync.NewRow();
            row["OID"] = oid;
            row["Created"] = now;
            row["LastModified"] = now;
            row["ObjectType"] = objectType;
            // New rows start with Created equal to LastModified and a lock counter of 0.
            row["OptimisticLockField"] = 0;
            row["UPDATE_ORIGINATOR_ID"] = 0;
            sync.Rows.Add(row);
        }

        private static void AddLink(DataTable links, string folder, string oid)
        {
            DataRow row = links.NewRow();
            // Every link gets its own new GUID, apart from the item's id.
            row["OID"] = Guid.NewGuid().ToString();
            row["Folders"] = folder;
            row["Items"] = oid;
            row["OptimisticLockField"] = 0;
            row["UPDATE_ORIGINATOR_ID"] = 0;
            links.Rows.Add(row);
        }

        private static void Touch(DataRow row, DateTime now)
        {
            // An item without a Synchronizable row is left alone.
            if (row == null)
                return;
            row["LastModified"] = now;
            if (row["OptimisticLockField"] != DBNull.Value)
                row["OptimisticLockField"] = Convert.ToInt32(row["OptimisticLockField"]) + 1;
        }

        private static void Remove(DataTable sync, string oid)
        {
            DataRow row = Find(sync, oid);
            // Rows are marked with GCRecord instead of being deleted, and an already marked row is
            // not touched again, so a repeated remove doesn't bump it twice.
            if (row != null && row["GCRecord"] == DBNull.Value)
            {
                Touch(row, DateTime.Now);
                row["GCRecord"] = 333;
            }
        }

        private static DataRow Find(DataTable table, string oid)
        {
            DataRow[] rows = table.Select("OID = '" + Escape(oid) + "'");
            return rows.Length > 0 ? rows[0] : null;
        }

        private static string Escape(string value)
        {
            // Doubles single quotes for DataTable.Select literals, e.g. O'Neil becomes O''Neil;
            // null becomes an empty string.
            return (value + "").Replace("'", "''");
        }

        private static bool IsTrue(object value)
        {
            string text = (value + "").Trim();
            // Only "1" or "true" in any case, after trimming, counts as true; DBNull and anything
            // else is false.
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        private static DateTime ToUtc(object value)
        {
            // Anything but a DateTime, DBNull included, becomes DateTime.MinValue.
            return value is DateTime ? ((DateTime)value).ToUniversalTime() : DateTime.MinValue;
        }

        /// <summary>
        /// A UTC time from the device (Unspecified kind) as the local time the database stores.
        /// </summary>
        private static DateTime ToLocal(DateTime utc)
        {
            // The MinValue and MaxValue bounds pass through unchanged instead of being shifted.
            if (utc == DateTime.MinValue || utc == DateTime.MaxValue)
                return utc;
            // For example, 12:00 from the device becomes 13:00 Unspecified on a server one hour
            // ahead of UTC.
            return DateTime.SpecifyKind(DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime(), DateTimeKind.Unspecified);
        }

        #endregion
    }
}
