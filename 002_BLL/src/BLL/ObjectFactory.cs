/*
 * Builds the business-layer entities in two ways: fresh objects with a new Guid OID and a UTC
 * creation time, or objects filled from the current row of a Firebird data reader. Most builders
 * set their properties between BeginLoad and EndLoad inside try/finally, and assign LastModified
 * only after EndLoad. The DB2Net_ helpers at the end turn raw column values, including DBNull,
 * into .NET values with fixed fallbacks such as 0, Guid.Empty, DateTime.MinValue, false or null.
 * Row-based builders read only the reader's current row, so the caller must already have called
 * Read.
 */
using System;
using FirebirdSql.Data.FirebirdClient;

namespace BLL
{
    /// <summary>
    /// All members are static. Most entity types have a parameterless builder for new objects and a
    /// row-based builder for stored ones. The bracketed builders share the same OID, Created and
    /// LastModified handling; the phone number type and reminder builders do not.
    /// </summary>
    public class ObjectFactory
    {
        /// <summary>
        /// Only OID and Created are set; every other property keeps the FolderApptItem constructor
        /// defaults.
        /// </summary>
        public static FolderApptItem CreateFolderApptItem()
        {
            FolderApptItem folderApptItem = new FolderApptItem();
            try
            {
                // Every assignment below runs inside the load bracket that EndLoad in the finally
                // block closes.
                folderApptItem.BeginLoad();
                folderApptItem.OID = Guid.NewGuid();
                // Created is stored in UTC, not local time.
                folderApptItem.Created = DateTime.UtcNow;
            }
            finally
            {
                // If an assignment above throws, this finally block still runs before the
                // exception propagates, so the caller never receives the half-filled object.
                folderApptItem.EndLoad();
                // Copied from Created after EndLoad, outside the bracket, so a new item starts
                // with both timestamps equal.
                folderApptItem.LastModified = folderApptItem.Created;
            }
            return folderApptItem;
        }

