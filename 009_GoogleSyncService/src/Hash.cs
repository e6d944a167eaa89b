/*
 * Builds MD5 fingerprints of calendar and contact rows, so that a sync can tell whether a row
 * changed since the last run. Calendar rows concatenate start, end, title, content and location.
 * Contact rows concatenate a fixed list of fields plus the description, reading the columns with
 * an "R" prefix for the Google side and an "L" prefix for the local side. Before hashing, phone
 * and fax fields pass through GetPlainNumbers and the description through GetPlainString, both of
 * which come from the base class.
 */
using System;
using System.Data;
using System.Text;

namespace GoogleSyncService
{
    /// <summary>
    /// The sync services' row fingerprints (SyncService.Classes.Hash) with the Google rows. Each
    /// Google/local pair appends the same fields in the same order, so an unchanged pair hashes
    /// alike.
    /// </summary>
    public class Hash : SyncService.Classes.Hash
    {
        /// <summary>
        /// The order matters, because both sides append fields in this order and reordering would
        /// change every hash. Names starting with P_ or F_ are normalized as numbers.
        /// </summary>
        private static readonly string[] contactFields = { "FIRSTN", "LASTN", "BIRTH", "COMPANY", "DEPART", "JOB", "WWW",
            "P_MOB", "P_WORK", "P_HOME", "P_MAIN", "F_HOME", "F_WORK", "P_PAGER", "P_OTHER",
            "AP_STREET", "AP_ZIP", "AP_CITY", "AP_COUNTRY", "AB_STREET", "AB_ZIP", "AB_CITY", "AB_COUNTRY",
            "EMAIL1", "EMAIL2", "EMAIL3" };

        /// <summary>The Google side of GetLocalRowHash.</summary>
        public String GetGoogleRowHash(DataRow row)
        {
            StringBuilder buff = new StringBuilder();
            buff.Append(row["RSTART"]);
            buff.Append(row["REND"]);
            buff.Append(row["RTITLE"]);
            buff.Append(row["RCONTENT"]);
            buff.Append(row["RLOCATION"]);
            return GetMd5Sum(buff.ToString());
        }

        public String GetGoogleContactRowHash(DataRow row)
        {
            return GetContactRowHash(row, "R");
        }

        public String GetLocalContactRowHash(DataRow row)
        {
            return GetContactRowHash(row, "L");
        }

        private String GetContactRowHash(DataRow row, string side)
        {
            StringBuilder buff = new StringBuilder();
            foreach (string field in contactFields)
            {
                // For example, "P_MOB" reads column "RP_MOB" on the Google side and "LP_MOB" on
                // the local side, and only the digits that GetPlainNumbers keeps reach the hash.
                if (field.StartsWith("P_") || field.StartsWith("F_"))
                    buff.Append(GetPlainNumbers(row[side + field]));
                else
                    buff.Append(row[side + field]);
            }
            buff.Append(GetPlainString(row[side + "DESC"]));
            return GetMd5Sum(buff.ToString());
        }
    }
}
