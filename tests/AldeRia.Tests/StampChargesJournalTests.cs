using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The state stamp charges journal screen and its GST payable view.</summary>
    [Collection("OracleStandIn")]
    public class StampChargesJournalTests
    {
        // The GST payable view hands the period's extra GST by client apart, and no stamp charge
        // lines.
        [Fact]
        public void GstPayableViewHandsTheExtraGstApart()
        {
            Given.Prepare();
            OracleStandIn.Load("statestampchargesjv", Given.Table(new[] { "CCLIENTCODE", "DTRDATE", "CSERIESCODE", "NGST" },
                new object[] { "C001 ", new DateTime(2026, 11, 30), "JV", 18.5 }));
            clsZipFile output, gst;

            clsZipFile lines = new bllCashSegment(Given.User()).statestampchargesjv(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), 1, "JV", "J", 1, "NSE", "CM",
                "", "", "", "", new DateTime(2026, 11, 30), out output, 1, 0, 0, "VIEWGSTPAYABLE", 1, "", 1, "", 1, "", 0, out gst);

            Assert.Empty(Given.Unpack<modCashSegment>(lines));
            GSTPayableSC extra = Assert.Single(Given.Unpack<GSTPayableSC>(gst));
            Assert.Equal("C001", extra.CCLIENTCODE);
            Assert.Equal(18.5, extra.NGST);
            Assert.Equal(new DateTime(2026, 11, 30), extra.DTRDATE);
        }
    }
}
