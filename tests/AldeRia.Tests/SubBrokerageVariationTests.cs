using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The sub-broker brokerage variation screen's save (bllSubBrokVariation).</summary>
    [Collection("OracleStandIn")]
    public class SubBrokerageVariationTests
    {
        // The procedure receives each of its parameters once; a name sent twice makes the
        // database refuse the call.
        [Fact]
        public void SaveSendsEachProcedureParameterOnce()
        {
            Given.Prepare();
            SubBrokerageDetailSC variation = new SubBrokerageDetailSC
            {
                Exchcode = "NSE", StartFamilyCode = "F1", EndFamilyCode = "F9", StartClientCode = "C1", EndClientCode = "C9",
                Futtype11 = "FixRate", Optiontype11 = "FixRate", dtCutOffDt = new DateTime(2026, 4, 1), dtvalidupto = new DateTime(2027, 3, 31)
            };

            new bllSubBrokVariation(Given.User()).GetSubBrokVarUpdate(variation, "Edit");

            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_SUBBROK_UpDATE");
            Assert.Equal(save.Parameters.Count, save.Parameters.Select(p => p.ParameterName).Distinct(StringComparer.OrdinalIgnoreCase).Count());
            Assert.Equal("FixRate", save["@in_opt_futtyp11"]);
        }
    }
}
