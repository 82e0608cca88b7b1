/*
 * Checks the text file written into the download folder by the lien and fund transfer DOS print.
 * One transfer row is loaded each time: it is printed once with a large amount, then in two copies
 * with small amounts. The file takes its name from the first argument, and each test reads it back
 * whole to find the formatted amount or the total lines.
 */
using System;
using System.IO;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The lien and fund transfer screen's DOS print.</summary>
    [Collection("OracleStandIn")]
    public class LienFundTests
    {
        // A transfer amount wider than its column is printed whole, not cut on the right.
        [Fact]
        public void TransferPrintKeepsEveryDigitOfALargeAmount()
        {
            Given.Prepare();
            OracleStandIn.Load("getLiendetails", Given.Table(
                new[] { "CTRANSCODE", "DTRANSDATE", "CLIENTCODE", "CSCRIPCODE", "CTERMCODE", "CNAME", "SCLIENTBANKAC", "CACCTYPE", "NCVALUE", "NFVALUE", "SDEPNAME" },
                new object[] { "T1", new DateTime(2026, 4, 10), "C001", "500001", "TERM1", "ASHA RAO", "AC1", "SAV", 1234567.5, 250.0, "NSDL" }));

            // The second argument is the number of copies, and the file name lien_transfer.txt
            // comes from the first argument.
            new BLLLienFund(Given.User()).getDOSLienFund("lien_transfer", 1, "", "False|False", 1, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                "Client Code Asc", "Clients Lien Statistics", 0, 0);

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "lien_transfer.txt");
            // 1234567.5 must appear with digit grouping and with its fraction intact.
            Assert.Contains("1,234,567.5", text);
        }

        // Each copy of the transfer print closes with its own rows' total, not the copies'
        // running sum.
        [Fact]
        public void EachCopyOfTheTransferPrintTotalsItsOwnRows()
        {
            Given.Prepare();
            OracleStandIn.Load("getLiendetails", Given.Table(
                new[] { "CTRANSCODE", "DTRANSDATE", "CLIENTCODE", "CSCRIPCODE", "CTERMCODE", "CNAME", "SCLIENTBANKAC", "CACCTYPE", "NCVALUE", "NFVALUE", "SDEPNAME" },
                new object[] { "T1", new DateTime(2026, 4, 10), "C001", "500001", "TERM1", "ASHA RAO", "AC1", "SAV", 400.0, 250.0, "NSDL" }));

            new BLLLienFund(Given.User()).getDOSLienFund("lien_copies", 2, "", "False|False", 1, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                "Client Code Asc", "Clients Lien Statistics", 0, 0);

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "lien_copies.txt");
            // A total line is TOTAL padded to 133 characters, followed by the sums 400 and 250
            // right-aligned in 13 and 10 characters. A running sum would print 800 and 500 on the
            // second copy instead.
            string total = "TOTAL".PadRight(133) + "400".PadLeft(13) + "250".PadLeft(10);
            // Splitting on the exact total line gives one more piece than there are occurrences,
            // so three pieces mean two identical totals, one per copy.
            Assert.Equal(2, text.Split(new[] { total }, StringSplitOptions.None).Length - 1);
        }
    }
}
