namespace EvbeBex.ModelClasses
{
    using EvbeBex.GartarelV1;
    using EvbeBex.Resources;
    using devBiz.Groupware;
    using Microsoft.Office.Interop.Outlook;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using Exception = System.Exception;

    public class DataImport
    {
        /// <summary>
        /// Receives every imported item. The Load methods add to it and never clear it, so calling
        /// two Load methods on one instance accumulates both results.
        /// </summary>
        public ModelClasses.ModelContent importContent = new ModelClasses.ModelContent();
        /// <summary>
        /// Optional progress callback. Every call site checks it for null first, so leaving it
        /// unset only silences progress reporting.
        /// </summary>
        public DataImport.StatusUpdateDelegate statusUpdateDelegate;
        public DataImport.ImportDataTypes importType;
        /// <summary>
        /// LoadFromGartarelV1 reads this as a folder holding the users and entries files.
        /// LoadFromiCalendar and LoadFromVCF read it as the path of the file itself.
        /// </summary>
        public string importDirectory;
        /// <summary>
        /// Passed, together with defaultPassword, to the GartarelV1 file readers; nothing else in
        /// this class reads either value.
        /// </summary>
        public string networkPassword;
        public bool defaultPassword;
        /// <summary>
        /// Supplies the CSV file name, separator, qualifier, header flag, item type and the
        /// member-to-column mappings that the CSV methods read.
        /// </summary>
        public DataImportCsvSettings dataImportCsvSetting;
        /// <summary>
        /// Lower bound applied by NeedThisOutlookAppo. An Outlook appointment that starts earlier
        /// is skipped, unless it is the master of a series whose pattern reaches this bound or has
        /// no end.
        /// </summary>
        public DateTime importStart;
        /// <summary>
        /// Together with importTodos and importContacts, chooses which Outlook default folders
        /// LoadFromOutlook opens, counts and imports. A false flag leaves that folder unopened and
        /// its count at zero.
        /// </summary>
        public bool importAppos;
        public bool importTodos;
        public bool importContacts;
        /// <summary>
        /// Passed to every constructor, Add call and hash call as the user doing the import. CSV,
        /// Outlook, iCalendar and vCard items are added under this user, while GartarelV1 items are
        /// added under the users read from the file.
        /// </summary>
        public User actingUser;
        public bool germanLanguage = false;

        public DataImport()
        {

        }

        /// <summary>
        /// Accepts whatever bool.TryParse takes, which ignores case and surrounding white space,
        /// plus the literal "1". Every other input, including "0", "yes", empty and null, yields
        /// false.
        /// </summary>
        public bool GetBoolFromString(string boolTxt)
        {
            try
            {
                bool result = false;
                // TryParse leaves result false when it fails, so only the "1" test can still turn
                // it true.
                if (!bool.TryParse(boolTxt, out result))
                {
                    if (boolTxt == "1")
                    {
                        result = true;
                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex, false);
                return false;
            }
        }

        /// <summary>
        /// Parses with int.Parse under the current culture. An empty, non-numeric or out-of-range
        /// string is logged and mapped to 0, which is how an unmapped priority column becomes
        /// priority 0.
        /// </summary>
        private int GetIntFromString(string intTxt)
        {
            try
            {
                int result = int.Parse(intTxt);
                return result;

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex, false);
                return 0;
            }
        }

