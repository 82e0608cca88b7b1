using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Amounts spelled in words for the reports.</summary>
    [Collection("OracleStandIn")]
    public class MyReportExtnTests
    {
        // 12,34,567 is twelve lakh, thirty-four thousand, five hundred and sixty-seven: the lakh
        // word follows 12 and the thousand word follows 34.
        [Fact]
        public void AmountOfTwelveLakhSpellsLakhBeforeThousand()
        {
            Given.Prepare();

            string words = MyReportExtn.GetNoInWords(1234567);

            Assert.Equal(MyReportExtn.GetDigitInWords(12) + " jv¤K " + MyReportExtn.GetDigitInWords(34) + " nvRbvi "
                + MyReportExtn.GetDigitInWords(5) + " kZvãgk " + MyReportExtn.GetDigitInWords(67) + "  gvb|", words);
        }
    }
}
