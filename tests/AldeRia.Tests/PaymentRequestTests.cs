/*
 * Checks the payment request screen's list call, which passes the filters to the
 * USP_GET_PAYMENTREQUEST procedure and reshapes its rows. It also checks the early return when the
 * financial year is blank. The screen reports errors and dates through ref strings rather than
 * exceptions.
 */
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The payment request screen: the day's requests for the filters chosen.</summary>
    [Collection("OracleStandIn")]
    public class PaymentRequestTests
    {
        [Fact]
        public void RequestsDropTheAllCategoryAndNumberEachTokenByItsBank()
        {
            Given.Prepare();
            // The procedure's rows use these column names; Token, CBANKCODE and IntraDay are the
            // ones the token reshaping reads.
            string[] columns = { "Oowncode", "Fibsacct", "Brcode", "Dealercode", "Familycode", "Subcode", "Teamleadercode", "Introducercode",
                "LasClient", "ITClient", "PayStatus", "Finamt", "Finamt1", "Finamt2", "PayReq", "PayMode", "FirmBank", "ClientBank",
                "ClientAcNo", "ClientCode", "Token", "CBANKCODE", "IntraDay", "cLocationcode" };
            OracleStandIn.Load("USP_GET_PAYMENTREQUEST", Given.Table(columns,
                new object[] { "O1", "F1", "BR1", "D1", "FAM", "S1", "T1", "I1", "N", "N", "P", 100d, 0d, 0d, 250d, "NEFT", "HDFC", "SBI", "111", "C001", "TK5", "HDFC", 0, "L1" },
                new object[] { "O2", "F2", "BR1", "D1", "FAM", "S1", "T1", "I1", "N", "N", "P", 50d, 0d, 0d, 75d, "NEFT", "ICICI", "SBI", "222", "C002", "TK6", "ICICI", 1, "L1" }));
            string error = "", dates = "";

            // The category list is ALL,CASH, with a trailing comma. The error and dates strings
            // are filled in by the call.
            clsZipFile zip = new bllPaymentRequest(Given.User()).LD_Payrequest("1001", "2026", "C", "ALL,CASH,", "1", "", 0, "", 0, 0, 0, ref error, ref dates, 0);

            var requests = Given.Unpack<tblPay>(zip);
            // Each token gains a slash and the row's bank code, then a dash and a number, which is
            // 0 and 1 for these two rows.
            Assert.Equal(new[] { "TK5/HDFC-0", "TK6/ICICI-1" }, requests.Select(r => r.Token).ToArray());
            Assert.Equal(250d, requests[0].PayReq);
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText == "USP_GET_PAYMENTREQUEST");
            // From ALL,CASH, the ALL entry is dropped and the category sent is ,CASH.
            Assert.Equal(",CASH", run["ICPAYCATEGORY"]);
            // The dates string comes back as three comma-separated parts.
            Assert.Equal(3, dates.Split(',').Length);
        }

        [Fact]
        public void ABlankFinancialYearIsReportedWithoutAskingTheDatabase()
        {
            Given.Prepare();
            string error = "", dates = "";

            // A year of one space counts as blank, so trimming happens before the check.
            clsZipFile zip = new bllPaymentRequest(Given.User()).LD_Payrequest("1001", " ", "C", "CASH", "1", "", 0, "", 0, 0, 0, ref error, ref dates, 0);

            // A blank year gives a null zip and an error message, and the procedure is never run.
            Assert.Null(zip);
            Assert.StartsWith("Financial year cannot be blank", error);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "USP_GET_PAYMENTREQUEST");
        }
    }
}
