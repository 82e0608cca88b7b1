using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>A client's commodity items, listed and saved through their screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class CommodityItemTests
    {
        // The client's details come with its two commodity items; a changed item is saved through
        // the save procedure; a client holding no items is refused.
        [Fact]
        public void ClientItemsAreListedAndSavedAndAClientWithoutItemsRefused()
        {
            Given.Prepare();
            OracleStandIn.Load("CLIENTCODE ='C01'", Given.TextTable(new[] { "CLIENTNAME", "CLIENTCODE", "NFREEZEACCOUNT" }, new object[] { "Asha", "C01", "1" }));
            OracleStandIn.Load("FROM tbl_commitemposition", Given.TextTable(new[] { "CCOMMITEM", "CFLAG", "CEXCHANGECODE" }, new object[] { "GOLD", "Y", "MCX" }, new object[] { "SILVER", "N", "MCX" }));
            bllClientCommItemModification screen = new bllClientCommItemModification(Given.User());
            int count;
            string[] roles;

            clsZipFile list = screen.GetClientCommId(null, false, "C01", out count, out roles);
            string saved = screen.GetClientCommItemUpdate(new modclientcommitemModificationgrd { CLIENTCODE = "C01", lcCommodityCategory = "MCX", csubcatdesc = "BULLION", lcCommItemUpdate = "SILVER" }, "U");

            modclientcommitemModification client = Assert.Single(Given.Unpack<modclientcommitemModification>(list, 0));
            Assert.Equal("Asha", client.CLIENTNAME);
            Assert.True(client.nFreezeaccount);
            Assert.Equal(new[] { "GOLD", "SILVER" }, Given.Unpack<modclientcommitemModificationgrd>(list, 1).Select(i => i.cCommitem));
            Assert.Equal("", saved);
            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PKG_CM_COMMODITY_SAVE.PROC_COMMODITY_SAVE");
            Assert.Equal("SILVER", Convert.ToString(save["lcCommItemUpdate"]));
            Assert.ThrowsAny<Exception>(() => screen.GetClientCommId(null, false, "C99", out count, out roles));
        }

        // Asked for all records, a client that is found is listed, with no item grid.
        [Fact]
        public void AllRecordsListTheFoundClient()
        {
            Given.Prepare();
            OracleStandIn.Load("CLIENTCODE ='C01'", Given.TextTable(new[] { "CLIENTNAME", "CLIENTCODE", "NFREEZEACCOUNT" }, new object[] { "Asha", "C01", "0" }));
            int count;
            string[] roles;

            clsZipFile list = new bllClientCommItemModification(Given.User()).GetClientCommId(null, true, "C01", out count, out roles);

            Assert.Equal("Asha", Assert.Single(Given.Unpack<modclientcommitemModification>(list, 0)).CLIENTNAME);
            Assert.Empty(Given.Unpack<modclientcommitemModificationgrd>(list, 1));
        }
    }
}
