using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The inter-settlement transfer screen.</summary>
    [Collection("OracleStandIn")]
    public class InterSettlementTransferTests
    {
        // The screen opens with the firm's exchange groups as its book types, after the
        // exchanges, depositories and slip books.
        [Fact]
        public void ScreenOpensWithTheFirmsBookTypes()
        {
            Given.Prepare();
            // The depository query gets columns but no rows, so only the exchange-group row can
            // reach the book types.
            OracleStandIn.Load("from depdepository", Given.TextTable(new[] { "data_value", "data_text" }));
            // The code is given with a trailing space ("NSE01 "), so the later check for "NSE01"
            // shows the value is trimmed.
            OracleStandIn.Load("GetExGroupMast", Given.TextTable(new[] { "EXCHGROUPCODE", "EXCHANGEGROUP", "BOOKTYPE", "CDSLBOOK", "DEMPRINT" },
                new object[] { "NSE01 ", "NSE", "N", "01", "Y" }));

            clsZipFile zip = new bllInterSettlementTransfer(Given.User()).GetExchanges();

            Booktype book = Assert.Single(Given.Unpack<Booktype>(zip, 3));
            Assert.Equal("NSE01", book.Code);
            Assert.Equal("NSE", book.GroupCode);
            Assert.Equal("01", book.CdslBook);
            // Besides the returned rows, the firm number sent as the procedure's tcFirmnumber
            // parameter is checked too.
            Assert.Equal("1001", OracleStandIn.Runs.Single(r => r.CommandText == "GetExGroupMast")["tcFirmnumber"]);
        }
    }
}
