using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The eKYC helper file screen's save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class EkycHelperFileTests
    {
        // A new entry takes the number after the highest one under its parent and is inserted in one
        // transaction for the signed-in firm.
        [Fact]
        public void AddedEntryTakesTheNextNumberUnderItsParent()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT nvl(MAX(NID),0) FROM ODSLIVE.EKYCUTILITYFILE", Given.Table(new[] { "MAXNID" }, new object[] { 7m }));
            bllEkycHelperfile screen = new bllEkycHelperfile(Given.User());

            string status = screen.saveEkychelperfiledetails(new Ekychelperfiledetails
            {
                cUserAction = AldeRia.dalEkycHelperfile.Properties.Resources.USER_ACTION_ADD,
                NPARENTID = 3, COPTION = "DOCUMENTTYPE", CSUBOPTION = "PAN", CDESCRIPTION = "PAN card"
            });

            Assert.Equal("00", status);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO ODSLIVE.EKYCUTILITYFILE"));
            Assert.Equal("8", Convert.ToString(insert["NID"]));
            Assert.Equal("1001", Convert.ToString(insert["NFIRM_NO"]));
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "COMMIT");
        }
    }
}
