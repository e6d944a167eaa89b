/*
 * Computes fingerprints of records held in DataRows. Each public method appends a fixed list of
 * columns into one string, normalizes some of them, and hands the text to GetMd5Sum for an
 * uppercase hex MD5 digest. Methods come in pairs, one reading R-prefixed columns and one reading
 * L-prefixed ones, for events, notes, tasks and contacts. A pair appends its columns in matching
 * order, so equal content on both sides yields equal digests.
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
        /// Created once in the constructor and reused by every digest this object computes.
        /// </summary>
        private MD5 md5 = null;
        public Hash()
        {
            this.md5 = new MD5CryptoServiceProvider();
        }
        public String GetIphoneRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();
            // Columns are joined with no separator, and a DBNull column appends nothing because
            // its ToString is empty, so only the combined text affects the digest.
            buff.Append(row["RSTART"]);

            buff.Append(row["REND"]);

            buff.Append(row["RSUBJECT"]);
            buff.Append(row["RDESC"]);
            buff.Append(row["RLOCATION"]);
            return GetMd5Sum(buff.ToString());
        }
        public String GetLocalRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();

            buff.Append(row["LSTART"]);

            buff.Append(row["LEND"]);

            buff.Append(row["LSUBJECT"]);
            buff.Append(row["LDESC"]);
            buff.Append(row["LLOCATION"]);
            return GetMd5Sum(buff.ToString());
        }
        public String GetBBNoteRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();


            buff.Append(row["RTITLE"]);
            // Line breaks are removed from the note first, so notes differing only in CR or LF
            // characters hash the same.
            buff.Append(GetPlainString(row["RNOTE"]));
            return GetMd5Sum(buff.ToString());
        }

        public String GetLocalNoteRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();

            buff.Append(row["LTITLE"]);
            buff.Append(GetPlainString(row["LNOTE"]));
            return GetMd5Sum(buff.ToString());
        }




        public String GetBBTaskRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();

            buff.Append(row["RSUBJECT"]);
            buff.Append(GetPlainString(row["RNOTE"]));
            buff.Append(row["RDUE"]);
            buff.Append(row["RCOMPLETE"]);
            buff.Append(row["RPRIORITY"]);
            return GetMd5Sum(buff.ToString());
        }

        public String GetLocalTaskRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();

            buff.Append(row["LSUBJECT"]);
            buff.Append(GetPlainString(row["LNOTE"]));
            buff.Append(row["LDUE"]);
            buff.Append(row["LCOMPLETE"]);
            buff.Append(row["LPRIORITY"]);
            return GetMd5Sum(buff.ToString());
        }



        /// <summary>
        /// Returns the digest typed as object; the value is the string GetMd5Sum builds.
        /// </summary>
        internal object GetIphoneContactRowHash(DataRow row, int bbversion)
        {
            StringBuilder buff = new StringBuilder();

            buff.Append(row["RFIRSTN"]);
            buff.Append(row["RLASTN"]);
            buff.Append(row["RBIRTH"]);
            buff.Append(row["RCOMPANY"]);
            buff.Append(row["RJOB"]);
            buff.Append(row["RWWW"]);
            buff.Append(GetPlainNumbers(row["RP_OTHER"]));
            buff.Append(GetPlainNumbers(row["RP_WORK"]));
            buff.Append(GetPlainNumbers(row["RP_HOME"]));
            buff.Append(GetPlainNumbers(row["RP_MAIN"]));
            // The home fax column is included only when bbversion exceeds 5, so both sides of a
            // comparison must pass the same bbversion for their digests to agree.
            if (bbversion > 5)
            {
                buff.Append(GetPlainNumbers(row["RF_HOME"]));
            }
            buff.Append(GetPlainNumbers(row["RF_WORK"]));
            buff.Append(GetPlainNumbers(row["RP_PAGER"]));
            buff.Append(row["RAP_STREET"]);
            buff.Append(row["RAP_ZIP"]);
            buff.Append(row["RAP_CITY"]);
            buff.Append(row["RAP_COUNTRY"]);
            buff.Append(row["RAB_STREET"]);
            buff.Append(row["RAB_ZIP"]);
            buff.Append(row["RAB_CITY"]);
            buff.Append(row["RAB_COUNTRY"]);
            buff.Append(row["REMAIL1"]);
            buff.Append(row["REMAIL2"]);
            buff.Append(row["REMAIL3"]);
            buff.Append(GetPlainString(row["RDESC"]));
            return GetMd5Sum(buff.ToString());
        }

        /// <summary>
        /// DBNull is passed through so Append adds nothing for it; any other value becomes its
        /// string with every CR and LF removed.
        /// </summary>
        protected object GetPlainString(object p)
        {
            if (p == System.DBNull.Value) return System.DBNull.Value;

            String text = p.ToString().Replace("\r", "").Replace("\n", "");
            return text;

        }
        /// <summary>
        /// Keeps only characters char.IsNumber accepts plus '+', so phone formatting is ignored:
        /// "+1 (555) 010-99" becomes "+155501099". DBNull passes through unchanged.
        /// </summary>
        protected object GetPlainNumbers(object p)
        {
            if (p == System.DBNull.Value) return System.DBNull.Value;
            
            String text = p.ToString();
            StringBuilder buff = new StringBuilder();
            foreach (char c in text.ToCharArray())
            {
                if (char.IsNumber(c) || c=='+') buff.Append(c);
            }
            return buff.ToString();

        }

        /// <summary>
        /// Mirrors GetIphoneContactRowHash over L-prefixed columns; its first phone column is
        /// LP_MOB where the other method reads RP_OTHER.
        /// </summary>
        public String GetLocalContactRowHash(DataRow row, int bbversion)
        {
            StringBuilder buff = new StringBuilder();

            buff.Append(row["LFIRSTN"]);
            buff.Append(row["LLASTN"]);
            buff.Append(row["LBIRTH"]);
            buff.Append(row["LCOMPANY"]);
            buff.Append(row["LJOB"]);
            buff.Append(row["LWWW"]);
            buff.Append(GetPlainNumbers(row["LP_MOB"]));
            buff.Append(GetPlainNumbers(row["LP_WORK"]));
            buff.Append(GetPlainNumbers(row["LP_HOME"]));
            buff.Append(GetPlainNumbers(row["LP_MAIN"]));
            if (bbversion > 5)
            {
                buff.Append(GetPlainNumbers(row["LF_HOME"]));
            }
            buff.Append(GetPlainNumbers(row["LF_WORK"]));
            buff.Append(GetPlainNumbers(row["LP_PAGER"]));
            buff.Append(row["LAP_STREET"]);
            buff.Append(row["LAP_ZIP"]);
            buff.Append(row["LAP_CITY"]);
            buff.Append(row["LAP_COUNTRY"]);
            buff.Append(row["LAB_STREET"]);
            buff.Append(row["LAB_ZIP"]);
            buff.Append(row["LAB_CITY"]);
            buff.Append(row["LAB_COUNTRY"]);
            buff.Append(row["LEMAIL1"]);
            buff.Append(row["LEMAIL2"]);
            buff.Append(row["LEMAIL3"]);
            buff.Append(GetPlainString(row["LDESC"]));
            return GetMd5Sum(buff.ToString());
        }


        protected string GetMd5Sum(string str)
        {
            Encoder enc = System.Text.Encoding.Unicode.GetEncoder();
            // UTF-16 uses two bytes per char, so this buffer is exactly the size the encoder fills
            // with little-endian code units.
            byte[] unicodeText = new byte[str.Length * 2];
            enc.GetBytes(str.ToCharArray(), 0, str.Length, unicodeText, 0, true);
            byte[] result = md5.ComputeHash(unicodeText);
            StringBuilder sb = new StringBuilder();
            // Each of the 16 digest bytes becomes two uppercase hex digits, giving 32 characters;
            // byte 10, for example, becomes "0A".
            for (int i = 0; i < result.Length; i++)
                sb.Append(result[i].ToString("X2"));
            // And return it
            return sb.ToString();
        }
    }

}
