using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Jobs brought in by s8q3 (the stock transfer screen's list, the turnover brokerage save, the institutional Excel confirmation report) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8q3Tests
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
                List<ListContainer> containers = Compressor.DecompExecute<List<ListContainer>>(entry.ToArray());
                return Compressor.ProtoBufDeserial<List<T>>(containers[0].ListItem);
            }
        }

        [Fact]
        public void StockTransferListsTheManualInstructionsOfTheExchange()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("CEXCHCODE");
            rows.Columns.Add("CCLIENTCODE");
            rows.Columns.Add("NSETTLEMENT", typeof(int));
            rows.Columns.Add("NGIVQTY", typeof(double));
            rows.Rows.Add("BSE", "C042", 2026041, 150.5);
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            OracleStandIn.Load("MainualIntersettlementinstruction", rows);

            clsZipFile zip = new bllInsertStockTransfer(User()).getInsertStockDetails(new InsertStockTransferparam { ExchCode = "BSE" });

            InsertStockDetails row = Unpack<InsertStockDetails>(zip).Single();
            Assert.Equal("C042", row.CCLIENTCODE);
            Assert.Equal(2026041, row.NSETTLEMENT);
            Assert.Equal(150.5, row.NGIVQTY);
            Assert.Equal("BSE", OracleStandIn.Runs.Single(r => r.CommandText == "MainualIntersettlementinstruction")["tcExchangecode"]);
        }

        [Fact]
        public void TurnoverBrokerageSaveRunsTheDeviceProcedureOnlyForTheDeviceOption()
        {
            TurnOverBrokerageMasterParam scheme = new TurnOverBrokerageMasterParam { icbrokcode = "TB01", icbrokname = "Slab", icfirmnumber = "1001", icuseraction = "Add" };
            OracleStandIn.Clear();

            string done = new dalTurnOverBrokerage(User()).GetTurnOverBrokerageUpdate(scheme, "Add", "Device");

            Assert.Equal("Completed Sucessfully...", done);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "LD_USP_TurnOverBrokerageUpdate_Device");
            Assert.Equal("TB01", save["@icbrokcode"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "LD_USP_TurnOverBrokerageUpdate");
        }

        [Fact]
        public void InstitutionalExcelReportRunsForTheSelectedClient()
        {
            DataTable report = new DataTable();
            report.Columns.Add("CCLIENTCODE");
            report.Rows.Add("INST9");
            OracleStandIn.Clear();
            OracleStandIn.Load("Instexcelreport", report);

            DataTable result = new dalInstutionalXLSConfirmation(User()).Instexcelreport(new getFIIXLSClientDetail { CLIENTCODE = "INST9", CASHEXIST = 1, FOEXIST = 0 },
                new DateTime(2026, 4, 6), 1, "", "", "", "", "", 0);

            Assert.Equal("INST9", result.Rows.Cast<DataRow>().Single()["CCLIENTCODE"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Instexcelreport");
            Assert.Equal("INST9", run["tcClientcode"]);
            Assert.Equal(1, run["tnCashexist"]);
            Assert.Equal(new DateTime(2026, 4, 6), run["tdTransactiondate"]);
        }
    }
}
