using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Screens that reach their result through the data layer and session they are built with.</summary>
    [Collection("OracleStandIn")]
    public class ScreenJoinTests
    {
        [Fact]
        public void StockRegisterFiltersByTheSignedInUsersFirm()
        {
            Given.Prepare();
            modUser user = Given.User();
            user.BranchID = "0000";

            List<string> files;
            Exception empty = Assert.Throws<Exception>(() => new bllStockReg(user).StockRegisterData(1, 1, 1, "", "", "", "", "", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 1, "", out files));

            Assert.Equal("Records Returned = 0", empty.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("client_list_debit.firm_Number = ( :pFirm )"));
        }

        [Fact]
        public void CustodianDvpListReadsClientsThenScripsByTheirAngles()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientlisttable", new DataTable());

            clsZipFile zip = new bllCustodianDVPTradeBreakup(Given.User()).getCustodialClientlisttable("C", "F", 1, 2);

            Assert.Empty(Given.Unpack<Scriplist>(zip, 1));
            Assert.Equal(new object[] { 1, 2 }, OracleStandIn.Runs.Where(r => r.CommandText == "getClientlisttable").Select(r => r["tnAngleselection"]).ToArray());
        }
    }
}
