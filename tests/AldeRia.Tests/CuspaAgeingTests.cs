using System;
using System.Data;
using System.Linq;
using DAL;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The CUSPA ageing of the calculation library (dalLDClassLibrary.CuspaAgeing with the operator's session).</summary>
    [Collection("OracleStandIn")]
    public class CuspaAgeingTests
    {
        // A sub-branch operator with a family filter sees only the entries of his branches and
        // families.
        [Fact]
        public void SubBranchOperatorAgeingReadsOnlyHisBranchesAndFamilies()
        {
            Given.Prepare();
            ldclasslibrary session = new ldclasslibrary();
            Assert.StartsWith("00", session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0));
            session.gcBranchid = "S01";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            session.gnFamilyfilter = 1;
            session.gaSubbranchcode = new[] { "F1" };
            OracleStandIn.Load("from firm_mast", Given.Table(new[] { "FINA_YEAR" }, new object[] { 5 }));
            string sebiDate, cashDate, foDate;
            DataTable picks;

            new dalLDClassLibrary(Given.User()).CuspaAgeing(1, 1, "", "", new DateTime(2019, 6, 3), session, 0,
                30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360, 0, out sebiDate, out cashDate, out foDate, new DateTime(2019, 6, 3), out picks);

            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("FROM ACCOUNT_ARTXN AT")).CommandText;
            Assert.Contains("and at.branchcode in (Select branch_code from branch_master where ((BRANCH_CODE = 'B01') or (BRANCH_CODE = 'B02'))) and (( FAMILY = 'F1'))", sql);
        }
    }
}
