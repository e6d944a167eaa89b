using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Text;


namespace EvbeBex.ModelClasses
{
    /// <summary>
    /// User model class
    /// </summary>
    [Serializable]
    public class User : InfoItem, ICloneable, IComparable
    {
        /// <summary>
        /// Login string
        /// </summary>
        private string login;
        /// <summary>
        /// Password string
        /// </summary>
        private string password;
        /// <summary>
        /// Real name
        /// </summary>
        private string realName;
        /// <summary>
        /// Email address
        /// </summary>
        private string email;
        /// <summary>
        /// List of ids of users
        /// which may read the data
        /// of this user
        /// </summary>
        private string readEnabledUserIds;
        /// <summary>
        /// List of ids of users
        /// which may write the data
        /// of this user
        /// </summary>
        private string writeEnabledUserIds;
        /// <summary>
        /// Read access for all?
        /// Overrides readEnabledUserIds
        /// </summary>
        private bool readEnableAllUsers;
        /// <summary>
        /// Write access for all?
        /// Overrides writeEnabledUserIds
        /// </summary>
        private bool writeEnableAllUsers;
        /// <summary>
        /// User's Free/Busy time spans
        /// </summary>
        private string calendarTimeSpansCsv;
        /// <summary>
        /// Color of the user's calendar
        /// </summary>
        private Color baseColor;

        /// <summary>
        /// Todos
        /// </summary>
        public InfoItemCollection todos;
        /// <summary>
        /// Non-recurring appointments
        /// </summary>
        public InfoItemCollection appointments;
        /// <summary>
        /// Recurring appointments
        /// </summary>
        public InfoItemCollection recurringAppointments;
        /// <summary>
        /// Cache of recurring appointments
        /// </summary>
        internal AppointmentCache
            recurringCache;
        /// <summary>
        /// Address book (each user has
        /// its own address book but
        /// they can read the other ones)
        /// </summary>
        public InfoItemCollection contacts;

        /// <summary>
        /// Constructor: Pass a login, password, etc.
        /// </summary>
        public User(string itemId,
                    string login,
                    string password,
                    string realName,
                    string email,
                    string readEnabledUserIds,
                    string writeEnabledUserIds,
                    bool readEnableAllUsers,
                    bool writeEnableAllUsers,
                    string calendarTimeSpansCsv,
                    User
                        actingUser,
                    Color
                        baseColor)
        {
            // The hash holder must exist before BuildContentHash runs at the end of the
            // constructor, because that method stores its result into contentHash.array rather
            // than creating a new HashObject.
            this.contentHash = new HashObject();
            // The cache is handed this user. BuildRecurringCache later replaces it with a fresh
            // instance, while the GetAppointments family calls BuildCache on whichever instance is
            // current for each window it is asked about.
            this.recurringCache = new AppointmentCache(this);

            this.itemId               = itemId;
            // With a null actingUser, the creator and last-modifier ids stay as the base class
            // initialises them. BuildContentHash at the end also skips its modifier update in that
            // case.
            if(actingUser != null)
            {
                this.createdByUserId      = actingUser.ItemId;
                this.lastModifiedByUserId = actingUser.ItemId;
            }
            this.email                = email;
            this.login                = login;
            this.password             = password;
            this.realName             = realName;
            this.readEnabledUserIds    = readEnabledUserIds;
            this.writeEnabledUserIds   = writeEnabledUserIds;
            this.readEnableAllUsers    = readEnableAllUsers;
            this.writeEnableAllUsers   = writeEnableAllUsers;
            this.calendarTimeSpansCsv = calendarTimeSpansCsv;
            this.baseColor            = baseColor;
            // All four collections must be created before the BuildContentHash call below, which
            // reads each collection's ContentHash. Moving that call above these assignments would
            // hit null collections and throw a NullReferenceException.
            this.appointments         = new InfoItemCollection("appointments");
            this.recurringAppointments
                = new InfoItemCollection("recurringAppointments");
            this.todos                = new InfoItemCollection("todos");
            this.contacts             = new InfoItemCollection("contacts");

            // Passes false for forceSubItemUpdate, so the collections, all still empty here, are
            // not asked to rebuild; their current hashes are simply folded into the user hash.
            BuildContentHash(actingUser);
        }

        /// <summary>
        /// The hash for the content
        /// of this user
        /// </summary>
        private void BuildContentHash(User actingUser)
        {
            // Private convenience overload, called from the constructor. It never forces the four
            // collections to rebuild their own hashes before they are folded in.
            BuildContentHash(false, actingUser);
        }

        /// <summary>
        /// Overriden in order to iterate contentHash's children
        /// </summary>
        public override void BuildContentHash(bool forceSubItemUpdate,
                                              User actingUser)
        {
            // Builds one string from every persisted field in a fixed order: flags, email, login,
            // password, name, access lists and settings, time spans, color. Changing the order or
            // adding a field changes the hash of every user, so hashes computed before such a
            // change no longer match ones computed after it.
            StringBuilder sb = new StringBuilder();
            sb.Append(this.archived).Append(this.deleted).Append(this.email)
              .Append(this.login);
            sb.Append(this.password).Append(this.realName)
              .Append(this.readEnabledUserIds).Append(this.writeEnabledUserIds);
            sb.Append(this.readEnableAllUsers).Append(this.writeEnableAllUsers);
            sb.Append(this.calendarTimeSpansCsv);
            // The color enters as its ARGB integer. The raw field is used, not the BaseColor
            // property, so an unset color (Color.Empty) and an explicit WhiteSmoke produce
            // different hashes even though BaseColor reports both as WhiteSmoke.
            sb.Append(this.baseColor.ToArgb());

            // Update content hash
            if(forceSubItemUpdate)
            {
                // Only when forceSubItemUpdate is true are the collections asked to rebuild first,
                // and the flag is passed on so they may recurse into their items. Otherwise each
                // collection's last stored hash is used as it is, which lags behind items changed
                // without a rebuild.
                appointments.BuildContentHash(forceSubItemUpdate, actingUser);
                recurringAppointments.BuildContentHash(forceSubItemUpdate,
                                                        actingUser);
                todos.BuildContentHash(forceSubItemUpdate, actingUser);
                contacts.BuildContentHash(forceSubItemUpdate, actingUser);
            }

            // Take content hashes of children
            sb.Append(Encoding.ASCII.GetString(
                appointments.ContentHash.array));
            sb.Append(Encoding.ASCII.GetString(
                recurringAppointments.ContentHash.array));
            sb.Append(Encoding.ASCII.GetString(
                todos.ContentHash.array));
            sb.Append(Encoding.ASCII.GetString(
                contacts.ContentHash.array));

            // The concatenated text is encoded back to ASCII bytes and hashed with MD5Hasher. The
            // result replaces the array inside the existing HashObject instead of creating a new
            // one.
            this.contentHash.array
                = EvbeBex.Utilities.MD5Hasher.ComputeHash(
                    Encoding.ASCII.GetBytes(sb.ToString()));

            // The timestamp moves to the current local time on every rebuild, even when the
            // resulting hash is identical to the previous one.
            this.timestamp = DateTime.Now;

            // A null actingUser leaves the last-modifier id as it was; only a real user overwrites
            // it.
            if(actingUser != null)
                lastModifiedByUserId = actingUser.ItemId;
        }

        #region Properties

