/*
 * Checks that the client bill zoom reads its lines and totals from USP_OLEBILLDISPLAY. The debit
 * and credit totals come back through out parameters, and the net amount is formatted with a side
 * marker. The test also checks that the client code reaches the procedure and that the returned
 * result unpacks to getClientBillZoom rows.
 */
using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client bill zoom (bllClientBillZoom.Olebilldisplay): a client's bill lines and totals.</summary>
    [Collection("OracleStandIn")]
    public class ClientBillZoomTests
    {
        [Fact]
        public void BillZoomReadsTheClientsBillAndMarksTheNetTotal()
        {
            Given.Prepare();
            // Column names of the bill-line table, in the same order as the values in line below,
            // so the two arrays must stay aligned one to one.
            string[] lines = { "CBOOKTYPE", "CBOOKTYPECODE", "CCLIENTCODE", "CEXCHCODE", "CNOTINCLCR", "CNOTINCLDR", "COPTIONTYPE", "CRMARKER", "CSCRIPCODE",
                "CSCRIPNAME", "DCREDITDATE", "DDEBITDATE", "DEXPIRYDATE", "DRMARKER", "NCRAMOUNT", "NCREDITBROK", "NCRQUANTITY", "NCRRATE", "NCRTRANNO",
                "NDEBITBROK", "NDRAMOUNT", "NDRQUANTITY", "NDRRATE", "NDRTRANNO", "NMULTIPLY", "NSETTLEMENT", "NSTRIKEPRICE" };
            object[] line = { "N", "RL", "C1", "NSE", "", "", "", "", "500325", "RELIANCE", DateTime.Today, DateTime.Today, DateTime.Today, "",
                0d, 0d, 0d, 0d, 0d, 2.5d, 1500d, 10d, 150d, 1d, 1d, 2026101d, 0d };
            // Three result tables are queued for the procedure: the bill lines, a table with only
            // column X, and the totals row from which debit and credit are read.
            OracleStandIn.Load("USP_OLEBILLDISPLAY", Given.Table(lines, line), Given.Table(new[] { "X" }),
                Given.Table(new[] { "NDEBITTOTAL", "NCREDITTOTAL" }, new object[] { 1500d, 250d }));

            double debit, credit; string net, bookType; DateTime settled;
            var zip = new bllClientBillZoom(Given.User()).Olebilldisplay(0, "NSE", 0, "RL", 2026101, 2026101, 0, 1, 1, "", "", "", 0, false, false,
                "C1", "", "1001", out debit, out credit, out net, out bookType, out settled);

            Assert.Equal(1500d, debit);
            Assert.Equal(250d, credit);
            // The net is the 1,250.00 gap between the totals 1500 and 250, written with a
            // thousands separator, two decimals, two spaces and Cr.
            Assert.Equal("1,250.00  Cr", net);
            // Exactly one run of the procedure is expected, and its ICCLIENTCODE parameter must
            // carry the C1 passed to Olebilldisplay.
            Assert.Equal("C1", Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_OLEBILLDISPLAY")["ICCLIENTCODE"]);
            Assert.Equal("RELIANCE", Given.Unpack<Model.getClientBillZoom>(zip)[0].CSCRIPNAME);
        }
    }
}
