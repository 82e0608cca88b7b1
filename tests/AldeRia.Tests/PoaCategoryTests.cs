using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The POA category screen's print settings save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PoaCategoryTests
    {
        // A saved print setting is committed after its merge.
        [Fact]
        public void PrintSettingSaveIsCommitted()
        {
            Given.Prepare();
            modUser user = Given.User();
            user.appSchema = new AppSchema { ICATEGORYMAST = "ICATEGORYMAST" };

            new bllPoacategory(user).ExProcPoacatMast(new PoacategoryParam { OptionTyp = "CLTPRT", CREPORTTYPE = "POA", DSTARTDATE = new DateTime(2026, 4, 1), DENDDATE = new DateTime(2027, 3, 31) }, "I");

            var runs = OracleStandIn.Runs.Select(r => r.CommandText).ToList();
            int merge = runs.FindIndex(t => t.StartsWith(" MERGE INTO ICATEGORYMAST"));
            Assert.True(merge >= 0);
            Assert.Contains("COMMIT", runs.Skip(merge));
        }
    }
}
