using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>
    /// Jobs of the 003 libraries that read the set-up or settlement master first (Intersettle,
    /// Derposprofitloss, ...), run on a logged-on session over the Oracle stand-in.
    /// </summary>
    [Collection("OracleStandIn")]
    public class JalletroJobTests3
    {
        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows.Length > 0 && rows[0][i] != null ? rows[0][i].GetType() : typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static ldclasslibrary LoggedOnSession()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = new ldclasslibrary();
            Assert.StartsWith("00", session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0));
            session.gcBranchid = "H1B0001";
            session.gcBranchcode = "B01";
            return session;
        }

        private static string TempFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalletro3-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        private static string XmlFile(DataTable table, string name)
        {
            table.TableName = name;
            string file = TempFile(name + ".xml");
            table.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }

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
    }
}
