// Stand-in for the Advantage .NET data provider and its local server (ADS_LOCAL_SERVER), which cannot be had
// here. It keeps only what CyvavoLib.AdsDbServer calls: a connection that reads "Data Source" from its
// connection string, and tables that are real dBase/FoxPro .dbf files in that folder.
using System;
using System.IO;
using System.Linq;

namespace Advantage.Data.Provider
{
    public class AdsConnection
    {
        public string ConnectionString { get; set; }

        /// <summary>The folder named by "Data Source", set by Open.</summary>
        public string DataSource { get; private set; }

        public void Open()
        {
            var dataSource = (ConnectionString ?? "").Split(';')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim())
                .FirstOrDefault();
            if (dataSource == null || !Directory.Exists(AdsTable.LocalPath(dataSource)))
            {
                throw new IOException("Data Source nicht gefunden: " + dataSource);
            }
            DataSource = AdsTable.LocalPath(dataSource);
        }

        public void Close()
        {
            DataSource = null;
        }

        /// <summary>
        /// Opens a table of this connection. The name may be relative to the data source or a full path; ".dbf" is
        /// added when missing, and the file name is matched without regard to case.
        /// </summary>
        public AdsTable OpenTable(string tableName)
        {
            if (DataSource == null)
            {
                throw new InvalidOperationException("Die Verbindung ist nicht geöffnet.");
            }
            var path = AdsTable.LocalPath(tableName.Trim());
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(DataSource, path);
            }
            if (!Path.GetExtension(path).Equals(".dbf", StringComparison.OrdinalIgnoreCase))
            {
                path += ".dbf";
            }
            var folder = Path.GetDirectoryName(path);
            var found = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileName(f).Equals(Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
                : null;
            if (found == null)
            {
                throw new FileNotFoundException("Tabelle nicht gefunden: " + path, path);
            }
            return new AdsTable(found);
        }
    }
}
