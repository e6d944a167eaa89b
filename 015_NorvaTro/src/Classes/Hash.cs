/*
 * Builds MD5 fingerprints of database rows so that two copies of the same record can be compared:
 * rows with start, end, subject, description and location columns, and contact rows. Each pair of
 * methods reads the same columns in the same order, one with an R prefix and one with an L prefix,
 * so rows holding equal values on both sides give equal hashes. Column values are appended with no
 * separator. For contacts, phone numbers are reduced to digits and '+' and descriptions lose their
 * line breaks before hashing. All methods end in GetMd5Sum, which uses the one MD5 instance
 * created per Hash object.
 */
using System;
using System.Text;
using System.Data;
using System.Security.Cryptography;

namespace NorvaTro.Classes
{
    public class Hash
    {
        /// <summary>
        /// Created once in the constructor and reused by every GetMd5Sum call on this object.
        /// </summary>
        MD5 md5;

        public Hash()
        {
            md5 = new MD5CryptoServiceProvider();
        }


        public String GetIphoneRowHash(DataRow row)
        {
            StringBuilder strBuilder = new StringBuilder("");
            strBuilder.Append(row["RSTART"]);
            strBuilder.Append(row["REND"]);
            strBuilder.Append(row["RSUBJECT"]);
            strBuilder.Append(row["RDESC"]);
            strBuilder.Append(row["RLOCATION"]);

            // Adding "" turns the column value into a string, and DBNull gives an empty one. The
            // pattern column is hashed only for types 1, 3 and 4; for any other type a changed
            // pattern leaves the hash unchanged.
            if (row["RRECTYPE"] + "" == "1" || row["RRECTYPE"] + "" == "3" || row["RRECTYPE"] + "" == "4")
            {
                strBuilder.Append(row["RRECPAT"]);
            }

            return GetMd5Sum(strBuilder.ToString());
        }


        public String GetLocalRowHash(DataRow row)
        {
            StringBuilder strBuilder = new StringBuilder("");

            strBuilder.Append(row["LSTART"]);
            strBuilder.Append(row["LEND"]);
            strBuilder.Append(row["LSUBJECT"]);
            strBuilder.Append(row["LDESC"]);
            strBuilder.Append(row["LLOCATION"]);

            if (row["LRECTYPE"] + "" == "1" || row["LRECTYPE"] + "" == "3" || row["LRECTYPE"] + "" == "4")
            {
                strBuilder.Append(row["LRECPAT"]);
            }

            return GetMd5Sum(strBuilder.ToString());
        }

        /// <summary>
        /// Returns the hex string typed as object; it mirrors GetLocalContactRowHash column for
        /// column.
        /// </summary>
        internal object GetIphoneContactRowHash(DataRow row)
        {
            StringBuilder strBuilder = new StringBuilder("");

            strBuilder.Append(row["RFIRSTN"]);
            strBuilder.Append(row["RLASTN"]);
            strBuilder.Append(row["RCOMPANY"]);
            strBuilder.Append(row["RDEPART"]);
            strBuilder.Append(row["RJOB"]);
            strBuilder.Append(row["RWWW"]);
            
            // Numbers are normalized so that formatting does not change the hash: "+12 (34) 56-7"
            // becomes "+1234567".
            strBuilder.Append(GetPlainNumbers(row["RP_MOB"]));
            strBuilder.Append(GetPlainNumbers(row["RP_WORK"]));
            strBuilder.Append(GetPlainNumbers(row["RP_HOME"]));
            strBuilder.Append(GetPlainNumbers(row["RP_MAIN"]));
            strBuilder.Append(GetPlainNumbers(row["RF_HOME"]));
            strBuilder.Append(GetPlainNumbers(row["RF_WORK"]));
            strBuilder.Append(GetPlainNumbers(row["RP_PAGER"]));
            strBuilder.Append(GetPlainNumbers(row["RP_OTHER"]));

            strBuilder.Append(row["RAP_STREET"]);
            strBuilder.Append(row["RAP_ZIP"]);
            strBuilder.Append(row["RAP_CITY"]);
            strBuilder.Append(row["RAP_COUNTRY"]);

