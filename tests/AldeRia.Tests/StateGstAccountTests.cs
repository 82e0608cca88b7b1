using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The hierarchy master's state GST accounts save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class StateGstAccountTests
    {
        // Deleting a commodity's state GST accounts removes them for the commodity and exchange
        // and copies none in; the save reports the action done.
        [Fact]
        public void DeleteRemovesTheCommoditysAccountsAndReportsIt()
        {
            Given.Prepare();

            string status = new bllHirerchymaster(Given.User()).SaveStateGstAcc(new modStateGstAcc
            {
                tcOptionName = "STATE", cUserAction = "Delete", CCOMMODITYITEM = "GOLD", CEXCHANGECODE = "MCX"
            });

            Assert.Equal("Record Deleted Successfully", status);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.StartsWith("Delete from GSTACC WHERE CCOMMODITYITEM = :cCommodityItem"));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO GSTACC"));
        }

        // Updating a state GST account of an account type saves it through the procedure and
        // leaves it in place: the row is not deleted after the save.
        [Fact]
        public void UpdateOfAnAccountTypesAccountKeepsTheSavedRow()
        {
            Given.Prepare();

            string status = new bllHirerchymaster(Given.User()).SaveStateGstAcc(new modStateGstAcc
            {
                tcOptionName = "GST", cUserAction = "Update", cState = "MAHARASHTRA", cAccCode = "GST01", nAccType = 2
            });

            Assert.Equal("Record Updated Successfully", status);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "SP_NSTATEGSTACCINSERTUPDATE");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.StartsWith("Delete FROM StateGstAcc"));
        }
    }
}
