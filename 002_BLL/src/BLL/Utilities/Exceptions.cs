/*
 * Error pairs a number with a fallback name and formats a message from the ErrorStrings resources;
 * ErrorCollection fills a static table of known errors on first use and returns entries by number.
 */
using System;
using System.Collections.Generic;

namespace BLL.Utilities
{
    public class Error
    {
        public int Number { get; set; }
        public string Name { get; set; }

        public Error(int number, string name)
        {
            Number = number;
            Name = name;
        }

        public string GetDisplayMessage(params object[] p_Texts)
        {
            try
            {
                // The resource key is "E" plus the number, e.g. "E10000"; a missing key becomes an
                // empty string. If String.Format throws, the catch returns "Error 10000" with the
                // name.
                string errString = ErrorStrings.ResourceManager.GetObject("E" + Number) + "";
                string message = ErrorStrings.ERROR + " #" + Number + "\r\n\r\n" + String.Format(errString, p_Texts);
                return message;
            }
            catch (Exception)
            {
                string message = "Error " + Number + "\r\n\r\n" + Name;
                return message;
            }
        }
    }


    public class ErrorCollection
    {
        private static Dictionary<int, Error> m_Errors;

        static ErrorCollection()
        {
        }

        private static void InitErrors()
        {
            // Runs on every GetError call but builds the table only the first time.
            if (m_Errors != null)
                return;

            m_Errors = new Dictionary<int, Error>();
            m_Errors.Add(10000, new Error(10000, "Firebird Server not ready."));
            m_Errors.Add(10001, new Error(10001, "Firebird Server not installed."));
        }

        public static Error GetError(int number)
        {
            InitErrors();
            if (m_Errors.ContainsKey(number))
                return m_Errors[number];
            // Unknown numbers get a new Error 99999 on each call, and it is never added to the
            // table.
            return new Error(99999, "Unknown Gartarel Error");
        }
    }
}
