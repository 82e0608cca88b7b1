using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The ledger of securities transaction tax paid (Form 10DB): a section a client, a heading a segment, the client's overall tax.</summary>
    [Collection("OracleStandIn")]
    public class SttPaidLedgerPrintTests
    {
        static Form10DBDos.Ledger Report(string file, int copies)
        {
            modUser user = Given.User();
            user.CompanyName = "FIRM";
            user.CompanyAddress1 = "ROAD";
            user.CompanyAddress2 = "CITY";
            return new Form10DBDos.Ledger(user) { tcOutputfile = file, tnTotcopies = copies };
        }

        static getSTTPrintOutClient Client(string code)
        {
            return new getSTTPrintOutClient { CPREFIX = "MR", CCLIENTNAME = "CLIENT " + code, CCLIENTCODE = code, CTERMCODE = "T1", CCORRADDRESS1 = "", ADDRESS1 = "A1",
                ADDRESS2 = "A2", ADDRESS3 = "A3", CITY = "PUNE", PINCODE = "411001", CPANGIR = "ABCDE1234F", CMAPINID = "M1" };
        }

        static getSTTAnnexurePrintOut Row(string client, string exchange, string bookType, double value, double tax)
        {
            return new getSTTAnnexurePrintOut { CCLIENTCODE = client, EXCHCODE = exchange, BOOKTYPE = bookType, CCONTRACT = "", NSTTPDELVALUE = value, NSTTPONDEL = tax };
        }

        // A client's rows in three exchange and book type pairs: each pair under its own heading,
        // and the overall line sums all three.
        [Fact]
        public void EachExchangeAndBookTypeIsHeadedAndTheOverallSumsThemAll()
        {
            Given.Prepare();
            Report("sttpaid_segments.dos", 1).PrintBody(new List<getSTTPrintOutClient> { Client("C1") },
                new List<getSTTAnnexurePrintOut> { Row("C1", "BSE", "N", 1000, 10), Row("C1", "NSE", "F", 500, 5), Row("C1", "NSE", "N", 200, 2) }, "M1", "CM");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "sttpaid_segments.dos");
            Assert.Equal(3, Regex.Matches(text, "BOOKTYPE:").Count);
            Assert.Contains("OVERALL STT " + "1700.00".PadLeft(20) + " " + "17.00".PadLeft(20), text);
        }

        // Two copies of two clients: each copy prints both clients' sections.
        [Fact]
        public void EveryCopyPrintsEachClientsSection()
        {
            Given.Prepare();
            Report("sttpaid_copies.dos", 2).PrintBody(new List<getSTTPrintOutClient> { Client("C1"), Client("C2") },
                new List<getSTTAnnexurePrintOut> { Row("C1", "NSE", "N", 1000, 10), Row("C2", "NSE", "N", 500, 5) }, "M1", "CM");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "sttpaid_copies.dos");
            Assert.Equal(2, Regex.Matches(text, "OVERALL STT " + "1000.00".PadLeft(20)).Count);
            Assert.Equal(2, Regex.Matches(text, "OVERALL STT " + "500.00".PadLeft(20)).Count);
        }
    }
}
