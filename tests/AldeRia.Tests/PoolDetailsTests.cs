using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The pool details view and print, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PoolDetailsTests
    {
        private static DataTable Transactions()
        {
            return Given.Table(
                new[] { "CBENDPCODE", "CBENDPID", "DTRANSACTIONDATE", "CEXCHCODE", "CBOOKTYPE", "NSETTLEMENT", "CSCRIPCODE", "CSCRIPNAME", "CCLIENTCODE", "CCLIENTNAME", "CISINCODE", "NRECQTY", "NGIVQTY", "NDEMATTRANSACT", "CDESCRIPTION", "NBALANCE" },
                new object[] { "IN300", "1201", new DateTime(2026, 4, 1), "NSE", "N", 2026042.0, "INFY", "INFOSYS", "A1", "ASHA", "INE009A01021", 100.0, 0.0, 1.0, "PAYIN", 100.0 },
                new object[] { "IN300", "1201", new DateTime(2026, 4, 2), "NSE", "N", 2026043.0, "INFY", "INFOSYS", "A1", "ASHA", "INE009A01021", 0.0, 40.0, 1.0, "PAYOUT", 60.0 });
        }

        private static PoolDetailsparam Param()
        {
            return new PoolDetailsparam { Startdate = new DateTime(2026, 4, 1), Enddate = new DateTime(2026, 4, 30), cExchangecode = "NSE", cTransactiontype = "ALL", FileName = "pooldetails", NoofCopies = "1", OutputType = "PDF", tcOptionType = "Pool" };
        }

        // The print writes one line a transaction and totals the received and given quantities.
        [Fact]
        public void PrintTotalsReceivedAndGivenQuantities()
        {
            Given.Prepare();
            OracleStandIn.Load("getPooltransaction", Transactions());

            new bllPoolDetails(Given.User()).getPoolDetailsDosfile(Param());

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "pooldetails.pdf");
            Assert.Contains(lines, l => l.StartsWith("02/04/2026 NSE    N    2026043  A1"));
            Assert.Contains(lines, l => l.StartsWith("Total") && l.EndsWith("100.000         40.000"));
        }

        // The view reads each transaction by its fields' column names, keeping quantities as numbers.
        [Fact]
        public void ViewReadsTransactionsByColumnName()
        {
            Given.Prepare();
            OracleStandIn.Load("getPooltransaction", Transactions());

            clsZipFile zip = new bllPoolDetails(Given.User()).getPoolDetails(Param());

            List<modPoolDetails> rows = Given.Unpack<modPoolDetails>(zip, 0);
            Assert.Equal(2, rows.Count);
            Assert.Equal("PAYOUT", rows[1].CDESCRIPTION);
            Assert.Equal(40.0, rows[1].NGIVQTY);
            Assert.Equal(new DateTime(2026, 4, 1), rows[0].DTRANSACTIONDATE);
        }
    }
}
