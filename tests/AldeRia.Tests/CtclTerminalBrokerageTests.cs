/*
 * Tests BLLCTCLTerminalBrok against canned Oracle results. Each test calls Prepare and loads
 * tables, each keyed by a piece of the query text it answers. It then calls the business method
 * and checks either the parts unpacked from the returned zip or the commands OracleStandIn
 * recorded.
 */
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The CTCL terminal brokerage screen's masters: products and branches, over the columns their queries select.</summary>
    [Collection("OracleStandIn")]
    public class CtclTerminalBrokerageTests
    {
        [Fact]
        public void MastersListTheFirmsProductsThenItsBranches()
        {
            Prepare();
            // The column names must be the ones the product query selects, because the rows are
            // mapped onto GetProductMaster by those names.
            OracleStandIn.Load("FROM  prodmast", Table(new[] { "prfi_firm", "prfi_product", "prfi_descript", "prfi_prodgrp", "prfi_display" },
                new object[] { "1001", 7, "Equity delivery", "EQ", "Y" }));
            OracleStandIn.Load("FROM msajag.syblogin", Table(new[] { "mart_firm", "msbr_branchcode", "msbr_name", "msbr_messcode", "msbr_emailid" },
                new object[] { "1001", "BR01", "Fort branch", "M1", "fort@example.com" }));

            // Both filters are empty. The zip carries the product list at index 0 and the branch
            // list at index 1, as the two unpacks below read them.
            clsZipFile zip = new BLLCTCLTerminalBrok(User()).getMasterDetails("", "");

            GetProductMaster product = Assert.Single(Unpack<GetProductMaster>(zip, 0));
            Assert.Equal(7, product.NPRODUCTCODE);
            Assert.Equal("Equity delivery", product.CPRODUCTDESCRIPTION);
            GetBranchMaster branch = Assert.Single(Unpack<GetBranchMaster>(zip, 1));
            Assert.Equal(new[] { "BR01", "Fort branch" }, new[] { branch.BRANCHCODE, branch.BRANCHNAME });
        }

        // A request row the save cannot update undoes the rows updated before it.
        [Fact]
        public void PayoutRequestSaveRollsBackWhenARowFails()
        {
            Prepare();
            string error = "";

            // Rows are split by $$ and fields by ||. The first row has three fields and the second
            // only two, and the save must throw on the second row.
            Assert.ThrowsAny<System.Exception>(() => new BLLCTCLTerminalBrok(User()).SaveChangePymtReqStatus("U1||C9||11-Dec-2026$$U2||C7$$", ref error));

            string[] runs = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            // Exactly one UPDATE ran before the failure. The ROLLBACK has to undo it, and no
            // COMMIT may appear among the recorded runs.
            Assert.Single(runs, t => t.Contains("UPDATE ldmi.TBL_PAYOUT_REQ_AUTH"));
            Assert.Contains("ROLLBACK", runs);
            Assert.DoesNotContain("COMMIT", runs);
        }
    }
}
