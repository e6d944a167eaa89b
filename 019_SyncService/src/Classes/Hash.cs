/*
 * Hash turns appointment and contact rows into fingerprints. Each public method appends chosen
 * columns of a DataRow, in a fixed order and with no separators, to one string, and passes it to
 * GetMd5Sum for an uppercase hex MD5. The iPhone methods read R-prefixed columns and the local
 * methods read the L-prefixed columns at the same positions, so rows with matching content give
 * equal hashes. Phone numbers and contact descriptions are normalised first, so differences in
 * formatting alone leave the hash unchanged.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Data;

namespace SyncService.Classes
{
    public class Hash
    {
        /// <summary>
        /// Our md5 service provider
        /// </summary>
        private MD5 md5;

        /// <summary>
        /// Creates a new instance of type Hash
        /// </summary>
        public Hash()
        {
            // Created once here and reused by every GetMd5Sum call on this instance.
            md5 = new MD5CryptoServiceProvider();
        }

        /// <summary>
        /// Gets the hash value of a given iPhone appointment row
        /// </summary>
        /// <param name="row">The row to compute a hash for</param>
        /// <returns>md5 sum of the row</returns>
        public string GetIphoneRowHash(DataRow row)
        {
            // just concatenate all string 
            // representations of fields
            StringBuilder sb = new StringBuilder();
            // A DBNull field appends nothing, so a null column hashes the same as an empty one.
            sb.Append(row["RSTART"]);
            sb.Append(row["REND"]);
            sb.Append(row["RSUBJECT"]);
            sb.Append(row["RDESC"]);
            sb.Append(row["RLOCATION"]);
            // The recurrence pattern counts only when the type's text is "1", "3" or "4". A DBNull
            // type concatenates to "" and matches none of these, so for any other type a change to
            // the pattern alone leaves the hash unchanged.
            if (row["RRECTYPE"] + "" == "1" || row["RRECTYPE"] + "" == "3" || row["RRECTYPE"] + "" == "4")
            {
                sb.Append(row["RRECPAT"]);
            }

            return GetMd5Sum(sb.ToString());
        }

        /// <summary>
        /// Gets the hash value of a given local appointment row
        /// </summary>
        /// <param name="row">The row to compute a hash for</param>
        /// <returns>md5 sum of the row</returns>
        public string GetLocalRowHash(DataRow row)
        {
            // just concatenate all string 
            // representations of fields
            StringBuilder sb = new StringBuilder();
            sb.Append(row["LSTART"]);
            sb.Append(row["LEND"]);
            sb.Append(row["LSUBJECT"]);
            sb.Append(row["LDESC"]);
            sb.Append(row["LLOCATION"]);
            if (row["LRECTYPE"] + "" == "1" || row["LRECTYPE"] + "" == "3" || row["LRECTYPE"] + "" == "4")
            {
                sb.Append(row["LRECPAT"]);
            }

            return GetMd5Sum(sb.ToString());
        }

        /// <summary>
        /// Declared as object, but the value is always the string from GetMd5Sum.
        /// </summary>
        internal object GetIphoneContactRowHash(DataRow row)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(row["RFIRSTN"]);
            sb.Append(row["RLASTN"]);
            sb.Append(row["RCOMPANY"]);
            sb.Append(row["RDEPART"]);
            sb.Append(row["RJOB"]);
            sb.Append(row["RWWW"]);
            // Phone numbers keep only digits and '+', so "+49 (30) 123-45" contributes
            // "+493012345".
            sb.Append(GetPlainNumbers(row["RP_MOB"]));
            sb.Append(GetPlainNumbers(row["RP_WORK"]));
            sb.Append(GetPlainNumbers(row["RP_HOME"]));
            sb.Append(GetPlainNumbers(row["RP_MAIN"]));
            sb.Append(GetPlainNumbers(row["RF_HOME"]));
            sb.Append(GetPlainNumbers(row["RF_WORK"]));
            sb.Append(GetPlainNumbers(row["RP_PAGER"]));
            sb.Append(GetPlainNumbers(row["RP_OTHER"]));
            sb.Append(row["RAP_STREET"]);
            sb.Append(row["RAP_ZIP"]);
            sb.Append(row["RAP_CITY"]);
            sb.Append(row["RAP_COUNTRY"]);
            sb.Append(row["RAB_STREET"]);
            sb.Append(row["RAB_ZIP"]);
            sb.Append(row["RAB_CITY"]);
            sb.Append(row["RAB_COUNTRY"]);
            sb.Append(row["REMAIL1"]);
            sb.Append(row["REMAIL2"]);
            sb.Append(row["REMAIL3"]);
            // Only the description has its line breaks removed, so "a\r\nb" and "ab" hash alike.
            sb.Append(GetPlainString(row["RDESC"]));

            return GetMd5Sum(sb.ToString());
        }

        private object GetPlainString(object p)
        {
            // DBNull is passed through unchanged, and appending it adds nothing.
            if (p == DBNull.Value) return DBNull.Value;

            string num = (p + "").Replace("\r", "").Replace("\n", "");
            return num;
        }

        /// <summary>
        /// Takes a string and only returns digits and the '+' character;
        /// </summary>
        private object GetPlainNumbers(object p)
        {
            // DBNull is passed through unchanged, and StringBuilder appends nothing for it.
            if (p == DBNull.Value) return DBNull.Value;

            string num = p + "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in num.ToCharArray())
            {
                // char.IsNumber also accepts non-ASCII numeric characters such as superscripts, so
                // these are kept as well.
                if (char.IsNumber(c) || c == '+')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Mirrors GetIphoneContactRowHash column for column, with the same normalisation, so that
        /// the hashes of the two sides can be compared.
        /// </summary>
        public string GetLocalContactRowHash(DataRow row)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(row["LFIRSTN"]);
            sb.Append(row["LLASTN"]);
            sb.Append(row["LCOMPANY"]);
            sb.Append(row["LDEPART"]);
            sb.Append(row["LJOB"]);
            sb.Append(row["LWWW"]);
            sb.Append(GetPlainNumbers(row["LP_MOB"]));
            sb.Append(GetPlainNumbers(row["LP_WORK"]));
            sb.Append(GetPlainNumbers(row["LP_HOME"]));
            sb.Append(GetPlainNumbers(row["LP_MAIN"]));
            sb.Append(GetPlainNumbers(row["LF_HOME"]));
            sb.Append(GetPlainNumbers(row["LF_WORK"]));
            sb.Append(GetPlainNumbers(row["LP_PAGER"]));
            sb.Append(GetPlainNumbers(row["LP_OTHER"]));
            sb.Append(row["LAP_STREET"]);
            sb.Append(row["LAP_ZIP"]);
            sb.Append(row["LAP_CITY"]);
            sb.Append(row["LAP_COUNTRY"]);
            sb.Append(row["LAB_STREET"]);
            sb.Append(row["LAB_ZIP"]);
            sb.Append(row["LAB_CITY"]);
            sb.Append(row["LAB_COUNTRY"]);
            sb.Append(row["LEMAIL1"]);
            sb.Append(row["LEMAIL2"]);
            sb.Append(row["LEMAIL3"]);
            sb.Append(GetPlainString(row["LDESC"]));

            return GetMd5Sum(sb.ToString());
        }

        /// <summary>
        /// Returns the md5 sum of a given string
        /// </summary>
        /// <param name="str">The string to be checked</param>
        /// <returns>The md5 sum of it</returns>
        private string GetMd5Sum(string str)
        {
            Encoder enc = System.Text.Encoding.Unicode.GetEncoder();
            // UTF-16 uses exactly two bytes per char, so a buffer twice the length holds every
            // encoded byte. Passing true flushes the encoder, so no state carries over between
            // calls.
            byte[] unicodeText = new byte[str.Length * 2];
            enc.GetBytes(str.ToCharArray(), 0, str.Length, unicodeText, 0, true);
            byte[] result = md5.ComputeHash(unicodeText);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, so the 16-byte MD5 result yields a
                // 32-character string.
                sb.Append(result[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
