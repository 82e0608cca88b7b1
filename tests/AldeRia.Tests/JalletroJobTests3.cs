using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>The rows, session and files the 003 job tests (3, 4, 5) start from.</summary>
    internal static class JalletroJob
    {
        public static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows.Length > 0 && rows[0][i] != null ? rows[0][i].GetType() : typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        public static ldclasslibrary LoggedOnSession()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = new ldclasslibrary();
            Assert.StartsWith("00", session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0));
            session.gcBranchid = "H1B0001";
            session.gcBranchcode = "B01";
            session.gcUserid = "OPER1";
            return session;
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalletro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string XmlFile(DataTable table, string name)
        {
            table.TableName = name;
            string file = Path.Combine(TempFolder(), name + ".xml");
            table.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }
    }

    /// <summary>
    /// Jobs of the 003 libraries that read the set-up or settlement master first (Intersettle,
    /// Derposprofitloss, directpayout, ...), run on a logged-on session over the Oracle stand-in.
    /// </summary>
    [Collection("OracleStandIn")]
    public class JalletroJobTests3
    {
        [Fact]
        public void PledgeMarketPriceCopiesThePricesAndWritesTheFilesValuesOntoTheAssetsInOneTransaction()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from setupparameters", Table(new[] { "BEGINDATE" }, new object[] { new DateTime(2019, 4, 1) }));
            string file = XmlFile(Table(new[] { "FK_INSTRUCTIONID", "FK_ASSETID", "SSN_REF", "PLEDGEE", "MSB_REF", "PLEDGER_ACCTNO", "ISSUECODE", "MARKETVALUE_DATE", "MARKETVALUE" },
                new object[] { 11L, 101L, "S1", "BANK1", "M1", "A1", "INE1", new DateTime(2019, 5, 31), 250.5 },
                new object[] { 12L, 102L, "S2", "BANK1", "M2", "A2", "INE2", new DateTime(2019, 5, 31), 99.0 }), "PLEDGE");

            Assert.True(new Intersettle.HoldandIntersettle().Changeinprocessstatusadd(session, file, 1, "PLED07"), session.gcErrormessage);

            OracleRun copy = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE"));
            Assert.Equal(new[] { 11L, 12L }, (long[])copy["par_Fk_Instructionid"]);
            Assert.Equal(new[] { 101L, 102L }, (long[])copy["par_Fk_ASSETID"]);
            Assert.Contains("STEPINCODE='PLED07'", copy.CommandText);
            Assert.Contains("fk_firmid='FIRM01'", copy.CommandText);
            OracleRun assets = OracleStandIn.Runs.Single(r => r.CommandText.Contains("merge into ALDERIA.Broker_pledge_msb_asset"));
            Assert.Equal(new[] { 250.5, 99.0 }, (double[])assets["par_MARKETVALUE"]);
            Assert.Equal(new[] { "INE1", "INE2" }, (string[])assets["par_STEPINCODE"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            session = LoggedOnSession();
            Assert.False(new Intersettle.HoldandIntersettle().Changeinprocessstatusadd(session, file + ".missing", 1, "PLED07"));
            Assert.StartsWith("(Error -4665050)", session.gcErrormessage);
        }

        [Fact]
        public void DerivativePositionSummaryWritesTheViolationMailOfEachClientInDebit()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Table(new[] { "DFIRSTDAY", "DLASTDAY" },
                new object[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 7) }));
            OracleStandIn.Load("ACT_VIOLATION_FROM_EMAIL_DESC FROM", Table(new[] { "ACT_VIOLATION_FROM_EMAIL_DESC" }, new object[] { "RISK-DESK" }));
            OracleStandIn.Load("LDINVDATA.CONFIGDBTABLE", Table(new[] { "NVALUE", "BODYCONTENT" }, new object[] { 5m, "" }));
            OracleStandIn.Load("R.ACCODE CCD", Table(new[] { "CCD", "PBNAME", "BRKUP", "RAMNT", "ROAMNT", "BODYCONTENT" },
                new object[] { "C001", " ASHA ", "STT", 1500.5m, 0m, "" }, new object[] { "C002", "RAVI", "STT", 0m, 0m, "" }));

            DataTable summary = new Derposprofitloss.derivatives().derpossummary(1, "NSEFO", "FO", 19101, new DateTime(2019, 6, 3), "", 1, "", 0,
                new DateTime(2019, 4, 1), 0, false, 0, 0, "", 0, 0, 0, 0, session, " = '19101'", session, 0, DateTime.Today, 0, 0, 0, new DateTime(2019, 6, 3));

            Assert.True(summary != null, session.gcErrormessage);
            Assert.Equal("OK2", session.gcErrormessage);
            Assert.Equal("INTV#ASHASUM(NBRKAMT)#1500.5SUM(NBRKAMT)##RISK~DESK#SUM(NBRKAMT)", summary.Rows[0]["BODYCONTENT"]);
            Assert.Equal("", summary.Rows[1]["BODYCONTENT"]);
            OracleRun settlement = OracleStandIn.Runs.First();
            Assert.Equal("NSEFO", settlement["exchangecode"]);
            Assert.Equal(19101, settlement["settlementno"]);
            OracleRun positions = OracleStandIn.Runs.Last();
            Assert.Equal("NSE3", positions["EXCHCODE3"]);
            Assert.Contains("TRIM(TRD.NPOSTNO)  = '19101'", positions.CommandText);
            Assert.Contains("T.BRANCHCODE = 'B01'", positions.CommandText);

            session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Table(new[] { "DFIRSTDAY", "DLASTDAY" },
                new object[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 7) }));
            Assert.Null(new Derposprofitloss.derivatives().derpossummary(1, "NSEFO", "FO", 19101, new DateTime(2019, 6, 10), "", 1, "", 0,
                new DateTime(2019, 4, 1), 0, false, 0, 0, "", 0, 0, 0, 0, session, " = '19101'", session, 0, DateTime.Today, 0, 0, 0, DateTime.Today));
            Assert.Equal("Transaction date cannot be Later than Last day for the settlement", session.gcErrormessage);
        }

        [Fact]
        public void DirectPayoutReleasesEachClientsHoldingsUpToItsCreditAndPartlyTheLastOne()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from setupparameters", Table(new[] { "YRSTART", "YREND" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            OracleStandIn.Load("SUM(LEDGERBALANCE) AS TOTTRANS", Table(new[] { "PARTYCODE", "TOTTRANS" }, new object[] { "C001", 1000m }));
            string[] columns = { "partycode", "branchcode", "scripcode", "holddelqty", "netdelqty", "tldgbal", "fobsegment", "balfacvalue", "balqty", "qdelbmargin", "netdelqtyid" };
            string holdings = XmlFile(Table(columns,
                new object[] { "C001", "B01", "INFY", 10d, 0d, 5d, "CLN", 60d, 10d, 0d, 1 },
                new object[] { "C001", "B01", "TCS", 10d, 0d, 5d, "CLN", 60d, 10d, 0d, 2 },
                new object[] { "C002", "B01", "WIPRO", 4d, 0d, 5d, "CLN", 10d, 4d, 0d, 3 }), "HOLDING");
            string branches = XmlFile(Table(new[] { "branchcode", "qdelbmargin", "overridequeue" }, new object[] { "B01", 0, 0 }), "BRANCH");

            DataSet payout = new directpayout.directpayout().Autobenformula(1, 1, new DateTime(2019, 6, 3), new DateTime(2019, 6, 3), new DateTime(2019, 6, 3),
                0, "", "SQL-TRANS", 1, 0, 0, "", 1, "", session, "", 0, "", session, 0, 1, holdings, 0, branches, 0);

            Assert.True(payout != null, session.gcErrormessage);
            Assert.Equal("OK 1", session.gcErrormessage);
            DataTable released = payout.Tables[0];
            Assert.Equal(new[] { "WIPRO", "TCS", "INFY" }, released.Rows.Cast<DataRow>().Select(r => (string)r["scripcode"]));
            Assert.Equal(new[] { 0d, 6d, 10d }, released.Rows.Cast<DataRow>().Select(r => (double)r["netdelqty"]));
            Assert.Contains("AND FIRMNUMBER IN ('FIRM01')", OracleStandIn.Runs.Last().CommandText);

            session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from setupparameters", Table(new[] { "YRSTART", "YREND" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            Assert.Null(new directpayout.directpayout().Autobenformula(1, 1, new DateTime(2019, 6, 3), new DateTime(2019, 6, 3), new DateTime(2020, 6, 3),
                0, "", "SQL-TRANS", 1, 0, 0, "", 1, "", session, "", 0, "", session, 0, 1, holdings, 0, branches, 0));
            Assert.Equal("To Date does not fall between the current financial year.", session.gcErrormessage);
        }
    }
}
