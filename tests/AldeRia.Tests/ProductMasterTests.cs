using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The product master screen's saves, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ProductMasterTests
    {
        // A product is deleted by one run of the delete procedure and comes back as deleted.
        [Fact]
        public void DeleteRunsTheDeleteProcedureOnce()
        {
            Given.Prepare();
            string message;

            string result = new bllProductMaster(Given.User()).SetProductMaster(new GetProductMaster { CFIRMNUMBER = "1001", CFINANCIALYEAR = "2026", NPRODUCTCODE = 12 }, "D", out message);

            Assert.Equal("Successfully Record Ded", result);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_LD_DELETE_PRODUCTMASTER");
        }

        // An add whose update matches no product row is refused, not reported as saved.
        [Fact]
        public void AddThatMatchesNoRowIsRefused()
        {
            Given.Prepare();
            string message;

            Assert.Throws<Exception>(() => new bllProductMaster(Given.User()).SetProductMaster(new GetProductMaster { CFIRMNUMBER = "1001", NPRODUCTCODE = 12, CPRODUCTDESCRIPTION = "EQUITY" }, "I", out message));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("UPDATE LDPRODUCTMASTER"));
        }
    }
}
