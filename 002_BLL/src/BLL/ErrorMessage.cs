/*
 * Simple mutable holder that pairs a timestamp with a message text. The constructor sets both
 * values, and the Date and Message properties can later replace either one.
 */
namespace BLL
{
    using System;

    public class ErrorMessage
    {
        private DateTime _date;
        private string _message;

        public ErrorMessage(DateTime date, string message)
        {
            this._date = date;
            this._message = message;
        }

        public DateTime Date
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
            }
        }

        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }
    }
}
