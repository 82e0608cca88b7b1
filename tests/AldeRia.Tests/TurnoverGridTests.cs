using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The turnover grid the turnover screen builds from its client table.</summary>
    [Collection("OracleStandIn")]
    public class TurnoverGridTests
    {
        // A volume the row holds as zero is left without a value; the others are carried over.
        [Fact]
        public void TurnoverGridLeavesZeroVolumesEmpty()
        {
            DataTable rows = Given.TextTable(new[] { "CLIENTCODE", "CLIENTNAME", "CBRANCHCODE", "nDelVOL", "nTOTALVOL" },
                new object[] { "C001", "ASHA", "B01", "0", "1500" });

            List<ModTurnoverGridDeSC> grid = new bllTurnoverdetails(Given.User()).FillTurnSc(rows);

            Assert.Equal("C001", grid[0].CCLIENTCODE);
            Assert.Equal("B01", grid[0].CBRANCHCODE);
            Assert.Null(grid[0].NDELVOL);
            Assert.Equal(1500, grid[0].NTOTALVOL);
            Assert.Null(new bllTurnoverdetails(Given.User()).FillTurnSc(null));
        }

        // The SEBI MTF client list runs through the library's client query and takes its
        // "Returned Records" status as a good run.
        [Fact]
        public void SebiMtfClientListGivesTheLibrarysClients()
        {
            Given.Prepare();
            Oracle.ManagedDataAccess.Client.OracleStandIn.Load("from client c", Given.TextTable(
                new[] { "clientcode", "clientname", "pan", "InvType", "emailid", "CCEmailId", "BMEmailId" },
                new object[] { "C001", "ASHA", "ABCDE1234F", "I", "a@b.in", "", "" }));
            modUser user = Given.User();
            user.BranchID = "HO";

            List<getClientlisttable> clients = Given.Unpack<getClientlisttable>(new bllTurnoverdetails(user).getSEBIMTFClientlist(
                new ModClientlist { tnAngleselection = 1, tcOrdercriteria = "clientcode", tcFirmFilter = "1", tdTransactiondate = System.DateTime.Today }));

            Assert.Equal("C001", Assert.Single(clients).clientcode);
        }
    }
}
