// Stands in for devBiz.Groupware.iCalendar, vEvent and vAlarm; holds only the members this project calls.
// Reads iCalendar (RFC 5545) files: events with their alarms and recurrence rules, and time zones.
using System;
using System.Collections.Generic;

namespace devBiz.Groupware
{
	/// <summary>
	/// LoadFromFile walks the ContentLines as a flat stream, tracking the open VEVENT, VALARM,
	/// VTIMEZONE and STANDARD through BEGIN and END, and gives each property to the innermost open
	/// one. Alarms read only TRIGGER and standard observances only TZOFFSETTO; properties inside
	/// DAYLIGHT or outside any event are dropped. Components are kept only at their END, and the
	/// new arrays replace Events and TimeZones.
	/// </summary>
	public class iCalendar
	{
		public vEvent[] Events = new vEvent[0];
		public vTimeZone[] TimeZones = new vTimeZone[0];

		public void LoadFromFile(string path)
		{
			List<vEvent> events = new List<vEvent>();
			List<vTimeZone> zones = new List<vTimeZone>();
			vEvent ev = null;
			vAlarm alarm = null;
			vTimeZone zone = null;
			vTimeZone.Observance observance = null;
			foreach (ContentLine line in ContentLine.ReadAll(path))
			{
				string component = line.Value.Trim().ToUpperInvariant();
				if (line.Name == "BEGIN")
				{
					if (component == "VEVENT") ev = new vEvent();
					else if (component == "VALARM" && ev != null) alarm = new vAlarm();
					else if (component == "VTIMEZONE") zone = new vTimeZone();
					else if (component == "STANDARD" && zone != null) observance = new vTimeZone.Observance();
					continue;
				}
				if (line.Name == "END")
				{
					if (component == "VEVENT" && ev != null) { events.Add(ev); ev = null; }
					else if (component == "VALARM" && alarm != null) { ev.AddAlarm(alarm); alarm = null; }
					else if (component == "VTIMEZONE" && zone != null) { zones.Add(zone); zone = null; }
					else if (component == "STANDARD" && observance != null) { zone.AddStandard(observance); observance = null; }
					continue;
				}
				if (alarm != null)
				{
					if (line.Name == "TRIGGER")
						alarm.Trigger = vAlarm.TriggerProperty.Parse(line);
				}
				else if (observance != null)
				{
					if (line.Name == "TZOFFSETTO")
						observance.TimeZoneOffsetTo.Value = line.Text;
				}
				else if (ev != null)
					ev.Read(line);
			}
			Events = events.ToArray();
			TimeZones = zones.ToArray();
		}
	}

	public class vEvent
	{
		public PDIDateTime DateTimeStart = new PDIDateTime();
		public PDIDateTime DateTimeEnd = new PDIDateTime();
		public PDITextValue Summary = new PDITextValue();
		public PDITextValue Description = new PDITextValue();
		public PDITextValue Location = new PDITextValue();
		public PDITextValue Status = new PDITextValue();
		public PDIRecurrence[] RecurrenceRule = new PDIRecurrence[0];
		public vAlarm[] Alarms = new vAlarm[0];

		internal void Read(ContentLine line)
		{
			switch (line.Name)
			{
				case "DTSTART": DateTimeStart.Text = line.Value.Trim(); break;
				case "DTEND": DateTimeEnd.Text = line.Value.Trim(); break;
				case "SUMMARY": Summary.Text = line.Text; break;
				case "DESCRIPTION": Description.Text = line.Text; break;
				case "LOCATION": Location.Text = line.Text; break;
				case "STATUS": Status.Text = line.Text; break;
				case "RRULE":
					List<PDIRecurrence> rules = new List<PDIRecurrence>(RecurrenceRule);
					rules.Add(PDIRecurrence.Parse(line.Value.Trim()));
					RecurrenceRule = rules.ToArray();
					break;
			}
		}

		internal void AddAlarm(vAlarm alarm)
		{
			List<vAlarm> alarms = new List<vAlarm>(Alarms);
			alarms.Add(alarm);
			Alarms = alarms.ToArray();
		}
	}

	public class vAlarm
	{
		/// <summary>TRIGGER: a duration relative to the event's start or end, or an absolute time.</summary>
		public class TriggerProperty
		{
			public bool Relative = true;
			public RelativeType RelativeTo = RelativeType.START;
			public PDIDuration Duration = new PDIDuration();
			public DateTime Absolute = DateTime.MinValue;

			internal static TriggerProperty Parse(ContentLine line)
			{
				TriggerProperty t = new TriggerProperty();
				string valueType, related;
				if (line.Params.TryGetValue("VALUE", out valueType) && valueType.Equals("DATE-TIME", StringComparison.OrdinalIgnoreCase))
				{
					PDIDateTime at = new PDIDateTime();
					at.Text = line.Value.Trim();
					t.Relative = false;
					t.Absolute = at.Date;
					return t;
				}
				if (line.Params.TryGetValue("RELATED", out related) && related.Equals("END", StringComparison.OrdinalIgnoreCase))
					t.RelativeTo = RelativeType.END;
				t.Duration = PDIDuration.Parse(line.Value);
				return t;
			}
		}

		public TriggerProperty Trigger = new TriggerProperty();
	}

	public class vTimeZone
	{
		public class Observance
		{
			public PDITextValue TimeZoneOffsetTo = new PDITextValue();
		}

		public Observance[] Standard = new Observance[0];

		internal void AddStandard(Observance observance)
		{
			List<Observance> list = new List<Observance>(Standard);
			list.Add(observance);
			Standard = list.ToArray();
		}
	}
}
