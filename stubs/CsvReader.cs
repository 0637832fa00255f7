// Stand-in for the LumenWorks CSV reader (LumenWorks.Framework.IO.Csv.CsvReader), which NuGet does not serve here.
// This is a stand-in: a small RFC-4180 style reader with only the members the program uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
	public class CsvReader : IDisposable
	{
		private TextReader reader;
		private string[] headers = new string[0];
		private string[] current = new string[0];

		// When hasHeaders is true the first record is read as the headers and skipped;
		// until the first ReadNextRecord, FieldCount then gives the number of headers.
		public CsvReader(TextReader reader, bool hasHeaders)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			this.reader = reader;
			if (hasHeaders)
			{
				string[] record = ReadRecord();
				if (record != null)
				{
					headers = record;
					current = record;
				}
			}
		}

		public int FieldCount
		{
			get { return current.Length; }
		}

		public string this[int field]
		{
			get
			{
				if (field < 0 || field >= current.Length)
					throw new ArgumentOutOfRangeException("field", field, "No such field in the current record.");
				return current[field];
			}
		}

		public bool ReadNextRecord()
		{
			if (reader == null)
				throw new ObjectDisposedException("CsvReader");
			string[] record = ReadRecord();
			if (record == null)
			{
				current = new string[0];
				return false;
			}
			current = record;
			return true;
		}

		public void Dispose()
		{
			if (reader != null)
			{
				reader.Dispose();
				reader = null;
			}
		}

		// Reads one record; blank lines are skipped. Returns null at end of input.
		private string[] ReadRecord()
		{
			int c = reader.Peek();
			while (c == '\r' || c == '\n')
			{
				ReadLineEnd();
				c = reader.Peek();
			}
			if (c == -1)
				return null;

			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			while (true)
			{
				field.Length = 0;
				if (reader.Peek() == '"')
				{
					reader.Read();
					ReadQuoted(field);
				}
				// Unquoted text, or whatever follows a closing quote, up to the separator or line end.
				c = reader.Peek();
				while (c != -1 && c != ',' && c != '\r' && c != '\n')
				{
					field.Append((char)reader.Read());
					c = reader.Peek();
				}
				fields.Add(field.ToString());

				if (c == ',')
				{
					reader.Read();
					continue;
				}
				if (c == '\r' || c == '\n')
					ReadLineEnd();
				return fields.ToArray();
			}
		}

		// Reads the inside of a quoted field; the opening quote has been read.
		private void ReadQuoted(StringBuilder field)
		{
			while (true)
			{
				int c = reader.Read();
				if (c == -1)
					return;
				if (c == '"')
				{
					if (reader.Peek() == '"')
					{
						reader.Read();
						field.Append('"');
					}
					else
						return;
				}
				else
					field.Append((char)c);
			}
		}

		// Reads one line end: CRLF, LF or a lone CR.
		private void ReadLineEnd()
		{
			int c = reader.Read();
			if (c == '\r' && reader.Peek() == '\n')
				reader.Read();
		}
	}
}
