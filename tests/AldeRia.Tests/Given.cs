using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace AldeRia.Tests
{
    /// <summary>What the tests share: the signed-in user, a clean database stand-in, tables to load and the zipped lists a screen hands back.</summary>
    public static class Given
    {
        public static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        public static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        public static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows.Length > 0 && rows[0][i] != null ? rows[0][i].GetType() : typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>A table whose columns all hold text.</summary>
        public static DataTable TextTable(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>What a screen hands back zipped on its own (Compressor.Execute of one object, not of containers).</summary>
        public static T UnpackAs<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<T>(entry.ToArray());
            }
        }

        /// <summary>The list a screen hands back zipped on its own, without containers.</summary>
        public static List<T> Unpack<T>(clsZipFile zip)
        {
            return UnpackAs<List<T>>(zip);
        }

        public static List<T> Unpack<T>(clsZipFile zip, int container)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                List<ListContainer> containers = Compressor.DecompExecute<List<ListContainer>>(entry.ToArray());
                return Compressor.ProtoBufDeserial<List<T>>(containers[container].ListItem);
            }
        }
    }
}
