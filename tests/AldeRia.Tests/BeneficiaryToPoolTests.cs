/*
 * Tests the printed slips of the beneficiary-to-pool screen. The delivery position slip reads a
 * saved list from the download folder plus branch and depository details, and it prints totals.
 * dosBeneficiaryToPool and dosDelPosition are also driven directly through PrintBody with rows
 * built in the test. Every slip is read back as a text file from the download folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary-to-pool screen's slips: the beneficiary-to-pool slip and the delivery position slip.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryToPoolTests
    {
        // The slip lists each scrip of the saved list with its quantity and ends with the total
        // quantity and the number of scrips.
        [Fact]
        public void DeliveryPositionSlipTotalsTheQuantities()
        {
            Given.Prepare();
            var saved = new List<GetBeneficiaryToPool>();
            // Two scrips, quantities 100 and 50, with serials 1 and 2. Each pickup quantity is
            // parsed from the same text as the net quantities.
            foreach (var scrip in new[] { new[] { "INE001A01011", "SCRIP ONE", "100", "1" }, new[] { "INE002A01011", "SCRIP TWO", "50", "2" } })
                saved.Add(new GetBeneficiaryToPool { CEXCHCODE = "NSE", CBOOKTYPE = "N", CBOOKTYPECODE = "N", NVALLAN = "2026101", DDTOFTRAN = "02/04/2026", COPERATION = "D",
                    CSCRIPCODE = "S" + scrip[3], NSERIAL = scrip[3], CISINCODE = scrip[0], CSCRIPNAME = scrip[1],
                    NEXNETQTY = scrip[2], NCLINETQTY = scrip[2], NPICKUPQTY = int.Parse(scrip[2]), CDepository = "NSDL" });
            // The saved list is written with Compressor.ExeByte under the name later passed to
            // getDelPosDosFile.
            File.WriteAllBytes(bllBase.getDownloadPath() + "deliveryposition.list", Compressor.ExeByte(saved, ""));
            // The branch command is answered with two tables: the member and account details, then
            // the DEMPRINT and CDSL book row for the exchange and book type.
            OracleStandIn.Load("FROM SCPBRANCH",
                Given.TextTable(new[] { "CMID", "CPrincipalAccount", "CEarlypayinNumber", "Mainmemeber", "CNSDLCLIENTID", "CNSDLCMBPID", "Cexchcode" },
                    new object[] { "M1", "1201090000000001", "EP1", "MAIN1", "10000001", "CMBP1", "NSE" }),
                Given.TextTable(new[] { "DEMPRINT", "CDSLBOOK", "cExchcode", "cBooktype" }, new object[] { "DEM1", "CDSLBK", "NSE", "N" }));

            // The output name is passed with a trailing "+", but the slip is read from the name
            // without it. The address fields are separated by '#'.
            new bllBenificiaryToPool(Given.User()).getDelPosDosFile("deliveryposition.txt+", 1, "deliveryposition.list", "P", "clerk:1", "NSDL DP",
                new DateTime(2026, 4, 2), new DateTime(2026, 4, 2), "IN300001", "NSDL", "1 MAIN ROAD#FORT#MUMBAI#MH#400001#INDIA", 0, "D");

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "deliveryposition.txt");
            // The total line quotes the summed quantity and the scrip count: 100 + 50 gives 150,
            // across 2 scrips.
            Assert.Contains(lines, l => l.StartsWith("\" 150 \" \"2\""));
        }

        // A BSEFO slip of a one-digit batch is headed with the year and the batch in three digits.
        [Fact]
        public void DeliveryPositionSlipOfAOneDigitBsefoBatch()
        {
            Given.Prepare();
            var rows = new List<GetBeneficiaryToPool> { new GetBeneficiaryToPool { CEXCHCODE = "BSEFO", CBOOKTYPECODE = "N", NVALLAN = "7", COPERATION = "D", CPREFIX = "",
                NSERIAL = "1", CISINCODE = "INE001A01011", CSCRIPNAME = "SCRIP ONE", NPICKUPQTY = 10, CDepository = "NSDL", DEMPRINT = "DEM1", CNSDLCLIENTID = "10000001" } };

            // PrintBody is called directly with "2026-2027" as the year range and "7" as the BSEFO
            // batch number.
            new dosDelPosition { tcOutputfile = "deliveryposition_bsefo.txt" }.PrintBody(rows, "ALPHA", "P", "2026-2027", new DateTime(2026, 4, 2),
                "1 MAIN ROAD#FORT#MUMBAI#MH#400001#INDIA", "NSDL", "IN300001");

            // The two-digit ends of the year range, 26 and 27, followed by batch 7 padded to three
            // digits, give 2627007.
            Assert.Contains(File.ReadAllLines(bllBase.getDownloadPath("") + "deliveryposition_bsefo.txt"), l => l.Contains("2627007"));
        }

        /// <summary>
        /// Builds one row of a DP ID's slip. StartSerial 500 numbers the first page, and MaxEntries
        /// 1 allows one entry per page, so each row begins its own page.
        /// </summary>
        private static GetBeneficiaryToPool PoolRow(string vallan, string isin)
        {
            return new GetBeneficiaryToPool { CDPID = "IN300001", CDPCODE = "10000001", CEXCHCODE = "NSE", CBOOKTYPE = "N", NVALLAN = vallan, CDepository = "NSDL",
                CCLIENTCODE = "C001", StartSerial = 500, MaxEntries = 1, CPREFIX = "", CISINCODE = isin, CSCRIPNAME = "SCRIP", NMISMATCHQTY = 10 };
        }

        // Two copies of a one-row list print the row in each copy.
        [Fact]
        public void BeneficiaryToPoolSlipPrintsEachCopyOfAOneRowList()
        {
            Given.Prepare();

            new dosBeneficiaryToPool { tcOutputfile = "bentopool_copies.txt", tnTotcopies = 2 }.PrintBody(new List<GetBeneficiaryToPool> { PoolRow("101", "INE001A01011") },
                "ALPHA", "P", "2026-2027", new DateTime(2026, 4, 2));

            // With tnTotcopies 2, the one row's ISIN appears once per copy, two lines in all.
            Assert.Equal(2, File.ReadAllLines(bllBase.getDownloadPath("") + "bentopool_copies.txt").Count(l => l.Contains("INE001A01011")));
        }

        // Every page of a DP ID's slips has its own serial, a later settlement's second page too.
        [Fact]
        public void BeneficiaryToPoolSlipGivesEachPageOfADpIdItsOwnSerial()
        {
            Given.Prepare();

            new dosBeneficiaryToPool { tcOutputfile = "bentopool_serials.txt" }.PrintBody(new List<GetBeneficiaryToPool> {
                PoolRow("101", "INE001A01011"), PoolRow("102", "INE002A01011"), PoolRow("102", "INE003A01011") }, "ALPHA", "P", "2026-2027", new DateTime(2026, 4, 2));

            // The three rows make three pages of the same DP ID, so their serials run 500, 501 and
            // 502. Both pages of settlement 102 get their own serial. Each serial is the text
            // after "SERIAL NUMBER :", whose 15 characters the Substring skips.
            Assert.Equal(new[] { "500", "501", "502" }, File.ReadAllLines(bllBase.getDownloadPath("") + "bentopool_serials.txt")
                .Where(l => l.Contains("SERIAL NUMBER :")).Select(l => l.Substring(l.IndexOf("SERIAL NUMBER :") + 15).Trim()).ToArray());
        }
    }
}
