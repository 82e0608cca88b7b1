using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary master's list and search, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryMasterTests
    {
        // A search by depository code and id compares each with its own column. (The list maps
        // columns the query doesn't select, so no row is loaded.)
        [Fact]
        public void SearchComparesTheDepositoryCodeAndIdWithTheirOwnColumns()
        {
            Given.Prepare();
            OracleStandIn.Load("from BENEFICIARYMASTER", Given.Table(new[] { "CBENDPID", "CBENDPCODE" }));

            new bllBeneficiaryMaster(Given.User()).GetBeneficiaryMaster(1, false, out int count, true, "10001", "IN300", "V", out string[] roles);

            string query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("from BENEFICIARYMASTER")).CommandText;
            Assert.Contains(" AND NLBENDPCODE = 'IN300' AND VCBENDPID= '10001' ", query);
        }
    }
}
