using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using beneficiarytoclient;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary-to-client pledge jobs of the 003 library (bentoclient): pledge to client, its breakup, the pledge and unpledge formulae and the pledge save, run on a logged-on session over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PledgeToClientJobTests
    {
        // On a process request, a sub-head-office user's pledge list keeps the holdings that the
        // gross details hold, matched on their depository, client, scrip and ISIN codes, and
        // limits the holdings to the user's branches.
        [Fact]
        public void PledgeToClientOfASubHeadOfficeKeepsTheRequestedHoldingsOfItsBranches()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "01";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            DateTime day = new DateTime(2019, 6, 3), from = new DateTime(2019, 4, 1), to = new DateTime(2020, 3, 31);
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "miDataFrom", "miDataTo", "miTradedFrom", "miTradedTo", "mdPayout" },
                new object[] { from, to, from, to, to }));
            OracleStandIn.Load("from dpmaster", Given.Table(new[] { "dpid" }, new object[] { "IN300214" }));
            OracleStandIn.Load("0 miDonotsquareoff", Given.TextTable(new[] { "miDpid", "miClientid", "miScripcode", "mqIsin", "miBenbranchcode", "miBenpartycode001" },
                new object[] { "IN300214", "10000001", "RELIANCE", "INE002A01018", "0", "0" },
                new object[] { "IN300214", "10000002", "INFY", "INE009A01021", "0", "0" }));
            OracleStandIn.Load("t.miBranchcode miBenBranchcode", Given.TextTable(new[] { "miDpid", "miClientid", "miScripcode", "mqIsin", "miBenBranchcode" },
                new object[] { "IN300214", "10000001", "RELIANCE", "INE002A01018", "12" }));

            DataSet pledges = new bentoclient().Pledgetoclient(1, 3, day, day, 0, 0, day, day, day, day, day, "", 0, 0, 0, 0, "", 1, session,
                "'IN300214'", "", "", 0, "", 0, new ldclasslibrary(), new ldclasslibrary(), day, 0, "", 0, 0);

            Assert.True(pledges != null, session.gcErrormessage);
            DataRow kept = Assert.Single(pledges.Tables[0].Rows.Cast<DataRow>());
            Assert.Equal("10000001", kept["miClientid"]);
            Assert.Equal("12", kept["miBenpartycode001"]);
            Assert.Contains(" and  (t.miBranchcode in ('B01','B02')) ", OracleStandIn.Runs.Single(r => r.CommandText.Contains("0 miDonotsquareoff")).CommandText);
        }

        // The pledge formula counts each entity's holders on its ISIN and depository, and the
        // unpledge formula marks each listed holding with the close rate of its security on its
        // depository.
        [Fact]
        public void PledgeAndUnpledgeFormulaeMatchEachRowOnItsSecurityAndDepository()
        {
            ldclasslibrary session = LoggedOnSession();
            DateTime day = new DateTime(2019, 6, 3);
            string entities = XmlFile(Given.Table(new[] { "favourof", "iin", "dp", "nofholders" },
                new object[] { "ASHA", "INE002A01018", "IN300214", 0 }), "Entity");
            OracleStandIn.Load("ucc.includebenmargin", Given.Table(new[] { "iin", "fromdpid", "balqty" },
                new object[] { "INE002A01018", "IN300214", 250 }));

            DataSet pledge = new bentoclient().bentobenexchangepledgeformula(day, day, day, "PL1", "IN300214", "12345678", 1000, session, entities, 1, "N", day);

            Assert.True(pledge != null, session.gcErrormessage);
            Assert.Equal(250, pledge.Tables["Entity"].Rows[0]["nofholders"]);

            session = LoggedOnSession();
            string holdings = XmlFile(Given.Table(new[] { "selected", "securitiescode", "unpledgedate", "launchfromdpcode", "dpcode", "clicode1" },
                new object[] { 0m, "500325", day, "12345678", "10000001", "C001" }), "benxml");
            OracleStandIn.Load("tmpbtc.closerate as dayupperband", Given.Table(new[] { "securitiescode", "dpcode", "dayupperband" },
                new object[] { "500325", "10000001", 2450.5m }));

            DataSet unpledge = new bentoclient().bentobenexchangeunpledgeformula(day, day, day, "PL1", "IN300214", "12345678", 1000, session, holdings, 1, "N", day);

            Assert.True(unpledge != null, session.gcErrormessage);
            Assert.Equal(2450.5m, unpledge.Tables["benxml"].Rows[0]["selected"]);
        }

        // The breakup stores each row's branch id, branch code, client id and number in their own
        // columns of HEAD23_tmp, then reads the firm's header for both header tables.
        [Fact]
        public void PledgeToClientBreakupStoresEachValueInItsOwnColumnAndReadsTheFirmsHeader()
        {
            ldclasslibrary session = LoggedOnSession();
            string file = XmlFile(Given.Table(new[] { "Varnumber", "varbranchid", "varbranchcode", "varclientid", "noofmembers" },
                new object[] { "V1", "BR01", "B01", "C001", 3.0 }), "breakup");

            DataSet breakup = new bentoclient().Pledgetoclientbreakup(session, file);

            Assert.True(breakup != null, session.gcErrormessage);
            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO HEAD23_tmp (varbranchid,varbranchcode,varbenfclient,varclientid,"));
            Assert.Equal(new[] { "BR01" }, (string[])insert["varnumber"]);
            Assert.Equal(new[] { "B01" }, (string[])insert["varbranchcode"]);
            Assert.Equal(new[] { "V1" }, (string[])insert["varbenfclient"]);
            Assert.Equal(new[] { "C001" }, (string[])insert["varclientid"]);
            Assert.Equal(2, OracleStandIn.Runs.Count(r => r.CommandText.EndsWith(" FROM OPMST where OPMST.firmnumber = :firmnumber")));
        }

        // The pledge save writes each demand row's creation date in the form of its to_date mask,
        // whatever the culture's short date.
        [Fact]
        public void PledgeSaveWritesTheCreationDateInTheMasksFormUnderAnyCulture()
        {
            ldclasslibrary session = LoggedOnSession();
            string pledges = XmlFile(Given.Table(new[] { "nCurrentDue", "cLoanCode", "cLoanNo", "cAccountCode", "cepname", "cTransactionNo",
                "cTransactionType", "nRepaymentMode", "nBnKHousholdId", "nSrno", "nIsRepaymentIsDerived" },
                new object[] { 1500.0, "LC1", "LN1", "A001", "ASHA", "T1", "D", "1", 7L, 1L, 0 }), "pledge");
            string repledges = XmlFile(Given.Table(new[] { "nCurrentDue" }), "repledge");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            string saved;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                saved = new bentoclient().SavePledgetoclient(pledges, repledges, session, new DateTime(2019, 6, 3), "10.0.0.7", "");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.True(saved == "1", session.gcErrormessage);
            Assert.Contains(" to_date('01/01/1753','dd/mm/yyyy'), ", OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO phygeneratedemand")).CommandText);
        }

        // Pledge to client looks its depositories up with each id of the given list as a quoted
        // code, so a plain comma list of ids finds the same depositories as a quoted one.
        [Fact]
        public void PledgeToClientLooksUpEachDepositoryOfThePlainListAsAQuotedCode()
        {
            ldclasslibrary session = LoggedOnSession();
            DateTime day = new DateTime(2019, 6, 3), from = new DateTime(2019, 4, 1), to = new DateTime(2020, 3, 31);
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "miDataFrom", "miDataTo", "miTradedFrom", "miTradedTo", "mdPayout" },
                new object[] { from, to, from, to, to }));

            new bentoclient().Pledgetoclient(1, 3, day, day, 0, 0, day, day, day, day, day, "", 0, 0, 0, 0, "", 1, session,
                "IN300214,IN302679", "", "", 0, "", 0, new ldclasslibrary(), new ldclasslibrary(), day, 0, "", 0, 0);

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.EndsWith("from dpmaster where dpid in ('IN300214','IN302679')"));
        }
    }
}
