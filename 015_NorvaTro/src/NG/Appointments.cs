/*
 * Converts appointments between the device's key/value form and Gartarel's row form, and computes
 * a hash that both forms share. IOSAppointment is filled from the device's property strings or
 * from a GartarelAppointment. GartarelAppointment is filled from a DataRow or from an
 * IOSAppointment. Each fill replaces fields with new value objects built from the other side's
 * SyncValue. GetSyncHash on either side passes its values to AppointmentHash in one fixed order.
 */
using System;
using System.Data;
using System.Web;
using NorvaTro.Classes;

namespace NorvaTro.NG
{
    /// <summary>
    /// An appointment as the device sends it: "key{__}value" properties (values URL-encoded) with
    /// the keys below.
    /// </summary>
    public class IOSAppointment
    {
        /// <summary>
        /// These defaults stay in place for any key that is missing from the device data, and for
        /// an object that is never filled.
        /// </summary>
        public IOSDateValue sd = IOSDateValue.FromDeviceValue("sd", null, 0);
        public IOSDateValue ed = IOSDateValue.FromDeviceValue("ed", null, 0);
        public StringValue ttl = new StringValue("ttl", "");
        public StringValue nts = new StringValue("nts", "");
        public StringValue loc = new StringValue("loc", "");
        public IOSBoolValue ad = new IOSBoolValue("ad", false);
        public IntValue recType = new IntValue("recType", 0);
        public StringValue recId = new StringValue("recId", "");
        public IOSRecurPatternValue recPat = new IOSRecurPatternValue("recPat", "", false);

        /// <summary>
        /// Each entry of props is split on splitterProperty into key and value. Entries without a
        /// separator are skipped, and unlisted keys are ignored, so those fields keep their current
        /// values. The value is URL-decoded before it is converted.
        /// </summary>
        public void FillFromStringArray(string[] splitterProperty, string[] props)
        {
            foreach (string prop in props)
            {
                string[] keyValue = prop.Split(splitterProperty, StringSplitOptions.None);
                if (keyValue.Length < 2)
                    continue;
                string value = HttpUtility.UrlDecode(keyValue[1]);
                switch (keyValue[0])
                {
                    case "sd": sd = IOSDateValue.FromDeviceValue("sd", this, value); break;
                    case "ed": ed = IOSDateValue.FromDeviceValue("ed", this, value); break;
                    case "ttl": ttl = new StringValue("ttl", value); break;
                    case "nts": nts = new StringValue("nts", value); break;
                    case "loc": loc = new StringValue("loc", value); break;
                    // Only a value that SyncValueBase.ToInt turns into 1 gives true; any other
                    // result gives false.
                    case "ad": ad = new IOSBoolValue("ad", SyncValueBase.ToInt(value) == 1); break;
                    case "recType": recType = new IntValue("recType", value); break;
                    case "recId": recId = new StringValue("recId", value); break;
                    case "recPat": recPat = new IOSRecurPatternValue("recPat", value, true); break;
                }
            }
        }

        /// <summary>
        /// Replaces all nine fields from the Gartarel form by way of each value's SyncValue. The
        /// cast of AllDay's SyncValue throws unless it holds a bool.
        /// </summary>
        internal void FillFromGartarel(GartarelAppointment g)
        {
            sd = IOSDateValue.FromSyncValue("sd", this, g.Start.SyncValue);
            ed = IOSDateValue.FromSyncValue("ed", this, g.End.SyncValue);
            ttl = new StringValue("ttl", g.Subject.SyncValue);
            nts = new StringValue("nts", g.Description.SyncValue);
            loc = new StringValue("loc", g.Location.SyncValue);
            ad = new IOSBoolValue("ad", (bool)g.AllDay.SyncValue);
            recType = new IntValue("recType", g.AppointmentType.SyncValue);
            recId = new StringValue("recId", g.recPat_Id.SyncValue);
            recPat = new IOSRecurPatternValue("recPat", (string)g.RecurPattern.SyncValue, false);
        }

        /// <summary>
        /// Passes the same eight values, in the same order, as GartarelAppointment.GetSyncHash.
        /// recId is left out, so a change to it alone leaves the hash unchanged.
        /// </summary>
        public string GetSyncHash()
        {
            return AppointmentHash.Get(sd, ed, ttl, nts, loc, ad, recType, recPat);
        }
    }

