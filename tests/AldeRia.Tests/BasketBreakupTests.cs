using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The basket break-up screen, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BasketBreakupTests
    {
        // Only the selected basket is taken: its file goes to the firm's file server before the
        // break-up, and with no server set up the row carries the server's error and nothing is
        // broken up; the basket left unselected keeps no error.
        [Fact]
        public void SelectedBasketStopsAtTheFileServerAndOthersAreLeftAlone()
        {
            Given.Prepare();
            List<ExchSpanMarginSC> baskets = new List<ExchSpanMarginSC>
            {
                new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSE", GROUPNAME = "NORMAL", GROUPCODE = "N", VALLAN = 19101, tnClearingmethod = "0",
                    COOWNCODE = "C001", TCEXCHMARGINFILE = "basket.csv", NEWFILENAME = "basket.csv", tcnstfilebasket = "Download" },
                new ExchSpanMarginSC { Nselect = false, EXCHCODE = "BSE", VALLAN = 5, tnClearingmethod = "0" }
            };

            List<ExchSpanMarginSC> back = Given.Unpack<ExchSpanMarginSC>(new bllBasketBreakup(Given.User()).getBasketBreakup(baskets, new DateTime(2026, 12, 1)), 0);

            Assert.Equal(new[] { "ERROR: FTP SETUP DETAIL NOT FOUND PLZ CHECK SETUP", null }, back.Select(b => b.ErrorFlag));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "USPGETBASKETBREAKUPDTL");
        }
    }
}
