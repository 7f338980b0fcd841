/*
 * Checks AdsDbServer on a DBF that Tabelle builds and opens through a local Advantage connection.
 * The tests cover typed reads and their defaults for empty fields, writes cut or rounded to the
 * field's size, and moving through records with Skip and Eof.
 */
using System;
using Advantage.Data.Provider;
using BackEnd.Tests.Helpers;
using CyvavoLib;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The table rules the programs' jobs rest on.</summary>
    public class AdsDbServerTests
    {
        /// <summary>
        /// Creates NAME (C 10), WERT (N 8 2), DATUM (D) and OK (L) from the given rows and returns
        /// the table opened under the alias tabelle, on its first record; a row with fewer values
        /// leaves the rest empty.
        /// </summary>
        private static AdsDbServer Tabelle(params object[][] rows)
        {
            var ordner = ProgramRunner.NewFolder();
            Dbf.Create(ordner + "Tabelle.DBF", new[] { "NAME C 10", "WERT N 8 2", "DATUM D", "OK L" }, rows);
            var connection = new AdsConnection { ConnectionString = "Data Source =" + ordner + ";Advantage Server Type =ADS_LOCAL_SERVER" };
            connection.Open();
            return new AdsDbServer("tabelle", connection);
        }

        [Fact]
        public void LiestFelderTypgerecht()
        {
            var db = Tabelle(new object[] { "Muster", 12.5m, new DateTime(2026, 12, 14), true }, new object[] { "Leer" });

            Assert.True(db.IsUsed);
            Assert.Equal("Muster", db.FieldGetStringTrim("NAME"));
            Assert.Equal(12.5m, db.FieldGetDecimal("WERT"));
            Assert.Equal(12, db.FieldGetInt("WERT"));
            Assert.Equal(new DateTime(2026, 12, 14), db.FieldGetDate("DATUM"));
            Assert.True(db.FieldGetBool("OK"));
            // The second row holds only NAME, so its empty number, date and flag read as 0,
            // DateTime.MinValue and false.
            db.Skip();
            Assert.Equal(0m, db.FieldGetDecimal("WERT"));
            Assert.Equal(DateTime.MinValue, db.FieldGetDate("DATUM"));
            Assert.False(db.FieldGetBool("OK"));
            // FieldNumber is 1-based and ignores case; an unknown name gives 0 rather than
            // throwing.
            Assert.Equal(2, db.FieldNumber("wert"));
            Assert.Equal(0, db.FieldNumber("FEHLT"));
        }

        [Fact]
        public void AnhaengenUndSchreibenLandenImSatz()
        {
            var db = Tabelle(new object[] { "Erster" });

            // Append makes the new record current, so the Fieldput calls fill it; GoTop then Skip
            // reaches it again as the second record.
            db.Append();
            db.FieldputString("NAME", "Zu langer Name");
            db.FieldputDecimal("WERT", 3.456m);
            db.FieldputDate("DATUM", new DateTime(2026, 1, 2));
            db.FieldputBool("OK", true);
            db.GoTop();
            db.Skip();

            // NAME is C 10, so "Zu langer Name" keeps its first ten characters, "Zu langer ",
            // which trims to "Zu langer"; WERT has two decimals, so 3.456 is stored as 3.46.
            Assert.Equal("Zu langer", db.FieldGetStringTrim("NAME"));
            Assert.Equal(3.46m, db.FieldGetDecimal("WERT"));
            Assert.Equal(new DateTime(2026, 1, 2), db.FieldGetDate("DATUM"));
            Assert.True(db.FieldGetBool("OK"));
            // A null string clears the field, while an unknown field name throws
            // ArgumentException.
            db.FieldputString("NAME", null);
            Assert.Equal("", db.FieldGetStringTrim("NAME"));
            Assert.Throws<ArgumentException>(() => db.FieldputString("FEHLT", "x"));
        }

        [Fact]
        public void SkipErreichtDasEndeUndBleibtDort()
        {
            var db = Tabelle(new object[] { "Eins" }, new object[] { "Zwei" });

            Assert.False(db.Eof());
            // Skip returns true whenever it moves, including the step from the last record onto
            // Eof; only a Skip already at Eof returns false.
            Assert.True(db.Skip());
            Assert.Equal("Zwei", db.FieldGetStringTrim("NAME"));
            Assert.True(db.Skip());
            Assert.True(db.Eof());
            Assert.False(db.Skip());
            // Closing twice is allowed, and IsUsed then reports the table as closed.
            db.Close();
            db.Close();
            Assert.False(db.IsUsed);
        }
    }
}
