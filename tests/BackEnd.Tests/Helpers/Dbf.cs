/*
 * Create writes the whole file in one pass: a 32-byte header, one 32-byte descriptor per field, a
 * 0x0D terminator, then each record as a deletion byte followed by fixed-width field texts, and
 * finally an end byte. Read walks the same layout back. It relies only on the count and lengths
 * stored in the header, never on Parse, so it reads any file laid out this way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BackEnd.Tests.Helpers
{
    /// <summary>
    /// Writes and reads small dBase III tables for the tests. Fields are given as "NAME C 20", "WERT N 10 2",
    /// "DATUM D" or "OK L"; row values in field order (string, number, DateTime, bool or null).
    /// </summary>
    public static class Dbf
    {
        /// <summary>
        /// Code page 1252 maps each character to one byte, so the string lengths used for padding
        /// equal the byte widths declared in the header.
        /// </summary>
        private static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        private class Field
        {
            public string Name;
            public char Type;
            public int Length;
            public int Decimals;
        }

        private static List<Field> Parse(string[] fields)
        {
            // Each spec is split on single spaces. "WERT N 10 2" gives length 10 with 2 decimals.
            // "DATUM D" and "OK L" take fixed lengths 8 and 1 without a length token. A C or N
            // spec with no length throws on p[2].
            return fields.Select(f => f.Split(' ')).Select(p => new Field
            {
                Name = p[0],
                Type = p[1][0],
                Length = p[1] == "D" ? 8 : p[1] == "L" ? 1 : int.Parse(p[2]),
                Decimals = p.Length > 3 ? int.Parse(p[3]) : 0
            }).ToList();
        }

        public static void Create(string path, string[] fields, params object[][] rows)
        {
            var list = Parse(fields);
            // For three fields the header is 32 + 96 + 1 = 129 bytes; the extra byte is the 0x0D
            // written after the descriptors. The record length adds one byte for the deletion
            // flag.
            var headerLength = 32 + 32 * list.Count + 1;
            var recordLength = 1 + list.Sum(f => f.Length);
            using (var file = new BinaryWriter(File.Create(path)))
            {
                file.Write((byte)0x03);
                file.Write(new byte[] { 124, 1, 1 });
                file.Write(rows.Length);
                file.Write((short)headerLength);
                file.Write((short)recordLength);
                // These 20 zero bytes fill the header to 32 bytes: 1 version byte, 3 bytes, a
                // 4-byte count and two 2-byte lengths make 12.
                file.Write(new byte[20]);
                foreach (var field in list)
                {
                    // The array starts zeroed, so a name shorter than 11 bytes ends in zeros,
                    // where Read cuts it with Split('\0'). A name longer than 11 bytes makes
                    // GetBytes throw.
                    var name = new byte[11];
                    Ansi.GetBytes(field.Name, 0, field.Name.Length, name, 0);
                    file.Write(name);
                    file.Write((byte)field.Type);
                    // One descriptor is 11 + 1 + 4 + 1 + 1 + 14 = 32 bytes. The byte casts keep
                    // only the low 8 bits of a length or decimal count.
                    file.Write(new byte[4]);
                    file.Write((byte)field.Length);
                    file.Write((byte)field.Decimals);
                    file.Write(new byte[14]);
                }
                file.Write((byte)0x0D);
                foreach (var row in rows)
                {
                    file.Write((byte)' ');
                    for (var i = 0; i < list.Count; i++)
                    {
                        // A row shorter than the field list gets blank text for the missing
                        // fields, and extra values are ignored.
                        file.Write(Ansi.GetBytes(Format(list[i], i < row.Length ? row[i] : null)));
                    }
                }
                file.Write((byte)0x1A);
            }
        }

        /// <summary>
        /// The value's type is checked before the field type, so a DateTime or bool gets its dBase
        /// form even in a C field. Example: 3.5 in "WERT N 10 2" becomes "3.50", right-aligned to "
        /// 3.50".
        /// </summary>
        private static string Format(Field field, object value)
        {
            string text;
            if (value == null)
            {
                text = "";
            }
            else if (value is DateTime)
            {
                text = ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                text = (bool)value ? "T" : "F";
            }
            else if (field.Type == 'N')
            {
                text = Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("F" + field.Decimals, CultureInfo.InvariantCulture).PadLeft(field.Length);
            }
            else
            {
                text = value.ToString();
            }
            // Every value ends up exactly field.Length characters: short texts are padded with
            // spaces, and long ones, numbers included, are cut on the right.
            return text.PadRight(field.Length).Substring(0, field.Length);
        }

        /// <summary>All records, each as field name to trimmed text (dates as yyyyMMdd, logicals as T/F).</summary>
        public static List<Dictionary<string, string>> Read(string path)
        {
            var data = File.ReadAllBytes(path);
            int count = BitConverter.ToInt32(data, 4), headerLength = BitConverter.ToInt16(data, 8), recordLength = BitConverter.ToInt16(data, 10);
            var list = new List<Field>();
            // Descriptors are read in 32-byte steps from offset 32 until the 0x0D byte. Decimals
            // are not read, so numbers come back as their stored text.
            for (var pos = 32; data[pos] != 0x0D; pos += 32)
            {
                list.Add(new Field { Name = Ansi.GetString(data, pos, 11).Split('\0')[0], Type = (char)data[pos + 11], Length = data[pos + 16] });
            }
            var rows = new List<Dictionary<string, string>>();
            for (var r = 0; r < count; r++)
            {
                // The added 1 skips the deletion byte. That byte is not checked, so every record
                // counted in the header is returned.
                var offset = headerLength + r * recordLength + 1;
                var row = new Dictionary<string, string>();
                foreach (var field in list)
                {
                    // Trim removes both the padding and the right alignment of numbers, so "
                    // 3.50" reads back as "3.50". With a duplicate field name, the later field's
                    // value wins.
                    row[field.Name] = Ansi.GetString(data, offset, field.Length).Trim();
                    offset += field.Length;
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
