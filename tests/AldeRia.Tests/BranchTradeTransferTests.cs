/*
 * Tests bllAutoBrTransTransfer.getOFSTrntrfdet, which reads the OFS trades of every chosen
 * settlement through USP_GET_OFSTRANDET and returns them zipped. The test loads one row for that
 * procedure and asks for two settlements. It then checks the trades unpacked from the zip, how one
 * trade's fields are mapped, and the settlement number each run of the procedure was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The automatic branch trade transfer: the OFS trades of the settlements chosen.</summary>
    [Collection("OracleStandIn")]
    public class BranchTradeTransferTests
    {
        [Fact]
        public void OfsTradesAreReadForEachSettlementAndComeBackUnedited()
        {
            Given.Prepare();
            string[] columns = { "CCLIENTCODE", "CCLIENTNAME", "CSCRIPCODE", "CSCRIPNAME", "DSAUDADATE", "DDTOFTRAN", "CEXCHCODE", "CGROUPCODE",
                "CDPCODE", "CDPID", "NVALLAN", "NQUANTITY", "NMARKET", "NNETRATE", "NACCEPTEDQTY", "NRUNQTY", "NSUMQTY", "CKEYCLIENTCODE",
                "CFAMILYCODE", "CBRANCHCODE", "CTERMCODE", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE", "CSUBFAMILY",
                "CTRFBRANCH", "CLEAREXCHCODE", "CLEARBOOKTYPECODE", "NCLEARVALLAN" };
            DateTime day = new DateTime(2026, 12, 1);
            // The same loaded row answers every call of the procedure, so two settlements yield
            // two identical trades.
            OracleStandIn.Load("USP_GET_OFSTRANDET", Given.Table(columns, new object[] { "C001", "Client One", "500325", "RELIANCE", day, day,
                "NSE", "OFS", "IN300", "1234", 7, 10d, 2500d, 2490d, 8d, 4.6d, 9d, "K1", "FAM", "BR1", "T1", "D1", "TL", "I1", "R1", "SF",
                "BR2", "NSE", "N", 8 }));
            var settlements = new List<getSettlementMaster>
            {
                new getSettlementMaster { EXCHCODE = "NSE", GROUPCODE = "OFS", VALLAN = "2026101" },
                new getSettlementMaster { EXCHCODE = "NSE", GROUPCODE = "OFS", VALLAN = "2026102" }
            };

            clsZipFile zip = new bllAutoBrTransTransfer(Given.User()).getOFSTrntrfdet(settlements, day, "C001", "500325", "B", "FIFO");

            List<ModOFSTransTransfer> trades = Given.Unpack<ModOFSTransTransfer>(zip);
            Assert.Equal(2, trades.Count);
            ModOFSTransTransfer trade = trades[0];
            // The CTRFBRANCH column feeds CTrfBRANCHCODE, and every trade starts out marked
            // NotEdited.
            Assert.Equal("BR2", trade.CTrfBRANCHCODE);
            Assert.Equal("NotEdited", trade._RowState);
            // NRUNQTY is 4.6 in the row but comes back as 5, so the run quantity is rounded to a
            // whole number on its way into the model.
            Assert.Equal(5d, trade.NRUNQTY);
            // There is one run per settlement, in list order, and each run carries that
            // settlement's VALLAN as ICVALLAN.
            Assert.Equal(new object[] { "2026101", "2026102" },
                OracleStandIn.Runs.Where(r => r.CommandText == "USP_GET_OFSTRANDET").Select(r => r["ICVALLAN"]).ToArray());
        }
    }
}
