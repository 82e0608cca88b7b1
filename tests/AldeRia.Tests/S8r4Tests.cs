using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The courier register screen's DOS print (s8r4: its printer codes point at DosPrinting's), over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r4Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable Rows(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        // Runs the screen's DOS register; the print file is written before the zip step, whose
        // export library is not on this machine, so the screen answers with that library's error.
        private static string PrintRegister(string file, string optionType)
        {
            Directory.CreateDirectory(bllBase.getDownloadPath(""));
            string output;
            clsZipFile zip = new BLLCourierRegister(User()).getDosCourierRegister(1, new DateTime(2026, 12, 1), new DateTime(2026, 12, 11),
                0, "'C001'", 1, "", 1, "", 1, "", file, 1, 1, optionType, out output);
            Assert.Equal(bllBase.gcDOMISGetError + "Export Library Not Found!\nPlease contact Support Team", zip.ZipName);
            return File.ReadAllText(bllBase.getDownloadPath("") + file + ".txt");
        }

        // In/out listing: the store heading comes once per store, in bold and out of condensed
        // and double width; each waybill is one ";"-joined line.
        [Fact]
        public void InOutListingHeadsEachStoreOnceAndListsItsWaybills()
        {
            OracleStandIn.Clear();
            string[] columns = { "pgcname1", "pwbracname", "transprice", "pgcinvnum", "bracname", "cptransnumh", "bracnumlw", "indnicname", "tcname", "newindname", "triptype", "tdepartdate" };
            OracleStandIn.Load("getCourierregister", Rows(columns,
                new object[] { "S01", "NORTH STORE", "1250.5", "INV1", "EAST", "WB100", "1", "IND", "TC", "NEW", "O", "" },
                new object[] { "S01", "NORTH STORE", "75", "INV2", "WEST", "WB101", "2", "IND", "TC", "NEW", "I", "" }));

            string text = PrintRegister("s8r4courier_inout", "inout");

            Assert.Equal(1, text.Split(new[] { "WELCOME STORE: " }, StringSplitOptions.None).Length - 1);
            Assert.Contains("\x12\x1B" + "EWELCOME STORE: " + "NORTH STORE".PadRight(40) + "CODE:S01\x1BW0\x1B" + "F\x12", text);
            Assert.Contains("\x1BM\x0F" + "1,250.50".PadLeft(12) + ";INV1      ;", text);
            Assert.Contains(";WB101", text);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getCourierregister");
            Assert.Equal("'C001'", run["tcClientFilter"]);
        }

        // Billing summary: a waybill with no receipt date prints REJECTED, and its amounts close
        // the line out of condensed mode.
        [Fact]
        public void BillingSummaryPrintsRejectedWaybillsWithTheirAmounts()
        {
            OracleStandIn.Clear();
            string[] columns = { "bracname", "pgcreceipted", "pgcinvnum", "sameprovince", "independent", "allweather", "newbrand", "newvodash", "retail", "logistics" };
            OracleStandIn.Load("getCourierregister", Rows(columns, new object[] { "EAST", "", "INV9", "10", "20", "0", "0", "0", "0", "1234.5" }));

            string text = PrintRegister("s8r4courier_summary", "sendper");

            Assert.Contains("COURIER TRANSACTIONS BILLING SUMMARY REPORT", text);
            Assert.Contains("REJECTEDINV9      ;EAST", text);
            Assert.Contains("1,234.50".PadLeft(13) + "\x12", text);
        }
    }
}
