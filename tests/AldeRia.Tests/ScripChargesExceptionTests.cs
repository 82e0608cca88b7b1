using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The scrip charges exception master: its paged list.</summary>
    [Collection("OracleStandIn")]
    public class ScripChargesExceptionTests
    {
        // A page of the list is read from the numbered rows of the closed inner query.
        [Theory]
        [InlineData("SCRIP")]
        [InlineData("MobileTrading")]
        public void APageIsReadFromTheNumberedRows(string option)
        {
            Prepare();
            OracleStandIn.Load("TBLCHARGES_MST", Table(new[] { "NRECORDNO" }));
            int count;

            new bllScripChargesException(User()).GetScripChgsException(11, false, out count, false, "", "", DateTime.Today, "", option);

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.EndsWith(" ) WHERE RecNumber >=  11"));
        }

        // A search pages from the record number, read as a number, on the closed inner query.
        [Fact]
        public void ASearchPagesFromTheRecordNumber()
        {
            Prepare();
            OracleStandIn.Load("TBLCHARGES_MST", Table(new[] { "RECNUMBER" }, new object[] { 11 }));

            new DAL.dalScripChargesException(User()).SearchScripChgsException(" 11", "", "SCRIP");

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.EndsWith(" ) WHERE RecNumber >=11 "));
        }
    }
}
