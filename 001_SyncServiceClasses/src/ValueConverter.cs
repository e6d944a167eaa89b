using System;
using System.Globalization;

namespace SyncService.Classes
{
    /// <summary>
    /// Converts values between the device, the compare table ("sync format") and the database.
    /// Dates are kept in sync format as Unix seconds (text), so a device date and a database date
    /// of the same moment hash alike; database dates are local times. Availabilities are kept as
    /// the database's status codes (0 free, 1 tentative, 2 busy, 3 out of office).
    /// </summary>
    public class ValueConverter
    {
        // Device availability codes (0 busy, 1 free, 2 tentative, 3 unavailable) by database status code.
        private static readonly int[] deviceAvailabilityByStatus = { 1, 2, 0, 3 };

        /// <summary>Device or database value to sync format.</summary>
        public object ConvertToSyncFormat(object value, string type)
        {
            if (value == null || value == DBNull.Value || value.ToString() == "")
                return DBNull.Value;
            switch (type)
            {
                case "UNIX_TIMESTAMP":
                    return long.Parse(value.ToString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case "DateTime":
                    DateTime date = Convert.ToDateTime(value);
                    return new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Local)).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
                case "UNIX_NEWLINE":
                    return value.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
                case "IOS_AVAILABILITIES":
                    int status = Array.IndexOf(deviceAvailabilityByStatus, int.Parse(value.ToString(), CultureInfo.InvariantCulture));
                    return (status < 0 ? 2 : status).ToString(CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }

        /// <summary>Sync format to the database's value; a missing date is DateTime.MinValue.</summary>
        public object ConvertToLocalFormat(object value, string type)
        {
            if (type != "DateTime")
                return value;
            if (value == null || value == DBNull.Value || value.ToString() == "")
                return DateTime.MinValue;
            return DateTimeOffset.FromUnixTimeSeconds(long.Parse(value.ToString(), CultureInfo.InvariantCulture)).LocalDateTime;
        }

        /// <summary>Sync format to the text the device reads.</summary>
        public string ConvertToIOSFormat(object value, string type)
        {
            if (value == null || value == DBNull.Value)
                return "";
            string text = value.ToString();
            switch (type)
            {
                case "NOTNULL_UNIXNEWLINE":
                    return text.Replace("\r\n", "\n");
                case "UNIX_TIMESTAMP_ALLDAYEND":
                    // The database ends an all-day appointment at midnight after its last day; the
                    // device ends it within that day.
                    return text == "" ? "" : (long.Parse(text, CultureInfo.InvariantCulture) - 1).ToString(CultureInfo.InvariantCulture);
                case "IOS_AVAILABILITIES":
                    int status;
                    if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out status) || status < 0 || status >= deviceAvailabilityByStatus.Length)
                        status = 2;
                    return deviceAvailabilityByStatus[status].ToString(CultureInfo.InvariantCulture);
                default:
                    // NOTNNULL_STRING and UNIX_TIMESTAMP (already Unix seconds in sync format).
                    return text;
            }
        }
    }
}
