using System;
using System.Data;
using System.Linq;
using DAL;
using DAL.SystemSupport.ExportData;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s6dal2 (finance screen vouchers, Edelweiss export, firm chart, FT positions, IFSC export, global settings) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Dal6bTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static DataTable Table(string column, params object[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column);
            foreach (object value in values)
                table.Rows.Add(value);
            return table;
        }

        [Fact]
        public void NsdlVoucherDetailsComeBackWithTheirGridRows()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getNSDLVoucherDetails", Table("cvoucherno", "V17"), Table("cscripcode", "S1", "S2"));

            DataTable grid;
            DataTable details = new dalFinanceScreen(User()).getNSDLVoucherDetails("NSLD", "2026", "V17", "C01", 0,
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), out grid);

            Assert.Equal("V17", details.Rows[0]["cvoucherno"]);
            Assert.Equal(2, grid.Rows.Count);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getNSDLVoucherDetails");
            Assert.Equal("C01", run["tcClientcode"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getNSDLBillDetails");
        }

        [Fact]
        public void EdelweissJournalOptionRunsTheJournalExportOnlyAndAnUnknownOptionRunsNone()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getJournalvoucher", Table("cvoucherno", "J1"));

            DataTable journal = new dalEdelweiss(User()).DalGetData(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "DSR");

            Assert.Equal("J1", journal.Rows[0]["cvoucherno"]);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getJournalvoucher");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getcashbankdetails");

            OracleStandIn.Clear();
            DataTable none = new dalEdelweiss(User()).DalGetData(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "XYZ");

            Assert.Equal(0, none.Rows.Count);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getJournalvoucher" || r.CommandText == "getcashbankdetails" || r.CommandText == "getFinancialstatement");
        }

        [Fact]
        public void FirmTurnoverChartWithNoRowsThrows()
        {
            OracleStandIn.Clear();

            Exception error = Assert.Throws<Exception>(() => new dalGraphicalRepresentation(User()).getFirmTurnplusbrok(1, 0, "NSE", 0, "CM",
                1, 9, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 1, "", 0, "PE"));

            Assert.Equal("No Rows Found", error.Message);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getFirmTurnplusbrok");
            Assert.Equal("NSE", run["tcExchangecode"]);
        }

        [Fact]
        public void FurtherMtfPositionGoesToTheRupeeServicesExportNotTheFtOne()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("Brilarixmtfposition", Table("cclientcode", "C01"));

            DataSet positions = new dalFTPositionExport(User()).FtMTFPosition("FtFurtherMTFPosition", "out/", "pos.txt", 1,
                new DateTime(2026, 4, 30), "V2", 0, 0, 0, 0, "NSE", "CM", "N", 0, 0, 0, 0, 1);

            Assert.Equal("C01", positions.Tables[0].Rows[0]["cclientcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Brilarixmtfposition");
            Assert.Equal("NSE", run["tcExchangecode"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "Ftmtfposition");
        }

        [Fact]
        public void IfscExportGivesItsRowsAndFileNames()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getIFSCIDetails", Table("cifsccode", "HDFC0000001"), Table("cfilename", "ifsc.txt"));

            DataTable files;
            DataTable rows = new dalIFSCI(User()).getIFSCI("cbankcode='HDFC'", out files, true, false,
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30));

            Assert.Equal("HDFC0000001", rows.Rows[0]["cifsccode"]);
            Assert.Equal("ifsc.txt", files.Rows[0]["cfilename"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getIFSCIDetails");
            Assert.Equal("cbankcode='HDFC'", run["tcSelectionCriteria"]);
            Assert.Equal(1, Convert.ToInt32(run["tlOpeningDate"]));
        }

        [Fact]
        public void GlobalSettingsHandTheQueryRowsToTheReader()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("FROM GLOBALSETTINGS", Table("csetting", "MARGIN", "SPAN"));

            var read = new System.Collections.Generic.List<string>();
            new DALGlobalSettings(User()).GetGlobalSettingsDetails("SELECT csetting FROM GLOBALSETTINGS", reader =>
            {
                while (reader.Read())
                    read.Add(Convert.ToString(reader["csetting"]));
            });

            Assert.Equal(new[] { "MARGIN", "SPAN" }, read);
        }
    }
}
