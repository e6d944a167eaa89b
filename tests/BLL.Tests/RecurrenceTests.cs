/*
 * Expands stored recurring appointments into instance rows with RecurrenceHelper.GetInstanceTable,
 * using hand-built DataTables. The series table holds the pattern as RecurrenceInfo XML whose Id
 * links exception rows to the series through their ID and INSTANCE columns. An empty clone of the
 * series table is passed as the third argument, and the results are checked by start time,
 * instance number and subject.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace BLL.Tests
{
    public class RecurrenceTests
    {
        /// <summary>
        /// A weekly series (Monday and Wednesday 09:00-10:00, five times) stored with its
        /// RecurrenceInfo pattern is expanded into the instances of a range: the cancelled
        /// occurrence is left out, the moved one comes from its exception row, and the instance
        /// numbers count from the series' first occurrence.
        /// </summary>
        [Fact]
        public void WeeklySeriesExpandsIntoTheInstancesOfTheRangeWithItsExceptions()
        {
            // Exception rows refer to the pattern's Id in their ID column, not to the series row's
            // OID.
            string id = Guid.NewGuid().ToString();
            DataTable series = new DataTable();
            foreach (string column in new[] { "OID", "RecurPattern", "Subject", "Description", "Location", "AllDay" })
                series.Columns.Add(column);
            series.Columns.Add("Start", typeof(DateTime));
            series.Columns.Add("End", typeof(DateTime));
            series.Rows.Add(Guid.NewGuid(), "<RecurrenceInfo Start=\"01/04/2027 09:00:00\" WeekDays=\"10\" Id=\"" + id
                + "\" OccurrenceCount=\"5\" Range=\"1\" Type=\"1\" />", "Meeting [n]", "", "Room 1", "0",
                new DateTime(2027, 1, 4, 9, 0, 0), new DateTime(2027, 1, 4, 10, 0, 0));

            DataTable exceptions = new DataTable();
            foreach (string column in new[] { "OID", "ID", "INSTANCE", "Subject", "Description", "Location", "AllDay" })
                exceptions.Columns.Add(column);
            exceptions.Columns.Add("AppointmentType", typeof(int));
            exceptions.Columns.Add("Start", typeof(DateTime));
            exceptions.Columns.Add("End", typeof(DateTime));
            // Each exception row names the series by id and its occurrence by INSTANCE; the row
            // for instance 2 keeps the series' own times, while the row for instance 3 gives a new
            // time and subject.
            exceptions.Rows.Add(Guid.NewGuid(), id, "2", "", "", "", "0", 4, new DateTime(2027, 1, 11, 9, 0, 0), new DateTime(2027, 1, 11, 10, 0, 0));
            exceptions.Rows.Add(Guid.NewGuid(), id, "3", "Moved", "", "", "0", 3, new DateTime(2027, 1, 13, 14, 0, 0), new DateTime(2027, 1, 13, 15, 0, 0));

            // The range starts the day after the first occurrence, so instance 0 falls outside it
            // and the first row is instance 1; the five occurrences end with instance 4, well
            // before the range ends.
            DataTable instances = new RecurrenceHelper().GetInstanceTable(series, exceptions, series.Clone(),
                new DateTime(2027, 1, 5), new DateTime(2027, 2, 1), null, null);

            Assert.Equal(new[] { new DateTime(2027, 1, 6, 9, 0, 0), new DateTime(2027, 1, 13, 14, 0, 0), new DateTime(2027, 1, 18, 9, 0, 0) },
                instances.Rows.Cast<DataRow>().Select(r => (DateTime)r["Start"]));
            Assert.Equal(new[] { 1, 3, 4 }, instances.Rows.Cast<DataRow>().Select(r => (int)r["SeriesInstance"]));
            // The series subject's [n] is replaced with the instance number, while the moved
            // occurrence shows its exception's subject.
            Assert.Equal(new[] { "Meeting 1", "Moved", "Meeting 4" }, instances.Rows.Cast<DataRow>().Select(r => (string)r["Subject"]));
        }

        /// <summary>
        /// A daily series at 09:00 that ends by date keeps its occurrence on the end day.
        /// </summary>
        [Fact]
        public void DailySeriesEndingByDateKeepsTheOccurrenceOnTheEndDay()
        {
            DataTable series = new DataTable();
            foreach (string column in new[] { "OID", "RecurPattern", "Subject", "Description", "Location", "AllDay" })
                series.Columns.Add(column);
            series.Columns.Add("Start", typeof(DateTime));
            series.Columns.Add("End", typeof(DateTime));
            // The pattern ends at midnight of its last day, yet the 09:00 occurrence on that day
            // is still produced, giving three daily occurrences from the start.
            series.Rows.Add(Guid.NewGuid(), "<RecurrenceInfo Start=\"01/04/2027 09:00:00\" End=\"01/06/2027 00:00:00\" Id=\"" + Guid.NewGuid()
                + "\" Range=\"2\" Type=\"0\" />", "Standup", "", "", "0",
                new DateTime(2027, 1, 4, 9, 0, 0), new DateTime(2027, 1, 4, 9, 15, 0));
            DataTable exceptions = new DataTable();
            // An exceptions table with only ID and INSTANCE and no rows is enough for a series
            // without exceptions.
            foreach (string column in new[] { "ID", "INSTANCE" })
                exceptions.Columns.Add(column);

            DataTable instances = new RecurrenceHelper().GetInstanceTable(series, exceptions, series.Clone(),
                new DateTime(2027, 1, 1), new DateTime(2027, 2, 1), null, null);

            Assert.Equal(new[] { new DateTime(2027, 1, 4, 9, 0, 0), new DateTime(2027, 1, 5, 9, 0, 0), new DateTime(2027, 1, 6, 9, 0, 0) },
                instances.Rows.Cast<DataRow>().Select(r => (DateTime)r["Start"]));
        }
    }
}