    /// <summary>
    /// An appointment as Gartarel stores it (the summary row of LocalDB's appointment queries).
    /// </summary>
    public class GartarelAppointment
    {
        public GartarelDateValue Start = new GartarelDateValue("Start", null);
        public GartarelDateValue End = new GartarelDateValue("End", null);
        public StringValue Subject = new StringValue("Subject", "");
        public StringValue Description = new StringValue("Description", "");
        public StringValue Location = new StringValue("Location", "");
        public GartarelBoolValue AllDay = new GartarelBoolValue("AllDay", false);
        public IntValue AppointmentType = new IntValue("AppointmentType", 0);
        public GartarelRecurPatternValue RecurPattern = GartarelRecurPatternValue.FromDeviceValue("RecurPattern", null);
        public StringValue recPat_Id = new StringValue("recPat_Id", "");

        /// <summary>
        /// Start, End, Subject, Description, Location and AllDay are read unconditionally, so the
        /// row's table must have those columns or the DataRow indexer throws. The last three
        /// columns are optional. When one is absent, its field keeps its current value, which on a
        /// fresh object is the default declared above.
        /// </summary>
        public void FillFromDataRow(DataRow row)
        {
            Start = new GartarelDateValue("Start", row["Start"]);
            End = new GartarelDateValue("End", row["End"]);
            Subject = new StringValue("Subject", row["Subject"]);
            Description = new StringValue("Description", row["Description"]);
            Location = new StringValue("Location", row["Location"]);
            AllDay = new GartarelBoolValue("AllDay", GartarelBoolValue.FromDb(row["AllDay"]));
            if (row.Table.Columns.Contains("AppointmentType"))
                AppointmentType = new IntValue("AppointmentType", row["AppointmentType"]);
            if (row.Table.Columns.Contains("recPat_Id"))
                recPat_Id = new StringValue("recPat_Id", row["recPat_Id"]);
            if (row.Table.Columns.Contains("RecurPattern"))
                RecurPattern = GartarelRecurPatternValue.FromDeviceValue("RecurPattern", row["RecurPattern"]);
        }

        internal void FillFromIOS(IOSAppointment i)
        {
            Start = new GartarelDateValue("Start", i.sd.SyncValue);
            End = new GartarelDateValue("End", i.ed.SyncValue);
            Subject = new StringValue("Subject", i.ttl.SyncValue);
            Description = new StringValue("Description", i.nts.SyncValue);
            Location = new StringValue("Location", i.loc.SyncValue);
            AllDay = new GartarelBoolValue("AllDay", (bool)i.ad.SyncValue);
            AppointmentType = new IntValue("AppointmentType", i.recType.SyncValue);
            recPat_Id = new StringValue("recPat_Id", i.recId.SyncValue);
            // The pattern is built with FromSyncValue and this appointment as owner.
            // FillFromDataRow instead hands the raw column to FromDeviceValue.
            RecurPattern = GartarelRecurPatternValue.FromSyncValue("RecurPattern", this, i.recPat.SyncValue);
        }

        public string GetSyncHash()
        {
            return AppointmentHash.Get(Start, End, Subject, Description, Location, AllDay, AppointmentType, RecurPattern);
        }
    }

    /// <summary>
    /// Both sides hash the same shared values in the same order, so an unchanged appointment has
    /// the same hash on the device and in Gartarel. The pattern counts for recurring ones only.
    /// </summary>
    internal static class AppointmentHash
    {
        /// <summary>
        /// Joins the values into one string and hashes it with HashHelper. Start and end are
        /// formatted to whole seconds, so two times that differ only in milliseconds hash alike.
        /// Both start and end must hold a DateTime, or the casts throw. The pattern is appended
        /// only when the type is exactly 1. For example, a type 0 appointment hashes the same
        /// whatever pattern it carries.
        /// </summary>
        internal static string Get(SyncValueBase start, SyncValueBase end, SyncValueBase subject, SyncValueBase description,
            SyncValueBase location, SyncValueBase allDay, SyncValueBase recType, SyncValueBase recPattern)
        {
            string s = ((DateTime)start.SyncValue).ToString("yyyyMMddHHmmss") + ((DateTime)end.SyncValue).ToString("yyyyMMddHHmmss")
                + subject.SyncValue + description.SyncValue + location.SyncValue + allDay.SyncValue;
            if ((int)recType.SyncValue == 1)
                s += recPattern.SyncValue;
            return HashHelper.GetHash(s);
        }
    }
}
