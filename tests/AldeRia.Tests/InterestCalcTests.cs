using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The interest run of the interest calculation screen, over the calculation library.</summary>
    [Collection("OracleStandIn")]
    public class InterestCalcTests
    {
        // An ordinary branch code goes through the calculation library; its rows come back as the
        // chunked grid, the charge-interest rate read from the NCHARGEINTEREST column.
        [Fact]
        public void OrdinaryBranchRunHandsBackTheCalculatedGrid()
        {
            Prepare();
            modUser user = User();
            user.lcLicVal = "1948778";
            OracleStandIn.Load("Interestcalculation_gst", Table(new[] { "CCLIENTCODE", "NCHARGEINTEREST", "NTOTALINTEREST" }, new object[] { "C1", 18.0, 120.5 }));
            clsZipFile file, gst, jv, client;

            new BLLInterestCalc(user).InterestCalc(new DateTime(2026, 5, 31), new DateTime(2026, 5, 1), new DateTime(2026, 5, 31), 0, "S1", "A1", 1,
                "HO", 0, "", 0, 1, "1001", 0, 1, 0, 0, "Interest", "", "", "", 0, 0, 0, "", "M", 0, 0, 0, "", out file, "", "", "", "", 0, "", "", "", "", "", "", "", "",
                out gst, out jv, 0, 0, 0, 0, 0, out client);

            List<InterestCalcGridSC> rows = UnpackAs<List<InterestCalcGridSC>>(UnpackAs<List<clsZipFile>>(gst)[0]);
            Assert.Equal("C1", rows[0].CCLIENTCODE);
            Assert.Equal(18.0, rows[0].CCHARGEINTEREST);
            Assert.Equal(120.5, rows[0].NTOTALINTEREST);
        }
    
        // The firm and client look-ups read the columns their queries select.
        [Fact]
        public void FirmsAndClientNameReadTheirQueriesColumns()
        {
            Prepare();
            OracleStandIn.Load("INNER JOIN GROUPS GF", Table(new[] { "GCFirmno", "Firmname" }, new object[] { "1001", "Main Firm" }));
            OracleStandIn.Load("FROM MFSETTINGS.CLIENT1", Table(new[] { "LONG_NAME" }, new object[] { "Kumar Traders" }));

            InterestCalcSC firm = UnpackAs<List<InterestCalcSC>>(new BLLInterestCalc(User()).getIntCalcFirm())[0];

            Assert.Equal("1001", firm.CFIRMNUM);
            Assert.Equal("Main Firm", firm.CFIRMNAME);
            Assert.Equal("Kumar Traders", new BLLInterestCalc(User()).getClientName("C9"));
        }
}
}
