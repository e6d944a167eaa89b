using System;
using System.IO;
using System.Linq;
using EvbeBex.ModelClasses;
using Xunit;

namespace EvbeBex.Tests
{
    public class ImportExportTests
    {
        /// <summary>
        /// Creates a unique folder, makes it the data base directory and returns the full path of
        /// the named file inside it. The file itself is not created.
        /// </summary>
        private static string NewFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "EvbeBexTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            EvbeBex.Debug.dataBaseDir = dir;
            return Path.Combine(dir, name);
        }

        [Fact]
        public void AContactExportedAsVCardIsImportedWithItsFields()
        {
            string file = NewFile("anna.vcf");
            Contact contact = new Contact("c1");
            contact.FirstName = "Anna";
            contact.LastName = "Berg";
            // The company name holds a comma and a semicolon, both separators in vCard. Reading
            // back the same string shows they were escaped on write and unescaped on read.
            contact.CompanyName = "Berg, Sohn; Partner";
            contact.Email1Address = "anna@example.org";
            contact.BusinessAddressCity = "Bremen";
            contact.BusinessTelephoneNumber = "+49 421 123";
            contact.BusinessMobileTelephoneNumber = "+49 170 111";
            contact.PrivateMobileTelephoneNumber = "+49 171 222";
            contact.PrivatePhoneNumber = "+49 421 333";
            contact.Birthday = new DateTime(1980, 5, 17);

            contact.ToVcf(file);
            Contact read = Contact.FromVcfFile(file, null);

            Assert.Equal("Anna", read.FirstName);
            Assert.Equal("Berg", read.LastName);
            Assert.Equal("Berg, Sohn; Partner", read.CompanyName);
            Assert.Equal("anna@example.org", read.Email1Address);
            Assert.Equal("Bremen", read.BusinessAddressCity);
            Assert.Equal("+49 421 123", read.BusinessTelephoneNumber);
            Assert.Equal("+49 170 111", read.BusinessMobileTelephoneNumber);
            Assert.Equal("+49 171 222", read.PrivateMobileTelephoneNumber);
            Assert.Equal("+49 421 333", read.PrivatePhoneNumber);
            Assert.Equal(new DateTime(1980, 5, 17), read.Birthday);
        }

        [Fact]
        public void AnICalendarEventIsImportedWithRecurrenceAndReminder()
        {
            string file = NewFile("meeting.ics");
            // In the file, "\\," is a backslash and a comma: iCalendar's escaped comma, which must
            // come out as a plain comma in the subject. Each line ends with CRLF.
            File.WriteAllText(file, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nDTSTART:20240304T090000\r\n"
                + "DTEND:20240304T100000\r\nSUMMARY:Team meeting\\, weekly\r\nLOCATION:Room 2\r\n"
                + "RRULE:FREQ=WEEKLY;COUNT=10;BYDAY=MO,WE\r\nBEGIN:VALARM\r\nTRIGGER:-PT15M\r\nACTION:DISPLAY\r\n"
                + "END:VALARM\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");

            Appointment appo = Appointment.FromVCFFile(file, null);

            Assert.Equal("Team meeting, weekly", appo.RawSubject);
            Assert.Equal("Room 2", appo.RawLocation);
            Assert.Equal(new DateTime(2024, 3, 4, 9, 0, 0), appo.Start);
            Assert.Equal(new DateTime(2024, 3, 4, 10, 0, 0), appo.End);
            Assert.True(appo.DoRemind);
            // TRIGGER:-PT15M means 15 minutes before the start, so 09:00 minus 15 minutes gives
            // 08:45 on the same day.
            Assert.Equal(new DateTime(2024, 3, 4, 8, 45, 0), appo.RemindTime);
            // FREQ=WEEKLY with BYDAY=MO,WE maps to SomeWeekdays with Monday and Wednesday active.
            // COUNT=10 becomes ten occurrences.
            Assert.Equal(IntervallType.SomeWeekdays, appo.Recurrance.Type);
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Wednesday }, appo.Recurrance.ActiveDaysOfWeek);
            Assert.Equal(10, appo.Recurrance.Occurrences);
        }

        [Fact]
        public void AnAppointmentWrittenAsCsvIsReadBackWithCommasAndQuotesInItsTexts()
        {
            Appointment appo = new Appointment("a1", true, null);
            appo.SetSubject("Review");
            appo.SetLocation("Room 2, first floor");
            // The body holds double quotes around text that itself contains a comma. A CSV writer
            // must qualify and double these for the line to split back correctly.
            appo.SetBody("Bring the \"Q3, Q4\" figures");
            appo.Start = new DateTime(2024, 3, 4, 9, 0, 0);
            appo.End = new DateTime(2024, 3, 4, 10, 0, 0);

            // The line from MemberValuesCSV is parsed with "," as its only separator. Unescaped
            // commas in the location or body would therefore shift every later field, including
            // End.
            Appointment read = Appointment.FromCsvString(appo.MemberValuesCSV(null, null), new[] { "," });

            Assert.Equal("Review", read.RawSubject);
            Assert.Equal("Room 2, first floor", read.RawLocation);
            Assert.Equal("Bring the \"Q3, Q4\" figures", read.RawBody);
            Assert.Equal(new DateTime(2024, 3, 4, 10, 0, 0), read.End);
        }

        [Fact]
        public void AnXmlExportWithTodosListsTheTodosInTheTodoStore()
        {
            string file = NewFile("export.xml");
            User alice = new User("u1", "alice", "secret", "Alice", "", "", "", true, true, "", null, System.Drawing.Color.Red);
            alice.todos.AddInfoItemSort(new Todo("t1", true, alice), true, alice);
            Model.Instance.ActingUser = alice;

            Model.Instance.WriteXml(file, null, DataExport.ExportTypes.GartarelTodosXML, false);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(file);
            Assert.Equal(new[] { "t1" }, doc.SelectNodes("/GartarelStore/TodoStore/Item/ID").Cast<System.Xml.XmlNode>().Select(n => n.InnerText).ToArray());
        }

        [Fact]
        public void ACsvFileWhoseLastRowEndsWithoutALineBreakImportsEveryRow()
        {
            string file = NewFile("todos.csv");
            // A header row plus two data rows. The last row "Call Anna,Office" has no trailing
            // newline, which is the case under test.
            File.WriteAllText(file, "Subject,Location\nBuy milk,Shop\nCall Anna,Office");
            User alice = new User("u1", "alice", "secret", "Alice", "", "", "", true, true, "", null, System.Drawing.Color.Red);
            DataImportCsvSettings settings = new DataImportCsvSettings("todos");
            settings.fileName = file;
            settings.importType = InfoItem.InfoItemTypes.Todo;
            settings.separator = ",";
            settings.qualifier = "\"";
            settings.firstRowContainsColumnNames = true;
            // Each mapping ties a field name to a column shown as its header name with the
            // zero-based column index in brackets, so Subject is column 0 and Location column 1.
            settings.columnMappings.Add("subject", "Subject [0]");
            settings.columnMappings.Add("location", "Location [1]");
            DataImport import = new DataImport();
            import.dataImportCsvSetting = settings;
            import.actingUser = alice;

            import.LoadFromCsv();

            User imported = (User)import.importContent.users["u1"];
            // Both lists are sorted before comparing, so the test does not depend on the order in
            // which rows were stored.
            Assert.Equal(new[] { "Buy milk", "Call Anna" }, imported.todos.Values.Cast<Todo>().Select(t => t.RawSubject).OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "Office", "Shop" }, imported.todos.Values.Cast<Todo>().Select(t => t.RawLocation).OrderBy(s => s).ToArray());
        }
    }
}
