using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screen's financial statement of a client over a period.</summary>
    [Collection("OracleStandIn")]
    public class FinancialStatementTests
    {
        // A debit shows as its amount, grouped in thousands and marked (-), and so does a debit balance.
        [Fact]
        public void StatementMarksDebitAmountsAndBalances()
        {
            Given.Prepare();
            OracleStandIn.Load("getFinancialstatement", Given.Table(
                new[] { "SEQ", "VNO", "DATE", "VDT", "PARTICULAR", "DOC_NO", "DOCNUM", "SCRIP_CD", "AMOUNT", "BALANCE", "CHQNO", "CHQDT", "BANKDESC", "TRANSTYPE", "AVLQTY", "CDORD", "DETAMT", "V_TYPE" },
                new object[] { 1, 7, new DateTime(2026, 4, 2), new DateTime(2026, 4, 2), "Bill", "B1", "B1", "", -1250.5m, -1250.5m, "", "", "", "", 0m, "D", 1250.5m, "JV" }));
            var period = new FinancialGridFilter { StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 4, 30), OOWNCODE = "A1", AngleSelection = 1, strMain = "", strSub = "", OptionType = "" };

            clsZipFile zip = new bllFinanceScreen(Given.User()).getFinancialstatement(new FinanceFilterCriteria { SegmentName = "ALL", ProductCode = "", InternalCode = "" }, period, false);

            FinancialStatementEntity row = Given.Unpack<FinancialStatementEntity>(zip).Single();
            Assert.Equal("02/04/2026 Bill 1,250.50(-) 1,250.50(-)", $"{row.DATE} {row.PARTICULAR} {row.AMOUNT} {row.BALANCE}");
        }
    }
}
