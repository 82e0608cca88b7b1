using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The instrument charges master: saving and deleting a charge.</summary>
    [Collection("OracleStandIn")]
    public class InstrumentChargesTests
    {
        // A charge whose detail rows were processed on the easy details screen stays, whatever
        // the number of those rows.
        [Fact]
        public void DeletingAChargeProcessedInSeveralDetailRowsIsRefused()
        {
            Given.Prepare();
            OracleStandIn.Load("from InstrumentCharteasyDetails", Given.Table(new[] { "COUNT(*)" }, new object[] { 2m }));
            modInstruChargesParam charge = new modInstruChargesParam
            {
                cExchcode = "NSE", cIntstrumentType = "FUTSTK", CHARGECODE = "STT", dStartDate = new DateTime(2026, 4, 1), dEndDate = new DateTime(2026, 12, 31), nPercentage = "0.1"
            };

            Assert.Throws<Exception>(() => new bllInstrumentCharges(Given.User()).SaveInstrumentDetails(charge, "D"));

            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("DELETE FROM INSTRUMENTCHARGES"));
        }
    }
}
