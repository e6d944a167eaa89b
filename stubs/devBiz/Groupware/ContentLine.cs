// Stands in for devBiz.Groupware (vCard/iCalendar library); holds only what this project's calls need.
// One property line of a vCard or iCalendar file ("NAME;PARAM=A,B:value"), unfolded, with its escaping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace devBiz.Groupware
{
	/// <summary>
	/// ReadAll unfolds a file's lines, and Parse splits each one at the first colon outside quotes
	/// into a group-stripped, upper-case name, parameters and a value, dropping lines with no
	/// colon. TYPE values, including bare parameters, gather into Types. Quoted-printable values
	/// are decoded once, while backslash escapes stay in Value until Text, Components or Unescape
	/// remove them.
	/// </summary>
	internal class ContentLine
	{
		public string Name;
		public string Value;
		public readonly Dictionary<string, string> Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public readonly List<string> Types = new List<string>();

		public bool HasType(string type)
		{
			return Types.Exists(delegate(string t) { return string.Equals(t, type, StringComparison.OrdinalIgnoreCase); });
		}

		public string Text { get { return Unescape(Value); } }

		/// <summary>Reads all lines of a file, joining folded lines (leading space/tab) and
		/// quoted-printable soft breaks (a trailing '=').</summary>
		public static List<ContentLine> ReadAll(string path)
		{
			List<string> raw = new List<string>();
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				if ((line.StartsWith(" ") || line.StartsWith("\t")) && raw.Count > 0)
					raw[raw.Count - 1] += line.Substring(1);
				else if (raw.Count > 0 && raw[raw.Count - 1].EndsWith("=")
					&& raw[raw.Count - 1].IndexOf("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase) >= 0)
					raw[raw.Count - 1] = raw[raw.Count - 1].Substring(0, raw[raw.Count - 1].Length - 1) + line;
				else if (line.Length > 0)
					raw.Add(line);
			}
			List<ContentLine> result = new List<ContentLine>();
			foreach (string line in raw)
			{
				ContentLine cl = Parse(line);
				if (cl != null)
					result.Add(cl);
			}
			return result;
		}

		private static ContentLine Parse(string line)
		{
			int colon = -1;
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == '"') quoted = !quoted;
				else if (line[i] == ':' && !quoted) { colon = i; break; }
			}
			if (colon < 0)
				return null;
			ContentLine cl = new ContentLine();
			cl.Value = line.Substring(colon + 1);
			string[] head = line.Substring(0, colon).Split(';');
			cl.Name = head[0].Substring(head[0].IndexOf('.') + 1).ToUpperInvariant();
			for (int i = 1; i < head.Length; i++)
			{
				int eq = head[i].IndexOf('=');
				string key = eq < 0 ? "TYPE" : head[i].Substring(0, eq).Trim();
				string val = (eq < 0 ? head[i] : head[i].Substring(eq + 1)).Trim('"');
				if (key.Equals("TYPE", StringComparison.OrdinalIgnoreCase))
					cl.Types.AddRange(val.Split(','));
				else
					cl.Params[key] = val;
			}
			string enc;
			if (cl.Params.TryGetValue("ENCODING", out enc) && enc.Equals("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase))
				cl.Value = DecodeQuotedPrintable(cl.Value);
			return cl;
		}

		private static string DecodeQuotedPrintable(string value)
		{
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '=' && i + 2 < value.Length && Uri.IsHexDigit(value[i + 1]) && Uri.IsHexDigit(value[i + 2]))
				{
					bytes.Add(Convert.ToByte(value.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		/// <summary>Splits a structured value (N, ADR, ORG) at unescaped ';' and unescapes each part.</summary>
		public List<string> Components()
		{
			List<string> parts = new List<string>();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Value.Length; i++)
			{
				if (Value[i] == '\\' && i + 1 < Value.Length) { sb.Append(Value[i]).Append(Value[i + 1]); i++; }
				else if (Value[i] == ';') { parts.Add(Unescape(sb.ToString())); sb.Length = 0; }
				else sb.Append(Value[i]);
			}
			parts.Add(Unescape(sb.ToString()));
			return parts;
		}

		public static string Unescape(string value)
		{
			if (value == null)
				return "";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '\\' && i + 1 < value.Length)
				{
					char c = value[++i];
					sb.Append(c == 'n' || c == 'N' ? '\n' : c);
				}
				else
					sb.Append(value[i]);
			}
			return sb.ToString();
		}

		public static string Escape(string value)
		{
			if (value == null)
				return "";
			return value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
		}
	}
}
