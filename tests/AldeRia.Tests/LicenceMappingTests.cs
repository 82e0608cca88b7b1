using System.IO;
using System.Linq;
using AldeRia.Branch;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The licence mapping check that BLL's login runs (bllUserConfig).</summary>
    [Collection("OracleStandIn")]
    public class LicenceMappingTests
    {
        static LicenceMappingTests()
        {
            // The check appends its log to the download folder; a front end creates that folder.
            Directory.CreateDirectory(bllBase.getDownloadPath());
        }

        // Called as bllUserConfig calls it: branch map, firm number, database name, company name,
        // licence value.
        private static bool Check(string firm, string db, string company = "", string branches = "HO,BR1")
        {
            return new MappingDet().SecurityCheck(branches, firm, db, company, "");
        }

        [Fact]
        public void LoginCheckAllowsListedGroupOnItsDatabaseAndRefusesUnlistedFirm()
        {
            Assert.True(Check("ARNZ3", "NNV1_NZARIAWAPP"));
            Assert.False(Check("ARNZ3", "NNV1_OTHERAPP"));
            Assert.False(Check("XXNZ", "NNV1_NZARIAWAPP"));

            string log = string.Concat(Directory.GetFiles(bllBase.getDownloadPath()).Select(File.ReadAllText));
            Assert.Contains("XXNZ  HO,BR1", log);
        }

        [Theory]
        [InlineData("RL", "", true)]      // empty name: "RL" keeps its own rule
        [InlineData("RL", "X", false)]    // "RLX" is listed nowhere
        public void CompanyNameSuffixSelectsTheRule(string firm, string company, bool allowed)
        {
            Assert.Equal(allowed, Check(firm, "NNV1_ARIWAYUSAAPP", company));
        }

        [Fact]
        public void ListedDatabaseNameOverridesFirmCodeExactlyAsWritten()
        {
            Assert.True(Check("XXNZ", "EMP_NO"));
            Assert.False(Check("XXNZ", "emp_no"));
        }
    }
}
