/*
 * Tests the beneficiary ID mapping screen. getExchangesBranch returns three lists in one zip: the
 * exchanges, the branches and the DP ids from the broker client slave. SetBeneFiciaryIDMap saves
 * one mapping through SP_TI_SYVIRIO_BENEFICIARYCDSL and returns null when no error is reported.
 */
using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary ID mapping's lists and save, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryIdMapTests
    {
        // The exchanges, the branches and the unmapped DP ids are listed; a mapping is saved
        // through the CDSL beneficiary procedure, which answers no error.
        [Fact]
        public void ListsAreGivenAndAMappingSaved()
        {
            Given.Prepare();
            // The exchangemaster command is answered with two tables; the second, empty one is
            // loaded alongside and is not among the lists checked.
            OracleStandIn.Load("select * from exchangemaster", Given.TextTable(new[] { "CODE" }, new object[] { "NSE" }, new object[] { "BSE" }), Given.TextTable(new[] { "CODE" }));
            OracleStandIn.Load("From bsedb.scbbranchmaster", Given.TextTable(new[] { "BRANCHCODE", "BRANCHNAME" }, new object[] { "HO", "Head office" }, new object[] { "PN", "Pune" }));
            string[] dp = { "DPID", "DPCODE", "DESCRIPTION", "MARGINACCT", "SEGMENT", "PRODUCTCODE", "NBFCAPPROVEDSCRIPS", "MARGINEXCHANGE" };
            OracleStandIn.Load("from bsedb.scbbrokerclientslave", Given.TextTable(dp, new object[] { "12010900", "00012345", "Pool", "N", "CM", "1", "N", "NSE" }, new object[] { "12010900", "00012346", "Margin", "Y", "CM", "1", "N", "NSE" }));
            bllBeneficiaryIDMap screen = new bllBeneficiaryIDMap(Given.User());

            Model.clsZipFile lists = screen.getExchangesBranch();
            // The DP id and DP code picked from the third list are saved against the NSE exchange
            // and the HO branch.
            string saved = screen.SetBeneFiciaryIDMap("NSE", "HO", "12010900", "00012345");

            Assert.Equal(new[] { "NSE", "BSE" }, Given.Unpack<ExchangeMaster>(lists, 0).Select(e => e.CODE));
            Assert.Equal(new[] { "HO", "PN" }, Given.Unpack<SCBeneficiaryIDMap>(lists, 1).Select(b => b.BranchCode));
            Assert.Equal(new[] { "00012345", "00012346" }, Given.Unpack<SCBeneficiaryIDMap>(lists, 2).Select(d => d.DPCode));
            // A null return means the procedure reported no error; the screen returns a message
            // only when there is one.
            Assert.Null(saved);
            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_TI_SYVIRIO_BENEFICIARYCDSL");
            // The DP id is saved in VC_BENEFICIARYCDSL and the DP code in
            // VC_BENEFICIARYCDSLBRANCHCODE.
            Assert.Equal("12010900", Convert.ToString(save["VC_BENEFICIARYCDSL"]));
            Assert.Equal("00012345", Convert.ToString(save["VC_BENEFICIARYCDSLBRANCHCODE"]));
        }
    }
}
