using System;
using System.Globalization;
using NorvaTro.Classes;

namespace NorvaTro.NG
{
    /// <summary>
    /// One field of an appointment. SyncValue is the form both sides share (compared and hashed);
    /// GetDeviceValue gives the field in the form of its own side: the device's wire value for the
    /// IOS classes, the database value for the Gartarel classes.
    /// </summary>
    public abstract class SyncValueBase
    {
        public string Name;
        public object SyncValue;

        public abstract object GetDeviceValue();

        public object GetSyncValue()
        {
            return SyncValue;
        }

        public string GetDeviceValueDebug()
        {
            return GetDeviceValue() + "";
        }

        public string GetSyncValueDebug()
        {
            return SyncValue + "";
        }

        internal static int ToInt(object value)
        {
            int result;
            return int.TryParse(value + "", NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        internal static string ToText(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>
        /// The shared form of a date is its wall-clock time to the second.
        /// </summary>
        internal static DateTime ToSyncDate(DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond);
        }
    }

    /// <summary>
    /// Text field; the same string on both sides (null becomes "").
    /// </summary>
    public class StringValue : SyncValueBase
    {
        public StringValue(string name, object value)
        {
            Name = name;
            SyncValue = ToText(value);
        }

        public override object GetDeviceValue()
        {
            return SyncValue;
        }
    }

    /// <summary>
    /// Whole-number field (the recurrence type); the same number on both sides.
    /// </summary>
    public class IntValue : SyncValueBase
    {
        public IntValue(string name, object value)
        {
            Name = name;
            SyncValue = ToInt(value);
        }

        public override object GetDeviceValue()
        {
            return SyncValue;
        }
    }

    /// <summary>
    /// A device date: seconds since 1970-01-01 UTC.
    /// </summary>
    public class IOSDateValue : SyncValueBase
    {
        private IOSDateValue(string name)
        {
            Name = name;
        }

        public static IOSDateValue FromDeviceValue(string name, IOSAppointment owner, object deviceValue)
        {
            IOSDateValue v = new IOSDateValue(name);
            v.SyncValue = DateTimeOffset.FromUnixTimeSeconds(ToInt(deviceValue)).LocalDateTime;
            return v;
        }

        public static IOSDateValue FromSyncValue(string name, IOSAppointment owner, object syncValue)
        {
            IOSDateValue v = new IOSDateValue(name);
            v.SyncValue = syncValue is DateTime ? ToSyncDate((DateTime)syncValue) : DateTime.MinValue;
            return v;
        }

        public override object GetDeviceValue()
        {
            DateTime value = (DateTime)SyncValue;
            if (value == DateTime.MinValue)
                return 0;
            return (int)new DateTimeOffset(DateTime.SpecifyKind(value, DateTimeKind.Local)).ToUnixTimeSeconds();
        }
    }

    /// <summary>
    /// A device flag: 1 or 0.
    /// </summary>
    public class IOSBoolValue : SyncValueBase
    {
        public IOSBoolValue(string name, bool value)
        {
            Name = name;
            SyncValue = value;
        }

        public override object GetDeviceValue()
        {
            return (bool)SyncValue ? 1 : 0;
        }
    }

    /// <summary>
    /// The device's recurrence rule (iCalendar RRULE text); shared in the form PDI normalises it to.
    /// </summary>
    public class IOSRecurPatternValue : SyncValueBase
    {
        public IOSRecurPatternValue(string name, string rule, bool normalize)
        {
            Name = name;
            SyncValue = normalize && !string.IsNullOrEmpty(rule) ? RecurrenceUtil.GetNormalizedICALPattern(rule) : ToText(rule);
        }

        public override object GetDeviceValue()
        {
            return SyncValue;
        }
    }

    /// <summary>
    /// A Gartarel date: the database TIMESTAMP.
    /// </summary>
    public class GartarelDateValue : SyncValueBase
    {
        public GartarelDateValue(string name, object value)
        {
            Name = name;
            SyncValue = value is DateTime ? ToSyncDate((DateTime)value) : DateTime.MinValue;
        }

        public override object GetDeviceValue()
        {
            DateTime value = (DateTime)SyncValue;
            return value == DateTime.MinValue ? (object)DBNull.Value : value;
        }
    }

    /// <summary>
    /// A Gartarel flag: the database CHAR(1) '1' or '0'.
    /// </summary>
    public class GartarelBoolValue : SyncValueBase
    {
        public GartarelBoolValue(string name, bool value)
        {
            Name = name;
            SyncValue = value;
        }

        public static bool FromDb(object value)
        {
            string text = ToText(value).Trim();
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public override object GetDeviceValue()
        {
            return (bool)SyncValue ? "1" : "0";
        }
    }

    /// <summary>
    /// Gartarel's recurrence pattern (the RecurrenceInfo XML in FolderRecurItem.RecurPattern),
    /// shared as iCalendar RRULE text.
    /// </summary>
    public class GartarelRecurPatternValue : SyncValueBase
    {
        private string deviceValue;

        private GartarelRecurPatternValue(string name)
        {
            Name = name;
        }

        public static GartarelRecurPatternValue FromDeviceValue(string name, object xml)
        {
            GartarelRecurPatternValue v = new GartarelRecurPatternValue(name);
            v.deviceValue = ToText(xml);
            v.SyncValue = v.deviceValue == "" ? "" : ToText(RecurrenceUtil.ConvertRule2ical(v.deviceValue));
            return v;
        }

        public static GartarelRecurPatternValue FromSyncValue(string name, GartarelAppointment owner, object syncValue)
        {
            GartarelRecurPatternValue v = new GartarelRecurPatternValue(name);
            v.SyncValue = ToText(syncValue);
            if ((string)v.SyncValue == "")
                v.deviceValue = "";
            else
            {
                Guid seriesId;
                if (!Guid.TryParse(owner.recPat_Id.SyncValue + "", out seriesId))
                    seriesId = Guid.NewGuid();
                v.deviceValue = ToText(RecurrenceUtil.GetDevExpressPattern(seriesId, (string)v.SyncValue, (DateTime)owner.Start.SyncValue));
            }
            return v;
        }

        public override object GetDeviceValue()
        {
            return deviceValue;
        }
    }
}
