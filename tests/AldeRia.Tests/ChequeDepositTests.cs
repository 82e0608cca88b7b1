using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cheque deposit list of a period, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ChequeDepositTests
    {
        // A period without cheques gives no rows, for the deposited cheques and the others alike.
        [Fact]
        public void PeriodWithoutChequesGivesNoRows()
        {
            Given.Prepare();
            OracleStandIn.Load("getChequeDeposit_Ralletix", Given.Table(new[] { "CCHEQUENO", "LDEPOSITED" }));
            evviLorClassLibrary library = new evviLorClassLibrary(Given.User());

            Assert.Null(library.getChequeBankdetails_Ralletix(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), true));
            Assert.Null(library.getChequeBankdetails_Ralletix(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), false));
        }
    }
}
