using System;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.IO;
using System.Xml;

namespace EvbeBex.GartarelV1
{
    public class ModelV1
    {
        /// <summary>
        /// Key string used instead of netPassword when a read method gets true for its
        /// defaultPassword flag; those parameters share this name, so the field is reached as
        /// ModelV1.defaultPassword.
        /// </summary>
        public static String defaultPassword = "<default-password-placeholder>";

        /// <summary>
        /// Returns the decrypted DataSet, or null when the file can't be opened, decrypted or
        /// parsed.
        /// </summary>
        public static DataSet ReadUsersFromFile(String path, String netPassword, Boolean defaultPassword)
        {
            try
            {
                DataSet data = ReadCryptedXmlFile(path, netPassword, defaultPassword);
                return data;
            }
            catch (Exception err)
            {
                Debug.WriteLogLine(err);
                return null;
            }
        }

        public static DataSet ReadEntriesFromFile(String path, String netPassword, Boolean defaultPassword)
        {
            try
            {
                DataSet data = ReadCryptedXmlFile(path, netPassword, defaultPassword);
                return data;
            }
            catch (Exception err)
            {
                Debug.WriteLogLine(err);
                return null;
            }
        }

        /// <summary>
        /// Builds the dotted hex key Decrypt expects. The UTF-8 bytes are hashed with MD5 into 16
        /// bytes, and every second byte (indices 0, 2, …, 14) becomes two uppercase hex digits
        /// followed by a dot.
        /// </summary>
        public static String CreateNetPassword(String adminPassword)
        {
            byte[] key = System.Text.Encoding.UTF8.GetBytes(adminPassword);

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] result_key = md5.ComputeHash(key);

            String keystring = "";
            for (Int32 i = 0; i < result_key.Length; i += 2)
            {
                keystring += result_key[i].ToString("x2").ToUpper() + ".";
            }

            // Drops the last dot, leaving 8 groups such as "AB.CD.EF.01.23.45.67.89", 23
            // characters in all.
            keystring = keystring.Substring(0, keystring.Length - 1);

            return keystring;
        }

