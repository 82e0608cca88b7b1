using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The request process master screen over its data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Bll1Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<List<T>>(entry.ToArray());
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        // The screen lists the process settings: each percentage column of procselect comes back as
        // a number, fractions kept.
        [Fact]
        public void RequestProcessMasterListsTheSettingsAsNumbers()
        {
            Prepare();
            DataTable rows = new DataTable();
            foreach (string column in new[] { "NMINLEG", "NADDDEBITPER", "NNETMARGIN", "NNETMARBHAIRCUT", "NOSSALEPER", "NADDSPANPER", "NADDSTOCKPER", "NADDINTERPER" })
                rows.Columns.Add(column, typeof(double));
            rows.Rows.Add(2d, 12.5d, 50d, 7.25d, 100d, 3d, 4d, 18d);
            OracleStandIn.Load("select * from procselect", rows);

            List<ProcessMasterSC> list = Unpack<ProcessMasterSC>(new bllRequestProcessMaster(User()).GetData());

            ProcessMasterSC row = Assert.Single(list);
            Assert.Equal(2d, row.lnminleg);
            Assert.Equal(12.5d, row.lnadddebitper);
            Assert.Equal(7.25d, row.lnnetmarbhaircut);
            Assert.Equal(18d, row.lnaddinterper);
        }

        // Adding a setting inserts one procselect row for the firm, with the values as entered.
        [Fact]
        public void RequestProcessMasterAddInsertsTheFirmsRow()
        {
            Prepare();
            ProcessMasterSC entry = new ProcessMasterSC { lnminleg = 2, lnadddebitper = 12.5, lnnetmargin = 50, lnnetmarbhaircut = 7.25, lnossaleper = 100, lnaddspanper = 3, lnaddstockper = 4, lnaddinterper = 18 };

            string result = new bllRequestProcessMaster(User()).InsertRequestprocMas(entry, "1001", "A");

            Assert.Equal("Added succesfully...", result);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("INSERT INTO procselect"));
            Assert.Contains("'1001', 2,12.5,50,7.25,100,3,4,18", insert.CommandText);
        }
    }
}
