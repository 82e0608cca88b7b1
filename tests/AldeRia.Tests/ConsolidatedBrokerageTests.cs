using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The consolidated scrip brokerage screens' browse, device-wise, over its data layer.</summary>
    [Collection("OracleStandIn")]
    public class ConsolidatedBrokerageTests
    {
        // The device-wise browse lists the settlement rows: a default flag of "Y" becomes 1, a
        // non-zero minimum is kept as text, and the contract brokerage is read from BROKMIN.
        [Fact]
        public void DeviceWiseBrowseMapsTheSettlementRows()
        {
            Prepare();
            OracleStandIn.Load("FROM TBL_CSC_BRKG_SETTLE", Table(new[] { "BROKCODE", "MINBROK", "BROKDEFAULT", "BROKMIN" },
                new object[] { "B01", 25.0, "Y", 10.0 }));
            string error = "";

            clsZipFile zip = new bllConsolidatedScripBrokerage(User()).GetConsolidatedScripBrkBrowse("", "", "EXCLUSIVE", "EXCLUSIVE", ref error);

            GetConsolidatedScripBrkBrowse row = Assert.Single(Unpack<GetConsolidatedScripBrkBrowse>(zip, 0));
            Assert.Equal("B01", row.BROKCODE);
            Assert.Equal(1, row.NBROKDEFAULT);
            Assert.Equal("25", row.CMINBROK);
            Assert.Equal(10.0, row.NCONTRACTBROK);
        }
    }
}
