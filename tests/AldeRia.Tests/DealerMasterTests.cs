using System;
using System.Data;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The dealer master screen's view, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DealerMasterTests
    {
        // A search for a dealer hands back the dealer's record number: how many of the firm's
        // dealers come before its code.
        [Fact]
        public void SearchHandsBackTheDealersRecordNumber()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT own_ownercode, own_firmnumber, own_finyear", Given.TextTable(new[] { "own_ownercode", "own_firmnumber", "own_finyear", "own_brcode",
                "own_ownname", "own_category", "own_isactive" }, new object[] { "D003", "1001", "2026", "HO", "DEALER THREE", "1", "1" }));
            OracleStandIn.Load("select Count(*) from own_master", Given.Table(new[] { "COUNT" }, new object[] { 2m }));
            int count, recordNumber;

            DataSet view = new dalDealerMaster(Given.User()).GetDealerMasterView(1, false, out count, true, "D003", out recordNumber);

            Assert.Equal(2, recordNumber);
            Assert.Equal("D003", view.Tables[0].Rows[0]["own_ownercode"]);
            Assert.Equal("D003", Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("select Count(*) from own_master"))["ownercode"]);
        }
    }
}
