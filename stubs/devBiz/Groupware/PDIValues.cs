// Stands in for devBiz.Groupware (vCard/iCalendar library): the PDI* value types and their enums,
// with only the members this project calls.
using System;
using System.Globalization;

namespace devBiz.Groupware
{
	/// <summary>
	/// PDIDateTime keeps its text and date in step. Setting Date writes text in the type's format,
	/// and setting Text parses the basic or extended form, moving UTC to local time and throwing
	/// FormatException on anything else. PDIDuration and PDIRecurrence parse their property text in
	/// one pass, and the BY parts of a recurrence stay raw. PDITelNumber maps between TelNumberType
	/// and TYPE parameters; a HOME-only number reads as None and is written back as VOICE.
	/// </summary>
	public enum PDIDateTimeType { vDate, vDateTime }
	public enum DeliveryAddressType { None, Home, Work }
	public enum TelNumberType { None, Car, BusCellular, BusFax, HomeCellular, Pager, BusVoice }
	public enum FrequencyType { None, Secondly, Minutely, Hourly, Daily, Weekly, Monthly, Yearly }
	public enum RelativeType { START, END }

	/// <summary>A text property; Value and Text are the unescaped text.</summary>
	public class PDITextValue
	{
		private string text = "";

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; }
		}

		public string Value
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	public class PDIEmailAddress : PDITextValue
	{
		public string Address
		{
			get { return Text; }
			set { Text = value; }
		}

		public bool Preferred;
	}

	public class PDITelNumber : PDITextValue
	{
		public string Number
		{
			get { return Text; }
			set { Text = value; }
		}

		public TelNumberType NumberType;
		public bool Preferred;

		internal string TypeParam()
		{
			switch (NumberType)
			{
				case TelNumberType.Car: return "CAR";
				case TelNumberType.BusCellular: return "WORK,CELL";
				case TelNumberType.BusFax: return "WORK,FAX";
				case TelNumberType.HomeCellular: return "HOME,CELL";
				case TelNumberType.Pager: return "PAGER";
				case TelNumberType.BusVoice: return "WORK,VOICE";
				default: return "VOICE";
			}
		}

		internal static TelNumberType FromLine(ContentLine line)
		{
			if (line.HasType("CAR")) return TelNumberType.Car;
			if (line.HasType("PAGER")) return TelNumberType.Pager;
			if (line.HasType("CELL")) return line.HasType("HOME") ? TelNumberType.HomeCellular : TelNumberType.BusCellular;
			if (line.HasType("HOME")) return TelNumberType.None;
			if (line.HasType("FAX")) return TelNumberType.BusFax;
			if (line.HasType("WORK")) return TelNumberType.BusVoice;
			return TelNumberType.None;
		}
	}

	public class PDIDeliveryAddress
	{
		public DeliveryAddressType AddressType;
		public string PostOffice = "";
		public string Street = "";
		public string Locality = "";
		public string Region = "";
		public string PostalCode = "";
		public string Country = "";
	}

	/// <summary>A date or date-time property. Date is DateTime.MinValue when the property is absent;
	/// UTC values ("...Z") are given in local time, others as written.</summary>
	public class PDIDateTime
	{
		private DateTime date = DateTime.MinValue;
		private string text = "";
		private readonly PDIDateTimeType type;

		public PDIDateTime() : this(PDIDateTimeType.vDateTime) { }

		public PDIDateTime(PDIDateTimeType type)
		{
			this.type = type;
		}

		public DateTime Date
		{
			get { return date; }
			set
			{
				date = value;
				text = type == PDIDateTimeType.vDate
					? value.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
					: value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
			}
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? "";
				string s = text.Replace("-", "").Replace(":", "");
				bool utc = s.EndsWith("Z");
				s = s.TrimEnd('Z');
				string[] formats = { "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm", "yyyyMMdd" };
				DateTime parsed;
				if (!DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
					throw new FormatException("Not a date: " + text);
				date = utc ? DateTime.SpecifyKind(parsed, DateTimeKind.Utc).ToLocalTime() : parsed;
			}
		}
	}

	/// <summary>An iCalendar duration such as "-PT15M" or "P1DT2H".</summary>
	public class PDIDuration
	{
		public TimeSpan Duration;
		public bool Negative;

		internal static PDIDuration Parse(string value)
		{
			PDIDuration d = new PDIDuration();
			string s = value.Trim().ToUpperInvariant();
			d.Negative = s.StartsWith("-");
			s = s.TrimStart('+', '-');
			bool inTime = false;
			int number = 0;
			foreach (char c in s)
			{
				if (char.IsDigit(c)) { number = number * 10 + (c - '0'); continue; }
				switch (c)
				{
					case 'T': inTime = true; break;
					case 'W': d.Duration += TimeSpan.FromDays(7 * number); break;
					case 'D': d.Duration += TimeSpan.FromDays(number); break;
					case 'H': d.Duration += TimeSpan.FromHours(number); break;
					case 'M': d.Duration += inTime ? TimeSpan.FromMinutes(number) : TimeSpan.Zero; break;
					case 'S': d.Duration += TimeSpan.FromSeconds(number); break;
				}
				number = 0;
			}
			return d;
		}
	}

	/// <summary>A recurrence rule (RRULE). The BY* parts keep their text as written.</summary>
	public class PDIRecurrence
	{
		public FrequencyType Freq;
		public uint Interval = 1;
		public uint Count;
		public PDIDateTime Until = new PDIDateTime();
		public string BySecond = "", ByMinute = "", ByHour = "", ByDay = "", ByMonthDay = "",
			ByYearDay = "", ByWeekNo = "", ByMonth = "", BySetPos = "";

		internal static PDIRecurrence Parse(string value)
		{
			PDIRecurrence r = new PDIRecurrence();
			foreach (string part in value.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq < 0)
					continue;
				string v = part.Substring(eq + 1);
				switch (part.Substring(0, eq).ToUpperInvariant())
				{
					case "FREQ": r.Freq = (FrequencyType)Enum.Parse(typeof(FrequencyType), v, true); break;
					case "INTERVAL": r.Interval = uint.Parse(v, CultureInfo.InvariantCulture); break;
					case "COUNT": r.Count = uint.Parse(v, CultureInfo.InvariantCulture); break;
					case "UNTIL": r.Until.Text = v; break;
					case "BYSECOND": r.BySecond = v; break;
					case "BYMINUTE": r.ByMinute = v; break;
					case "BYHOUR": r.ByHour = v; break;
					case "BYDAY": r.ByDay = v; break;
					case "BYMONTHDAY": r.ByMonthDay = v; break;
					case "BYYEARDAY": r.ByYearDay = v; break;
					case "BYWEEKNO": r.ByWeekNo = v; break;
					case "BYMONTH": r.ByMonth = v; break;
					case "BYSETPOS": r.BySetPos = v; break;
				}
			}
			return r;
		}
	}
}
