using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash segment cumulative screen's transaction rows, brokerage and client details.</summary>
    [Collection("OracleStandIn")]
    public class CashSegmentCumulativeTests
    {
        private static DataTable Trades()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NCCLIENTCODE", typeof(string));
            dt.Columns.Add("DDTOFTRAN", typeof(DateTime));
            dt.Columns.Add("NQUANTITY", typeof(double));
            dt.Columns.Add("NFINALRATE", typeof(double));
            dt.Columns.Add("NAMOUNT", typeof(double));
            dt.Columns.Add("BROKERAGE", typeof(double));
            dt.Columns.Add("NSCRIPBUYVOLUME", typeof(double));
            dt.Columns.Add("NSCRIPSELLVOLUME", typeof(double));
            dt.Rows.Add(" C001", new DateTime(2026, 4, 2), 150d, 101.25d, 15187.5d, 12.3456d, 15187.5d, 0d);
            dt.Rows.Add("C002", new DateTime(2026, 4, 3), -40d, 99.5d, -3980d, 4.005d, 0d, 3980d);
            return dt;
        }

        // A bought quantity fills the buy side only; a sold one (negative quantity and amount)
        // fills the sell side with both turned positive, and the buy side stays 0.
        [Fact]
        public void TransactionRowsAreSplitIntoBuyAndSellSides()
        {
            List<CashTransactionSegSC> rows = new bllCashSegmentCumulative(Given.User()).BuildListSeg(Trades());

            Assert.Equal(2, rows.Count);
            Assert.Equal(" C001", rows[0].CCLIENTCODE);
            Assert.Equal(150d, rows[0].BQUANTITY);
            Assert.Equal(101.25d, rows[0].BNETRATE);
            Assert.Equal(15187.5d, rows[0].BAMOUNT);
            Assert.Equal(0d, rows[0].SQUANTITY);
            Assert.Equal(0d, rows[0].SAMOUNT);

            Assert.Equal(0d, rows[1].BQUANTITY);
            Assert.Equal(0d, rows[1].BNETRATE);
            Assert.Equal(40d, rows[1].SQUANTITY);
            Assert.Equal(99.5d, rows[1].SNETRATE);
            Assert.Equal(3980d, rows[1].SAMOUNT);
            Assert.Equal(3980d, rows[1].PSTOTAL);
        }

        // The brokerage shown is rounded to two places, while the total keeps the full value.
        [Fact]
        public void BrokerageIsRoundedToTwoPlacesButTheTotalIsNot()
        {
            List<CashTransactionSegSC> rows = new bllCashSegmentCumulative(Given.User()).BuildListSeg(Trades());

            Assert.Equal(12.35d, rows[0].BROKERAGE);
            Assert.Equal(12.3456d, rows[0].TOTALBROK);
            Assert.Equal(new DateTime(2026, 4, 2), rows[0].DDTOFTRAN);
        }

        // Rows without a quantity column still map: they count as bought, with no net rate on
        // either side.
        [Fact]
        public void RowsWithoutAQuantityColumnMapWithNoNetRates()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NCCLIENTCODE", typeof(string));
            dt.Columns.Add("DDTOFTRAN", typeof(DateTime));
            dt.Columns.Add("NFINALRATE", typeof(double));
            dt.Rows.Add("C001", new DateTime(2026, 4, 2), 101.25d);

            CashTransactionSegSC row = Assert.Single(new bllCashSegmentCumulative(Given.User()).BuildListSeg(dt));

            Assert.Equal("<buy-code>", row.BUYSELL);
            Assert.Equal(0d, row.BNETRATE);
            Assert.Equal(0d, row.SNETRATE);
        }

        // The client master's other details come from the first row: a flag is set for a "Y",
        // not for other text or a missing column; the gold-receipt flag wants an exact "Y" and
        // the remisier-account flag a 1. No rows give no details.
        [Fact]
        public void ClientOtherDetailsReadTheFirstRowsFlags()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("cprintcontract", typeof(string));
            dt.Columns.Add("cprintbill", typeof(string));
            dt.Columns.Add("ntradingmember", typeof(int));
            dt.Columns.Add("DDATEOFCLIENTSTATUS", typeof(DateTime));
            dt.Columns.Add("CELECTRONICGOLDRECEIPT", typeof(string));
            dt.Columns.Add("cclientbseexchactivate", typeof(string));
            dt.Columns.Add("CREMIACC", typeof(short));
            dt.Rows.Add("Y", "X", 3, new DateTime(2026, 5, 1), "y", " A ", (short)1);
            dt.Rows.Add("N", "Y", 9, new DateTime(2026, 6, 1), "Y", "B", (short)0);

            OtherDetailsSC details = new bllClientInformation(null).GetToOtherDetails(dt);

            Assert.True(details.Cprintcontract);
            Assert.False(details.Cprintbill);
            Assert.False(details.Cowntradingac);
            Assert.Equal(3, details.Ntradingmember);
            Assert.False(details.NElectronilgoldreceipt);
            Assert.True(details.CRemiAcc);
            Assert.Equal("A", details.cClientBSEexchangeactivate);
            Assert.Null(new bllClientInformation(null).GetToOtherDetails(dt.Clone()));
        }
    }
}
