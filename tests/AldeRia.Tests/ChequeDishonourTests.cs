using System;
using System.Data;
using System.Linq;
using chequeprint;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The cheque dishonour report of the cheque print library, for a branch user's session.</summary>
    [Collection("OracleStandIn")]
    public class ChequeDishonourTests
    {
        // An unauthorised cheque gets the firm's cheque layout with its amount and bank filled in
        // where the layout marks them; the report counts the cheques in its message.
        [Fact]
        public void DishonouredChequeGetsTheFirmsLayoutFilledIn()
        {
            ldclasslibrary session = JalletroJob.LoggedOnSession();
            OracleStandIn.Load("from gd_gparam", Table(new[] { "UT_FIRMLOGO", "param_frmyear", "param_toyear" },
                new object[] { "Pay XXAMTXX\n to XXNAMEXX\n", new DateTime(2026, 4, 1), new DateTime(2027, 3, 31) }));
            OracleStandIn.Load("from gd_gcompany", Table(new[] { "UT_COMPDESC", "cl_defn" }, new object[] { "Firm", 5 }));
            OracleStandIn.Load("FROM acc_payrecon", Table(
                new[] { "UT_AMT", "ut_printed", "ut_fname", "ut_lname", "ut_add1", "ut_add2", "ut_autho", "ut_firmcode", "ut_chqdt", "ut_bankadd1", "UT_FIRMLOGO" },
                new object[] { 1500.0, 0, "Asha", "Rao", "1 Road", "Pune", "F", "1001", "05/05/2026", "HDFC", "" }));

            DataTable rows = new Cqprint().Chequedishonour(session, new DateTime(2026, 5, 1), new DateTime(2026, 5, 31), "");

            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("Pay 1500 to HDFC", Convert.ToString(rows.Rows[0]["UT_FIRMLOGO"]));
            Assert.Equal("Report Generated SuccessFully. No Of Records - 1", session.gcErrormessage);
        }

        // A CDSL selection that carries no flags part still runs the early pay-in funds report,
        // with the CDSL date and consolidate value it gives.
        [Fact]
        public void CdslSelectionWithoutItsFlagsRunsTheEarlyPayInFunds()
        {
            Prepare();
            OracleStandIn.Load("Epifunds", Table(new[] { "CCLIENTCODE" }, new object[] { "C1" }));

            DataTable rows = new DAL.dalChequesDishonour(User()).GetVarMarginDetails(new DateTime(2026, 5, 1), new DateTime(2026, 5, 31), "CDSL||01/05/2026||1||2||Z");

            Assert.Equal("C1", Convert.ToString(Assert.Single(rows.Rows.Cast<DataRow>())["CCLIENTCODE"]));
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Epifunds");
            Assert.Equal("01/05/2026", Convert.ToString(run["tcCdsldate"]));
            Assert.Equal(1, Convert.ToInt32(run["tnConsolidate"]));
        }
    }
}
