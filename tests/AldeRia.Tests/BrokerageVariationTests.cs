using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The brokerage variation save of the data layer, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BrokerageVariationTests
    {
        // An entry with only its delivery and carry codes filled saves each of the two changes
        // once, each with its own code type.
        [Fact]
        public void EachFilledNewCodeIsSavedOnceWithItsType()
        {
            Given.Prepare();

            string saved = new dalBrokerageVariation(Given.User()).SaveBrokVariatn(new GetDirPath { DirPath = "out" },
                new modBrokerageVariation { nentireproducts = 1, dOldExpirydt = new DateTime(2026, 3, 31) },
                new List<AllCode> { new AllCode { Code = "C1", CNEWDELIVERYCODE = "DEL2", CNEWCARRYCODE = "CAR3" } });

            List<OracleRun> calls = OracleStandIn.Runs.Where(r => r.CommandText == "PROC_BATE_BROKVARIATNINSERT").ToList();
            Assert.Equal("Modification Successfully Saved.", saved);
            Assert.Equal(new[] { "CDEL", "CCAR" }, calls.Select(c => Convert.ToString(c["CODETYPE"])));
            Assert.Equal(new[] { "DEL2", "CAR3" }, calls.Select(c => Convert.ToString(c["CNEWCODE"])));
        }
    }
}
