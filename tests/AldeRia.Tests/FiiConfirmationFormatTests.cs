using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The FII confirmation format screen's new and copied formats, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FiiConfirmationFormatTests
    {
        // A client with formats up to 3 is offered format 4 for a new or copied format.
        [Fact]
        public void NewAndCopiedFormatsTakeTheNextFreeNumber()
        {
            Given.Prepare();
            OracleStandIn.Load("select a.NFormatNumber from", Given.Table(new[] { "NFormatNumber" }, new object[] { 3m }, new object[] { 1m }));
            bllQueryFIIConfDetails screen = new bllQueryFIIConfDetails(Given.User());
            int newFormat, copiedFormat;

            screen.GetQueryFIICheckGet_Details("C001", "C", 0, "New", out newFormat);
            screen.GetQueryFIICheckGet_Details("C001", "C", 0, "Copy", out copiedFormat);

            Assert.Equal(4, newFormat);
            Assert.Equal(4, copiedFormat);
        }
    }
}
