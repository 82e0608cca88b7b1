using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client-wise STT break-up print of the cash segment.</summary>
    [Collection("OracleStandIn")]
    public class CashSttBreakupPrintTests
    {
        // A client whose code is stored with trailing spaces in the client list gets its annexure
        // rows, and each of two copies lists them.
        [Fact]
        public void CashSttBreakupPrintsAPaddedClientCodeInEveryCopy()
        {
            Given.Prepare();
            STTClientBreakUpCashDos.Ledger report = new STTClientBreakUpCashDos.Ledger(Given.User()) { tcOutputfile = "cashsttbreakup_copies.dos", tnTotcopies = 2 };
            var client = new getSTTPrintOutClient { CCLIENTCODE = "C1    ", CCLIENTNAME = "ALPHA", CPREFIX = "", CTERMCODE = "", ADDRESS1 = "", ADDRESS2 = "", ADDRESS3 = "",
                CITY = "", PINCODE = "", CSTATE = "", CCORRADDRESS1 = "", CCORRADDRESS2 = "", CCORRADDRESS3 = "", CITY1 = "", CCORRSTATE = "", CPANGIR = "", CMAPINID = "" };
            var row = new getSTTAnnexurePrintOut { CCLIENTCODE = "C1", EXCHCODE = "NSE", BOOKTYPE = "N", VALLAN = 2026241, CCONTRACT = "C0001",
                CSCRIPNAME = "RELIANCE", NBUYQTY = 10, NWAP = 100, NSTTPONDEL = 1 };

            report.PrintBody(new List<getSTTPrintOutClient> { client }, new List<getSTTAnnexurePrintOut> { row });

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "cashsttbreakup_copies.dos");
            Assert.Equal(2, Regex.Matches(text, "RELIANCE {12}10 {3}100.00").Count);
        }
    }
}