        /// <summary>
        /// Parses with the current culture's date formats. Unparsable or empty text yields
        /// DateTime.MinValue, which is what unmapped date columns such as end, remindTime or
        /// deadline receive.
        /// </summary>
        private DateTime GetDateTimeFromString(string dateTimeTxt)
        {
            try
            {
                DateTime result = DateTime.MinValue;
                DateTime.TryParse(dateTimeTxt, out result);
                return result;

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex, false);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Reads the file in three passes. GetColsPerItem takes the column count from the first
        /// line, GetTotalItems counts complete records for progress, and the main loop reads
        /// records of exactly that many fields through GetNextFields. Each record becomes one item
        /// of the configured type, with values looked up by member name in the column mappings.
        /// Unmapped members come back empty and fall to each converter's default.
        /// </summary>
        public void LoadFromCsv()
        {
            try
            {
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.OpeningFiles, 0);

                StreamReader reader = new StreamReader(this.dataImportCsvSetting.fileName, Encoding.Default);

                // The first line fixes the record width for the whole file. Because GetNextFields
                // counts fields rather than lines, a longer line spills its extra fields into the
                // next record, and a shorter one pulls fields from the following line.
                int columnsPerItem= GetColsPerItem(reader);
                // The count is taken up front only so the progress percentage has a denominator.
                int totalItemCount= GetTotalItems(columnsPerItem);

                reader.Close();

                // A fresh reader starts again at the beginning of the file, including the header
                // line that the loop then skips.
                reader = new StreamReader(this.dataImportCsvSetting.fileName, Encoding.Default);

                int importProcessCounter = 0;
                // skipTitleRow is cleared after the first record, so the header test below can
                // fire at most once.
                bool skipTitleRow = true;
                string[] fields;
                // GetNextFields returns null when nothing more can be read or when reading throws,
                // and either case ends the loop.
                while ((fields = GetNextFields(reader, columnsPerItem)) != null)
                {
                    if (this.dataImportCsvSetting.firstRowContainsColumnNames && skipTitleRow)
                    {
                        skipTitleRow = false;
                        continue;
                    }
                    skipTitleRow = false;
                    // A short record only occurs at the end of the stream, so this ends the
                    // import. A trailing partial record is dropped rather than imported with
                    // missing values.
                    if (fields.Length < columnsPerItem)
                        break;

                    if (this.dataImportCsvSetting.importType == InfoItem.InfoItemTypes.Appointment)
                    {
                        // An empty or unmapped itemId gets a freshly created id, so rows without
                        // ids import as new items.
                        string appId = GetCsvStringValue("itemId", fields);
                        if (appId == "")
                            appId = InfoItem.CreateId();
                        Appointment csvAppo = new Appointment(appId, true, actingUser);

                        // All field assignments share one try. The first failing setter skips the
                        // remaining fields, but the partly filled item is still hashed and added
                        // below.
                        try
                        {
                            csvAppo.Deleted = GetBoolFromString(GetCsvStringValue("deleted", fields));
                            string tmpCategoryId = GetCsvStringValue("category", fields);
                            if (string.IsNullOrEmpty(tmpCategoryId))
                                tmpCategoryId = Strings.CAT_DEFAULT;
                            csvAppo.CategoryId = tmpCategoryId;
                            csvAppo.IsPrivate = GetBoolFromString(GetCsvStringValue("isPrivate", fields));
                            csvAppo.SetBody(GetCsvStringValue("body", fields));
                            csvAppo.SetSubject(GetCsvStringValue("subject", fields));
                            csvAppo.IsAllDayEvent = GetBoolFromString(GetCsvStringValue("allDayEvent", fields));
                            csvAppo.Start = GetDateTimeFromString(GetCsvStringValue("start", fields));
                            csvAppo.End = GetDateTimeFromString(GetCsvStringValue("end", fields));
                            csvAppo.SetLocation(GetCsvStringValue("location", fields));
                            csvAppo.DoRemind = GetBoolFromString(GetCsvStringValue("doRemind", fields));
                            csvAppo.RemindTime = GetDateTimeFromString(GetCsvStringValue("remindTime", fields));

                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLogLine(ex, false);
                        }

                        // The hash is built before TimeStamp is set from the file; the CSV and
                        // Outlook imports both keep this order.
                        csvAppo.BuildContentHash(false, actingUser);
                        csvAppo.TimeStamp = GetDateTimeFromString(GetCsvStringValue("timestamp", fields));

                        // The acting user is passed both as owner and as actor for CSV items.
                        this.importContent.AddAppointment(actingUser, csvAppo, actingUser);
                    }
                    else if (this.dataImportCsvSetting.importType == InfoItem.InfoItemTypes.Contact)
                    {
                        string contactId = GetCsvStringValue("itemId", fields);
                        if (contactId == "")
                            contactId = InfoItem.CreateId();
                        Contact csvContact = new Contact(contactId);

                        try
                        {
                            csvContact.Deleted = GetBoolFromString(GetCsvStringValue("deleted", fields));
                            csvContact.LastName = GetCsvStringValue("lastname", fields);
                            csvContact.FirstName = GetCsvStringValue("firstname", fields);
                            string tmpCategoryId = GetCsvStringValue("category", fields);
                            if (string.IsNullOrEmpty(tmpCategoryId))
                                tmpCategoryId = Strings.CAT_DEFAULT;
                            csvContact.CategoryId = tmpCategoryId;
                            csvContact.IsPrivate = GetBoolFromString(GetCsvStringValue("isPrivate", fields));
                            csvContact.Body = GetCsvStringValue("body", fields);
                            csvContact.Birthday = GetDateTimeFromString(GetCsvStringValue("birthday", fields));
                            csvContact.BusinessAddressCity = GetCsvStringValue("businessAddressCity", fields);
                            csvContact.BusinessAddressCountry = GetCsvStringValue("businessAddressCountry", fields);
                            csvContact.BusinessAddressPostalCode = GetCsvStringValue("businessAddressPostalCode", fields);
                            csvContact.BusinessAddressPostOfficeBox = GetCsvStringValue("businessAddressPostOfficeBox", fields);
                            csvContact.BusinessAddressState = GetCsvStringValue("businessAddressState", fields);
                            csvContact.BusinessAddressStreet = GetCsvStringValue("businessAddressStreet", fields);
                            csvContact.BusinessFaxNumber = GetCsvStringValue("businessFaxNumber", fields);
                            csvContact.BusinessMobileTelephoneNumber = GetCsvStringValue("businessMobileTelephoneNumber", fields);
                            csvContact.BusinessTelephoneNumber = GetCsvStringValue("businessTelephoneNumber", fields);
                            csvContact.CarTelephoneNumber = GetCsvStringValue("carTelephoneNumber", fields);
                            csvContact.PagerNumber = GetCsvStringValue("pagerNumber", fields);
                            csvContact.PrimaryTelephoneNumber = GetCsvStringValue("primaryTelephoneNumber", fields);
                            csvContact.PrivatePhoneNumber = GetCsvStringValue("privateTelephoneNumber", fields);
                            csvContact.PrivateMobileTelephoneNumber = GetCsvStringValue("privateMobileTelephoneNumber", fields);
                            csvContact.CompanyName = GetCsvStringValue("companyName", fields);
                            csvContact.Department = GetCsvStringValue("department", fields);
                            csvContact.Email1Address = GetCsvStringValue("email1Address", fields);
                            csvContact.Email2Address = GetCsvStringValue("email2Address", fields);
                            csvContact.Email3Address = GetCsvStringValue("email3Address", fields);
                            string tmpGender = GetCsvStringValue("gender", fields);
                            // Gender matching is case-insensitive on English and German words. For
                            // example, "Weiblich" lower-cases to "weiblich" and maps to Female,
                            // while "m" or an empty cell maps to Unknown.
                            if (tmpGender.ToLower() == "male" || tmpGender.ToLower() == "männlich")
                                csvContact.Gender = Contact.GenderBender.Male;
                            else if (tmpGender.ToLower() == "female" || tmpGender.ToLower() == "weiblich")
                                csvContact.Gender = Contact.GenderBender.Female;
                            else
                                csvContact.Gender = Contact.GenderBender.Unknown;
                            csvContact.Hobby = GetCsvStringValue("hobby", fields);
                            csvContact.PrivateAddressCity = GetCsvStringValue("privateAddressCity", fields);
                            csvContact.PrivateAddressCountry = GetCsvStringValue("privateAddressCountry", fields);
                            csvContact.PrivateAddressPostalCode = GetCsvStringValue("privateAddressPostalCode", fields);
                            csvContact.PrivateAddressState = GetCsvStringValue("privateAddressState", fields);
                            csvContact.PrivateAddressStreet = GetCsvStringValue("privateAddressStreet", fields);
                            csvContact.JobTitle = GetCsvStringValue("jobTitle", fields);
                            csvContact.Language = GetCsvStringValue("language", fields);
                            csvContact.WebPage = GetCsvStringValue("webPage", fields);
                            csvContact.Salutation = GetCsvStringValue("salutation", fields);
                            csvContact.Title = GetCsvStringValue("title", fields);

                            // custom fields
                            foreach (CustomContactField field in Model.Instance.GetCustomContactFields(false, false).Values)
                            {
                                string strResName = field.Name + "(" + Strings.CUSTOM_FIELD + ")";
                                string value = GetCsvStringValue(strResName, fields);
                                // Empty cells are skipped, so an existing custom value is only set
                                // when the file has text for it.
                                if (!String.IsNullOrEmpty(value))
                                {
                                    try
                                    {
                                        // Convert.ChangeType turns the text into the field's
                                        // declared type under the current culture. A value that
                                        // does not convert is logged and leaves only that field
                                        // unset, while the remaining custom fields and the contact
                                        // continue.
                                        csvContact.CustomValues[field.ItemId] = Convert.ChangeType(value, field.Type);
                                    }
                                    catch (Exception ex)
                                    {
                                        Debug.WriteLogLine(ex);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLogLine(ex, false);
                        }

                        csvContact.BuildContentHash(false, actingUser);
                        csvContact.TimeStamp = GetDateTimeFromString(GetCsvStringValue("timestamp", fields));

                        this.importContent.AddContact(actingUser, csvContact, actingUser);
                    }
                    else
                    {
                        string todoId = GetCsvStringValue("itemId", fields);
                        if (todoId == "")
                            todoId = InfoItem.CreateId();
                        Todo csvTodo = new Todo(todoId, true, actingUser);

                        try
                        {
                            csvTodo.Deleted = GetBoolFromString(GetCsvStringValue("deleted", fields));
                            string tmpCategoryId = GetCsvStringValue("category", fields);
                            if (string.IsNullOrEmpty(tmpCategoryId))
                                tmpCategoryId = Strings.CAT_DEFAULT;
                            csvTodo.CategoryId = tmpCategoryId;
                            csvTodo.IsPrivate = GetBoolFromString(GetCsvStringValue("isPrivate", fields));
                            csvTodo.SetBody(GetCsvStringValue("body", fields));
                            csvTodo.SetSubject(GetCsvStringValue("subject", fields));
                            csvTodo.DoRemind = GetBoolFromString(GetCsvStringValue("doRemind", fields));
                            csvTodo.RemindTime = GetDateTimeFromString(GetCsvStringValue("remindTime", fields));
                            csvTodo.SetLocation(GetCsvStringValue("location", fields));
                            csvTodo.Done = GetBoolFromString(GetCsvStringValue("done", fields));
                            // Priority is parsed as a plain integer, so a non-numeric cell becomes
                            // 0.
                            csvTodo.Priority = GetIntFromString(GetCsvStringValue("priority", fields));
                            csvTodo.Deadline = GetDateTimeFromString(GetCsvStringValue("deadline", fields));

                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLogLine(ex, false);
                        }

                        csvTodo.BuildContentHash(false, actingUser);
                        csvTodo.TimeStamp = GetDateTimeFromString(GetCsvStringValue("timestamp", fields));

                        this.importContent.AddTodo(actingUser, csvTodo, actingUser);
                    }

                    if (statusUpdateDelegate != null)
                    {
                        // The percentage is computed before the counter is incremented. With 4
                        // records the callback sees 0, 25, 50 and 75, and the Finished call then
                        // supplies 100.
                        int percentage = (int)((double)importProcessCounter / (double)totalItemCount * 100.0);
                        statusUpdateDelegate(ImportStates.ReadingContent, percentage);
                    }
                    importProcessCounter++;
                }
                reader.Close();
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Finished, 100);
            }
            catch (Exception ex)
            {
                // Any exception that escapes ends the import with Error. This includes an
                // unreadable file, or an empty file, whose first ReadLine returns null for
                // SplitWithQualifier. Items added before the failure stay in importContent.
                Debug.WriteLogLine(ex);
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Error,0);
            }
        }

        /// <summary>
        /// Opens its own reader and walks the file with the same record width, counting only full
        /// records. For example, a header plus three 5-field lines gives 4 full records, less 1 for
        /// the header, so 3. A read error is logged and the count reached so far is returned.
        /// </summary>
        private int GetTotalItems(int colsPerItem)
        {
            int totalItemCount = 0;
            try
            {
                StreamReader reader = new StreamReader(this.dataImportCsvSetting.fileName);
                int importProcessCounter = 0;
                string[] fields;
                while ((fields = GetNextFields(reader, colsPerItem)) != null)
                {
                    if (fields.Length < colsPerItem)
                        break;

                    importProcessCounter++;
                    totalItemCount++;
                }
                reader.Close();
                // The header row is counted like any full record in the loop, so it is taken off
                // here when the settings say it exists.
                if (this.dataImportCsvSetting.firstRowContainsColumnNames) totalItemCount--;

                return totalItemCount;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return totalItemCount;
            }
        }


        /// <summary>
        /// Reads one record, character by character, until fieldsToRead fields are complete or the
        /// stream ends. A separator or a line feed closes the current field, whose text is then
        /// trimmed; the trim also removes the carriage return of a CRLF ending. Text between
        /// qualifier characters is copied without the qualifiers, and separators or line breaks
        /// inside it do not end the field, so a quoted value may span lines. Only a
        /// single-character qualifier or separator can match, because each is compared against a
        /// one-character string.
        /// </summary>
        private string[] GetNextFields(StreamReader reader, int fieldsToRead)
        {
            List<string> returnList = new List<string>();
            bool qualifierOpen = false;
            int readFields = 0;
            char tmpChar;
            string tmpString;
            StringBuilder sb = new StringBuilder();
            try
            {
                // The field count, not the line end, bounds the loop. After the last field of a
                // record the reader stops right past its terminating separator or line feed, so
                // the next call starts on the following record.
                while (!reader.EndOfStream && readFields < fieldsToRead)
                {
                    tmpChar = (char)reader.Read();
                    tmpString = new String(tmpChar, 1);

                    // A qualifier toggles the state. When it opens, the inner loop below takes
                    // over and consumes everything up to and including the closing qualifier.
                    if (tmpString == this.dataImportCsvSetting.qualifier)
                    {
                        qualifierOpen = !qualifierOpen;
                    }

                    if (qualifierOpen)
                    {
                        // For example, with qualifier " and separator ;, the input "a;b";c yields
                        // a;b as one field and c as the next. The closing qualifier resets
                        // qualifierOpen, so the outer loop resumes normal scanning on the next
                        // character.
                        while (!reader.EndOfStream)
                        {
                            tmpChar = (char)reader.Read();
                            tmpString = new String(tmpChar, 1);
                            if (tmpString == this.dataImportCsvSetting.qualifier)
                            {
                                qualifierOpen = !qualifierOpen;
                                break;
                            }
                            else
                            {
                                sb.Append(tmpString);
                            }
                        }
                    }
                    else if (tmpString == "\n" || tmpString == this.dataImportCsvSetting.separator)
                    {
                        // Trimming removes padding around unquoted text and any carriage return
                        // left before the line feed.
                        string tmpAdd = sb.ToString();
                        tmpAdd = tmpAdd.Trim();
                        returnList.Add(tmpAdd);
                        readFields++;
                        // A new builder starts the next field empty.
                        sb = new StringBuilder();
                    }
                    else
                    {
                        sb.Append(tmpString);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex, false);
                return null;
            }
            // At end of stream a final field with no trailing separator or newline is still added,
            // and the list may hold fewer than fieldsToRead fields. Callers treat a short array as
            // the end of the data. When no field is read at all, null is returned.
            if (returnList.Count < fieldsToRead && (sb.Length > 0 || returnList.Count > 0))
                returnList.Add(sb.ToString().Trim());
            if (returnList.Count == 0)
                return null;
            return returnList.ToArray();
        }

        /// <summary>
        /// Measures the record width by splitting the first line with SplitWithQualifier, so a
        /// header line, when present, is the line that defines the width.
        /// </summary>
        private int GetColsPerItem(StreamReader reader)
        {
            int returnValue = -1;

            // ReadLine consumes the first line from the caller's reader. The count includes empty
            // fields, so "a;;c" counts 3.
            returnValue = SplitWithQualifier(reader.ReadLine(), this.dataImportCsvSetting.separator, this.dataImportCsvSetting.qualifier, true).Length;

            if (!this.dataImportCsvSetting.firstRowContainsColumnNames)
            {
                reader.Close();
                reader = new StreamReader(this.dataImportCsvSetting.fileName, Encoding.Default);
            }

            return returnValue;
        }

        /// <summary>
        /// Splits one line on the delimiter wherever it falls outside a qualifier pair, and leaves
        /// the qualifiers inside the returned pieces; an empty qualifier disables quoting. The scan
        /// stops before the last character, which instead ends up in the trailing piece. For
        /// "a;b;c" with ";" the cuts fall at positions 1 and 3, giving a, b and c. ignoreCase is
        /// passed to string.Compare for both qualifier and delimiter matches.
        /// </summary>
        public string[] SplitWithQualifier(string expression, string delimiter, string qualifier, bool ignoreCase)
        {
            bool inQualifier = false;
            int nextDelimiter = 0;
            ArrayList splitArray = new ArrayList();
            // Setting qualifier to null makes the first test below skip qualifier matching
            // entirely.
            if (qualifier == "") qualifier = null;

            int loopCounter;
            for (loopCounter = 0; loopCounter < expression.Length - 1; loopCounter++)
            {
                if (qualifier != null && string.Compare(expression.Substring(loopCounter, qualifier.Length), qualifier, ignoreCase) == 0)
                {
                    inQualifier = !inQualifier;
                }
                else if (!inQualifier & delimiter != null & string.Compare(expression.Substring(loopCounter, delimiter.Length), delimiter, ignoreCase) == 0)
                {
                    splitArray.Add(expression.Substring(nextDelimiter, loopCounter - nextDelimiter));
                    // The next piece starts one character past the match, so each cut assumes a
                    // one-character delimiter.
                    nextDelimiter = loopCounter + 1;
                }

            }
            // The last character is never tested as a delimiter, so "a;b;" yields two pieces, a
            // and b;, rather than a third empty one.
            if (nextDelimiter < expression.Length)
            {
                splitArray.Add(expression.Substring(nextDelimiter, expression.Length - nextDelimiter));
            }
            string[] returnArray = new string[splitArray.Count];
            splitArray.CopyTo(returnArray);
            return returnArray;
        }

        /// <summary>
        /// Looks up the column mapped to a member name and returns that cell. An unmapped member,
        /// an unparsable mapping or an index beyond the record all yield "". A cell still wrapped
        /// in the qualifier at both ends has one character removed from each end, so "x" becomes x.
        /// </summary>
        private string GetCsvStringValue(string memberName, string[] values)
        {
            try
            {
                string result = "";
                // columnMappings is keyed by member name, and its values are column labels that
                // carry the column index in square brackets.
                if (this.dataImportCsvSetting.columnMappings.Contains(memberName))
                {
                    int index = GetImportCsvIndexFromColumnName((string)this.dataImportCsvSetting.columnMappings[memberName]);

                    // A label without a usable index yields an empty value rather than an
                    // exception.
                    if (index < 0)
                        return "";

                    result = values[index];

                    if (!String.IsNullOrEmpty(this.dataImportCsvSetting.qualifier) && result.StartsWith(this.dataImportCsvSetting.qualifier) && result.EndsWith(this.dataImportCsvSetting.qualifier))
                        result = result.Substring(1, result.Length - 2);
                }
                return result;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return "";
            }
        }

        /// <summary>
        /// Extracts the number between the first "[" and the first "]". For example, "Subject [2]"
        /// gives the text 2 and so index 2. A null or empty label gives -1. A label without
        /// brackets, or with non-numeric text inside them, fails in Substring or int.Parse, is
        /// logged, and also gives -1.
        /// </summary>
        private int GetImportCsvIndexFromColumnName(string columnName)
        {
            try
            {
                if (columnName == null || columnName.Length < 1)
                    return -1;

                string tmpValue = columnName.Substring(columnName.IndexOf("[") + 1, columnName.IndexOf("]") - columnName.IndexOf("[") - 1);

                return int.Parse(tmpValue);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return -1;
            }
        }


        public void LoadFromGartarelV1()
        {
            try
            {
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.OpeningFiles, 2);

                DataSet users = GartarelV1.ModelV1.ReadUsersFromFile(this.importDirectory + "\\users", networkPassword, defaultPassword);

                // A null DataSet is treated as failure to open the users file; nothing has been
                // added to importContent yet.
                if (users == null)
                {
                    if (statusUpdateDelegate != null)
                        statusUpdateDelegate(ImportStates.ErrorOpeningFiles, 0);
                    return;
                }

                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.OpeningFiles, 20);

                DataSet entries = GartarelV1.ModelV1.ReadEntriesFromFile(this.importDirectory + "\\entries", networkPassword, defaultPassword);

                // The entries file is checked the same way, after the users file has already
                // loaded.
                if (entries == null)
                {
                    if (statusUpdateDelegate != null)
                        statusUpdateDelegate(ImportStates.ErrorOpeningFiles, 0);
                    return;
                }

                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.ReadingContent, 70);

                // Only the table named "user" is read for users, while entries are taken from the
                // first table of their DataSet.
                foreach (DataRow userrow in users.Tables["user"].Rows)
                {
                    UserV1 userv1 = GartarelV1.ModelV1.GetUserFromRow(userrow);
                    // Deleted users are skipped together with all of their entries, because the
                    // entries are selected per user below.
                    if (userv1.Deleted)
                        continue;

                    // The V1 read and write access lists are comma-separated and are rewritten
                    // with semicolons, so "u1,u2" becomes "u1;u2". The new user also gets an empty
                    // fifth argument, the default time spans and a random color.
                    User user = new User(userv1.Id, userv1.Login, userv1.Password, userv1.Realname, "", userv1.ReadEnabledUsersCsv.Replace(",", ";"), userv1.WriteEnabledUsersCsv.Replace(",", ";"), userv1.ReadEnableAllUsers, userv1.WriteEnableAllUsers, User.DefaultTimeSpansCsv, actingUser, Utilities.GetRandomColor());
                    this.importContent.AddUser(user, actingUser);

                    //appointments

                    DataView dv = new DataView(entries.Tables[0], "deleted=false AND archived=false AND isTodo=false AND userId='" + (userv1.Id ?? "").Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);
                    Hashtable checkRecurring = new Hashtable();
                    for (int i = 0; i < dv.Count; i++)
                    {
                        DataRow appotomerow = dv[i].Row;
                        AppointmentV1 appotomev1 = GartarelV1.ModelV1.GetAppointmentFromRow(appotomerow, this.germanLanguage);
                        RecurrancePattern reIni = null;
                        // A row with an empty RecurringId is a single appointment. After the first
                        // row of a series, every further row with the same RecurringId is skipped,
                        // so a series becomes one recurring appointment built from whichever of
                        // its rows the view yields first.
                        if (appotomev1.RecurringId != "")
                        {
                            if (checkRecurring.ContainsKey(appotomev1.RecurringId))
                                continue;

                            checkRecurring.Add(appotomev1.RecurringId, appotomev1.RecurringId);

                            // The pattern is keyed by the first row's id. It always expires on the
                            // V1 recurring end date, starts at that row's start and has
                            // Occurrences set to 1.
                            reIni = new RecurrancePattern(appotomev1.Id);
                            reIni.End = appotomev1.RecurringEnd;
                            reIni.ExpiresAfter = false;
                            reIni.ExpiresNever = false;
                            reIni.ExpiresOn = true;
                            try
                            {
                                // A RecurringValue that is not an integer falls back to an
                                // interval of 1.
                                reIni.Intervall = int.Parse(appotomev1.RecurringValue);
                            }
                            catch (Exception) { reIni.Intervall = 1; }
                            reIni.Occurrences = 1;
                            reIni.Start = appotomev1.Start;

                            if (appotomev1.RecurringType == "days")
                            {
                                reIni.Type = IntervallType.NDays;
                            }
                            else if (appotomev1.RecurringType == "weeks")
                            {
                                // Weekly series become day series of seven times the value, so "2"
                                // weeks becomes a 14-day interval. Any other RecurringType leaves
                                // Type as the pattern's constructor set it.
                                reIni.Intervall = (int.Parse(appotomev1.RecurringValue) * 7);
                                reIni.Type = IntervallType.NDays;
                            }
                            else if (appotomev1.RecurringType == "months")
                            {
                                reIni.Type = IntervallType.NMonths;
                            }
                            else if (appotomev1.RecurringType == "years")
                            {
                                reIni.Type = IntervallType.NYears;
                            }
                        }

                        Appointment newAppo = new Appointment(appotomev1.Id, false, actingUser);
                        newAppo.SetBody(appotomev1.Text);
                        newAppo.Busy = Appointment.BusyStatus.Busy;
                        newAppo.CategoryId = appotomev1.categoryName;
                        newAppo.DoRemind = appotomev1.Alarm < DateTime.MaxValue ? true : false;
                        newAppo.End = appotomev1.End;
                        newAppo.IsAllDayEvent = appotomev1.IsAllDay;
                        newAppo.IsPrivate = appotomev1.IsPrivate;
                        newAppo.RemindTime = appotomev1.Alarm;
                        newAppo.Start = appotomev1.Start;
                        newAppo.SetSubject(appotomev1.Subject);
                        newAppo.Recurrance = reIni;
                        // The appointment goes into the user's single or recurring list, and is
                        // also added to importContent under that user.
                        if (reIni == null)
                            user.AddAppointment(newAppo, false, actingUser);
                        else
                            user.AddRecurringAppointment(newAppo, false, actingUser);

                        newAppo.BuildContentHash(false, actingUser);
                        this.importContent.AddAppointment(user, newAppo, actingUser);
                    }
                    // Once all appointments are attached, the user's appointment hash, overall
                    // hash and recurring hash are rebuilt.
                    user.BuildAppointmentsContentHash(false, actingUser);
                    user.BuildContentHash(false, actingUser);
                    user.BuildRecurringAppointmentsContentHash(false, actingUser);
                    // The recurring cache is filled for a three-month window, from one month
                    // before now to two months after.
                    user.BuildRecurringCache(DateTime.Now.AddMonths(-1), DateTime.Now.AddMonths(2), actingUser);

                    // todos 

                    dv = new DataView(entries.Tables[0], "deleted=false AND archived=false AND isTodo=true AND userId='" + (userv1.Id ?? "").Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);

                    for (int i = 0; i < dv.Count; i++)
                    {
                        DataRow appotomerow = dv[i].Row;
                        TodoV1 todotomev1 = GartarelV1.ModelV1.GetTodoFromRow(appotomerow, this.germanLanguage);

                        Todo newTodo = new Todo(todotomev1.Id, false, actingUser);
                        newTodo.SetBody(todotomev1.Text);
                        newTodo.CategoryId = todotomev1.categoryName;
                        newTodo.DoRemind = (todotomev1.Alarm > DateTime.MinValue && todotomev1.Alarm < DateTime.MaxValue) ? true : false;
                        newTodo.Deadline = todotomev1.TodoUntil;
                        newTodo.IsPrivate = todotomev1.IsPrivate;
                        newTodo.RemindTime = todotomev1.Alarm;
                        newTodo.Done = todotomev1.Done;
                        newTodo.SetSubject(todotomev1.Subject);
                        newTodo.Priority = todotomev1.Priority;
                        newTodo.BuildContentHash(false, actingUser);

                        this.importContent.AddTodo(user, newTodo, actingUser);
                    }
                    user.BuildTodosContentHash(false, actingUser);
                    user.BuildContentHash(false, actingUser);
                }

                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Finished, 100);
            }
            catch (Exception ex)
            {
                // A failure partway leaves the users and items already added in importContent and
                // reports Error.
                Debug.WriteLogLine(ex);
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Error,0);
            }

        }


        /// <summary>
        /// Imports from the default Outlook calendar, tasks and contacts folders selected by the
        /// three flags. It logs on through MAPI, counts the items for progress, then makes one pass
        /// per folder, mapping each Outlook item to a new item owned by actingUser. Each item is
        /// mapped inside its own try, so an unreadable item is logged and skipped without stopping
        /// its folder. A failure while enumerating ends only that folder's pass.
        /// </summary>
        public void LoadFromOutlook()
        {
            Debug.WriteLogLine("DataImport::LoadFromOutlook()");
            Microsoft.Office.Interop.Outlook.Application appo = null;
            Microsoft.Office.Interop.Outlook.NameSpace ns = null;

            try
            {
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.OpeningFiles, 2);

                // Creates the Outlook COM application object, and the MAPI namespace is taken from
                // it.
                appo = new Microsoft.Office.Interop.Outlook.ApplicationClass();
                ns = appo.GetNamespace("MAPI");

                Debug.WriteLogLine("  Outlook.ApplicationClass found, Version " + appo.Version);

                // Logs on with no profile name or password, ShowDialog true and NewSession true,
                // so Outlook may prompt for a profile.
                ns.Logon(System.Reflection.Missing.Value, System.Reflection.Missing.Value, true, true);

                Microsoft.Office.Interop.Outlook.MAPIFolder appotomeFolder = null;
                Microsoft.Office.Interop.Outlook.Items itemsAppotome = null;

                Microsoft.Office.Interop.Outlook.MAPIFolder todoFolder = null;
                Microsoft.Office.Interop.Outlook.Items itemsTodo = null;

                Microsoft.Office.Interop.Outlook.MAPIFolder contactFolder = null;
                Microsoft.Office.Interop.Outlook.Items itemsContact = null;

                if (this.importAppos)
                {
                    appotomeFolder = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);
                    itemsAppotome = appotomeFolder.Items;
                }
                if (this.importTodos)
                {
                    todoFolder = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks);
                    itemsTodo = todoFolder.Items;
                }
                if (this.importContacts)
                {
                    contactFolder = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                    itemsContact = contactFolder.Items;
                }

                Debug.WriteLogLine("  Counting...");
                int appoCount = 0;
                if (this.importAppos)
                {
                    try
                    {
                        foreach (object o in itemsAppotome)
                        {
                            if (o is Microsoft.Office.Interop.Outlook.AppointmentItem && NeedThisOutlookAppo(o as Microsoft.Office.Interop.Outlook.AppointmentItem))
                                appoCount++;
                        }
                    }
                    catch (Exception innerEx)
                    {
                        Debug.WriteLogLine(innerEx);
                    }
                }
                Debug.WriteLogLine("  Appos: " + appoCount + ", selected? " + this.importAppos.ToString());
                int todoCount = 0;
                if (this.importTodos)
                {
                    try
                    {
                        // Items.Count includes every entry in the folder, whether or not it maps
                        // to a task.
                        todoCount = itemsTodo.Count;
                    }
                    catch (Exception innerEx)
                    {
                        Debug.WriteLogLine(innerEx);
                    }
                }
                Debug.WriteLogLine("  Todos: " + todoCount + ", selected? " + this.importTodos.ToString());
                int contactCount = 0;
                if (this.importContacts)
                {
                    try
                    {
                        contactCount = itemsContact.Count;
                    }
                    catch (Exception innerEx)
                    {
                        Debug.WriteLogLine(innerEx);
                    }
                }
                Debug.WriteLogLine("  Contacts: " + contactCount + ", selected? " + this.importContacts.ToString());

                // This total is the denominator for all three progress formulas below.
                int totalCount = appoCount + todoCount + contactCount;
                int processCount = 0;

                if (this.importAppos)
                {
                    try
                    {
                        foreach (object o in itemsAppotome)
                        {
                            try
                            {
                                Microsoft.Office.Interop.Outlook.AppointmentItem mfc = o as Microsoft.Office.Interop.Outlook.AppointmentItem;

                                // For an object that is not an AppointmentItem, mfc is null, and
                                // NeedThisOutlookAppo catches the resulting error and returns
                                // false, so such items are skipped exactly as in the count. The
                                // continue also bypasses the progress update, so processCount
                                // counts only appointments that passed the filter.
                                if (!NeedThisOutlookAppo(mfc))
                                    continue;

                                // The id defaults to Outlook's EntryID, but a GartarelItemId user
                                // property takes precedence when present, so an item holding that
                                // property keeps the id stored in it.
                                string id = mfc.EntryID;
                                Microsoft.Office.Interop.Outlook.UserProperty gartarelIdUserProperty = mfc.UserProperties.Find("GartarelItemId", Type.Missing);
                                if (gartarelIdUserProperty != null)
                                    id = (string)gartarelIdUserProperty.Value;

                                // Every Outlook appointment imports as not archived, not deleted
                                // and not private, whatever the source item says.
                                Appointment outAppo = new Appointment(id, true, actingUser);
                                outAppo.Archived = false;
                                outAppo.SetBody(mfc.Body);

                                outAppo.Busy = GetBusyState(mfc);
                                outAppo.CategoryId = GetCategory(mfc);
                                outAppo.Deleted = false;
                                outAppo.End = mfc.End;
                                outAppo.IsAllDayEvent = mfc.AllDayEvent;
                                outAppo.IsPrivate = false;
                                outAppo.SetLocation(mfc.Location);
                                outAppo.Start = mfc.Start;
                                outAppo.SetSubject(mfc.Subject);
                                // A recurring appointment gets a pattern keyed by the same id. Its
                                // type, weekdays and interval come from GetRecurrenceType, which
                                // keeps the defaults below (NYears, no weekdays, interval 1) if it
                                // cannot read the pattern.
                                if (mfc.IsRecurring)
                                {
                                    Microsoft.Office.Interop.Outlook.RecurrencePattern outRec = mfc.GetRecurrencePattern();
                                    RecurrancePattern recurr = new RecurrancePattern(id);
                                    recurr.End = outRec.PatternEndDate;
                                    recurr.ExpiresAfter = false;
                                    recurr.ExpiresNever = outRec.NoEndDate;
                                    recurr.ExpiresOn = !outRec.NoEndDate;
                                    recurr.Occurrences = outRec.Occurrences;
                                    // Reminders of the series are marked as acknowledged up to the
                                    // moment of import.
                                    recurr.RemindersAcknowlagedUntil = DateTime.Now;
                                    recurr.Start = outRec.PatternStartDate;
                                    IntervallType intervType = IntervallType.NYears;
                                    DayOfWeek[] daysOfWeek = new DayOfWeek[0];
                                    int intervall = 1;

                                    GetRecurrenceType(outRec, ref intervType, ref daysOfWeek, ref intervall);
                                    recurr.Type = intervType;
                                    recurr.ActiveDaysOfWeek = daysOfWeek;
                                    recurr.Intervall = intervall;

                                    outAppo.Recurrance = recurr;
                                }

                                // A reminder is kept only if it is set in Outlook and can still
                                // fire. For a series, the pattern must end after now; otherwise
                                // the start must be after now.
                                if (mfc.IsRecurring)
                                {
                                    outAppo.DoRemind = mfc.ReminderSet && (outAppo.Recurrance.End > DateTime.Now);
                                    // The remind time is the start minus
                                    // ReminderMinutesBeforeStart, so a 10:00 start with 15 minutes
                                    // gives 9:45.
                                    outAppo.RemindTime = mfc.Start.AddMinutes(-mfc.ReminderMinutesBeforeStart);
                                }
                                else
                                {
                                    outAppo.DoRemind = mfc.ReminderSet && (mfc.Start > DateTime.Now);
                                    outAppo.RemindTime = mfc.Start.AddMinutes(-mfc.ReminderMinutesBeforeStart);
                                }

                                outAppo.BuildContentHash(false, actingUser);
                                // Outlook's last modification time becomes the item timestamp
                                // after hashing, as in the CSV import.
                                outAppo.TimeStamp = mfc.LastModificationTime;
                                this.importContent.AddAppointment(actingUser,outAppo, actingUser);
                            }
                            catch (Exception innerEx)
                            {
                                Debug.WriteLogLine(innerEx);
                            }

                            if (statusUpdateDelegate != null)
                            {
                                // Appointment progress is offset by 2 to follow the 2 sent while
                                // opening.
                                int percentage = (int)((double)processCount / (double)totalCount * 100.0);
                                statusUpdateDelegate(ImportStates.ReadingContent, 2 + percentage);
                            }
                            processCount++;
                        }
                    }
                    catch (Exception exIn)
                    {
                        Debug.WriteLogLine(exIn);
                    }
                }
                Debug.WriteLogLine("  Appos imported: " + processCount);
                int todocount = 0;
                if (this.importTodos)
                {
                    try
                    {
                        foreach (object o in itemsTodo)
                        {
                            try
                            {
                                Microsoft.Office.Interop.Outlook.TaskItem mfc = o as Microsoft.Office.Interop.Outlook.TaskItem;

                                string id = mfc.EntryID;
                                Microsoft.Office.Interop.Outlook.UserProperty gartarelIdUserProperty = mfc.UserProperties.Find("GartarelItemId", Type.Missing);
                                if (gartarelIdUserProperty != null)
                                    id = (string)gartarelIdUserProperty.Value;

                                Todo outTodo = new Todo(id, true, actingUser);

                                outTodo.Archived = false;
                                outTodo.SetBody(mfc.Body);
                                outTodo.CategoryId = GetCategory(mfc);
                                outTodo.Deadline = mfc.DueDate;
                                outTodo.Deleted = false;
                                // Only olTaskComplete counts as done, so in-progress, waiting and
                                // deferred tasks import as open.
                                outTodo.Done = mfc.Status == Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;
                                outTodo.DoRemind = mfc.ReminderSet;
                                outTodo.IsPrivate = false;
                                outTodo.SetLocation("");
                                // Outlook importance maps to priority 10, 5 or 0 through
                                // GetPriority.
                                outTodo.Priority = GetPriority(mfc);
                                outTodo.RemindTime = mfc.ReminderTime;
                                outTodo.SetSubject(mfc.Subject);
                                outTodo.BuildContentHash(false, actingUser);
                                outTodo.TimeStamp = mfc.LastModificationTime;
                                this.importContent.AddTodo(actingUser,outTodo, actingUser);
                            }
                            catch (Exception innerEx)
                            {
                                Debug.WriteLogLine(innerEx);
                            }

                            if (statusUpdateDelegate != null)
                            {
                                int percentage = (int)((double)todocount / (double)totalCount * 100.0);
                                statusUpdateDelegate(ImportStates.ReadingContent, 2 + processCount + percentage);
                            }
                            todocount++;
                        }
                    }
                    catch (Exception exIn)
                    {
                        Debug.WriteLogLine(exIn);
                    }
                }
                Debug.WriteLogLine("  Todos imported: " + todocount);
                int contactcount = 0;
                if (this.importContacts)
                {
                    try
                    {
                        foreach (object o in itemsContact)
                        {
                            try
                            {
                                // An entry that is not a ContactItem leaves mfc null and fails
                                // inside the try. Contact progress and contactcount are also
                                // inside the try, so such an entry counts toward neither.
                                Microsoft.Office.Interop.Outlook.ContactItem mfc = o as Microsoft.Office.Interop.Outlook.ContactItem;

                                // Contacts always take Outlook's EntryID; no GartarelItemId
                                // property is looked up here.
                                string id = mfc.EntryID;

                                Contact outContact = new Contact(id);
                                outContact.Archived = false;
                                outContact.Birthday = mfc.Birthday;
                                outContact.Body = mfc.Body;
                                outContact.BusinessAddressCity = mfc.BusinessAddressCity;
                                outContact.BusinessAddressCountry = mfc.BusinessAddressCountry;
                                outContact.BusinessAddressPostalCode = mfc.BusinessAddressPostalCode;
                                outContact.BusinessAddressPostOfficeBox = mfc.BusinessAddressPostOfficeBox;
                                outContact.BusinessAddressState = mfc.BusinessAddressState;
                                outContact.BusinessAddressStreet = mfc.BusinessAddressStreet;
                                outContact.BusinessFaxNumber = mfc.BusinessFaxNumber;
                                // Outlook's single MobileTelephoneNumber fills both the business
                                // and the private mobile numbers.
                                outContact.BusinessMobileTelephoneNumber = mfc.MobileTelephoneNumber;
                                outContact.BusinessTelephoneNumber = mfc.BusinessTelephoneNumber;
                                outContact.CarTelephoneNumber = mfc.CarTelephoneNumber;
                                outContact.CategoryId = "default";
                                outContact.CompanyName = mfc.CompanyName;
                                outContact.Deleted = false;
                                outContact.Department = mfc.Department;
                                outContact.Email1Address = mfc.Email1Address;
                                outContact.Email2Address = mfc.Email2Address;
                                outContact.Email3Address = mfc.Email3Address;
                                outContact.FirstName = mfc.FirstName;
                                // Only olMale and olFemale map to a known gender; anything else
                                // becomes Unknown.
                                outContact.Gender = mfc.Gender == OlGender.olMale ? Contact.GenderBender.Male : mfc.Gender == OlGender.olFemale ? Contact.GenderBender.Female : Contact.GenderBender.Unknown;
                                outContact.Hobby = mfc.Hobby;
                                outContact.IsPrivate = false;
                                outContact.JobTitle = mfc.JobTitle;
                                outContact.Language = mfc.Language;
                                outContact.LastName = mfc.LastName;
                                outContact.PagerNumber = mfc.PagerNumber;
                                outContact.PrimaryTelephoneNumber = mfc.PrimaryTelephoneNumber;
                                outContact.PrivateAddressCity = mfc.HomeAddressCity;
                                outContact.PrivateAddressCountry = mfc.HomeAddressCountry;
                                outContact.PrivateAddressPostalCode = mfc.HomeAddressPostalCode;
                                outContact.PrivateAddressState = mfc.HomeAddressState;
                                outContact.PrivateAddressStreet = mfc.HomeAddressStreet;
                                outContact.PrivateMobileTelephoneNumber = mfc.MobileTelephoneNumber;
                                outContact.PrivatePhoneNumber = mfc.HomeTelephoneNumber;
                                // Outlook's Title property fills Salutation, while the contact's
                                // Title stays unset.
                                outContact.Salutation = mfc.Title;
                                outContact.WebPage = mfc.WebPage;

                                outContact.BuildContentHash(false, actingUser);
                                outContact.TimeStamp = mfc.LastModificationTime;
                                this.importContent.AddContact(actingUser,outContact, actingUser);

                                if (statusUpdateDelegate != null)
                                {
                                    int percentage = (int)((double)contactcount / (double)totalCount * 100.0);
                                    statusUpdateDelegate(ImportStates.ReadingContent, 2 + processCount + todocount + percentage);
                                }
                                contactcount++;

                            }
                            catch (Exception innerEx)
                            {
                                Debug.WriteLogLine(innerEx);
                            }
                        }
                    }
                    catch (Exception exIn)
                    {
                        Debug.WriteLogLine(exIn);
                    }
                }
                Debug.WriteLogLine("  Contacts imported: " + contactcount);

                // Logoff and releasing the reference followed by a collection let Outlook's COM
                // objects be freed before the method returns. The error path repeats this and
                // reports Error to the caller.
                ns.Logoff();
                appo = null;
                GC.Collect();
                Debug.WriteLogLine("  Successful logoff.");

                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Finished, 100);

            }
            catch (Exception ex)
            {
                // Error is reported before Outlook is released, and items already added remain in
                // importContent.
                Debug.WriteLogLine(ex);
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Error, 0);

                // ns is null only if the failure came before the namespace was obtained, and then
                // there is no session to log off.
                if (ns != null)
                    ns.Logoff();
                appo = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// High maps to 10, Low to 0, and Normal, any other value or a read failure to 5.
        /// </summary>
        private int GetPriority(TaskItem outlookTodo)
        {
            try
            {
                switch (outlookTodo.Importance)
                {
                    case OlImportance.olImportanceHigh:
                        return 10;
                    case OlImportance.olImportanceLow:
                        return 0;
                    case OlImportance.olImportanceNormal:
                        return 5;
                    default:
                        return 5;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return 5;
            }
        }

        /// <summary>
        /// Translates an Outlook pattern into this model's type, weekday set and interval through
        /// the ref parameters. Yearly patterns become month patterns. olRecursYearly always uses 12
        /// months, and olRecursYearNth multiplies its interval by 12, so an interval of 2 gives 24
        /// months. Day-of-month and nth-weekday details are not carried over. On a read failure the
        /// parameters keep the caller's values.
        /// </summary>
        private void GetRecurrenceType(RecurrencePattern outlookRecurrence, ref IntervallType intervallType, ref DayOfWeek[] daysOfWeek, ref int intervall)
        {
            try
            {

                OlRecurrenceType outlookRType = outlookRecurrence.RecurrenceType;
                switch (outlookRType)
                {
                    // Daily, monthly and weekly patterns take the Outlook interval.
                    case OlRecurrenceType.olRecursDaily:
                        intervallType = IntervallType.NDays;
                        intervall = outlookRecurrence.Interval;
                        break;
                    case OlRecurrenceType.olRecursMonthNth:
                        intervallType = IntervallType.NMonths;
                        intervall = outlookRecurrence.Interval;
                        break;
                    case OlRecurrenceType.olRecursMonthly:
                        intervallType = IntervallType.NMonths;
                        intervall = outlookRecurrence.Interval;
                        break;
                    case OlRecurrenceType.olRecursWeekly:
                        // Weekly patterns keep the Outlook interval and additionally list their
                        // active weekdays.
                        intervallType = IntervallType.SomeWeekdays;
                        intervall = outlookRecurrence.Interval;

                        // DayOfWeekMask is a bit mask. Each set bit adds its day in
                        // Sunday-to-Saturday order, so Monday plus Friday gives the array Monday,
                        // Friday.
                        OlDaysOfWeek outWeekDays = outlookRecurrence.DayOfWeekMask;
                        List<DayOfWeek> daysOfWeekList = new List<DayOfWeek>();
                        if ((outWeekDays & OlDaysOfWeek.olSunday) == OlDaysOfWeek.olSunday)
                            daysOfWeekList.Add(System.DayOfWeek.Sunday);
                        if ((outWeekDays & OlDaysOfWeek.olMonday) == OlDaysOfWeek.olMonday)
                            daysOfWeekList.Add(System.DayOfWeek.Monday);
                        if ((outWeekDays & OlDaysOfWeek.olTuesday) == OlDaysOfWeek.olTuesday)
                            daysOfWeekList.Add(System.DayOfWeek.Tuesday);
                        if ((outWeekDays & OlDaysOfWeek.olWednesday) == OlDaysOfWeek.olWednesday)
                            daysOfWeekList.Add(System.DayOfWeek.Wednesday);
                        if ((outWeekDays & OlDaysOfWeek.olThursday) == OlDaysOfWeek.olThursday)
                            daysOfWeekList.Add(System.DayOfWeek.Thursday);
                        if ((outWeekDays & OlDaysOfWeek.olFriday) == OlDaysOfWeek.olFriday)
                            daysOfWeekList.Add(System.DayOfWeek.Friday);
                        if ((outWeekDays & OlDaysOfWeek.olSaturday) == OlDaysOfWeek.olSaturday)
                            daysOfWeekList.Add(System.DayOfWeek.Saturday);

                        // The array is sized to the days found, so an empty mask gives an empty
                        // array.
                        daysOfWeek = new DayOfWeek[daysOfWeekList.Count];
                        daysOfWeekList.CopyTo(daysOfWeek);

                        break;
                    case OlRecurrenceType.olRecursYearNth:
                        intervallType = IntervallType.NMonths;
                        intervall = outlookRecurrence.Interval * 12;
                        break;
                    case OlRecurrenceType.olRecursYearly:
                        intervallType = IntervallType.NMonths;
                        intervall = 12;
                        break;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Keeps an appointment that starts at or after importStart, or that is the master of a
        /// series whose pattern ends at or after importStart or has no end date. Any exception,
        /// including one from a null item, yields false.
        /// </summary>
        private bool NeedThisOutlookAppo(Microsoft.Office.Interop.Outlook.AppointmentItem outlookAppo)
        {
            try
            {
                if (outlookAppo.Start >= this.importStart)
                    return true;

                // Only a series master is checked for a later end, so a single appointment that
                // started before importStart is dropped.
                if (outlookAppo.RecurrenceState == OlRecurrenceState.olApptMaster)
                {
                    Microsoft.Office.Interop.Outlook.RecurrencePattern rec = outlookAppo.GetRecurrencePattern();
                    if (rec != null)
                    {
                        if (rec.PatternEndDate >= this.importStart || rec.NoEndDate)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Busy, Free and OutOfOffice map directly. Tentative, any other status and a read failure
        /// all become Busy.
        /// </summary>
        private Appointment.BusyStatus GetBusyState(Microsoft.Office.Interop.Outlook.AppointmentItem outlookAppo)
        {
            try
            {
                switch (outlookAppo.BusyStatus)
                {
                    case OlBusyStatus.olBusy:
                        return Appointment.BusyStatus.Busy;
                    case OlBusyStatus.olFree:
                        return Appointment.BusyStatus.Free;
                    case OlBusyStatus.olOutOfOffice:
                        return Appointment.BusyStatus.OutOfOffice;
                    default:
                        return Appointment.BusyStatus.Busy;
                }

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return Appointment.BusyStatus.Busy;
            }
        }

        /// <summary>
        /// Returns the string stored in the GartarelCategoryId user property, or "Default" when the
        /// property is missing. A value that cannot be read or cast to string throws, is logged,
        /// and also yields "Default".
        /// </summary>
        private string GetCategory(Microsoft.Office.Interop.Outlook.AppointmentItem outlookAppo)
        {
            try
            {
                Microsoft.Office.Interop.Outlook.UserProperty catIdUserProperty = outlookAppo.UserProperties.Find("GartarelCategoryId", Type.Missing);
                if (catIdUserProperty == null)
                    return "Default";
                string catId = (string)catIdUserProperty.Value;

                return catId;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return "Default";
            }

        }

        /// <summary>
        /// Same lookup as the appointment overload, for task items, with the same "Default"
        /// fallback.
        /// </summary>
        private string GetCategory(Microsoft.Office.Interop.Outlook.TaskItem outlookTodo)
        {
            try
            {
                Microsoft.Office.Interop.Outlook.UserProperty catIdUserProperty = outlookTodo.UserProperties.Find("GartarelCategoryId", Type.Missing);
                if (catIdUserProperty == null)
                    return "Default";
                string catId = (string)catIdUserProperty.Value;

                return catId;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return "Default";
            }
        }

        /// <summary>
        /// Treats importDirectory as the path of an iCalendar file and converts each event with
        /// Appointment.FromiCalEvent, adding the non-null results under actingUser. Events that
        /// convert to null are skipped but still counted in progress.
        /// </summary>
        public void LoadFromiCalendar()
        {
            try
            {
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.OpeningFiles, 0);

                iCalendar iCal = new devBiz.Groupware.iCalendar();
                iCal.LoadFromFile(this.importDirectory);
                // max is the number of events in the file, and it is the progress denominator.
                int max = iCal.Events.Length;
                for (int i = 0; i < max; i++)
                {
                    Appointment appo = Appointment.FromiCalEvent(iCal, iCal.Events[i], actingUser);
                    if (appo != null)
                    {
                        appo.BuildContentHash(false, actingUser);
                        this.importContent.AddAppointment(actingUser,appo, actingUser);
                    }
                    if (statusUpdateDelegate != null)
                    {
                        // The percentage is taken from the loop index before the event counts as
                        // done, so 4 events report 0, 25, 50 and 75 before Finished sends 100.
                        int percentage = (int)((double)i / (double)max * 100.0);
                        statusUpdateDelegate(ImportStates.ReadingContent, percentage);
                    }
                }

                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Finished, 100);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Error,0);
            }
        }

        /// <summary>
        /// Treats importDirectory as the path of a vCard file and converts it once with
        /// Contact.FromvCard, so at most one contact is added, under actingUser.
        /// </summary>
        public void LoadFromVCF()
        {
            try
            {
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.OpeningFiles, 0);

                vCard vCal = new devBiz.Groupware.vCard();
                vCal.LoadFromFile(this.importDirectory);
                // With max fixed at 1 the loop runs only for i = 0, which reports 0 percent before
                // Finished.
                int max = 1;
                for (int i = 0; i < max; i++)
                {
                    Contact contact = Contact.FromvCard(vCal, actingUser);
                    if (contact != null)
                    {
                        contact.BuildContentHash(false, actingUser);
                        this.importContent.AddContact(actingUser,contact, actingUser);
                    }
                    if (statusUpdateDelegate != null)
                    {
                        int percentage = (int)((double)i / (double)max * 100.0);
                        statusUpdateDelegate(ImportStates.ReadingContent, percentage);
                    }
                }

                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Finished, 100);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                if (statusUpdateDelegate != null)
                    statusUpdateDelegate(ImportStates.Error,0);
            }
        }

        public enum ImportDataTypes
        {
            GartarelV1, Outlook, Csv, iCalendar, Vcf
        }

        /// <summary>
        /// States passed to the progress callback. Each Load method starts with OpeningFiles, sends
        /// ReadingContent while items are read, and ends with Finished or Error. Only
        /// LoadFromGartarelV1 sends ErrorOpeningFiles.
        /// </summary>
        public enum ImportStates
        {
            OpeningFiles,
            ReadingContent,
            Waiting,
            Finished,
            ErrorOpeningFiles,
            Error
        }
        /// <summary>
        /// Receives the new state and a percentage. Every Load method sends 100 with Finished, and
        /// 0 with Error or ErrorOpeningFiles.
        /// </summary>
        public delegate void StatusUpdateDelegate(ImportStates newState, int percentage);
    }
}
