using System;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>BLL jobs brought in by s8b3 (the debit/credit note screen's voucher report and high/low cheque listing) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8b3Tests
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

        // The voucher report hands back the vouchers the cash/journal library finds for the
        // chosen range, and writes the option-history entry of the angle chosen.
        [Fact]
        public void VoucherReportReturnsTheVouchersOfTheRange()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getVoucherdetails", Table("cvoucherno", "JV1", "JV2"));

            string message;
            DataTable vouchers = new BLLDebitCreditNote(User()).getVoucherdetailsRPT(2, "M", "S", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, "JV1", "JV9", "", "C01", "C09", "", "", "", out message);

            Assert.Equal("", message);
            Assert.Equal(new[] { "JV1", "JV2" }, vouchers.Rows.Cast<DataRow>().Select(r => (string)r["cvoucherno"]));
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getVoucherdetails");
            Assert.Equal(2, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("JV9", run["tcEndvoucherno"]);
            Assert.Equal("C01", run["tcStartclientcode"]);
        }

        // With no voucher in the range, the report gives no table and carries the reason in its
        // out value instead of throwing.
        [Fact]
        public void VoucherReportWithNoVouchersGivesTheReasonInsteadOfATable()
        {
            OracleStandIn.Clear();

            string message;
            DataTable vouchers = new BLLDebitCreditNote(User()).getVoucherdetailsRPT(1, "M", "S", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                1, "", "", "", "", "", "", "", "", out message);

            Assert.Null(vouchers);
            Assert.StartsWith("Sorry No records were found", message);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getVoucherdetails");
        }

        // The high/low cheque listing takes a sub-string that is only a print marker as a print
        // request: the marker is stripped before the cash/bank query runs; an empty result ends
        // the request.
        [Fact]
        public void HighLowChequeListingPassesTheSubStringWithoutItsMarker()
        {
            OracleStandIn.Clear();

            string datFile;
            Exception error = Assert.ThrowsAny<Exception>(() => new BLLDebitCreditNote(User()).getHighLowChequeDtls("CB01", new DateTime(2026, 4, 1),
                new DateTime(2026, 4, 30), 5, "M", "(@#002)", 1, "", "", out datFile));

            Assert.StartsWith("Sorry..No records found", error.Message);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getcashbankdetails");
            Assert.Equal("", run["tcSubString"]);
            Assert.Equal("CB01", run["tcCashbankcode"]);
        }
    }
}