        /// <summary>
        /// Deleted?
        /// </summary>
        public override bool Deleted
        {
            // Overrides the base property with direct access to the inherited field and adds no
            // side effects.
            get
            {
                return deleted;
            }
            // Setting this does not rebuild the content hash, although deleted is one of its
            // inputs. Call BuildContentHash afterwards if the hash has to reflect the change.
            set
            {
                deleted = value;
            }
        }
        /// <summary>
        /// Archived?
        /// </summary>
        public override bool Archived
        {
            get
            {
                return archived;
            }
            // As with Deleted, archived feeds the content hash, but assigning it here leaves the
            // hash unchanged until a rebuild.
            set
            {
                archived = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Fill people with false data
        /// </summary>
        public void TestFill()
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // The fixed seed 42 makes every call draw the same sequence, so repeated fills produce
            // the same times, deadlines, priorities and contact names. Item ids come from
            // CreateId, which this Random does not drive.
            Random rand  = new Random(42);
            int    count;

            count        = 3000;
            for(int i = 0; i < count; i++)
            {
                string id = CreateId();
                // Each appointment's subject is set to its own id, so generated items can be told
                // apart in lists.
                Appointment testApp = new Appointment(id, true,
                                                      Model.Instance.ActingUser);
                testApp.SetSubject(id);
                testApp.SetBody("Jalla Lallowski");
                // Next(0, 2) yields 0 or 1, so about half the generated appointments are all-day
                // events.
                testApp.IsAllDayEvent
                    = rand.Next(0, 2) == 0 ? true : false;
                // The upper bounds of Random.Next are exclusive: months come out 1 to 11, days 1
                // to 27, hours 0 to 11 and minutes 0 to 58. Every generated day therefore exists
                // in every month, and the DateTime constructor does not throw here.
                testApp.Start
                    = new DateTime(rand.Next(2005, 2008),
                                   rand.Next(1, 12), rand.Next(1, 28),
                                   rand.Next(12), rand.Next(59), 0);
                // Next(1, 1000) adds 1 to 999 minutes, so End always lies after Start. For
                // example, a start at 10:00 with a draw of 90 ends at 11:30.
                testApp.End        = testApp.Start.AddMinutes(rand.Next(1, 1000));
                testApp.Deleted    = false;
                testApp.Archived   = false;
                testApp.BuildContentHash(false, Model.Instance.ActingUser);
                // Only appointments whose Start precedes End are added. Because the line above
                // always adds a positive number of minutes, every generated appointment passes
                // this test.
                if(testApp.Start < testApp.End)
                    appointments.AddInfoItemSort(
                        testApp, false, Model.Instance.ActingUser);
            }
            // Rebuilds only the appointments collection hash. TestFill never rebuilds the
            // user-level hash, so that hash does not reflect the generated data until
            // BuildContentHash is called on the user.
            appointments.BuildContentHash(false, Model.Instance.ActingUser);

            count = 200;
            for(int i = 0; i < count; i++)
            {
                string id = CreateId();
                Todo testTodo = new Todo(id, true,
                                         Model.Instance.ActingUser);
                testTodo.SetBody("Hugo Egon Balda");
                // Deadlines fall in one fixed year, using the same exclusive-bound ranges as the
                // appointment starts.
                testTodo.Deadline = new DateTime(2006, rand.Next(1, 12),
                                        rand.Next(1, 28), rand.Next(12),
                                        rand.Next(59), 0);
                if(testTodo.Deadline < DateTime.Now)
                {
                    testTodo.Done = true;
                    testTodo.SetBody("Dise Aufgabe ist erledigt.");
                }
                else
                    testTodo.SetBody("Dise Aufgabe muss bis zum "
                                     + testTodo.Deadline
                                     + " erledigt sein.");

                testTodo.SetSubject(id);
                // Next(0, 11) gives priorities from 0 to 10 inclusive.
                testTodo.Priority = rand.Next(0, 11);
                todos.AddInfoItemSort(testTodo, false,
                                      Model.Instance.ActingUser);
            }
            todos.BuildContentHash(false, Model.Instance.ActingUser);

            count = 1000;
            for(int i = 0; i < count; i++)
            {
                Contact testContact = new Contact(CreateId());
                // Each character has a code from 'A' up to but not including 'd'. That range also
                // covers the punctuation characters that lie between 'Z' and 'a'. First names have
                // nine characters and last names twelve.
                testContact.FirstName
                    = "" +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d'));
                testContact.LastName
                    = "" +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d')) +
                      Convert.ToChar(rand.Next((int)'A', (int)'d'));
                testContact.Body    = "Schnedereng Peng Peng";
                // Added with AddInfoItemSort like the other generated items. The contacts hash is
                // rebuilt once after the loop.
                contacts.AddInfoItemSort(testContact, false,
                                         Model.Instance.ActingUser);
            }
            contacts.BuildContentHash(false, Model.Instance.ActingUser);

            sw.Stop();
        }

        /// <summary>
        /// Rebuild recurring cache
        /// </summary>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <param name="actingUser">Acting user</param>
        internal void BuildRecurringCache(
            DateTime start, DateTime end, User actingUser)
        {
            // A new cache replaces the old one before building, so this call starts from an
            // instance that has had no earlier BuildCache call. The GetAppointments family instead
            // reuses the current instance.
            this.recurringCache = new AppointmentCache(this);
            recurringCache.BuildCache(start, end, actingUser);
        }

        /// <summary>
        /// Move a recurring appointment in this
        /// users non-recurring appointments
        /// collection
        /// </summary>
        /// <param name="appo">Appointment to move</param>
        /// <param name="rebuildContentHash">Rebuild this
        /// hash when done?</param>
        /// <param name="actingUser">Acting user</param>
        internal void MoveAppoToNonRecurring(
            Appointment appo, bool rebuildContentHash, User actingUser)
        {
            // Removal from the recurring collection comes first, and an id not found there is
            // simply skipped. That collection's hash is not rebuilt here, even when
            // rebuildContentHash is true.
            if(recurringAppointments.Contains(appo.ItemId))
                recurringAppointments.Remove(appo.ItemId);

            // The caller's rebuild flag reaches only AddInfoItemSort on the target collection. The
            // user-level hash is left as it was.
            appointments.AddInfoItemSort(appo, rebuildContentHash, actingUser);
        }

        /// <summary>
        /// Move a non-recurring appointment
        /// to the recurring appointments collection
        /// </summary>
        /// <param name="appo">Appointment to move</param>
        /// <param name="rebuildContentHash">Rebuild this
        /// hash when done?</param>
        /// <param name="actingUser">Acting user</param>
        internal void MoveAppoToRecurring(
            Appointment appo, bool rebuildContentHash, User actingUser)
        {
            // Mirror of MoveAppoToNonRecurring: the item is taken out of the plain collection
            // without rehashing it, then added to the recurring collection, whose add receives the
            // rebuild flag.
            if(appointments.Contains(appo.ItemId))
                appointments.Remove(appo.ItemId);

            recurringAppointments.AddInfoItemSort(
                appo, rebuildContentHash, actingUser);
        }

        /// <summary>
        /// Add an appointment to this user
        /// </summary>
        /// <param name="appo">Appointment to add</param>
        /// <param name="rebuildContentHash">Rebuild this
        /// hash when done?</param>
        /// <param name="actingUser">Acting user</param>
        internal void AddAppointment(
            Appointment appo,
            bool rebuildContentHash,
            User actingUser)
        {
            // Any exception is written to the log and swallowed, so the caller gets no signal that
            // the add failed. A null appo ends up in this catch through the ItemId access.
            try
            {
                // Is there an appointment with the same
                // id already in the collection?
                if(appointments.Contains(appo.ItemId))
                {
                    // An existing entry with the same id is replaced in place rather than added a
                    // second time, which keeps at most one item per id. The optional rebuild
                    // passes false for forceSubItemUpdate, so the new item's own hash is used as
                    // it already stands.
                    appointments[appo.ItemId] = appo;
                    // Update content hash
                    if(rebuildContentHash)
                        BuildAppointmentsContentHash(false, actingUser);
                }
                else
                {
                    // Add new appointment
                    appointments.AddInfoItemSort(appo, rebuildContentHash,
                                                 actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Add an recurring appointment
        /// to this user
        /// </summary>
        /// <param name="appo">Recurring appointment to add</param>
        /// <param name="rebuildContentHash">Rebuild this
        /// hash when done?</param>
        /// <param name="actingUser">Acting user</param>
        internal void AddRecurringAppointment(
            Appointment appo,
            bool rebuildContentHash,
            User actingUser)
        {
            // Same replace-or-add rule as AddAppointment, applied to the recurring collection.
            // Failures are logged and swallowed.
            try
            {
                // Is there an appointment with the same
                // id already in the collection?
                if(this.recurringAppointments.Contains(appo.ItemId))
                {
                    // Replacement by id bypasses AddInfoItemSort, so only the explicit rebuild
                    // below, when requested, refreshes the recurring collection hash.
                    this.recurringAppointments[appo.ItemId] = appo;
                    // Update content hash
                    if(rebuildContentHash)
                        BuildRecurringAppointmentsContentHash(false, actingUser);
                }
                else
                {
                    // Add new recurring appointment
                    this.recurringAppointments.AddInfoItemSort(
                        appo, rebuildContentHash, actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Add a todo to this user
        /// </summary>
        /// <param name="todo">Todo to add</param>
        /// <param name="rebuildContentHash">Rebuild this
        /// hash when done?</param>
        /// <param name="actingUser">Acting user</param>
        internal void AddTodo(
            Todo todo, bool rebuildContentHash, User actingUser)
        {
            try
            {
                // Is there a todo with the same
                // id already in the collection?
                if(this.todos.Contains(todo.ItemId))
                {
                    this.todos[todo.ItemId] = todo;
                    // Update content hash
                    if(rebuildContentHash)
                        BuildTodosContentHash(false, actingUser);
                }
                else
                {
                    // Add new todo
                    this.todos.AddInfoItemSort(todo, rebuildContentHash,
                                               actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Add a contact to this
        /// user
        /// </summary>
        /// <param name="contact">Contact to add</param>
        /// <param name="rebuildContentHash">Rebuild this
        /// hash when done?</param>
        /// <param name="actingUser">Acting user</param>
        internal void AddContact(
            Contact contact, bool rebuildContentHash,
            User
            actingUser)
        {
            // Same replace-or-add rule for contacts, with errors logged and swallowed.
            try
            {
                // Is there a contact with the same
                // id already in the collection?
                if(this.contacts.Contains(contact.ItemId))
                {
                    // Replacement keeps the id as key. When rebuildContentHash is false, the
                    // contacts hash keeps describing the previous contact until a later rebuild.
                    this.contacts[contact.ItemId] = contact;
                    // Update content hash
                    if(rebuildContentHash)
                        BuildContactsContentHash(false, actingUser);
                }
                else
                {
                    // Add new contact
                    this.contacts.AddInfoItemSort(
                        contact, rebuildContentHash, actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Delete an appointment in this user
        /// </summary>
        /// <param name="appoId">Appointment id to delete</param>
        /// <param name="actingUser">Acting user</param>
        internal void DeleteAppointment(string appoId,
                                        User actingUser)
        {
            try
            {
                // Deletion is soft: the item stays in the collection with Deleted set, and the
                // getters in this class skip it unless findDeleted is true. Only the item's own
                // hash is rebuilt; the appointments collection hash is not rebuilt here. An
                // unknown id does nothing.
                if(appointments.Contains(appoId))
                {
                    ((InfoItem)appointments[appoId]).Deleted = true;
                    ((InfoItem)appointments[appoId])
                        .BuildContentHash(false, actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Delete a recurring
        /// appointment in this user
        /// </summary>
        /// <param name="appoId">Appointment id to delete</param>
        /// <param name="actingUser">Acting user</param>
        internal void DeleteRecurringAppointment(
            string appoId, User actingUser)
        {
            try
            {
                // Deleted is set only on the recurring entry. If the same id is also present in
                // the plain appointments, that entry only gets its hash rebuilt, and its Deleted
                // flag stays as it was.
                if(recurringAppointments.Contains(appoId))
                {
                    ((InfoItem)recurringAppointments[appoId]).Deleted = true;
                    ((InfoItem)recurringAppointments[appoId])
                        .BuildContentHash(false, actingUser);
                }
                // In case the appo was moved to non-recurring
                // rebuild its hash as well
                if(appointments.Contains(appoId))
                {
                    ((InfoItem)appointments[appoId])
                        .BuildContentHash(false, actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Delete a todo in this user
        /// </summary>
        /// <param name="todoId">Todo id to delete</param>
        /// <param name="actingUser">Acting user</param>
        internal void DeleteTodo(string todoId, User actingUser)
        {
            try
            {
                if(todos.Contains(todoId))
                {
                    ((InfoItem)todos[todoId]).Deleted = true;
                    ((InfoItem)todos[todoId]).BuildContentHash(false, actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Delete a contact in this user
        /// </summary>
        /// <param name="contactId">Contact id to delete</param>
        /// <param name="actingUser">Acting user</param>
        internal void DeleteContact(string contactId, User actingUser)
        {
            try
            {
                // Unlike the other delete methods, this passes true for forceSubItemUpdate when
                // rebuilding the contact's hash. What that triggers depends on the contact's own
                // BuildContentHash.
                if(contacts.Contains(contactId))
                {
                    ((InfoItem)contacts[contactId]).Deleted = true;
                    ((InfoItem)contacts[contactId]).BuildContentHash(true, actingUser);
                }
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Get the time spans for a certain week day
        /// </summary>
        /// <param name="dayOfWeek">Day of week</param>
        /// <returns>Time spans of this day</returns>
        public List<CalendarTimeSpan> GetTimeSpansForWeekDay(DayOfWeek dayOfWeek)
        {
            try
            {
                List<CalendarTimeSpan> spans = new List<CalendarTimeSpan>();
                // A null or empty CSV yields an empty list, not null. Null is returned only when
                // parsing throws, so callers have to handle both outcomes.
                if(!String.IsNullOrEmpty(CalendarTimeSpansCsv))
                {
                    // Entries are separated by '|' and empty pieces are dropped, so the trailing
                    // '|' in DefaultTimeSpansCsv adds no entry. One piece that
                    // CalendarTimeSpan.FromCsvString cannot parse makes the whole call return null
                    // through the catch.
                    string[] strArray
                        = CalendarTimeSpansCsv.Split(
                            new string[] { "|" },
                            StringSplitOptions.RemoveEmptyEntries);
                    foreach(string timeSpanStr in strArray)
                    {
                        CalendarTimeSpan span
                            = CalendarTimeSpan.FromCsvString(timeSpanStr);
                        // With the default CSV and Monday, and given the day numbering noted in
                        // DefaultTimeSpansCsv, the two day-1 pieces (00:00 to 07:59 and 18:00 to
                        // 23:59) are kept and all others are skipped.
                        if(span.DayOfWeek == dayOfWeek)
                            spans.Add(span);
                    }
                }

                return spans;
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc); return null;
            }
        }

        /// <summary>
        /// Return the names of the public members
        /// </summary>
        public static List<string> MemberNamesPublic
        {
            get
            {
                try
                {
                    List<string> members = new List<string>();

                    FieldInfo[] infos
                        = typeof(User).GetFields(
                            BindingFlags.Public | BindingFlags.Instance);
                    foreach(FieldInfo fi in infos)
                        members.Add(fi.Name);

                    return members;
                }
                catch(Exception exc)
                {
                    Debug.WriteLogLine(exc); return null;
                }
            }
        }

        /// <summary>
        /// Get reminder info items
        /// </summary>
        /// <param name="actingUser">Acting user</param>
        /// <returns>InfoItemCollection of all items
        /// which have a reminder set</returns>
        public InfoItemCollection GetReminderItems(
            User actingUser)
        {
            try
            {
                InfoItemCollection reminders
                    = new InfoItemCollection("reminders");
                // Gathers appointments from seven days before now to fourteen days after now,
                // recurring ones included, with no filter. A reminder for an occurrence outside
                // that window is never returned.
                InfoItemCollection appos
                    = GetAppointments(
                        DateTime.Now.AddDays(-7.0),
                        DateTime.Now.AddDays(14.0),
                        true,
                        actingUser,
                        null);
                foreach(Appointment testAppo in appos.Values)
                {
                    // An appointment is due when reminding is on and its remind time has already
                    // passed. Deleted and archived appointments never remind.
                    if(!testAppo.Deleted
                       && !testAppo.Archived
                       && testAppo.DoRemind
                       && testAppo.RemindTime < DateTime.Now)
                    {
                        // Only add if item has recurrance and
                        // *no* reminders acknowledged for the item
                        if(testAppo.IsRecurring)
                        {
                            // A recurring appointment counts only if its remind time is later than
                            // the recurrence's acknowledged-until time, so one acknowledgement
                            // suppresses every earlier occurrence. Example: with acknowledgement
                            // until 09:00, an occurrence reminding at 08:30 is skipped and one
                            // reminding at 09:15 is kept.
                            if(testAppo.RemindTime
                               > testAppo.Recurrance.RemindersAcknowlagedUntil)
                                reminders.AddInfoItemSort(
                                    testAppo, false, actingUser);
                        }
                        // Simple add if not recurring
                        else
                        {
                            reminders.AddInfoItemSort(
                                testAppo, false, actingUser);
                        }
                    }
                }
                foreach(Todo todo in todos.Values)
                {
                    if(!todo.Deleted
                       && !todo.Archived
                       && todo.DoRemind
                       && todo.RemindTime < DateTime.Now
                       && !todo.Done)
                    {
                        reminders.AddInfoItemSort(
                            todo, false, actingUser);
                    }
                }

                return reminders;
            }
            catch(Exception exc)
            {
                // Null signals an error. Otherwise the result is a collection that may be empty.
                Debug.WriteLogLine(exc); return null;
            }
        }

        /// <summary>
        /// Get the contact for a given contact id
        /// </summary>
        /// <param name="contactId">Contact id to be
        /// searched</param>
        /// <param name="findDeleted">Also search deleted
        /// items?</param>
        /// <returns>Contact</returns>
        internal Contact GetContactForId(
            string contactId, bool findDeleted)
        {
            // Returns null both when the id is unknown and when the contact is deleted and
            // findDeleted is false, so the two cases look the same to callers.
            if(this.contacts.Contains(contactId))
            {
                Contact retVal = (Contact)this.contacts[contactId];
                if(!retVal.Deleted || findDeleted)
                    return retVal;
                else
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Get the todo for a given todo id
        /// </summary>
        /// <param name="todoId">Todo id to be
        /// searched</param>
        /// <param name="findDeleted">Also search deleted
        /// items?</param>
        /// <returns>Todo</returns>
        public Todo GetTodoForId(string todoId, bool findDeleted)
        {
            if(todos.Contains(todoId))
            {
                Todo retVal = (Todo)todos[todoId];
                if(!retVal.Deleted || findDeleted)
                    return retVal;
                else
                    return null;
            }

            return null;
        }
        /// <summary>
        /// Get the appointment for an id.
        /// Search in plain and in recurring appointments.
        /// </summary>
        /// <param name="itemId">Appointment id to be
        /// searched</param>
        /// <param name="findDeleted">Also search deleted
        /// items?</param>
        /// <returns>Appointment</returns>
        public Appointment GetAppointmentForId(
            string itemId, bool findDeleted)
        {
            // The plain collection is searched first. When the id is found there, the recurring
            // collection is never consulted, even if the plain entry is deleted and findDeleted is
            // false. Example: for an id present in both and deleted in appointments, the call
            // returns null with findDeleted false.
            if(appointments.Contains(itemId))
            {
                Appointment retVal
                    = (Appointment)appointments[itemId];
                if(!retVal.Deleted || findDeleted)
                    return retVal;
                else
                    return null;
            }
            else if(recurringAppointments.Contains(itemId))
            {
                Appointment retVal
                    = (Appointment)recurringAppointments[itemId];
                if(!retVal.Deleted || findDeleted)
                    return retVal;
                else
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Hash of the content of appointments
        /// </summary>
        /// <returns>Content hash of appointments</returns>
        public HashObject GetAppointmentsContentHash()
        {
            // Returns the collection's hash object as last built; reading it does not trigger a
            // rebuild.
            return appointments.ContentHash;
        }

        /// <summary>
        /// Build the content hash for appointments
        /// </summary>
        /// <param name="forceSubItemUpdate">Work on
        /// all sub branches (time consuming!)</param>
        /// <param name="actingUser">Acting user</param>
        public void BuildAppointmentsContentHash(bool forceSubItemUpdate,
                                              User actingUser)
        {
            // Rebuilds only the collection hash. The user hash, which embeds this one, keeps its
            // old value until BuildContentHash is called on the user.
            appointments.BuildContentHash(forceSubItemUpdate, actingUser);
        }

        /// <summary>
        /// Hash of the content of
        /// recurring appointments
        /// </summary>
        /// <returns>Content hash of
        /// recurring appointments</returns>
        public HashObject GetRecurringAppointmentsContentHash()
        {
            // Returns the recurring collection's stored hash without rebuilding it.
            return this.recurringAppointments.ContentHash;
        }

        /// <summary>
        /// Build the content hash for recurring appointments
        /// </summary>
        /// <param name="forceSubItemUpdate">Work on
        /// all sub branches (time consuming!)</param>
        /// <param name="actingUser">Acting user</param>
        public void BuildRecurringAppointmentsContentHash(
            bool forceSubItemUpdate,
            User actingUser)
        {
            // Like BuildAppointmentsContentHash, this refreshes only the recurring collection's
            // hash.
            recurringAppointments.BuildContentHash(
                forceSubItemUpdate, actingUser);
        }

        /// <summary>
        /// Hash of the content of todos
        /// </summary>
        /// <returns>Content hash of todos</returns>
        public HashObject GetTodosContentHash()
        {
            return todos.ContentHash;
        }
        /// <summary>
        /// Build the content hash for todos
        /// </summary>
        /// <param name="forceSubItemUpdate">Work on
        /// all sub branches (time consuming!)</param>
        /// <param name="actingUser">Acting user</param>
        public void BuildTodosContentHash(bool forceSubItemUpdate,
                                          User actingUser)
        {
            todos.BuildContentHash(forceSubItemUpdate, actingUser);
        }
        /// <summary>
        /// Hash of the content of contacts
        /// </summary>
        /// <returns>Content hash of contacts</returns>
        public HashObject GetContactsContentHash()
        {
            // Returns the contacts hash as last built.
            return contacts.ContentHash;
        }
        /// <summary>
        /// Build the content hash for contacts
        /// </summary>
        /// <param name="forceSubItemUpdate">Work on
        /// all sub branches (time consuming!)</param>
        /// <param name="actingUser">Acting user</param>
        public void BuildContactsContentHash(
            bool forceSubItemUpdate,
            User actingUser)
        {
            // AddContact calls this after an in-place replacement. Only the collection hash
            // changes.
            contacts.BuildContentHash(forceSubItemUpdate, actingUser);
        }

        /// <summary>
        /// Is a given user allowed to read
        /// my data?
        /// </summary>
        /// <param name="askingUser">User asking</param>
        /// <returns>Is this user allowed to read my data?</returns>
        public bool MayUserRead(User askingUser)
        {
            // No such user? Not allowed.
            if(askingUser == null)
                return false;

            // Is all users read enabled? If so, we're done
            if(this.readEnableAllUsers == true)
                return true;
            // If the id is in the string then he's allowed
            if(this.readEnabledUserIds != null
               && this.readEnabledUserIds.IndexOf(askingUser.ItemId) >= 0)
                return true;

            // Not allowed then
            return false;
        }

        /// <summary>
        /// Is a given user allowed to write
        /// my data?
        /// </summary>
        /// <param name="askingUser">User asking</param>
        /// <returns>Is this user allowed to write my data?</returns>
        public bool MayUserWrite(User askingUser)
        {
            // No such user? Not allowed.
            if(askingUser == null)
                return false;

            // Is all users write enabled? If so we're done
            if(writeEnableAllUsers == true)
                return true;
            // If the id is in the string then he's allowed
            if(writeEnabledUserIds != null
               && writeEnabledUserIds.IndexOf(askingUser.ItemId) >= 0)
                return true;

            // Not allowed then
            return false;
        }

        /// <summary>
        /// Get the login name
        /// </summary>
        public string Login
        {
            get
            {
                return login;
            }
            // Login and password are both inputs to the content hash, so changing either through
            // these setters leaves the hash stale until a rebuild.
            set
            {
                login = value;
            }
        }
        /// <summary>
        /// Get the password
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
            // Stored and returned exactly as passed in; the value is also appended to the content
            // hash string.
            set
            {
                password = value;
            }
        }
        /// <summary>
        /// Get the real name of the user
        /// </summary>
        public string RealName
        {
            get
            {
                return realName;
            }
            set
            {
                // RealName is what ToString returns, and therefore what CompareTo orders users by.
                realName = value;
            }
        }
        /// <summary>
        /// Get the e-mail address of the user
        /// </summary>
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }
        /// <summary>
        /// Get the ids of users which
        /// can read the data of this
        /// user
        /// </summary>
        public string ReadEnabledUserIds
        {
            get
            {
                return readEnabledUserIds;
            }
            // MayUserRead searches this string for the asking user's id with IndexOf; the string
            // is never split into separate ids.
            set
            {
                readEnabledUserIds = value;
            }
        }
        /// <summary>
        /// Get the ids of users which
        /// can write the data of this
        /// user
        /// </summary>
        public string WriteEnabledUserIds
        {
            get
            {
                return writeEnabledUserIds;
            }
            // MayUserWrite searches this string for the asking user's id with IndexOf, in the same
            // way as for reading.
            set
            {
                writeEnabledUserIds = value;
            }
        }
        /// <summary>
        /// Read access for all users?
        /// </summary>
        public bool ReadEnableAllUsers
        {
            get
            {
                return readEnableAllUsers;
            }
            set
            {
                // When true, MayUserRead grants access to any non-null user regardless of the id
                // string.
                readEnableAllUsers = value;
            }
        }
        /// <summary>
        /// Write access for all users?
        /// </summary>
        public bool WriteEnableAllUsers
        {
            get
            {
                return writeEnableAllUsers;
            }
            set
            {
                // When true, MayUserWrite grants access to any non-null user regardless of the id
                // string.
                writeEnableAllUsers = value;
            }
        }
        /// <summary>
        /// Get the default calendar time spans of a user. Those are
        /// the time spans in week where the user is not available.
        /// </summary>
        public static string DefaultTimeSpansCsv
        {
            get
            {
                // Builds a new string on every access. Each entry has five ';'-separated fields (a
                // day number, a start time, an end time, a label from the resource strings and the
                // same fixed numeric value) and ends with '|'. Sunday and Saturday get one
                // whole-day entry each and Monday to Friday two each, so the result holds 12
                // entries.
                string retVal = "";

                // Week days 0-6 (0 Sunday - 6 Saturday)
                // Sunday free
                retVal +=
                    "0" + ";" +
                    "00:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";
                // Mo-Fr working day
                retVal +=
                    "1" + ";" +
                    "00:00" + ";" + "07:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|" +
                    "1" + ";" +
                    "18:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";
                // Days 2 to 5 repeat the day-1 pattern. Each of these days is covered up to 07:59
                // and again from 18:00, leaving 08:00 to 17:59 without an entry.
                retVal +=
                    "2" + ";" +
                    "00:00" + ";" + "07:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|" +
                    "2" + ";" +
                    "18:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";
                retVal +=
                    "3" + ";" +
                    "00:00" + ";" + "07:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|" +
                    "3" + ";" +
                    "18:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";
                retVal +=
                    "4" + ";" +
                    "00:00" + ";" + "07:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|" +
                    "4" + ";" +
                    "18:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";
                retVal +=
                    "5" + ";" +
                    "00:00" + ";" + "07:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|" +
                    "5" + ";" +
                    "18:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";
                // Saturday
                retVal +=
                    "6" + ";" +
                    "00:00" + ";" + "23:59" + ";" +
                    EvbeBex.Resources.Strings.USER_DEFAULT_FREE + ";" +
                    "-328966" +
                    "|";

                return retVal;
            }
        }
        /// <summary>
        /// Get the calendar Free/Busy time spans of the user.
        /// Those are the time spans in week where the user
        /// is busy or not available.
        /// </summary>
        public string CalendarTimeSpansCsv
        {
            get
            {
                // Stored as given. GetTimeSpansForWeekDay parses it on every call, so a malformed
                // value only surfaces there, as a null result.
                return calendarTimeSpansCsv;
            }
            set
            {
                calendarTimeSpansCsv = value;
            }
        }

        /// <summary>
        /// Get the base color for this user. This is the
        /// color which is used to paint his calendar.
        /// </summary>
        public Color BaseColor
        {
            get
            {
                // Color.Empty, the default of an unset Color field, is reported as WhiteSmoke. The
                // field itself keeps Empty, which is what the content hash uses.
                if(baseColor == Color.Empty)
                    return Color.WhiteSmoke;
                else
                    return baseColor;
            }
            set
            {
                baseColor = value;
            }
        }

        /// <summary>
        /// Preset colors for base colors
        /// </summary>
        public static Color[] PresetBaseColors =
            new Color[]
            {
                Color.IndianRed,
                Color.LightCoral,
                Color.Linen,
                Color.AntiqueWhite,
                Color.LemonChiffon,
                Color.LightGreen,
                Color.Honeydew,
                Color.LightBlue,
                Color.AliceBlue,
                Color.LightSteelBlue,
                Color.CornflowerBlue,
                Color.Thistle,
                Color.Khaki,
                Color.Moccasin,
                Color.MintCream,
                Color.Pink,
            };

        /// <summary>
        /// This user has appointments at the
        /// given date (including recurring ones).
        /// </summary>
        /// <param name="currentDate">Current date</param>
        /// <param name="actingUser">Acting user</param>
        /// <returns>This user has appointments?</returns>
        internal bool HasUserAppointments(
            DateTime currentDate, User actingUser)
        {
            // Covers a single day, from midnight of currentDate to one second before currentDate
            // plus one day; for a currentDate at midnight that is 00:00:00 to 23:59:59. Recurring
            // appointments count and no filter applies. The full GetAppointments work, including a
            // cache build, runs just to read Count.
            if(this.GetAppointments(
                    currentDate.Date,
                    currentDate.AddDays(1.0).AddSeconds(-1.0),
                    true,
                    actingUser,
                    null).Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// get the appointments of the user
        /// </summary>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <param name="withRecurring">With
        /// recurring appointments</param>
        /// <param name="actingUser">Acting user</param>
        /// <param name="filter">Does a filter
        /// matches this ?</param>
        public InfoItemCollection GetAppointments(
            DateTime start, DateTime end,
            bool withRecurring,
            User actingUser, AppointmentViewFilter filter)
        {
            // Returns a newly built collection on every call; the stored collections are not
            // changed by the query.
            InfoItemCollection retVal
                = new InfoItemCollection("getAppointmentAppos");
            foreach(Appointment testAppo in appointments.Values)
            {
                // Overlap test with inclusive ends: an appointment is kept when it ends at or
                // after start and starts at or before end. Example: for a 10:00 to 11:00 window, a
                // 09:00 to 10:00 item is kept because End equals start, and so is an item spanning
                // the whole window.
                if(testAppo.End >= start
                   && testAppo.Start <= end
                   && !testAppo.Deleted)
                {
                    // A null filter keeps every overlapping appointment; otherwise Match decides.
                    if(filter == null || filter.Match(testAppo))
                        retVal.AddInfoItemSort(testAppo, false, actingUser);
                }
            }
            if(withRecurring == true)
            {
                // The cache is built for this window before its occurrences are read for the same
                // start, end and acting user.
                this.recurringCache.BuildCache(start, end, actingUser);
                List<Appointment> apps
                    = this.recurringCache.GetAppointments(
                          start, end, actingUser);
                foreach(Appointment app in apps)
                {
                    // Recurring results are checked only against the filter here; unlike the plain
                    // ones, no Deleted test is applied to them in this method.
                    if(filter == null || filter.Match(app))
                        retVal.AddInfoItemSort(app, false, actingUser);
                }
            }
            // The result's hash is built once after all adds, with forceSubItemUpdate false.
            retVal.BuildContentHash(false, actingUser);
            return retVal;
        }

        /// <summary>
        /// get the all day appointments of the user
        /// </summary>
        /// <param name="start">Start Date</param>
        /// <param name="end">End date</param>
        /// <param name="withRecurring">with
        /// recurring appointments</param>
        /// <param name="actingUser">Acting user</param>
        public InfoItemCollection GetAllDayAppointments(
            DateTime start, DateTime end,
            bool withRecurring,
            User actingUser)
        {
            InfoItemCollection retVal
                = new InfoItemCollection("getAppointmentAppos");
            foreach(Appointment testAppo in appointments.Values)
            {
                // Same inclusive overlap rule as GetAppointments, limited to all-day events and
                // taking no filter.
                if(testAppo.End >= start
                   && testAppo.Start <= end
                   && !testAppo.Deleted
                   && testAppo.IsAllDayEvent)
                {
                    retVal.AddInfoItemSort(testAppo, false, actingUser);
                }
            }
            if(withRecurring == true)
            {
                this.recurringCache.BuildCache(start, end, actingUser);
                List<Appointment> apps
                    = this.recurringCache.GetAppointments(start, end, actingUser);
                foreach(Appointment app in apps)
                {
                    // Recurring results are selected on IsAllDayEvent alone.
                    if(app.IsAllDayEvent)
                        retVal.AddInfoItemSort(app, false, actingUser);
                }
            }
            retVal.BuildContentHash(false, actingUser);
            return retVal;
        }

        /// <summary>
        /// get the timed appointments of the user
        /// </summary>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <param name="withRecurring">with
        /// recurring appointments</param>
        /// <param name="actingUser">Acting user</param>
        public InfoItemCollection GetTimedAppointments(
            DateTime start, DateTime end,
            bool withRecurring,
            User actingUser)
        {
            InfoItemCollection retVal
                = new InfoItemCollection("getAppointmentAppos");
            foreach(Appointment testAppo in appointments.Values)
            {
                // Complement of GetAllDayAppointments over the same window. Together the two
                // return every item that GetAppointments returns with a null filter.
                if(testAppo.End >= start
                   && testAppo.Start <= end
                   && !testAppo.Deleted
                   && !testAppo.IsAllDayEvent)
                {
                    retVal.AddInfoItemSort(testAppo, false, actingUser);
                }
            }
            if(withRecurring == true)
            {
                this.recurringCache.BuildCache(start, end, actingUser);
                List<Appointment> apps
                    = this.recurringCache.GetAppointments(start, end, actingUser);
                foreach(Appointment app in apps)
                {
                    // Only recurring occurrences that are not all-day events are taken.
                    if(!app.IsAllDayEvent)
                        retVal.AddInfoItemSort(app, false, actingUser);
                }
            }
            retVal.BuildContentHash(false, actingUser);
            return retVal;
        }

        /// <summary>
        /// get the appointments of the user sorted
        /// </summary>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        /// <param name="withRecurring">with
        /// recurring appointments</param>
        /// <param name="actingUser">Acting User</param>
        /// <param name="filter">Does a filter
        /// match this?</param>
        /// <returns>Sorted appointments</returns>
        public InfoItemCollection GetAppointmentsSorted(
            DateTime start, DateTime end, bool withRecurring, User actingUser,
            AppointmentViewFilter filter)
        {
            // Starts from the full GetAppointments result, including its cache build and hash,
            // then copies it into a list for sorting.
            InfoItemCollection itms
                = GetAppointments(start, end, withRecurring, actingUser, filter);
            // Sort and display
            List<Appointment> sortedAppos = new List<Appointment>();
            foreach(Appointment appo in itms.Values)
                sortedAppos.Add(appo);
            // Sorts with Appointment's own CompareTo. List.Sort is not stable, so appointments
            // that compare equal may come out in any order.
            sortedAppos.Sort();

            // The sorted items are inserted with Add, not AddInfoItemSort, in the order List.Sort
            // produced. No content hash is built for this result, unlike GetAppointments.
            InfoItemCollection retVal = new InfoItemCollection("Sorted Appointments");
            foreach(Appointment app in sortedAppos)
                retVal.Add(app.ItemId, app);

            return retVal;
        }

        /// <summary>
        /// get the tasks of the user
        /// </summary>
        /// <param name="todoClassification">Todo classification</param>
        /// <param name="actingUser">Acting user</param>
        /// <param name="filter">Does a filter
        /// match this?</param>
        /// <returns>todos of the user</returns>
        public InfoItemCollection GetTodos(
            TodoClassification todoClassification, User actingUser, TodoViewFilter filter)
        {
            InfoItemCollection retVal = new InfoItemCollection("GetTodos");

            if(todoClassification == TodoClassification.TodoUrgent)
            {
                foreach(Todo todo in this.todos.Values)
                {
                    if(!todo.Deleted && !todo.Done && todo.UrgencyBarrierPassed)
                    {
                        if(filter == null || filter.Match(todo))
                            retVal.AddInfoItemSort(todo, false, actingUser);
                    }
                }
            }
            else if(todoClassification == TodoClassification.TodoNormal)
            {
                foreach(Todo todo in this.todos.Values)
                {
                    if(!todo.Deleted && !todo.Done && !todo.UrgencyBarrierPassed)
                    {
                        if(filter == null || filter.Match(todo))
                            retVal.AddInfoItemSort(todo, false, actingUser);
                    }
                }
            }
            else if(todoClassification == TodoClassification.TodoDone)
            {
                foreach(Todo todo in this.todos.Values)
                {
                    if(!todo.Deleted && todo.Done)
                    {
                        if(filter == null || filter.Match(todo))
                            retVal.AddInfoItemSort(todo, false, actingUser);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Show given total list
        /// </summary>
        /// <param name="urgent">Urgent tasks</param>
        /// <param name="normal">Usual tasks</param>
        /// <param name="done">Ok, completed</param>
        /// <param name="actingUser">Acting User</param>
        /// <param name="filter">Does a filter
        /// match this?</param>
        public InfoItemCollection GetTodos(bool urgent,
                                           bool normal,
                                           bool done,
                                           User actingUser,
                                           TodoViewFilter filter)
        {
            InfoItemCollection retVal = new InfoItemCollection("GetTodos");

            foreach(Todo todo in this.todos.Values)
            {
                if(!todo.Deleted)
                {
                    if(!todo.Done && todo.UrgencyBarrierPassed)
                    {
                        if(urgent)
                        {
                            if(filter == null || filter.Match(todo))
                                retVal.AddInfoItemSort(todo, false, actingUser);
                        }
                    }
                    if(!todo.Done && !todo.UrgencyBarrierPassed)
                    {
                        if(normal)
                        {
                            if(filter == null || filter.Match(todo))
                                retVal.AddInfoItemSort(todo, false, actingUser);
                        }
                    }
                    if(todo.Done)
                    {
                        if(done)
                        {
                            if(filter == null || filter.Match(todo))
                                retVal.AddInfoItemSort(todo, false, actingUser);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Show given total list with sorting
        /// </summary>
        /// <param name="urgent">Urgent tasks</param>
        /// <param name="normal">Usual tasks</param>
        /// <param name="done">Ok, completed</param>
        /// <param name="actingUser">Acting User</param>
        /// <param name="filter">Does a filter
        /// match this?</param>
        public InfoItemCollection GetTodosSorted(bool urgent,
                                                 bool normal,
                                                 bool done,
                                                 User actingUser,
                                                 TodoViewFilter filter)
        {
            InfoItemCollection coll
                = GetTodos(urgent, normal, done, actingUser, filter);
            // Sort and display
            List<Todo> sortedTodos = new List<Todo>();
            foreach(Todo todo in coll.Values)
                sortedTodos.Add(todo);
            sortedTodos.Sort();

            InfoItemCollection retVal = new InfoItemCollection("Sorted Todos");
            foreach(Todo todo in sortedTodos)
                retVal.Add(todo.ItemId, todo);

            return retVal;
        }

        /// <summary>
        /// Show given total list with sorting
        /// </summary>
        /// <param name="urgent">Urgent tasks</param>
        /// <param name="normal">Usual tasks</param>
        /// <param name="done">Ok, completed</param>
        /// <param name="firstDeadline">First deadline to take</param>
        /// <param name="lastDeadline">Latest deadline to take</param>
        /// <param name="startPrio">Start with this prio</param>
        /// <param name="endPrio">End with this prio</param>
        /// <param name="actingUser">Acting User</param>
        /// <param name="filter">Does a filter
        /// match this?</param>
        public InfoItemCollection GetTodosSorted(bool urgent,
                                                 bool normal,
                                                 bool done,
                                                 DateTime firstDeadline,
                                                 DateTime lastDeadline,
                                                 int startPrio,
                                                 int endPrio,
                                                 User actingUser,
                                                 TodoViewFilter filter)
        {
            InfoItemCollection coll
                = GetTodos(urgent, normal, done, actingUser, filter);
            // Sort and display
            List<Todo> sortedTodos = new List<Todo>();
            foreach(Todo todo in coll.Values)
            {
                if(todo.Deadline >= firstDeadline
                   && todo.Deadline <= lastDeadline
                   && todo.Priority >= startPrio
                   && todo.Priority <= endPrio)
                    sortedTodos.Add(todo);
            }
            sortedTodos.Sort();

            InfoItemCollection retVal = new InfoItemCollection("Sorted Todos");
            foreach(Todo todo in sortedTodos)
                retVal.Add(todo.ItemId, todo);

            return retVal;
        }

        /// <summary>
        /// get all contacts of the user
        /// </summary>
        /// <param name="actingUser">Acting user</param>
        /// <param name="categoryId">Category id: Only load
        /// contacts of this id</param>
        /// <param name="writeToRef">Write to reference contacts
        /// instead of retVal contacts?</param>
        /// <param name="refContacts">Reference contacts to
        /// write to</param>
        /// <param name="filter">Filter: A filter
        /// match this?</param>
        /// <returns>Contacts of this user</returns>
        public InfoItemCollection GetContacts(
            User actingUser,
            string categoryId,
            bool writeToRef,
            ref InfoItemCollection refContacts,
            ContactViewFilter filter)
        {
            // retVal is always hashed and returned, but it stays empty when writeToRef is true,
            // because every match then goes into refContacts instead.
            InfoItemCollection retVal = new InfoItemCollection("GetContacts");

            try
            {
                // Own address book? All present and undeleted contacts
                // are added
                foreach(Contact contact in contacts.Values)
                {
                    if(!contact.Deleted)
                    {
                        // An empty categoryId accepts contacts of every category; otherwise the
                        // contact's CategoryId must be exactly equal.
                        if(categoryId == "" || contact.CategoryId == categoryId)
                        {
                            if(filter == null || filter.Match(contact))
                            {
                                // The owner sees all undeleted contacts, private ones included.
                                // Any other user sees only non-private contacts, and only if
                                // MayUserRead allows it. A null actingUser throws here at the
                                // first matching contact; the catch logs it and an empty result is
                                // returned.
                                if(actingUser.ItemId == this.ItemId)
                                {
                                    if(!writeToRef)
                                        retVal.Add(contact.ItemId, contact);
                                    else
                                        refContacts.Add(contact.ItemId, contact);
                                }
                                else
                                    // Present contacts of another
                                    // user who allowed this to
                                    // read: All present and undeleted contacts
                                    // which are not marked as "private"
                                if(MayUserRead(actingUser) && !contact.IsPrivate)
                                {
                                    // Entries go in with Add keyed by ItemId, not with
                                    // AddInfoItemSort. refContacts has to be non-null when
                                    // writeToRef is true, otherwise the add throws into the catch.
                                    if(!writeToRef)
                                        retVal.Add(contact.ItemId, contact);
                                    else
                                        refContacts.Add(contact.ItemId, contact);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                // Errors are logged, and the partly filled result is still hashed and returned.
                Debug.WriteLogLine(exc);
            }

            retVal.BuildContentHash(false, actingUser);
            return retVal;
        }

        /// <summary>
        /// get all contacts of the user
        /// </summary>
        /// <param name="actingUser">Acting user</param>
        /// <param name="filter">Filter: A filter
        /// match this?</param>
        /// <returns>Contacts of this user</returns>
        public InfoItemCollection GetContacts(User actingUser,
                                              ContactViewFilter filter)
        {
            // Same visibility rules as the overload above, but with no category test and no ref
            // target. Items are added with AddInfoItemSort, no try/catch guards a null actingUser,
            // and no content hash is built for the result.
            InfoItemCollection retVal = new InfoItemCollection("GetContacts");

            foreach(Contact contact in contacts.Values)
            {
                if(!contact.Deleted)
                {
                    // Own address book? All present and undeleted contacts
                    // are added
                    if(actingUser.ItemId == this.ItemId)
                    {
                        if(filter == null || filter.Match(contact))
                            retVal.AddInfoItemSort(
                                contact, false, actingUser);
                    }
                    else
                    // Present contacts of another
                    // user who allowed this to
                    // read: All present and undeleted contacts
                    // which are not marked as "private"
                    if(MayUserRead(actingUser) && !contact.IsPrivate)
                    {
                        if(filter == null || filter.Match(contact))
                            retVal.AddInfoItemSort(
                                contact, false, actingUser);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Return the real name of the user
        /// </summary>
        /// <returns>Real name</returns>
        public override string ToString()
        {
            // Returns the real name, which may be null; CompareTo depends on this value for
            // ordering.
            return this.realName;
        }

        #region ICloneable Members

        /// <summary>
        /// Create a clone which references
        /// the old collections
        /// </summary>
        /// <returns>Clone</returns>
        public object Clone()
        {
            // The parameterless ICloneable form gives the shallow clone, in which the copy shares
            // all four collections with this user.
            return Clone(CloneMethod.CloneButReferenceOldCollections);
        }

        /// <summary>
        /// Clone or create a clone
        /// </summary>
        /// <param name="cloneMethod">Clone method</param>
        /// <returns>Clone</returns>
        public object Clone(CloneMethod cloneMethod)
        {
            switch(cloneMethod)
            {
                case CloneMethod.CloneButReferenceOldCollections:
                    // MemberwiseClone copies each field, so reference-type members such as the
                    // collections are shared: an item added through the clone also appears in this
                    // user.
                    return this.MemberwiseClone();
                case CloneMethod.CloneCreateNewCollections:
                    // The clone gets four new empty collections, so it carries none of the items.
                    // Its other fields, recurringCache included, are taken from this user by
                    // MemberwiseClone.
                    User retVal = (User)this.MemberwiseClone();
                    retVal.appointments
                        = new InfoItemCollection("clonNewAppos");
                    retVal.recurringAppointments
                        = new InfoItemCollection("clonNewRecurringAppos");
                    retVal.todos
                        = new InfoItemCollection("clonNewTodos");
                    retVal.contacts
                        = new InfoItemCollection("clonNewContacs");
                    return retVal;
                case CloneMethod.CloneAndNullCollections:
                    // All four collections are null on this clone, so any method that walks them,
                    // BuildContentHash included, throws until they are assigned again.
                    User retVal2 = (User)this.MemberwiseClone();
                    retVal2.appointments = null;
                    retVal2.recurringAppointments = null;
                    retVal2.todos = null;
                    retVal2.contacts = null;
                    return retVal2;
            }

            // Reached only for a value outside the three named members; it returns the same
            // shallow clone as the default case.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Recurse down the tree and clone all child items
        /// </summary>
        internal void CloneAppointments()
        {
            try
            {
                // Replaces this instance's appointments with a deep copy from CloneDeep. Called on
                // a shallow clone, this ends the sharing of that collection with the source user.
                // If CloneDeep throws, the old reference stays in place.
                this.appointments
                    = InfoItemCollection.CloneDeep(this.appointments);
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Clear any cloned collection data
        /// </summary>
        internal void ClearAppointments()
        {
            try
            {
                // Only drops this user's reference to the collection. Afterwards, methods that
                // read appointments throw until it is assigned again.
                this.appointments = null;
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Recurse down the tree and clone all child items
        /// </summary>
        internal void CloneRecurringAppointments()
        {
            try
            {
                // Deep-copies the recurring collection so this instance no longer shares it; a
                // failure leaves the old reference and is only logged.
                this.recurringAppointments
                    = InfoItemCollection.CloneDeep(this.recurringAppointments);
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Recurse down the tree and clone all child items
        /// </summary>
        internal void CloneTodos()
        {
            try
            {
                this.todos
                    = InfoItemCollection.CloneDeep(this.todos);
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Clear any cloned collection data
        /// </summary>
        internal void ClearTodos()
        {
            try
            {
                this.todos = null;
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Recurse down the tree and clone all child items
        /// </summary>
        internal void CloneContacts()
        {
            try
            {
                // Deep-copies the contacts collection; on failure the shared reference remains.
                this.contacts
                    = InfoItemCollection.CloneDeep(this.contacts);
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        /// <summary>
        /// Clear any cloned collection data
        /// </summary>
        internal void ClearContacts()
        {
            try
            {
                // After this, contact lookups and GetContacts on this instance fail until contacts
                // is assigned again.
                this.contacts = null;
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// For sorting (free/busy lists)
        /// </summary>
        /// <param name="obj">User to compare with</param>
        /// <returns>Comparison result of the names</returns>
        public int CompareTo(object obj)
        {
            try
            {
                // Orders users by the culture-sensitive string.CompareTo of their real names. A
                // non-User argument fails the cast, and a null argument or null real name fails
                // the comparison; each case is logged and reported as equal (0).
                User user = (User)obj;
                return this.ToString().CompareTo(user.ToString());
            }
            catch(Exception exc)
            {
                Debug.WriteLogLine(exc);
                return 0;
            }
        }

        #endregion
        #endregion Methods

        #region Enumerations

        /// <summary>
        /// Busy status
        /// </summary>
        public enum BusyStatus
        {
            /// <summary>
            /// No appointment,
            /// free
            /// </summary>
            Free = 0,
            /// <summary>
            /// Appointment, doesn't
            /// set busy
            /// </summary>
            NonBlockingAppointment = 1,
            /// <summary>
            /// Appointment, busy
            /// </summary>
            BlockingAppointment = 2,
        }

        /// <summary>
        /// Way to clone classes
        /// </summary>
        public enum CloneMethod
        {
            /// <summary>
            /// Fast clone but reference old
            /// collections
            /// </summary>
            CloneButReferenceOldCollections = 0,
            /// <summary>
            /// Slower clone which creates
            /// new collections
            /// </summary>
            CloneCreateNewCollections = 1,
            /// <summary>
            /// Clone which sets the
            /// collections to null
            /// </summary>
            CloneAndNullCollections = 2,
        }

        #endregion
    }
}
