/*
 * Checks the end date that a monthly recurrence pattern computes when it is limited to a number of
 * occurrences.
 */
using System;
using EvbeBex.ModelClasses;
using Xunit;

namespace EvbeBex.Tests
{
    public class RecurrenceTests
    {
        [Fact]
        public void AMonthlySeriesEndingAfterThreeOccurrencesEndsThreeMonthsLater()
        {
            RecurrancePattern pattern = new RecurrancePattern("a1");
            pattern.Start = new DateTime(2024, 1, 15);
            pattern.Type = IntervallType.NMonths;
            pattern.Intervall = 1;
            pattern.ExpiresNever = false;
            pattern.ExpiresAfter = true;
            pattern.Occurrences = 3;

            // Three occurrences at an interval of one month are expected to end three months after
            // the start, on the same day of the month.
            Assert.Equal(new DateTime(2024, 4, 15), pattern.CalculatedEnd);
        }
    }
}
