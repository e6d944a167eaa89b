// Stand-in for LumenWorks.Framework.IO.Csv (CsvReader, CachedCsvReader and their parse-error types):
// holds only the members this project calls (010 Views/CSVImportView3.cs), with a real CSV parser
// (delimiter, quote and escape characters, quoted multi-line fields, comment lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public enum ValueTrimmingOptions { None }

    public enum ParseErrorAction { RaiseEvent, AdvanceToNextLine, ThrowException }

    public class MalformedCsvException : Exception
    {
        public MalformedCsvException(string message) : base(message) { }
    }

    public class ParseErrorEventArgs : EventArgs
    {
        public ParseErrorEventArgs(MalformedCsvException error, ParseErrorAction defaultAction)
        {
            Error = error;
            Action = defaultAction;
        }

        public MalformedCsvException Error { get; private set; }
        public ParseErrorAction Action { get; set; }
    }

    /// <summary>Forward-only reader of delimited records; the first record fixes the field count.</summary>
    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly char delimiter, quote, escape, comment;
        private bool initialized;
        private string[] headers = new string[0];
        private string[] pending;
        private string[] current;
        private int fieldCount;
        private long recordNumber;

        /// <summary>
        /// trimmingOptions is accepted but never read; the enum offers only None, so values come
        /// back untrimmed, as they do in the library.
        /// </summary>
        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            this.reader = reader;
            HasHeaders = hasHeaders;
            this.delimiter = delimiter;
            this.quote = quote;
            this.escape = escape;
            this.comment = comment;
            DefaultParseErrorAction = ParseErrorAction.ThrowException;
            DefaultHeaderName = "Column";
        }

        public event EventHandler<ParseErrorEventArgs> ParseError;

        public bool HasHeaders { get; private set; }
        public ParseErrorAction DefaultParseErrorAction { get; set; }
        public string DefaultHeaderName { get; set; }

        public int FieldCount
        {
            get { EnsureInitialized(); return fieldCount; }
        }

        /// <summary>The names from the header record; empty when the reader has no headers.</summary>
        public string[] GetFieldHeaders()
        {
            EnsureInitialized();
            return (string[])headers.Clone();
        }

        public string this[int field]
        {
            get
            {
                if (current == null) throw new InvalidOperationException("No current record.");
                if (field < 0 || field >= current.Length) throw new ArgumentOutOfRangeException("field");
                return current[field];
            }
        }

        public bool ReadNextRecord()
        {
            EnsureInitialized();
            while (true)
            {
                string[] record;
                MalformedCsvException error = null;
                if (pending != null)
                {
                    record = pending;
                    pending = null;
                }
                else
                {
                    record = ReadRecord(out error);
                    if (record == null) { current = null; return false; }
                }
                // A record with too many or too few fields raises a plain MalformedCsvException
                // here, while the library reports a short record as its MissingFieldCsvException
                // subtype, governed by a separate missing-field action.
                if (error == null && record.Length != fieldCount)
                    error = new MalformedCsvException(string.Format("Record {0} has {1} fields, expected {2}.", recordNumber, record.Length, fieldCount));
                if (error == null)
                {
                    current = record;
                    OnRecordRead(record);
                    return true;
                }
                if (!SkipAfterError(error)) throw error;
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        protected virtual void OnRecordRead(string[] record) { }

        private bool SkipAfterError(MalformedCsvException error)
        {
            ParseErrorAction action = DefaultParseErrorAction;
            if (action == ParseErrorAction.RaiseEvent)
            {
                var args = new ParseErrorEventArgs(error, ParseErrorAction.ThrowException);
                var handler = ParseError;
                if (handler != null) handler(this, args);
                action = args.Action;
            }
            return action == ParseErrorAction.AdvanceToNextLine;
        }

        private void EnsureInitialized()
        {
            if (initialized) return;
            initialized = true;
            MalformedCsvException error;
            string[] first = ReadRecord(out error);
            while (first != null && error != null)
            {
                if (!SkipAfterError(error)) throw error;
                first = ReadRecord(out error);
            }
            if (first == null) return;
            fieldCount = first.Length;
            if (HasHeaders) headers = first;
            else pending = first;
        }

        /// <summary>Reads one record; skips empty and comment lines; null at the end of the input.</summary>
        private string[] ReadRecord(out MalformedCsvException error)
        {
            error = null;
            int c;
            while (true)
            {
                c = reader.Peek();
                if (c == -1) return null;
                if (c == '\r' || c == '\n') { reader.Read(); continue; }
                if (c == comment) { reader.ReadLine(); continue; }
                break;
            }
            recordNumber++;
            var fields = new List<string>();
            var field = new StringBuilder();
            while (true)
            {
                c = reader.Read();
                if (c == quote && field.Length == 0)
                {
                    // Quoted field: runs to the closing quote, may span lines.
                    while (true)
                    {
                        c = reader.Read();
                        if (c == -1)
                        {
                            error = new MalformedCsvException(string.Format("Record {0}: quoted field not closed.", recordNumber));
                            fields.Add(field.ToString());
                            return fields.ToArray();
                        }
                        if (c == escape && reader.Peek() == quote) { field.Append((char)reader.Read()); continue; }
                        if (c == quote) break;
                        field.Append((char)c);
                    }
                    c = reader.Read();
                    if (c != delimiter && c != '\r' && c != '\n' && c != -1 && error == null)
                        error = new MalformedCsvException(string.Format("Record {0}: unexpected character after a quoted field.", recordNumber));
                    while (c != delimiter && c != '\r' && c != '\n' && c != -1) c = reader.Read();
                }
                if (c == delimiter)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                    continue;
                }
                if (c == '\r' || c == '\n' || c == -1)
                {
                    if (c == '\r' && reader.Peek() == '\n') reader.Read();
                    fields.Add(field.ToString());
                    return fields.ToArray();
                }
                field.Append((char)c);
            }
        }
    }

    /// <summary>A CsvReader that keeps every record read, so earlier records can be read again.</summary>
    public class CachedCsvReader : CsvReader
    {
        private readonly List<string[]> records = new List<string[]>();

        public CachedCsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
            : base(reader, hasHeaders, delimiter, quote, escape, comment, trimmingOptions)
        {
        }

        /// <summary>
        /// Only records already read through ReadNextRecord can be reached, and a later one gives
        /// ArgumentOutOfRangeException, whereas the library's cached reader reads forward to the
        /// requested record and makes it current.
        /// </summary>
        public string this[int record, int field]
        {
            get
            {
                if (record < 0 || record >= records.Count) throw new ArgumentOutOfRangeException("record");
                string[] r = records[record];
                if (field < 0 || field >= r.Length) throw new ArgumentOutOfRangeException("field");
                return r[field];
            }
        }

        protected override void OnRecordRead(string[] record)
        {
            records.Add(record);
        }
    }
}
