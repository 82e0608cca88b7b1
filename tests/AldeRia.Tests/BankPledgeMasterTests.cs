using System;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank pledgee master's save, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BankPledgeMasterTests
    {
        // A new pledgee is inserted under the user's financial year, the year its later edits are
        // matched on.
        [Fact]
        public void NewPledgeeIsStoredUnderTheFinancialYearItsEditsMatch()
        {
            Given.Prepare();

            string result = new bllBankPledgeMaster(Given.User()).BankPledgeUpdateDelete("A", "PLG01", "City Bank", 1000, "AG1", new DateTime(2026, 12, 31), "IN300", "10001", 1, 1);

            Assert.Equal("TRUE", result);
            string merge = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("MERGE")).CommandText;
            Assert.Contains("ON (NFINYEAR = 2026 AND CPLEDGEECODE = 'PLG01')", merge);
            Assert.Contains(" INSERT (CENTCD, NFINYEAR, CPLEDGEECODE,", merge);
            Assert.Contains(" VALUES ('1001',2026,'PLG01','City Bank',", merge);
        }
    }
}
