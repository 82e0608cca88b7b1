using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Saves of the team leader, sub group, square-off terminal and prospective client masters, through their screens over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MasterSaveTests
    {
        // The team leader save hands back the data layer's own success text.
        [Fact]
        public void TeamLeaderAddReportsItsSuccessText()
        {
            Given.Prepare();
            string message;

            string result = new bllTeamLeaderMaster(Given.User()).SetTeamLeaderMaster(new FullTeamLederMaster { CFIRMNUMBER = "1001", CFINANCIALYEAR = "2026", CCODE = "TL1", CNAME = "LEAD" }, "Add", out message);

            Assert.Equal("Team Leader Master Record Has Been Added Successfully", result);
            Assert.Equal("A", Convert.ToString(Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Prc_TeamLeaderMaster")["@CCHANGE"]));
        }

        // A sub group added without an introducer code goes straight to the save procedure.
        [Fact]
        public void SubGroupAddReportsItsSuccessText()
        {
            Given.Prepare();
            string message;

            string result = new bllSubGroupMaster(Given.User()).SetSubGroupMaster(new FullFamilyMaster { CINTAC = "", COOWNCODE = "SF1", CFIBSACCT = "SUB FAM", CBRCODE = "HO" }, "Add", out message);

            Assert.Equal("Record Add Successfully", result);
            Assert.Equal("SF1", Convert.ToString(Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_INSERTTAMINDIV")["pi_OWNCODE"]));
        }

        // The exchange terminal change runs its procedure and comes back as saved.
        [Fact]
        public void SquareOffTerminalChangeIsSaved()
        {
            Given.Prepare();
            SqOffEltalioTerminalParam terminal = new SqOffEltalioTerminalParam { icfirmnumber = "1001", icexchange = "NSE", icterminalid = "T1", icNewTerminalid = "T2", icuact = "I" };

            string result = new bllSqOffEltalioTerminal(Given.User()).ExProcSqOffTermMast(terminal, "ESE");

            Assert.Equal("", result);
            Assert.Equal("T2", Convert.ToString(Assert.Single(OracleStandIn.Runs, r => r.CommandText == "LDAPL.LDPRC_ESE_SqOffEltalio_INT")["CHANGETERMINALID"]));
        }

        // Deleting a square-off book-type group removes it and inserts nothing.
        [Fact]
        public void SquareOffGroupDeleteRemovesTheGroup()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP", Given.Table(new[] { "N" }, new object[] { 1 }));

            new bllSqOffEltalioTerminal(Given.User()).ExProcSqOffTermMast(new SqOffEltalioTerminalParam { icexchange = "NSE", CINTERNALBOOKTYPECODE = "N", NPERCENTAGE = "10", icuact = "D" }, "Normal");

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.StartsWith("DELETE FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP"));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("INSERT INTO"));
        }

        // Deleting a contract charge code removes its row.
        [Fact]
        public void ContractChargeDeleteRemovesTheChargeCode()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL", Given.Table(new[] { "N" }, new object[] { 1 }));

            new bllSqOffEltalioTerminal(Given.User()).ExProcSqOffTermMast(new SqOffEltalioTerminalParam { CCHARGECODE = "CC1", icuact = "D" }, "CONTRACTCHARGES");

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.StartsWith("DELETE FROM LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL"));
        }

        // Updating a contract charge code replaces its row: the old one is deleted before the new one goes in.
        [Fact]
        public void ContractChargeUpdateReplacesTheOldRow()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL", Given.Table(new[] { "N" }, new object[] { 1 }));

            new bllSqOffEltalioTerminal(Given.User()).ExProcSqOffTermMast(new SqOffEltalioTerminalParam { CCHARGECODE = "CC1", CBANKCODE = "B1", icuact = "U" }, "CONTRACTCHARGES");

            Assert.Equal(new[] { "DELETE", "INSERT" }, OracleStandIn.Runs.Select(r => r.CommandText.Split(' ')[0]).Where(w => w == "DELETE" || w == "INSERT"));
        }

        // Editing a span shortfall charge code stores its new percentages.
        [Fact]
        public void SpanShortfallEditUpdatesThePercentages()
        {
            Given.Prepare();
            OracleStandIn.Load("Select COUNT(*) FROM TMTSPANSHORTFALLMASTER", Given.Table(new[] { "N" }, new object[] { 1 }));

            new bllSpanShortfallMasterDetails(Given.User()).SetSpanshortper(new ShortFallMasterSC { cChargeCode = "SPN1", nCashPercent = 40, nCollatralPercent = 60, nIncludePOAStock = 1 }, "E");

            Assert.Equal(40d, Convert.ToDouble(Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("UPDATE TMTSPANSHORTFALLMASTER"))["CASHPERCENT"]));
        }

        // A new prospective client runs the add procedure and comes back as saved.
        [Fact]
        public void ProspectiveClientAddIsSaved()
        {
            Given.Prepare();

            string result = new bllProspClientMast(Given.User()).ExProcProsClientMast(new ProspClientMastParam { icfirmnumber = "1001", icprospclientcode = "P1" }, "I");

            Assert.Equal("", result);
            Assert.Equal("P1", Convert.ToString(Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_LD_PROCESS_PROSPCLIENTMAST")["ICPROSPCLIENTCODE"]));
        }

        // The span shortfall detail maps each charge code's cash, collateral and POA-stock settings.
        [Fact]
        public void SpanShortfallDetailMapsTheChargeCodesSettings()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT '' AS ACTION", Given.Table(new[] { "CHARGECODE", "CASHPERCENT", "COLLATRALPERCENT", "INCLUDEPOASTOCKS" }, new object[] { "SPN1", 40d, 60d, 1d }));
            string[] roles;

            ShortFallMasterSC row = Assert.Single(Given.Unpack<ShortFallMasterSC>(new bllSpanShortfallMasterDetails(Given.User()).GetDetail("SPN1", 0, "Span", out roles), 0));

            Assert.Equal("SPN1", row.cChargeCode);
            Assert.Equal(40d, row.nCashPercent);
            Assert.Equal(60d, row.nCollatralPercent);
            Assert.Equal(1d, row.nIncludePOAStock);
        }
    }
}