        /// <summary>
        /// Maps one row column by column. Text columns go through ToString, so a NULL text column
        /// becomes an empty string rather than null. Numeric, date, Guid and flag columns go
        /// through the DB2Net_ helpers, which supply the NULL fallbacks.
        /// </summary>
        public static FolderApptItem CreateFolderApptItem(FbDataReader row)
        {
            FolderApptItem folderApptItem = new FolderApptItem();
            try
            {
                folderApptItem.BeginLoad();
                // A NULL OID column gives Guid.Empty; text that is not in a Guid format throws,
                // and nothing is returned.
                folderApptItem.OID = DB2Net_Guid(row["OID"]);
                // A NULL Start or End yields DateTime.MinValue, which the rest of the code cannot
                // tell apart from a stored minimum date.
                folderApptItem.Start = DB2Net_DateTime(row["Start"]);
                folderApptItem.End = DB2Net_DateTime(row["End"]);
                folderApptItem.RecurPattern = row["RecurPattern"].ToString();
                // Flag columns count as true only when their text is exactly "1". The text "0",
                // "True" or a NULL column all give false.
                folderApptItem.IsRecurrening = DB2Net_Bool(row["IsRecurrening"]);
                folderApptItem.AllDay = DB2Net_Bool(row["AllDay"]);
                folderApptItem.Location = row["Location"].ToString();
                // NULL Status or AppointmentType becomes 0, the same as a stored zero.
                folderApptItem.Status = DB2Net_Int(row["Status"]);
                folderApptItem.AppointmentType = DB2Net_Int(row["AppointmentType"]);
                folderApptItem.LocalOutlookEntryId = row["LocalOutlookEntryId"].ToString();

                folderApptItem.Subject = row["Subject"].ToString();
                folderApptItem.Description = row["Description"].ToString();
                folderApptItem.Label = DB2Net_Int(row["Label"]);

                folderApptItem.IsPrivate = DB2Net_Bool(row["IsPrivate"]);

                folderApptItem.Created = DB2Net_DateTime(row["Created"]);
            }
            finally
            {
                folderApptItem.EndLoad();
                // Read from the row after EndLoad, in the same position where the parameterless
                // builders copy Created.
                folderApptItem.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return folderApptItem;
        }

        /// <summary>
        /// Like the other fresh builders, but it also sets pictureRequested inside the bracket.
        /// Among the fresh builders, only this one, CreateFolder(type, ...) and CreateUser(...) set
        /// that flag.
        /// </summary>
        public static FolderContactItem CreateFolderContactItem()
        {
            FolderContactItem folderContactItem = new FolderContactItem();
            try
            {
                folderContactItem.BeginLoad();
                folderContactItem.pictureRequested = true;
                folderContactItem.OID = Guid.NewGuid();
                folderContactItem.Created = DateTime.UtcNow;
            }
            finally
            {
                folderContactItem.EndLoad();
                folderContactItem.LastModified = folderContactItem.Created;
            }
            return folderContactItem;
        }

        /// <summary>
        /// Reads about fifty columns from one row, so the query must return every column named
        /// here; a missing column makes the reader's indexer throw. NULL text columns become empty
        /// strings.
        /// </summary>
        internal static FolderContactItem CreateFolderContactItem(FbDataReader row)
        {
            FolderContactItem folderContactItem = new FolderContactItem();
            try
            {
                folderContactItem.BeginLoad();
                folderContactItem.OID = DB2Net_Guid(row["OID"]);
                folderContactItem.Created = DB2Net_DateTime(row["Created"]);
                // A NULL Anniversary or Birthday gives DateTime.MinValue, not a nullable value.
                folderContactItem.Anniversary = DB2Net_DateTime(row["Anniversary"]);
                folderContactItem.AssistantName = row["AssistantName"].ToString();
                folderContactItem.Birthday = DB2Net_DateTime(row["Birthday"]);
                folderContactItem.BusinessAddressCity = row["BusinessAddressCity"].ToString();
                folderContactItem.BusinessAddressCountry = row["BusinessAddressCountry"].ToString();
                folderContactItem.BusinessAddressPostalCode = row["BusinessAddressPostalCode"].ToString();
                folderContactItem.BusinessAddressPostOfficeBox = row["BusinessAddressPostOfficeBox"].ToString();
                folderContactItem.BusinessAddressState = row["BusinessAddressState"].ToString();
                folderContactItem.BusinessAddressStreet = row["BusinessAddressStreet"].ToString();
                folderContactItem.Children = row["Children"].ToString();
                folderContactItem.CompanyName = row["CompanyName"].ToString();
                folderContactItem.CustomerID = row["CustomerID"].ToString();
                folderContactItem.Department = row["Department"].ToString();
                folderContactItem.Description = row["Description"].ToString();
                folderContactItem.Email1Address = row["Email1Address"].ToString();
                folderContactItem.Email2Address = row["Email2Address"].ToString();
                folderContactItem.Email3Address = row["Email3Address"].ToString();
                folderContactItem.FacebookId = row["FacebookId"].ToString();
                folderContactItem.Firstname = row["Firstname"].ToString();
                // NULL maps to UNKNOWN, the text "2" to FEMALE, and any other value to MALE.
                folderContactItem.Gender = DB2Net_Gender(row["Gender"]);
                folderContactItem.Hobby = row["Hobby"].ToString();
                folderContactItem.HomeAddressCity = row["HomeAddressCity"].ToString();
                folderContactItem.HomeAddressCountry = row["HomeAddressCountry"].ToString();
                folderContactItem.HomeAddressPostalCode = row["HomeAddressPostalCode"].ToString();
                folderContactItem.HomeAddressPostOfficeBox = row["HomeAddressPostOfficeBox"].ToString();
                folderContactItem.HomeAddressState = row["HomeAddressState"].ToString();
                folderContactItem.HomeAddressStreet = row["HomeAddressStreet"].ToString();
                folderContactItem.IsPrivate = DB2Net_Bool(row["IsPrivate"]);
                folderContactItem.JobTitle = row["JobTitle"].ToString();
                folderContactItem.Label = DB2Net_Int(row["Label"]);
                folderContactItem.Language = row["Language"].ToString();
                folderContactItem.Lastname = row["Lastname"].ToString();
                folderContactItem.LinkedinId = row["LinkedinId"].ToString();
                folderContactItem.LocalOutlookEntryId = row["LocalOutlookEntryId"].ToString();
                folderContactItem.Middlename = row["Middlename"].ToString();
                folderContactItem.OfficeLocation = row["OfficeLocation"].ToString();
                folderContactItem.OtherAddressCity = row["OtherAddressCity"].ToString();
                folderContactItem.OtherAddressCountry = row["OtherAddressCountry"].ToString();
                folderContactItem.OtherAddressPostalCode = row["OtherAddressPostalCode"].ToString();
                folderContactItem.OtherAddressPostOfficeBox = row["OtherAddressPostOfficeBox"].ToString();
                folderContactItem.OtherAddressState = row["OtherAddressState"].ToString();
                folderContactItem.OtherAddressStreet = row["OtherAddressStreet"].ToString();
                folderContactItem.Salutation = row["Salutation"].ToString();
                folderContactItem.Spouse = row["Spouse"].ToString();
                folderContactItem.Subject = row["Subject"].ToString();
                folderContactItem.Suffix = row["Suffix"].ToString();
                folderContactItem.Title = row["Title"].ToString();
                folderContactItem.TwitterId = row["TwitterId"].ToString();
                folderContactItem.WebPage = row["WebPage"].ToString();
            }
            finally
            {
                folderContactItem.EndLoad();
                folderContactItem.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return folderContactItem;
        }

        /// <summary>
        /// Built with an object initializer, with no load bracket and no timestamps. The OID here
        /// is an int, unlike the Guid keys elsewhere; a NULL OID becomes 0.
        /// </summary>
        internal static PhoneNumberType CreatePhoneNumberType(FbDataReader row)
        {
            return new PhoneNumberType()
            {
                OID = DB2Net_Int(row["OID"]),
                TypeName_DE = row["TypeName_DE"].ToString(),
                TypeName_EN = row["TypeName_EN"].ToString()
            };
        }

        /// <summary>
        /// The phone number is tied to its contact only by the id in the Contact column, not by an
        /// object reference.
        /// </summary>
        internal static PhoneNumber CreatePhoneNumber(FbDataReader row)
        {
            PhoneNumber phoneNumber = new PhoneNumber();
            try
            {
                phoneNumber.BeginLoad();
                // A NULL Contact column gives Guid.Empty.
                phoneNumber.ContactId = DB2Net_Guid(row["Contact"]);
                phoneNumber.OID = DB2Net_Guid(row["OID"]);
                phoneNumber.Created = DB2Net_DateTime(row["Created"]);
                phoneNumber.IsMainNumber = DB2Net_Bool(row["IsMainNumber"]);
                phoneNumber.Number = row["Number"].ToString();
                // Resolved at load time through App.Instance, so that singleton must be usable
                // before phone rows are read. A NULL column gives a null type without any lookup.
                phoneNumber.PhoneNumberType = DB2Net_PhoneNumberType(row["PhoneNumberType"]);
            }
            finally
            {
                phoneNumber.EndLoad();
                phoneNumber.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return phoneNumber;
        }

        /// <summary>
        /// ContactId, Number and PhoneNumberType stay at their defaults; the caller fills them in.
        /// </summary>
        public static PhoneNumber CreatePhoneNumber()
        {
            PhoneNumber phoneNumber = new PhoneNumber();
            try
            {
                phoneNumber.BeginLoad();
                phoneNumber.OID = Guid.NewGuid();
                phoneNumber.Created = DateTime.UtcNow;
            }
            finally
            {
                phoneNumber.EndLoad();
                phoneNumber.LastModified = phoneNumber.Created;
            }
            return phoneNumber;
        }

        /// <summary>
        /// Only identity and timestamps are set; Subject, dates and effort fields keep their
        /// constructor defaults.
        /// </summary>
        public static FolderTaskItem CreateFolderTaskItem()
        {
            FolderTaskItem folderTaskItem = new FolderTaskItem();
            try
            {
                folderTaskItem.BeginLoad();
                folderTaskItem.OID = Guid.NewGuid();
                folderTaskItem.Created = DateTime.UtcNow;
            }
            finally
            {
                folderTaskItem.EndLoad();
                folderTaskItem.LastModified = folderTaskItem.Created;
            }
            return folderTaskItem;
        }

        /// <summary>
        /// Maps one task row. A NULL Start or Deadline gives DateTime.MinValue, and a NULL numeric
        /// column (Priority, Progress, EffortPlanned, EffortReal) gives 0.
        /// </summary>
        public static FolderTaskItem CreateFolderTaskItem(FbDataReader row)
        {
            FolderTaskItem folderTaskItem = new FolderTaskItem();
            try
            {
                folderTaskItem.BeginLoad();
                folderTaskItem.OID = DB2Net_Guid(row["OID"]);
                folderTaskItem.Created = DB2Net_DateTime(row["Created"]);
                folderTaskItem.Description = row["Description"].ToString();
                folderTaskItem.Subject = row["Subject"].ToString();
                folderTaskItem.Priority = DB2Net_Int(row["Priority"]);
                folderTaskItem.Progress = DB2Net_Int(row["Progress"]);
                // Finished and Cancelled are two independent flags read from separate columns,
                // each true only for the text "1".
                folderTaskItem.Finished = DB2Net_Bool(row["Finished"]);
                folderTaskItem.Start = DB2Net_DateTime(row["Start"]);
                folderTaskItem.Location = row["Location"].ToString();
                folderTaskItem.Deadline = DB2Net_DateTime(row["Deadline"]);
                folderTaskItem.EffortPlanned = DB2Net_Int(row["EffortPlanned"]);
                folderTaskItem.EffortReal = DB2Net_Int(row["EffortReal"]);
                folderTaskItem.Cancelled = DB2Net_Bool(row["Cancelled"]);
            }
            finally
            {
                folderTaskItem.EndLoad();
                folderTaskItem.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return folderTaskItem;
        }

        /// <summary>
        /// Only identity and timestamps are set.
        /// </summary>
        public static FolderNoteItem CreateFolderNoteItem()
        {
            FolderNoteItem folderNoteItem = new FolderNoteItem();
            try
            {
                folderNoteItem.BeginLoad();
                folderNoteItem.OID = Guid.NewGuid();
                folderNoteItem.Created = DateTime.UtcNow;
            }
            finally
            {
                folderNoteItem.EndLoad();
                folderNoteItem.LastModified = folderNoteItem.Created;
            }
            return folderNoteItem;
        }

        /// <summary>
        /// Maps one note row. NULL text becomes an empty string and a NULL Label becomes 0.
        /// </summary>
        public static FolderNoteItem CreateFolderNoteItem(FbDataReader row)
        {
            FolderNoteItem folderNoteItem = new FolderNoteItem();
            try
            {
                folderNoteItem.BeginLoad();
                folderNoteItem.OID = DB2Net_Guid(row["OID"]);
                folderNoteItem.Created = DB2Net_DateTime(row["Created"]);
                folderNoteItem.Description = row["Description"].ToString();
                folderNoteItem.IsPrivate = DB2Net_Bool(row["IsPrivate"]);
                folderNoteItem.Label = DB2Net_Int(row["Label"]);
                folderNoteItem.LocalOutlookEntryId = row["LocalOutlookEntryId"].ToString();
                folderNoteItem.Subject = row["Subject"].ToString();
            }
            finally
            {
                folderNoteItem.EndLoad();
                folderNoteItem.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return folderNoteItem;
        }

        /// <summary>
        /// Picks the concrete subclass from folderType. A value the switch does not list leaves
        /// folder null; the method then skips the load bracket and returns null, so callers must
        /// check the result.
        /// </summary>
        public static Folder CreateFolder(FolderTypes folderType, string name, User owner)
        {
            Folder folder = null;
            switch (folderType)
            {
                case FolderTypes.General:
                    folder = new Folder();
                    break;
                case FolderTypes.AppointmentFolder:
                    folder = new ApptFolder();
                    break;
                case FolderTypes.TaskFolder:
                    folder = new TaskFolder();
                    break;
                case FolderTypes.NoteFolder:
                    folder = new NoteFolder();
                    break;
                case FolderTypes.ContactFolder:
                    folder = new ContactFolder();
                    break;
            }
            if (folder != null)
            {
                try
                {
                    folder.BeginLoad();
                    // The remaining fields are set only for a non-null folder, inside the same
                    // bracket pattern as the other builders.
                    folder.pictureRequested = true;
                    folder.Name = name;
                    folder.OID = Guid.NewGuid();
                    folder.Created = DateTime.UtcNow;
                    // The owner object is assigned directly, without a null check here. The
                    // row-based CreateFolder stores only the owner's id in DesiredOwnerId.
                    folder.Owner = owner;
                }
                finally
                {
                    folder.EndLoad();
                    folder.LastModified = folder.Created;
                }
            }
            return folder;
        }

        /// <summary>
        /// The five arguments are copied as given, with no validation in this method. MobilePhone
        /// and XConfigGoogle stay at their defaults.
        /// </summary>
        public static User CreateUser(string firstname, string lastname, string login, string email, string password)
        {
            User User = new User();
            try
            {
                User.BeginLoad();
                User.pictureRequested = true;
                User.OID = Guid.NewGuid();
                User.Created = DateTime.UtcNow;
                User.Email = email;
                User.FirstName = firstname;
                User.LastName = lastname;
                User.Login = login;
                User.OID = Guid.NewGuid();
                User.Password = password;
            }
            finally
            {
                User.EndLoad();
                User.LastModified = User.Created;
            }
            return User;
        }

        /// <summary>
        /// Maps one user row. MobilePhone and XConfigGoogle are read as plain text, and NULL gives
        /// an empty string.
        /// </summary>
        internal static User CreateUser(FbDataReader reader)
        {
            User user = new User();
            try
            {
                user.BeginLoad();
                user.Created = DB2Net_DateTime(reader["Created"]);
                user.Email = reader["Email"].ToString();
                user.FirstName = reader["FirstName"].ToString();
                user.LastName = reader["LastName"].ToString();
                user.Login = reader["Login"].ToString();
                user.MobilePhone = reader["MobilePhone"].ToString();
                user.OID = DB2Net_Guid(reader["OID"]);
                user.Password = reader["Password"].ToString();
                user.XConfigGoogle = reader["XConfigGoogle"].ToString();
            }
            finally
            {
                user.EndLoad();
                user.LastModified = DB2Net_DateTime(reader["LastModified"]);
            }
            return user;
        }

        /// <summary>
        /// Maps one group row. Only Name, OID and the two timestamps are read.
        /// </summary>
        internal static Group CreateGroup(FbDataReader reader)
        {
            Group Group = new Group();
            try
            {
                Group.BeginLoad();
                Group.Created = DB2Net_DateTime(reader["Created"]);
                Group.Name = reader["Name"].ToString();
                Group.OID = DB2Net_Guid(reader["OID"]);
            }
            finally
            {
                Group.EndLoad();
                Group.LastModified = DB2Net_DateTime(reader["LastModified"]);
            }
            return Group;
        }

        /// <summary>
        /// The subclass is chosen by four flag columns, checked in a fixed order, and the first
        /// whose text is "1" wins. A row with both IsApptFolder and IsTaskFolder set becomes an
        /// ApptFolder, and a row with none set becomes a plain Folder. A NULL flag reads as empty
        /// text and counts as unset.
        /// </summary>
        internal static Folder CreateFolder(FbDataReader reader)
        {
            Folder folder = null;
            if (reader["IsApptFolder"].ToString() == "1")
            {
                folder = new ApptFolder();
            }
            else if (reader["IsContactFolder"].ToString() == "1")
            {
                folder = new ContactFolder();
            }
            else if (reader["IsTaskFolder"].ToString() == "1")
            {
                folder = new TaskFolder();
            }
            else if (reader["IsNoteFolder"].ToString() == "1")
            {
                folder = new NoteFolder();
            }
            else
            {
                folder = new Folder();
            }

            try
            {
                folder.BeginLoad();
                folder.Name = reader["Name"].ToString();
                // The four AllUsersCan flags are read independently, each true only for "1".
                folder.AllUsersCanCreate = DB2Net_Bool(reader["AllUsersCanCreate"]);
                folder.AllUsersCanRead = DB2Net_Bool(reader["AllUsersCanRead"]);
                folder.AllUsersCanRemove = DB2Net_Bool(reader["AllUsersCanRemove"]);
                folder.AllUsersCanWrite = DB2Net_Bool(reader["AllUsersCanWrite"]);
                // ColorOle is kept as a raw int here; a NULL column gives 0.
                folder.ColorOle = DB2Net_Int(reader["ColorOle"]);
                folder.Created = DB2Net_DateTime(reader["Created"]);
                // Owner and parent are stored only as ids in the Desired properties; no objects
                // are looked up here. A NULL Parent gives Guid.Empty.
                folder.DesiredOwnerId = DB2Net_Guid(reader["Owner"]);
                folder.DesiredParentId = DB2Net_Guid(reader["Parent"]);
                folder.IsDefaultFolder = DB2Net_Bool(reader["IsDefaultFolder"]);
                folder.OID = DB2Net_Guid(reader["OID"]);
                // A NULL ORDERCOL becomes 0, so unordered rows share the first position with rows
                // stored as 0.
                folder.ORDERCOL = DB2Net_Int(reader["ORDERCOL"]);
            }
            finally
            {
                folder.EndLoad();
                folder.LastModified = DB2Net_DateTime(reader["LastModified"]);
            }
            return folder;
        }

        /// <summary>
        /// isUserRight decides both the subclass and the single id column that is read. User is
        /// read for a UserRight and Group for a GroupRight; the other column is never touched, so
        /// the query only needs the matching one.
        /// </summary>
        internal static FolderRight CreateFolderRight(FbDataReader reader, bool isUserRight)
        {
            FolderRight folderRight = null;
            if (isUserRight)
            {
                folderRight = new UserRight();
            }
            else
            {
                folderRight = new GroupRight();
            }

            try
            {
                folderRight.BeginLoad();
                if (isUserRight)
                {
                    ((UserRight)folderRight).DesiredUserId = DB2Net_Guid(reader["User"]);
                }
                else
                {
                    ((GroupRight)folderRight).DesiredGroupId = DB2Net_Guid(reader["Group"]); 
                }
                // The four permission flags come from separate columns, each true only when its
                // text is "1".
                folderRight.Create = DB2Net_Bool(reader["Create"]);
                folderRight.Created = DB2Net_DateTime(reader["Created"]);
                // The folder is kept only as an id, as with the user or group id above.
                folderRight.DesiredFolderId = DB2Net_Guid(reader["Folder"]);
                folderRight.OID = DB2Net_Guid(reader["OID"]);
                folderRight.Read = DB2Net_Bool(reader["Read"]);
                folderRight.Remove = DB2Net_Bool(reader["Remove"]);
                folderRight.Write = DB2Net_Bool(reader["Write"]);
            }
            finally
            {
                folderRight.EndLoad();
                folderRight.LastModified = DB2Net_DateTime(reader["LastModified"]);
            }
            return folderRight;
        }

        /// <summary>
        /// Built with an object initializer, with no load bracket and no Created or LastModified.
        /// The appointment id comes from the Appt column and the user id from UserId. A NULL
        /// Reminder column becomes an empty string.
        /// </summary>
        public static UserApptReminder CreateUserApptReminder(FbDataReader reader)
        {
            UserApptReminder ar = new UserApptReminder
            {
                ApptId = DB2Net_Guid(reader["Appt"]),
                OID = DB2Net_Guid(reader["OID"]),
                Reminder = reader["Reminder"].ToString(),
                UserId = DB2Net_Guid(reader["UserId"]),
            };
            return ar;
        }

        /// <summary>
        /// Both ids come from the caller. Only OID is newly generated, and Reminder stays at its
        /// default.
        /// </summary>
        public static UserApptReminder CreateUserApptReminder(Guid userId, Guid apptId)
        {
            UserApptReminder ar = new UserApptReminder
            {
                ApptId = apptId,
                OID = Guid.NewGuid(),
                UserId = userId
            };
            return ar;
        }

        /// <summary>
        /// The same as the appointment reminder, with the task id read from the Task column.
        /// </summary>
        public static UserTaskReminder CreateUserTaskReminder(FbDataReader reader)
        {
            UserTaskReminder ar = new UserTaskReminder
            {
                TaskId = DB2Net_Guid(reader["Task"]),
                OID = DB2Net_Guid(reader["OID"]),
                Reminder = reader["Reminder"].ToString(),
                UserId = DB2Net_Guid(reader["UserId"]),
            };
            return ar;
        }

        /// <summary>
        /// Reminder stays at its default, and only OID is generated here.
        /// </summary>
        public static UserTaskReminder CreateUserTaskReminder(Guid userId, Guid taskId)
        {
            UserTaskReminder ar = new UserTaskReminder
            {
                TaskId = taskId,
                OID = Guid.NewGuid(),
                UserId = userId
            };
            return ar;
        }

        /// <summary>
        /// Name, FolderType, parent and order keep their constructor defaults.
        /// </summary>
        public static Category CreateCategory()
        {
            Category category = new Category();
            try
            {
                category.BeginLoad();
                category.OID = Guid.NewGuid();
                category.Created = DateTime.UtcNow;
            }
            finally
            {
                category.EndLoad();
                category.LastModified = category.Created;
            }
            return category;
        }

        internal static Category CreateCategory(FbDataReader reader)
        {
            Category category = new Category();
            try
            {
                category.BeginLoad();
                category.ColorOle = DB2Net_Int(reader["ColorOle"]);
                category.Created = DB2Net_DateTime(reader["Created"]);
                // A NULL Parent column gives Guid.Empty.
                category.DesiredParentOid = DB2Net_Guid(reader["Parent"]);
                // Only the stored value 1 maps to ContactFolder. Every other value, including 0
                // from a NULL column, maps to NoteFolder, so this method only ever yields these
                // two types.
                category.FolderType = (DB2Net_Int(reader["FolderType"]) == 1 ? FolderTypes.ContactFolder : FolderTypes.NoteFolder);
                category.Name = reader["Name"].ToString();
                category.OID = DB2Net_Guid(reader["OID"]);
                category.ORDERCOL = DB2Net_Int(reader["ORDERCOL"]);
            }
            finally
            {
                category.EndLoad();
                category.LastModified = DB2Net_DateTime(reader["LastModified"]);
            }
            return category;
        }

        /// <summary>
        /// The folder, the user id and all four permission flags stay at their defaults for the
        /// caller to set.
        /// </summary>
        public static UserRight CreateUserRight()
        {
            UserRight folderRight = new UserRight();
            try
            {
                folderRight.BeginLoad();
                folderRight.OID = Guid.NewGuid();
                folderRight.Created = DateTime.UtcNow;
            }
            finally
            {
                folderRight.EndLoad();
                folderRight.LastModified = folderRight.Created;
            }
            return folderRight;
        }

        /// <summary>
        /// The same as CreateUserRight, but for a group. The folder, group id and flags are left
        /// unset.
        /// </summary>
        public static GroupRight CreateGroupRight()
        {
            GroupRight folderRight = new GroupRight();
            try
            {
                folderRight.BeginLoad();
                folderRight.OID = Guid.NewGuid();
                folderRight.Created = DateTime.UtcNow;
            }
            finally
            {
                folderRight.EndLoad();
                folderRight.LastModified = folderRight.Created;
            }
            return folderRight;
        }

        /// <summary>
        /// Maps one custom field definition row, converting the stored type name to a Type and the
        /// item kind to FolderTypes.
        /// </summary>
        public static CustomField CreateCustomField(FbDataReader row)
        {
            CustomField customfield = new CustomField();
            try
            {
                customfield.BeginLoad();
                customfield.OID = DB2Net_Guid(row["OID"]);
                customfield.Created = DB2Net_DateTime(row["Created"]);
                customfield.FieldComment = row["FieldComment"].ToString();
                customfield.FieldName = row["FieldName"].ToString();
                // An unknown name or a NULL column (empty text) falls back to string.
                customfield.FieldType = DB2Net_CustomFieldType(row["FieldType"].ToString());
                // The value is cast without a range check, so any integer becomes a FolderTypes
                // value even when no member has it. A NULL column becomes 0.
                customfield.FolderItemType = (FolderTypes)DB2Net_Int(row["FolderItemType"]);
                // A NULL Rows or Sort becomes 0.
                customfield.Rows = DB2Net_Int(row["Rows"]);
                customfield.Sort = DB2Net_Int(row["Sort"]);
            }
            finally
            {
                customfield.EndLoad();
                customfield.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return customfield;
        }

        public static CustomField CreateCustomField()
        {
            CustomField customfield = new CustomField();
            try
            {
                customfield.BeginLoad();
                customfield.OID = Guid.NewGuid();
                customfield.Created = DateTime.UtcNow;
            }
            finally
            {
                customfield.EndLoad();
                customfield.LastModified = customfield.Created;
            }
            return customfield;
        }

        /// <summary>
        /// Links the value to its field and folder item only by ids, not by objects.
        /// </summary>
        internal static CustomValue CreateCustomValue(FbDataReader row)
        {
            CustomValue customvalue = new CustomValue();
            try
            {
                customvalue.BeginLoad();
                customvalue.OID = DB2Net_Guid(row["OID"]);
                customvalue.Created = DB2Net_DateTime(row["Created"]);
                customvalue.DesiredCustomField = DB2Net_Guid(row["CustomField"]);
                customvalue.DesiredFolderItem = DB2Net_Guid(row["FolderItem"]);
                // The raw stored text is kept unconverted; a NULL column gives an empty string.
                customvalue.InternalValue = row["InternalValue"].ToString();
            }
            finally
            {
                customvalue.EndLoad();
                customvalue.LastModified = DB2Net_DateTime(row["LastModified"]);
            }
            return customvalue;
        }

        /// <summary>
        /// customField must not be null: reading its OID would throw inside the try block, after
        /// the object reference was already assigned.
        /// </summary>
        public static CustomValue CreateCustomValue(CustomField customField)
        {
            CustomValue customvalue = new CustomValue();
            try
            {
                customvalue.BeginLoad();
                customvalue.OID = Guid.NewGuid();
                customvalue.Created = DateTime.UtcNow;
                customvalue.CustomField = customField;
                // The reference and the id come from the same field, so they agree on a new value.
                // DesiredFolderItem and InternalValue are left for the caller.
                customvalue.DesiredCustomField = customField.OID;
            }
            finally
            {
                customvalue.EndLoad();
                customvalue.LastModified = customvalue.Created;
            }
            return customvalue;
        }

        /// <summary>
        /// Name stays at its default.
        /// </summary>
        public static Group CreateGroup()
        {
            Group group = new Group();
            try
            {
                group.BeginLoad();
                group.OID = Guid.NewGuid();
                group.Created = DateTime.UtcNow;
            }
            finally
            {
                group.EndLoad();
                group.LastModified = group.Created;
            }
            return group;
        }

        //----------------------------------------------------
        // Conversions
        //----------------------------------------------------

        public static int DB2Net_Int(object value)
        {
            // The value is compared by reference with the DBNull singleton that ADO.NET providers
            // return for SQL NULL.
            if (value != DBNull.Value)
            {
                // Convert.ToInt32 parses text such as "42" and rounds fractional numbers half to
                // even, so 2.5 gives 2 and 3.5 gives 4. Values outside the Int32 range throw
                // OverflowException.
                return Convert.ToInt32(value);
            }
            // NULL gives 0, the same as a stored zero.
            return 0;
        }

        public static Guid DB2Net_Guid(object value)
        {
            if (value != DBNull.Value)
            {
                // The value's text form is parsed, so a Guid value and a string in a Guid format
                // both work. Any other text throws FormatException.
                return new Guid(value.ToString());
            }
            // NULL gives Guid.Empty.
            return Guid.Empty;
        }

        public static DateTime DB2Net_DateTime(object value)
        {
            if (value != DBNull.Value)
            {
                // This is an unboxing cast, so the column must come back as a DateTime. A string
                // or any other type throws InvalidCastException.
                return (DateTime)value;
            }
            // NULL gives DateTime.MinValue.
            return DateTime.MinValue;
        }

        public static bool DB2Net_Bool(object value)
        {
            // DBNull's text form is empty, so a NULL column gives false. Only the exact text "1"
            // is true; "0", "2" and "True" all give false.
            return (value.ToString() == "1");
        }

        /// <summary>
        /// Maps a stored type name to a Type by exact, case-sensitive comparison with the full
        /// names of decimal, bool and DateTime. Anything else yields typeof(string), including
        /// "system.decimal" or a short name like "decimal".
        /// </summary>
        private static Type DB2Net_CustomFieldType(object value)
        {
            //fieldType == decimal
            if (value.ToString() == "System.Decimal")
            {
                return typeof(decimal);
            }
            //fieldType == bool
            if (value.ToString() == "System.Boolean")
            {
                return typeof(bool);
            }
            //fieldType == date
            if (value.ToString() == "System.DateTime")
            {
                return typeof(DateTime);
            }

            return typeof(string); 
        }

        /// <summary>
        /// Turns a stored phone-number-type id into the shared PhoneNumberType object instead of
        /// building a new one.
        /// </summary>
        private static PhoneNumberType DB2Net_PhoneNumberType(object value)
        {
            // Checked before the conversion, because Convert.ToInt32 throws on DBNull.
            if (value == DBNull.Value || value == null)
            {
                return null;
            }
            // The int id is looked up through the App singleton. The result for an unknown id
            // depends on GetPhoneNumberTypeByOID.
            return App.Instance.GetPhoneNumberTypeByOID(Convert.ToInt32(value));
        }

        /// <summary>
        /// Converts a column holding a packed ARGB int into a Color.
        /// </summary>
        public static System.Drawing.Color DB2Net_Color(object value)
        {
            // Only a boxed int is converted. A long, decimal or string value falls through to
            // Color.Empty, the same as NULL.
            if (value != DBNull.Value && value is int)
            {
                // FromArgb(int) reads the int as packed bytes, with alpha in the highest byte and
                // blue in the lowest.
                return System.Drawing.Color.FromArgb((int)value);
            }
            return System.Drawing.Color.Empty;
        }

        /// <summary>
        /// Maps a stored gender code to the Genders enum.
        /// </summary>
        public static FolderContactItem.Genders DB2Net_Gender(object value)
        {
            if (value == DBNull.Value || value == null)
            {
                return FolderContactItem.Genders.UNKNOWN;
            }
            // The comparison uses text, so an integer 2 and the string "2" both give FEMALE.
            if (value.ToString() == "2")
            {
                return FolderContactItem.Genders.FEMALE;
            }
            // Every other non-null value, such as 0, 1, 3 or an empty string, gives MALE.
            return FolderContactItem.Genders.MALE;
        }


    }
}
