using System;
using System.Globalization;

namespace Gartarel.LowLevelTools
{
    /// <summary>
    /// Reads a date (with or without a time) written in the day-first or the month-first order.
    /// </summary>
    public static class DateTimeRoutines
    {
        public enum DateTimeFormat { USA_DATE, UK_DATE }

        public static bool TryParseDateTime(string text, DateTimeFormat format, out DateTime dateTime)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo(format == DateTimeFormat.USA_DATE ? "en-US" : "en-GB");
            return DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out dateTime);
        }
    }
}
