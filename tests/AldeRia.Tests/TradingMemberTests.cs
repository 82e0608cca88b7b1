using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The trading member master's list and save, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class TradingMemberTests
    {
        // The list maps the trading members LDTRADINGMEMBER holds: exchange, member code, the
        // member's client code and its name.
        [Fact]
        public void TradingMemberListMapsTheMembersRows()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM LDTRADINGMEMBER A", Given.Table(new[] { "ICEXCHCODE", "ICTMCODE", "ICTMCLICODE", "ICTMTMNAME" }, new object[] { "NSE", "TM01", "CL9", "ACME BROKING" }));
            string[] roles;

            List<GetTradingMember> list = Given.Unpack<GetTradingMember>(new bllTradingmemberMaster(Given.User()).getTradingmemberMaster(out roles), 0);

            GetTradingMember member = Assert.Single(list);
            Assert.Equal("NSE", member.Exchcode);
            Assert.Equal("TM01", member.Tmcode);
            Assert.Equal("CL9", member.Tmclicode);
            Assert.Equal("ACME BROKING", member.ClientName);
        }

        // A save the procedure takes is reported as saved, not thrown as an error.
        [Fact]
        public void TradingMemberSaveRunsTheProcedure()
        {
            Given.Prepare();
            TradingMemberParam member = new TradingMemberParam { icfirmnumber = "1001", inFinancialyear = "2026", icExchcode = "NSE", icTmcode = "TM01", icTmclicode = "CL9", icClientcode = "C1", icuact = "I" };

            string message = new bllTradingmemberMaster(Given.User()).ExProcTradingmemberMast(member, "I");

            Assert.Equal("", message);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "LDPROC_TRADINGMEMBER");
            Assert.Equal("TM01", Convert.ToString(run["ICTMCODE"]));
        }
    }
}
