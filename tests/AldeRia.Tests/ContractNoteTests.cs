using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The contract note's net amount in words.</summary>
    [Collection("OracleStandIn")]
    public class ContractNoteTests
    {
        [Fact]
        public void TheNetAmountIsRoundedToWholeRupeesBeforeItIsWrittenInWords()
        {
            Given.Prepare();

            string words = new bllContracts(Given.User()).GetNoInWords(-1234567.5, "0", "N", "N", "N");

            Assert.Equal("Twelve Lakh Thirty Four Thousand Five Hundred Sixty Eight, Only)", words);
        }
    }
}
