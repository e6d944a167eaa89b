// Stands in for devBiz.Groupware.vCard; holds only the members this project calls.
// Reads vCard 2.1/3.0 files (the first card in the file) and writes vCard 3.0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace devBiz.Groupware
{
	public class vCard
	{
		public class NameProperty
		{
			public string FamilyName = "";
			public string GivenName = "";
		}

		public class OrganizationProperty
		{
			public string Company = "";
			public string Department = "";
			public string Language = "";
		}

		public PDITextValue Version = new PDITextValue();
		public NameProperty CardName = new NameProperty();
		public PDITextValue FormattedName = new PDITextValue();
		public OrganizationProperty Organization = new OrganizationProperty();
		public PDITextValue Title = new PDITextValue();
		public PDITextValue Url = new PDITextValue();
		public PDITextValue Note = new PDITextValue();
		public PDIDateTime BirthDay = new PDIDateTime(PDIDateTimeType.vDate);
		public PDIEmailAddress[] EmailAddresses = new PDIEmailAddress[0];
		public PDIDeliveryAddress[] Addresses = new PDIDeliveryAddress[0];
		public PDITelNumber[] TelNumbers = new PDITelNumber[0];

		public void LoadFromFile(string path)
		{
			List<PDIEmailAddress> emails = new List<PDIEmailAddress>();
			List<PDIDeliveryAddress> addresses = new List<PDIDeliveryAddress>();
			List<PDITelNumber> phones = new List<PDITelNumber>();
			bool inCard = false;
			foreach (ContentLine line in ContentLine.ReadAll(path))
			{
				if (line.Name == "BEGIN" && line.Value.Trim().Equals("VCARD", StringComparison.OrdinalIgnoreCase)) { inCard = true; continue; }
				if (line.Name == "END" && inCard) break;
				if (!inCard) continue;
				List<string> c = line.Components();
				switch (line.Name)
				{
					case "VERSION": Version.Text = line.Text; break;
					case "N":
						CardName.FamilyName = Part(c, 0);
						CardName.GivenName = Part(c, 1);
						break;
					case "FN": FormattedName.Text = line.Text; break;
					case "ORG":
						Organization.Company = Part(c, 0);
						Organization.Department = Part(c, 1);
						string lang;
						if (line.Params.TryGetValue("LANGUAGE", out lang))
							Organization.Language = lang;
						break;
					case "TITLE": Title.Text = line.Text; break;
					case "URL": Url.Text = line.Text; break;
					case "NOTE": Note.Text = line.Text; break;
					case "BDAY": BirthDay.Text = line.Value.Trim(); break;
					case "EMAIL":
						PDIEmailAddress em = new PDIEmailAddress();
						em.Address = line.Text;
						em.Preferred = line.HasType("PREF");
						emails.Add(em);
						break;
					case "ADR":
						PDIDeliveryAddress addr = new PDIDeliveryAddress();
						addr.AddressType = line.HasType("WORK") ? DeliveryAddressType.Work
							: line.HasType("HOME") ? DeliveryAddressType.Home : DeliveryAddressType.None;
						addr.PostOffice = Part(c, 0);
						addr.Street = Part(c, 2);
						addr.Locality = Part(c, 3);
						addr.Region = Part(c, 4);
						addr.PostalCode = Part(c, 5);
						addr.Country = Part(c, 6);
						addresses.Add(addr);
						break;
					case "TEL":
						PDITelNumber tel = new PDITelNumber();
						tel.Number = line.Text;
						tel.NumberType = PDITelNumber.FromLine(line);
						tel.Preferred = line.HasType("PREF");
						phones.Add(tel);
						break;
				}
			}
			if (!inCard)
				throw new FormatException("No vCard in " + path);
			EmailAddresses = emails.ToArray();
			Addresses = addresses.ToArray();
			TelNumbers = phones.ToArray();
		}

		private static string Part(List<string> parts, int index)
		{
			return index < parts.Count ? parts[index] : "";
		}

		/// <summary>Writes the card as vCard 3.0; empty properties are left out.</summary>
		public void Save(TextWriter writer)
		{
			writer.Write("BEGIN:VCARD\r\n");
			writer.Write("VERSION:3.0\r\n");
			Write(writer, "N", Structured(CardName.FamilyName, CardName.GivenName, "", "", ""));
			Write(writer, "FN", ContentLine.Escape(FormattedName.Text));
			Write(writer, "ORG", Structured(Organization.Company, Organization.Department));
			Write(writer, "TITLE", ContentLine.Escape(Title.Text));
			foreach (PDIEmailAddress em in EmailAddresses)
				if (!string.IsNullOrEmpty(em.Address))
					Write(writer, em.Preferred ? "EMAIL;TYPE=INTERNET,PREF" : "EMAIL;TYPE=INTERNET", ContentLine.Escape(em.Address));
			foreach (PDIDeliveryAddress a in Addresses)
			{
				string type = a.AddressType == DeliveryAddressType.Work ? "ADR;TYPE=WORK"
					: a.AddressType == DeliveryAddressType.Home ? "ADR;TYPE=HOME" : "ADR";
				Write(writer, type, Structured(a.PostOffice, "", a.Street, a.Locality, a.Region, a.PostalCode, a.Country));
			}
			if (BirthDay.Date != DateTime.MinValue)
				Write(writer, "BDAY", BirthDay.Date.ToString("yyyy-MM-dd"));
			foreach (PDITelNumber tel in TelNumbers)
				if (!string.IsNullOrEmpty(tel.Number))
					Write(writer, "TEL;TYPE=" + tel.TypeParam() + (tel.Preferred ? ",PREF" : ""), ContentLine.Escape(tel.Number));
			Write(writer, "URL", Url.Text);
			Write(writer, "NOTE", ContentLine.Escape(Note.Text));
			writer.Write("END:VCARD\r\n");
		}

		private static string Structured(params string[] parts)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < parts.Length; i++)
				sb.Append(i > 0 ? ";" : "").Append(ContentLine.Escape(parts[i]));
			return sb.ToString().Trim(';').Length == 0 ? "" : sb.ToString();
		}

		private static void Write(TextWriter writer, string head, string value)
		{
			if (!string.IsNullOrEmpty(value))
				writer.Write(head + ":" + value + "\r\n");
		}
	}
}
