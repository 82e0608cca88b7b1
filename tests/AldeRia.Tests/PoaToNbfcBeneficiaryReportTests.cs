using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The POA to NBFC beneficiary transfer print.</summary>
    [Collection("OracleStandIn")]
    public class PoaToNbfcBeneficiaryReportTests
    {
        // Each transfer row prints once, and the total of the quantities follows the last row.
        [Fact]
        public void EachTransferRowPrintsOnceAboveTheTotal()
        {
            Given.Prepare();
            string file = "poatonbfc_" + Guid.NewGuid().ToString("N") + ".txt";
            PoaToNbfcBeneficiaryReport report = new PoaToNbfcBeneficiaryReport { tcOutputfile = file, tnTotcopies = 1 };
            var rows = new List<getPOAtoNBFCBeneficiary>
            {
                new getPOAtoNBFCBeneficiary { CISINCODE = "INE002A01018", CCOMPANYNAME = "RELIANCE", CCLIENTNAME = "ASHA RAO", CFROMDPID = "IN300001", CFROMDPCODE = "10000001",
                    CTODPCODE = "20000002", NGIVQTY = 75, NSERIAL = 1, CPREFIX = "" },
                new getPOAtoNBFCBeneficiary { CISINCODE = "INE009A01021", CCOMPANYNAME = "INFOSYS", CCLIENTNAME = "ASHA RAO", CFROMDPID = "IN300001", CFROMDPCODE = "10000001",
                    CTODPCODE = "20000002", NGIVQTY = 25, NSERIAL = 1, CPREFIX = "" },
            };

            report.PrintBody(rows, "ALDERIA SECURITIES", "NSDL", "IN300001", new DateTime(2026, 12, 14), "");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + file);
            Assert.Equal(1, text.Split(new[] { "INE002A01018" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(1, text.Split(new[] { "INE009A01021" }, StringSplitOptions.None).Length - 1);
            Assert.True(text.IndexOf("INE009A01021", StringComparison.Ordinal) < text.IndexOf("Total Quantity", StringComparison.Ordinal));
            Assert.Contains("Total Quantity" + "                    " + "100", text);
        }
    }
}