        /// <summary>
        /// Reads the file in one call, decrypts it and loads the XML into a new DataSet, taking
        /// tables from the content or an inline schema. A missing file, null from Decrypt (which
        /// makes StringReader throw), malformed XML or any other exception is logged and gives
        /// null, and the stream is closed on every path.
        /// </summary>
        public static DataSet ReadCryptedXmlFile(String path, String netPassword, Boolean defaultPassword)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Open);
                if (!fs.CanRead)
                {
                    fs.Close();
                    return null;
                }

                byte[] data = new byte[fs.Length];
                Int32 dataLength = fs.Read(data, 0, data.Length);

                String decryptedData;

                // Without the flag, netPassword must be a key string in the CreateNetPassword
                // format.
                if (defaultPassword)
                {
                    decryptedData = Decrypt(data, dataLength, ModelV1.defaultPassword);
                }
                else
                {
                    decryptedData = Decrypt(data, dataLength, netPassword);
                }

                DataSet adapter = new DataSet();
                StringReader xmlStringReader = new StringReader(decryptedData);
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, a document containing a DOCTYPE raises an
                // XmlException, so the method returns null.
                xmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                xmlSettings.XmlResolver = null;
                adapter.ReadXml(XmlReader.Create(xmlStringReader, xmlSettings), XmlReadMode.Auto);
                fs.Close();
                return adapter;
            }
            catch (Exception err)
            {
                Debug.WriteLogLine(err);
                if (fs != null)
                {
                    fs.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Removes all dots, e.g. "AB.CD" becomes "ABCD". Because the test is &gt; 0, a string
        /// whose first dot is at index 0 comes back unchanged.
        /// </summary>
        private static String StripPoints(String hexString)
        {
            String newString = hexString;
            if (hexString.IndexOf(".") > 0)
            {
                newString = hexString.Replace(".", "");
            }
            return newString;
        }

        /// <summary>
        /// Uses the first half of the dot-free key as IV text; a 16-character key gives 8
        /// characters, so 8 UTF-8 bytes, matching the RC2 block size.
        /// </summary>
        private static String GetIVFromKey(String keystring)
        {
            String iv = keystring.Substring(0, keystring.Length / 2);
            return iv;
        }

        /// <summary>
        /// Cuts everything after the last '-' and then the run of dashes just before it. For
        /// "&lt;a/&gt;--" followed by two NUL characters, the first loop counts 2, the second adds
        /// 2, so lastPos is 4 and "&lt;a/&gt;" remains. Null or empty input is returned as is, and
        /// input without any '-' becomes an empty string.
        /// </summary>
        private static String StripFillingBytes(String trashedString)
        {
            if ((trashedString == null) || (trashedString.Length == 0))
            {
                return trashedString;
            }

            Int32 lastPos = 0;
            for (Int32 i = trashedString.Length; i > 0; i--)
            {
                if (trashedString[i - 1] == '-')
                {
                    break;
                }
                else
                {
                    lastPos++;
                }
            }

            for (Int32 i = trashedString.Length - lastPos; i > 0; i--)
            {
                if (trashedString[i - 1] != '-')
                {
                    break;
                }
                else
                {
                    lastPos++;
                }
            }

            String cleanString = trashedString.Substring(0, trashedString.Length - lastPos);
            return cleanString;
        }

        /// <summary>
        /// Decrypts with RC2 in the provider's default mode and padding. The output buffer holds
        /// encryptedLength bytes; the plain text is shorter once padding is removed, so the tail
        /// stays zero. Those zero bytes decode as NUL characters that StripFillingBytes cuts
        /// together with the dash filler. Only CryptographicException is caught here and gives
        /// null; other exceptions reach the caller.
        /// </summary>
        public static String Decrypt(byte[] encryptedData, Int32 encryptedLength, String key)
        {
            try
            {
                String shortenedKey = StripPoints(key);

                UTF8Encoding Encoding = new UTF8Encoding();
                // A 16-character key gives a 128-bit RC2 key. A key or IV length RC2 rejects makes
                // the setter throw a CryptographicException, which is caught below.
                Byte[] Key = Encoding.GetBytes(shortenedKey);
                Byte[] IV = Encoding.GetBytes(GetIVFromKey(shortenedKey));

                RC2CryptoServiceProvider provider = new RC2CryptoServiceProvider();
                provider.Key = Key;
                provider.IV = IV;

                ICryptoTransform decryptor = provider.CreateDecryptor(provider.Key, provider.IV);
                MemoryStream memoryStreamDecrypt = new MemoryStream(encryptedData);

                CryptoStream cryptoStream = new CryptoStream(memoryStreamDecrypt, decryptor, CryptoStreamMode.Read);
                Byte[] data = new Byte[encryptedLength];

                cryptoStream.Read(data, 0, encryptedLength);

                String dataString = Encoding.GetString(data);

                return StripFillingBytes(dataString);
            }
            catch (CryptographicException e)
            {
                Debug.WriteLogLine(e);
                return null;
            }
        }

        /// <summary>
        /// Maps one users row. id, login, password and realname fall back to "-1" on DBNull,
        /// Deleted falls back to true and both all-users flags to false. lastModified and the two
        /// CSV columns have no fallback, so DBNull or a missing column throws to the caller.
        /// </summary>
        public static UserV1 GetUserFromRow(DataRow row)
        {
            UserV1 user = new UserV1();
            user.Id = row["id"] != DBNull.Value ? (String)row["id"] : "-1";
            user.Login = row["login"] != DBNull.Value ? (String)row["login"] : "-1";
            user.Password = row["password"] != DBNull.Value ? (String)row["password"] : "-1";
            user.Realname = row["realname"] != DBNull.Value ? (String)row["realname"] : "-1";
            // lastModified is a tick count stored as text, e.g. "0" gives DateTime.MinValue.
            user.LastModified = new DateTime(Int64.Parse(((String)row["lastModified"])));
            user.Deleted = row["deleted"] != DBNull.Value ? (Boolean)row["deleted"] : true;
            user.ReadEnableAllUsers = row["readEnableAllUsers"] != DBNull.Value ? (Boolean)row["readEnableAllUsers"] : false;
            user.WriteEnableAllUsers = row["writeEnableAllUsers"] != DBNull.Value ? (Boolean)row["writeEnableAllUsers"] : false;
            user.ReadEnabledUsersCsv = (String)row["readEnabledUsers"];
            user.WriteEnabledUsersCsv = (String)row["writeEnabledUsers"];
            return user;
        }

        /// <summary>
        /// Maps one appointment row with direct casts. A missing column, a DBNull in a cast field
        /// or bad lastModified text is logged and gives null, not a partly filled entry.
        /// </summary>
        public static AppointmentV1 GetAppointmentFromRow(DataRow row, Boolean germanLanguage)
        {
            try
            {
                AppointmentV1 entry = new AppointmentV1();
                entry.Id = (String)row["id"];
                entry.UserId = (String)row["userId"];
                entry.Start = (DateTime)row["start"];
                entry.End = (DateTime)row["end"];
                entry.Alarm = (DateTime)row["alarm"];
                entry.Subject = (String)row["subject"];
                entry.Text = (String)row["text"];
                entry.IsAllDay = (Boolean)row["isAllDay"];
                entry.IsPrivate = (Boolean)row["isPrivate"];
                entry.RecurringId = (String)row["recurringId"];
                entry.RecurringType = (String)row["recurringType"];
                entry.RecurringValue = row["recurringValue"] != DBNull.Value ? (String)row["recurringValue"] : "1";
                entry.RecurringEnd = (DateTime)row["recurringEnd"];
                entry.categoryName = GetNewCategoryName((String)row["type"], germanLanguage);
                String s = (String)row["lastModified"];
                entry.LastModified = new DateTime(Int64.Parse(s));
                entry.Deleted = (Boolean)row["deleted"];
                entry.Archived = row["archived"] != DBNull.Value ? (Boolean)row["archived"] : false;
                return entry;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return null;
            }
        }

        public static TodoV1 GetTodoFromRow(DataRow row, Boolean germanLanguage)
        {
            TodoV1 todo = new TodoV1();
            todo.Id = (String)row["id"];
            todo.UserId = (String)row["userId"];
            todo.Alarm = (DateTime)row["alarm"];
            todo.Subject = (String)row["subject"];
            todo.Text = (String)row["text"];
            todo.IsPrivate = (Boolean)row["isPrivate"];
            todo.categoryName = GetNewCategoryName((String)row["type"], germanLanguage);
            todo.LastModified = new DateTime(Int64.Parse((String)row["lastModified"]));
            todo.Deleted = (Boolean)row["deleted"];
            todo.Done = (Boolean)row["done"];
            // An empty priority string counts as 0. DBNull fails the String cast, and non-numeric
            // text fails Int32.Parse.
            todo.Priority = Int32.Parse((String)row["priority"] != String.Empty ? (String)row["priority"] : "0");
            todo.TodoUntil = row["todoUntil"] != DBNull.Value ? (DateTime)row["todoUntil"] : DateTime.MaxValue;
            todo.Archived = row["archived"] != DBNull.Value ? (Boolean)row["archived"] : false;
            return todo;
        }

        /// <summary>
        /// Turns an ETYPE_ code into a category name, German when germanLanguage is true and
        /// English otherwise. ETYPE_PRIVATEPROTECTION gives the same name in both.
        /// </summary>
        private static String GetNewCategoryName(String oldName, Boolean germanLanguage)
        {
            switch (oldName)
            {
                case "ETYPE_PRIVATEPROTECTION":
                    if (germanLanguage)
                        return "PrivateProtection";
                    else
                        return "PrivateProtection";
                case "ETYPE_BUSINESS":
                    if (germanLanguage)
                        return "Geschäftlich";
                    else
                        return "Business";
                case "ETYPE_PHONECALL":
                    if (germanLanguage)
                        return "Anruf";
                    else
                        return "Phonecall";
                case "ETYPE_VISIT":
                    if (germanLanguage)
                        return "Kundenbesuch";
                    else
                        return "Visit";
                case "ETYPE_CONFERENCE":
                    if (germanLanguage)
                        return "Konferenz";
                    else
                        return "Conference";
                case "ETYPE_PRIVATE":
                    if (germanLanguage)
                        return "Privat";
                    else
                        return "Private";
                case "ETYPE_IMPORTANT":
                    if (germanLanguage)
                        return "Wichtig";
                    else
                        return "Important";
                case "ETYPE_VACATION":
                    if (germanLanguage)
                        return "Urlaub";
                    else
                        return "Holiday";
                case "ETYPE_BIRTHDAY":
                    if (germanLanguage)
                        return "Geburtstag";
                    else
                        return "Birthday";
                case "ETYPE_ANNIVERSARY":
                    if (germanLanguage)
                        return "Jubiläum";
                    else
                        return "Anniversary";
                case "ETYPE_NORMAL":
                    if (germanLanguage)
                        return "Standard";
                    else
                        return "Default";
                // Unknown codes, and a null oldName, end here and get ETYPE_NORMAL's name.
                default:
                    if (germanLanguage)
                        return "Standard";
                    else
                        return "Default";
            }
        }
    }
}
