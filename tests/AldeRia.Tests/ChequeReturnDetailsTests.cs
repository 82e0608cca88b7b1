using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The returned cheques' details screen: its save, through the screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ChequeReturnDetailsTests
    {
        // An approved return is merged into the return master with the cheque's day, and the
        // data layer's "Data saved successfully" is taken as a good save.
        [Fact]
        public void ApprovedReturnIsMergedWithTheChequesDay()
        {
            Prepare();
            var cheque = new modChqRetDetails { CVOUCHERNUMBER = "RV0001", CACCOUNTCODE = "C001", DCHEQUEDATE = new DateTime(2026, 4, 6, 15, 30, 0), CHEQUENO = "004512" };

            string message = new bllChqRetDetails(User()).SaveChqRetDetails(new List<modChqRetDetails> { cheque }, new modChqRetDetailsparam { UserState = "A" });

            Assert.Equal("", message);
            OracleRun merge = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("MERGE INTO CHQ_RETU_MST"));
            Assert.Equal(new DateTime(2026, 4, 6), merge["DCHEQUEDATE"]);
            Assert.Equal("RV0001", merge["CVOUCHERNUMBER"]);
        }
    }
}
