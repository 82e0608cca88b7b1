using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The payment movement screen's bank entries to reverse, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PaymentReversalTests
    {
        // A client's payment entry is listed with its credit amount to the paise.
        [Fact]
        public void PaymentEntriesKeepTheirCreditAmount()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 14);
            OracleStandIn.Load("ReverseBankentries", Given.Table(
                new[] { "DTRANSDATE", "CDOCNO", "CCLIENTCODE", "CCLIENTNAME", "NDRAMOUNT", "NCRAMOUNT", "CNARRATION1", "CNARRATION2", "CNARRATION3", "CNARRATION4",
                    "NDESTYPE", "CCONTRAENTRY", "CTRANSFERCLIENT", "CTRANSFERBRANCHCODE", "CBANKCODE", "CBANKACCOUNTNUMBER" },
                new object[] { day, "PV001", "C001", "Asha", 0d, 1250.75d, "Payment", "", "", "", 1, "", "", "", "HDFC", "001" }));
            string file;

            paymentmov entry = Given.Unpack<paymentmov>(new bllPrintingcharges(Given.User()).getpaymentrecpt("C001", day, out file), 0).Single();

            Assert.Equal("PV001", entry.cVouchernumber);
            Assert.Equal(1250.75d, entry.nCramount);
        }
    }
}
