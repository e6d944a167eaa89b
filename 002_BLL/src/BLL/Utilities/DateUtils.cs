/*
 * DateUtils builds a single instance on first access and derives its day-and-month patterns once
 * from the short date pattern of the current UI culture.
 */
using System;
using System.Globalization;

namespace BLL.Utilities
{
    public class DateUtils
    {
        #region SINGLETON

        private static DateUtils instance;
        public static DateUtils Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DateUtils();

                    CultureInfo info = CultureInfo.CurrentUICulture;
                    string dayMonthPattern = info.DateTimeFormat.ShortDatePattern;
                    // Year und Worttrenner eliminieren
                    dayMonthPattern = dayMonthPattern.Replace("y", "");
                    dayMonthPattern = dayMonthPattern.Replace("Y", "");
                    dayMonthPattern = dayMonthPattern.Trim(new char[] {'-', '\\', '/',' '});

                    instance.DayAndMonthDatePattern = dayMonthPattern;
                    // "ddd" adds the abbreviated weekday, e.g. "ddd dd/MM".
                    instance.WeekDayDayAndMonthDatePattern = "ddd " + instance.DayAndMonthDatePattern;
                }
                return instance;
            }
        }

        public string DayAndMonthDatePattern { get; set; }
        public string WeekDayDayAndMonthDatePattern { get; set; }

        #endregion
    }
}
