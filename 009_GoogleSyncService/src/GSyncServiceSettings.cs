/*
 * Carries one session's inputs (accounts, date scope and folders) and a progress percentage.
 * Progress advances by a fixed step, so the four divisors must be set before stepping begins.
 */
using System;

namespace GoogleSyncService
{
    public class GSyncServiceSettings
    {
        public string googleUsername;

        public string gartarelUserId;
        public string gartarelUsername;
        public string gartarelPassword;
        public DateTime scopeStartDate;
        public DateTime scopeEndDate;
        public bool noScopeStart;
        public bool noScopeEnd;

        public string googleCalendarFolder;
        public string googleContactFolder;
        public string gartarelCalendarFolder;
        public string gartarelContactFolder;
        public int divpercent_appt_contact;
        public int divpercent_methods = 1;
        public int divpercent_folders = 1;
        public int divpercent_entries = 1;

        public double currentpercent = 0;
        private double getDivPercent()
        {
            // The step is 100 split by every divisor; with 2, 1, 1 and 5 each step adds 10, so ten
            // steps reach 100.
            return 100.0 / divpercent_appt_contact / divpercent_methods / divpercent_folders / divpercent_entries;
        }
        public string getCurrentPercent()
        {
            // Math.Round rounds halves to even by default, so 12.5 is reported as "12" and 13.5 as
            // "14".
            return "" + Math.Round(currentpercent, 0);
        }
        public void performPercentStep()
        {
            currentpercent += getDivPercent();
        }

    }
}
