/*
 * Wraps one table opened from an AdsConnection and offers record navigation plus typed reads and
 * writes of the current record's fields. Every member except IsUsed and Close goes through the
 * private Table property. That property throws InvalidOperationException while no table is held,
 * and the message carries the error text from opening. Reads convert the table's raw value with
 * the invariant culture. Writes hand the .NET value to SetValue unchanged, so fitting it to the
 * field is left to the table. A caller can test IsUsed after construction instead of catching an
 * exception.
 */
using System;
using System.Globalization;
using Advantage.Data.Provider;

namespace CyvavoLib
{
    /// <summary>
    /// xBase-Zugriff auf eine Tabelle der Datenquelle einer AdsConnection: Satzzeiger (GoTop, Skip, Eof),
    /// Anhängen und das Lesen und Schreiben der Felder des aktuellen Satzes.
    /// </summary>
    public class AdsDbServer
    {
        /// <summary>
        /// Null when opening failed or after Close; the Table getter turns null into an exception.
        /// </summary>
        private AdsTable oTable;
        /// <summary>
        /// Message of the exception thrown while opening, added to the Table getter's error text;
        /// it stays empty when opening worked.
        /// </summary>
        private readonly string cFehler = string.Empty;

        /// <summary>
        /// Öffnet die Tabelle; gelingt das nicht, ist IsUsed false.
        /// </summary>
        public AdsDbServer(string cTabelle, AdsConnection oConnection)
        {
            // Any exception from opening is kept, not thrown, including one from a null
            // connection, so construction itself never fails. The failure shows as IsUsed being
            // false.
            try
            {
                oTable = oConnection.OpenTable(cTabelle);
            }
            catch (Exception ex)
            {
                cFehler = ex.Message;
            }
        }

        public bool IsUsed
        {
            get { return oTable != null; }
        }

        public void GoTop()
        {
            Table.GoTop();
        }

        public bool Skip()
        {
            return Table.Skip();
        }

        public bool Eof()
        {
            return Table.Eof;
        }

        public void Append()
        {
            Table.Append();
        }

        /// <summary>
        /// Schließt die Tabelle; ein zweiter Aufruf ist ohne Wirkung.
        /// </summary>
        public void Close()
        {
            // Only the reference is dropped and nothing is called on the table. From then on,
            // every member but IsUsed and Close throws through Table.
            oTable = null;
        }

        public int FieldNumber(string cFeld)
        {
            return Table.FieldNumber(cFeld);
        }

        public string FieldGetStringTrim(string cFeld)
        {
            // A null value gives an empty string before trimming; a character value "ABC   " comes
            // back as "ABC".
            return Convert.ToString(Table.GetValue(cFeld), CultureInfo.InvariantCulture).Trim();
        }

        public decimal FieldGetDecimal(string cFeld)
        {
            // A null value gives 0. A string value is parsed with the invariant culture, so "3.5"
            // is read as three and a half.
            return Convert.ToDecimal(Table.GetValue(cFeld), CultureInfo.InvariantCulture);
        }

        public int FieldGetInt(string cFeld)
        {
            return Convert.ToInt32(Table.GetValue(cFeld), CultureInfo.InvariantCulture);
        }

        public bool FieldGetBool(string cFeld)
        {
            // If the table returns a string, only "True" or "False" in any case are accepted; any
            // other text throws FormatException.
            return Convert.ToBoolean(Table.GetValue(cFeld), CultureInfo.InvariantCulture);
        }

        public DateTime FieldGetDate(string cFeld)
        {
            // A null value gives DateTime.MinValue.
            return Convert.ToDateTime(Table.GetValue(cFeld), CultureInfo.InvariantCulture);
        }

        public void FieldputString(string cFeld, string cWert)
        {
            Table.SetValue(cFeld, cWert);
        }

        public void FieldputDecimal(string cFeld, decimal nWert)
        {
            Table.SetValue(cFeld, nWert);
        }

        public void FieldputDate(string cFeld, DateTime dWert)
        {
            Table.SetValue(cFeld, dWert);
        }

        public void FieldputBool(string cFeld, bool lWert)
        {
            Table.SetValue(cFeld, lWert);
        }

        private AdsTable Table
        {
            get
            {
                if (oTable == null)
                {
                    throw new InvalidOperationException("Tabelle nicht geöffnet. " + cFehler);
                }
                return oTable;
            }
        }
    }
}
