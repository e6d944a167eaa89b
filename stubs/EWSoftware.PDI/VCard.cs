// Stand-in for EWSoftware.PDI's vCard reading (VCardParser, VCard, VCardCollection and the name and
// e-mail properties): reads vCard 2.1/3.0/4.0 text (folded lines, quoted-printable, escapes). Written
// here because FolkerKinzel.VCards 8.2.0 does not restore for net48. Holds only the members this
// project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using EWSoftware.PDI.Objects;
using EWSoftware.PDI.Properties;

namespace EWSoftware.PDI.Properties
{
    public class NameProperty
    {
        public string FamilyName { get; set; }
        public string GivenName { get; set; }
    }

    public class EMailProperty
    {
        public string Value { get; set; }
    }

    public class EMailPropertyCollection : List<EMailProperty> { }
}

namespace EWSoftware.PDI.Objects
{
    public class VCard
    {
        internal string text;

        public VCard()
        {
            Name = new NameProperty();
            EMailAddresses = new EMailPropertyCollection();
        }

        public NameProperty Name { get; private set; }
        public EMailPropertyCollection EMailAddresses { get; private set; }

        /// <summary>The card as vCard text, from BEGIN:VCARD to END:VCARD.</summary>
        public override string ToString()
        {
            // This gives back the raw lines captured between BEGIN:VCARD and END:VCARD, folding
            // included. A card made with new VCard() gives null, and later changes to Name or
            // EMailAddresses do not show. The library's VCard instead writes this text from its
            // current properties.
            return text;
        }
    }

    public class VCardCollection : List<VCard> { }
}

namespace EWSoftware.PDI.Parser
{
    public static class VCardParser
    {
        public static VCardCollection ParseFromFile(string fileName)
        {
            return ParseFromString(File.ReadAllText(fileName));
        }

        public static VCardCollection ParseFromString(string vCards)
        {
            var cards = new VCardCollection();
            VCard card = null;
            var raw = new StringBuilder();
            string[] lines = vCards.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (card != null)
                    raw.Append(line).Append("\r\n");
                // Unfold: a line starting with a space or tab continues the one before; a
                // quoted-printable value ending in '=' goes on in the next line.
                while (i + 1 < lines.Length && lines[i + 1].Length > 0 && (lines[i + 1][0] == ' ' || lines[i + 1][0] == '\t'
                       || (line.EndsWith("=") && line.IndexOf("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase) >= 0)))
                {
                    string next = lines[++i];
                    if (card != null)
                        raw.Append(next).Append("\r\n");
                    line = next[0] == ' ' || next[0] == '\t' ? line + next.Substring(1) : line.Substring(0, line.Length - 1) + next;
                }
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                string[] head = line.Substring(0, colon).Split(';');
                string name = head[0].Substring(head[0].IndexOf('.') + 1).Trim().ToUpperInvariant();
                string value = line.Substring(colon + 1);
                if (name == "BEGIN" && value.Trim().Equals("VCARD", StringComparison.OrdinalIgnoreCase))
                {
                    card = new VCard();
                    raw.Clear().Append(line).Append("\r\n");
                    continue;
                }
                if (card == null)
                    continue;
                if (name == "END" && value.Trim().Equals("VCARD", StringComparison.OrdinalIgnoreCase))
                {
                    card.text = raw.ToString();
                    cards.Add(card);
                    card = null;
                    continue;
                }
                value = Decode(head, value);
                if (name == "N")
                {
                    List<string> parts = SplitEscaped(value);
                    card.Name.FamilyName = parts.Count > 0 ? parts[0] : "";
                    card.Name.GivenName = parts.Count > 1 ? parts[1] : "";
                }
                else if (name == "EMAIL")
                    card.EMailAddresses.Add(new EMailProperty { Value = Unescape(value) });
            }
            return cards;
        }

        /// <summary>Undoes ENCODING=QUOTED-PRINTABLE (in the CHARSET given, else UTF-8).</summary>
        static string Decode(string[] parameters, string value)
        {
            if (!parameters.Any(p => p.Trim().ToUpperInvariant().EndsWith("QUOTED-PRINTABLE")))
                return value;
            string charset = parameters.Select(p => p.Trim()).Where(p => p.StartsWith("CHARSET=", StringComparison.OrdinalIgnoreCase))
                                       .Select(p => p.Substring(8)).FirstOrDefault();
            var bytes = new List<byte>();
            for (int i = 0; i < value.Length; i++)
            {
                int b;
                if (value[i] == '=' && i + 2 < value.Length && int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                {
                    bytes.Add((byte)b);
                    i += 2;
                }
                else
                    bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
            }
            Encoding enc = Encoding.UTF8;
            try { if (charset != null) enc = Encoding.GetEncoding(charset); } catch (ArgumentException) { }
            return enc.GetString(bytes.ToArray());
        }

        /// <summary>Splits a structured value on ';' that are not escaped, and unescapes the parts.</summary>
        static List<string> SplitEscaped(string value)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length) { sb.Append(value[i]).Append(value[++i]); continue; }
                if (value[i] == ';') { parts.Add(Unescape(sb.ToString())); sb.Clear(); continue; }
                sb.Append(value[i]);
            }
            parts.Add(Unescape(sb.ToString()));
            return parts;
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' || c == 'N' ? '\n' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString().Trim();
        }
    }
}