            strBuilder.Append(row["RAB_STREET"]);
            strBuilder.Append(row["RAB_ZIP"]);
            strBuilder.Append(row["RAB_CITY"]);
            strBuilder.Append(row["RAB_COUNTRY"]);

            strBuilder.Append(row["REMAIL1"]);
            strBuilder.Append(row["REMAIL2"]);
            strBuilder.Append(row["REMAIL3"]);
          

            // CR and LF are removed, so descriptions that differ only in line breaks or
            // line-ending style hash alike.
            strBuilder.Append(GetPlainString(row["RDESC"]));
            return GetMd5Sum(strBuilder.ToString());
        }

        private object GetPlainString(object p)
        {
            // DBNull is passed through unchanged, so Append writes nothing for it, just as it does
            // for DBNull in the plain columns.
            if (p == DBNull.Value)
                return DBNull.Value;

            string input = p.ToString();
            String result = input.Replace("\r","").Replace("\n","");

            return result;
        }

        private object GetPlainNumbers(object p)
        {
            if (p == DBNull.Value)
                return DBNull.Value;

            string input = p.ToString();

            StringBuilder result = new StringBuilder();
            char[] cs = input.ToCharArray();

            foreach (var c in cs)
            {
                // Char.IsNumber also accepts non-ASCII numeric characters, and those are kept as
                // well.
                if (Char.IsNumber(c) || c == '+')
                    result.Append(c);
            }

            return result.ToString();
        }

        public String GetLocalContactRowHash(DataRow row)
        {
            StringBuilder strBuilder = new StringBuilder("");

            strBuilder.Append(row["LFIRSTN"]);
            strBuilder.Append(row["LLASTN"]);
            strBuilder.Append(row["LCOMPANY"]);
            strBuilder.Append(row["LDEPART"]);
            strBuilder.Append(row["LJOB"]);
            strBuilder.Append(row["LWWW"]);

            strBuilder.Append(GetPlainNumbers(row["LP_MOB"]));
            strBuilder.Append(GetPlainNumbers(row["LP_WORK"]));
            strBuilder.Append(GetPlainNumbers(row["LP_HOME"]));
            strBuilder.Append(GetPlainNumbers(row["LP_MAIN"]));
            strBuilder.Append(GetPlainNumbers(row["LF_HOME"]));
            strBuilder.Append(GetPlainNumbers(row["LF_WORK"]));
            strBuilder.Append(GetPlainNumbers(row["LP_PAGER"]));
            strBuilder.Append(GetPlainNumbers(row["LP_OTHER"]));

            strBuilder.Append(row["LAP_STREET"]);
            strBuilder.Append(row["LAP_ZIP"]);
            strBuilder.Append(row["LAP_CITY"]);
            strBuilder.Append(row["LAP_COUNTRY"]);

            strBuilder.Append(row["LAB_STREET"]);
            strBuilder.Append(row["LAB_ZIP"]);
            strBuilder.Append(row["LAB_CITY"]);
            strBuilder.Append(row["LAB_COUNTRY"]);

            strBuilder.Append(row["LEMAIL1"]);
            strBuilder.Append(row["LEMAIL2"]);
            strBuilder.Append(row["LEMAIL3"]);

            strBuilder.Append(GetPlainString(row["LDESC"]));
            return GetMd5Sum(strBuilder.ToString());
        }

        /// <summary>
        /// Hashes the UTF-16 little-endian bytes of the string, two per char ("A" becomes 41 00),
        /// and returns the 16-byte digest as 32 uppercase hex characters.
        /// </summary>
        String GetMd5Sum(String str)
        {
            Encoder enc = System.Text.Encoding.Unicode.GetEncoder();
            Byte[] unicodeText = new byte[str.Length * 2];
            enc.GetBytes(str.ToCharArray(), 0, str.Length, unicodeText, 0, true);
            byte[] result = md5.ComputeHash(unicodeText);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // X2 pads each byte to two uppercase digits, so 0x0B becomes "0B".
                sb.Append(result[i].ToString("X2"));
            }

            return sb.ToString();
        }
    }


}
