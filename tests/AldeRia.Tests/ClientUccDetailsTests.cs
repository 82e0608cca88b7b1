using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client UCC screen's central KYC details and its look-up lists.</summary>
    [Collection("OracleStandIn")]
    public class ClientUccDetailsTests
    {
        // The KYC details are read for the log id from the add-on database's procedure; a column
        // the procedure leaves out gives its field the empty text.
        [Fact]
        public void KycDetailsAreReadForTheLogIdAndAMissingColumnIsEmpty()
        {
            Given.Prepare();
            DateTime declared = new DateTime(2026, 11, 30);
            OracleStandIn.Load("USP_SELECT_UCC_KYC_DETAILS", Given.Table(
                new[] { "CActHolderTypeFlag", "cCountryofResi", "dtDeclaration", "dtDeclarationFH", "dtIpvDateFH", "dtDeclarationSH", "dtIpvDateSH" },
                new object[] { "I", "IN", declared, declared, declared, declared, declared }));

            CentralKycDetailsSC kyc = new bllCliUccDetails(Given.User()).GetUCCDetails(new CentralKycDetailsSC { CkycLogUid = "LOG77" });

            Assert.Equal("I", kyc.CActHolderTypeFlag);
            Assert.Equal("IN", kyc.cCountryofResi);
            Assert.Equal(declared, kyc.dtdeclaration);
            Assert.Equal("", kyc.CAccountType);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "CloudAddOnScheme.USP_SELECT_UCC_KYC_DETAILS");
            Assert.Equal("LOG77", run.Parameters.Single(p => p.ParameterName == "LANRATOR_CKYC_DATA_LOG_U_ID").Value);
        }

        // The country list is read once and then kept: a second call asks the database nothing.
        [Fact]
        public void CountryListIsReadOnceAndKept()
        {
            Given.Prepare();
            OracleStandIn.Load("getCountryLookup", Given.TextTable(new[] { "CCOUNTRYCODE", "CCOUNTRYDESC" }, new object[] { "IN", "INDIA" }, new object[] { "SG", "SINGAPORE" }));

            List<CountryLookupSC> first = new bllCliUccDetails(Given.User()).getCountryLookup();
            List<CountryLookupSC> second = new bllCliUccDetails(Given.User()).getCountryLookup();

            Assert.Equal(new[] { "IN", "SG" }, first.Select(c => c.CCOUNTRYCODE));
            Assert.Equal("SINGAPORE", first[1].CCOUNTRYDESC);
            Assert.Same(first, second);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getCountryLookup");
        }
    }
}
