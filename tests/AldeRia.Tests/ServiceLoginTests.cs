using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The service's login (the firm rights), through bllService1.</summary>
    [Collection("OracleStandIn")]
    public class ServiceLoginTests
    {
        // The database is reached and the server's date read, then the licence check refuses
        // (its service is a stand-in that refuses): no firm rights come back.
        [Fact]
        public void LoginIsRefusedByTheLicenceCheck()
        {
            Given.Prepare();
            OracleStandIn.Load("servicedate", Given.TextTable(new[] { "servicedate", "userid" }, new object[] { "14-12-2026 10:00:00", "CLERK" }));
            OracleStandIn.Load("from tblFirm", Given.TextTable(new[] { "LDUser", "FirmNumber", "FinancialYear" }, new object[] { "clerk", "1001", "2026" }));
            string when, id, pass, filter, grace, error = "";
            clsZipFile disclaimer;
            bool ole;
            List<ChargeLabelPair> otp;

            Exception refused = Assert.ThrowsAny<Exception>(() => new bllService1(Given.User()).getFirmRights(out when, out disclaimer, out ole, out id, out pass, out filter, out grace, out otp, ref error));

            Assert.Contains("licence service is not available", refused.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("servicedate"));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("from tblFirm"));
        }
    }
}
