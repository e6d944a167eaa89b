/*
 * Date helpers that find the first and the last day of the current culture's week around a given
 * date. Also holds UTF-8 Base64 encoding and decoding, which turns text into a transportable
 * string, as Category does with its XML.
 */
using System;
using System.Text;
using System.Threading;
using System.Management;
using BLL.Trace;
using System.ServiceProcess;
using System.Web;
using System.Windows.Forms;

namespace BLL.LowLevelTools
{
    public class Tools
    {
        #region week calculation
        public static DateTime GetWeekStartBeforeDate(DateTime date)
        {
            // Drops the time of day. A date already on the culture's first weekday is returned
            // unchanged; otherwise the loop steps back, e.g. from Thursday to the Monday three
            // days earlier when weeks start on Monday.
            DateTime retVal = new DateTime(date.Year, date.Month, date.Day);
            DayOfWeek beginning = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            while (retVal.DayOfWeek != beginning)
            {
                retVal = retVal.AddDays(-1);
            }
            return retVal;
        }
        public static DateTime GetWeekEndAfterDate(DateTime date)
        {
            try
            {
                DateTime retVal = new DateTime(date.Year, date.Month, date.Day);
                // The last weekday is the first one plus 6, wrapped into range. Monday (1) gives
                // 7, which wraps to Sunday (0); Sunday (0) gives Saturday (6).
                DayOfWeek beginning = (DayOfWeek)((int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 6);
                if ((int)beginning > (int)DayOfWeek.Saturday)
                {
                    beginning = (DayOfWeek)((int)beginning - 7);
                }
                
                while (retVal.DayOfWeek != beginning)
                {
                    retVal = retVal.AddDays(1);
                }
                return retVal;
            }
            catch (Exception)
            {
                // On failure the original date is returned, with its time of day.
                return date;
            }
        }
        #endregion week calculation

        public static string EncodeTo64(string toEncode)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
            string returnValue = System.Convert.ToBase64String(bytes);
            return returnValue;
        }
        public static string DecodeFrom64(string encodedData)
        {
            byte[] decbuff = System.Convert.FromBase64String(encodedData);
            string decoded = System.Text.Encoding.UTF8.GetString(decbuff);
            return decoded;
        }


    }
}
