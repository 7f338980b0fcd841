// Stand-in for the Advantage local server's table access: one open .dbf file (dBase III / FoxPro layout, fields of
// type C, N, F, D and L), read, updated in place and appended. Every change is written to the file at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Advantage.Data.Provider
{
    public class AdsTable
    {
        private static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        private class Field
        {
            public string Name;
            public char Type;
            public int Offset;
            public int Length;
            public int Decimals;
        }

        private readonly string path;
        private readonly List<Field> fields = new List<Field>();
        private int headerLength;
        private int recordLength;
        private int recordNumber;
        private byte[] record;

        internal AdsTable(string path)
        {
            this.path = path;
            var header = File.ReadAllBytes(path);
            headerLength = BitConverter.ToUInt16(header, 8);
            recordLength = BitConverter.ToUInt16(header, 10);
            var offset = 1;
            for (var pos = 32; pos + 32 <= headerLength && header[pos] != 0x0D; pos += 32)
            {
                var name = Ansi.GetString(header, pos, 11).Split('\0')[0].Trim();
                var field = new Field { Name = name, Type = (char)header[pos + 11], Offset = offset, Length = header[pos + 16], Decimals = header[pos + 17] };
                fields.Add(field);
                offset += field.Length;
            }
            GoTop();
        }

        /// <summary>Turns a name written with Windows separators into one for this machine.</summary>
        internal static string LocalPath(string name)
        {
            return Path.DirectorySeparatorChar == '/' ? name.Replace('\\', '/') : name;
        }

        public bool Eof
        {
            get { return recordNumber > RecordCount; }
        }

        public int RecordCount
        {
            get
            {
                using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var count = new byte[4];
                    file.Position = 4;
                    file.Read(count, 0, 4);
                    return BitConverter.ToInt32(count, 0);
                }
            }
        }

        /// <summary>1-based position of the field, 0 when the table has no such field.</summary>
        public int FieldNumber(string name)
        {
            return fields.FindIndex(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        public void GoTop()
        {
            GoTo(1);
        }

        /// <summary>Moves to the next record, or past the last one to the end; false when already at the end.</summary>
        public bool Skip()
        {
            if (Eof)
            {
                return false;
            }
            GoTo(recordNumber + 1);
            return true;
        }

        /// <summary>Adds a blank record at the end and makes it current.</summary>
        public void Append()
        {
            using (var file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                var count = RecordCount + 1;
                var blank = new byte[recordLength + 1];
                for (var i = 0; i < recordLength; i++)
                {
                    blank[i] = (byte)' ';
                }
                blank[recordLength] = 0x1A;
                file.Position = headerLength + (long)(count - 1) * recordLength;
                file.Write(blank, 0, blank.Length);
                var today = DateTime.Today;
                file.Position = 1;
                file.Write(new[] { (byte)(today.Year % 100), (byte)today.Month, (byte)today.Day }, 0, 3);
                file.Write(BitConverter.GetBytes(count), 0, 4);
                recordNumber = count;
                record = blank;
            }
        }

        /// <summary>The current record's value: a string for C, a decimal for N and F, a DateTime (MinValue when blank) for D, a bool for L.</summary>
        public object GetValue(string name)
        {
            var field = GetField(name);
            var text = Ansi.GetString(record, field.Offset, field.Length);
            switch (field.Type)
            {
                case 'N':
                case 'F':
                    return text.Trim() == "" ? 0m : decimal.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                case 'D':
                    return text.Trim() == "" ? DateTime.MinValue : DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture);
                case 'L':
                    return "TtYy".IndexOf(text[0]) >= 0;
                default:
                    return text;
            }
        }

        /// <summary>Stores a value in the current record, formatted for the field's type and width, and writes it.</summary>
        public void SetValue(string name, object value)
        {
            var field = GetField(name);
            if (Eof)
            {
                throw new InvalidOperationException("Kein aktueller Datensatz in " + path);
            }
            string text;
            switch (field.Type)
            {
                case 'N':
                case 'F':
                    var number = value as string == "" ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    text = number.ToString("F" + field.Decimals, CultureInfo.InvariantCulture).PadLeft(field.Length);
                    if (text.Length > field.Length)
                    {
                        text = new string('*', field.Length);
                    }
                    break;
                case 'D':
                    var date = value as string == "" ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                    text = date == DateTime.MinValue ? "" : date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    break;
                case 'L':
                    text = Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? "T" : "F";
                    break;
                default:
                    text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
                    break;
            }
            text = text.Length > field.Length ? text.Substring(0, field.Length) : text.PadRight(field.Length);
            Ansi.GetBytes(text, 0, field.Length, record, field.Offset);
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                file.Position = headerLength + (long)(recordNumber - 1) * recordLength;
                file.Write(record, 0, recordLength);
            }
        }

        private Field GetField(string name)
        {
            var number = FieldNumber(name);
            if (number == 0)
            {
                throw new ArgumentException("Feld " + name + " nicht in " + path);
            }
            return fields[number - 1];
        }

        private void GoTo(int number)
        {
            recordNumber = number;
            record = new byte[recordLength];
            if (Eof)
            {
                for (var i = 0; i < recordLength; i++)
                {
                    record[i] = (byte)' ';
                }
                return;
            }
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                file.Position = headerLength + (long)(number - 1) * recordLength;
                file.Read(record, 0, recordLength);
            }
        }
    }
}
