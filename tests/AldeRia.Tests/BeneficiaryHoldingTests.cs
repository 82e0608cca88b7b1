/*
 * Tests the beneficiary holding screen, and each test reads back what the screen produced. The
 * stock ageing list comes back in a zip. The holding report and the holding account's day files
 * are written as text and XML files in the download folder. The JSON helper's result is a
 * DataTable.
 */
using System;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary holding screen: the stock ageing list, the holding's printed report and the holding account's day files.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryHoldingTests
    {
        /// <summary>
        /// The column names the screen reads from getStockAgeing, spaces and dots included; a row
        /// must supply a value for each, in this order.
        /// </summary>
        static readonly string[] AgeingColumns = { "Idx", "Userid", "H-Stk Qty", "Credit_Debit", "H-Stk Lef", "Trn Cd", "T Type", "User Br", "T.R.", "Flog", "Flog1",
            "Exc Type", "Tx Date", "Script Code", "Segment Flag", "Pbk No", "BenDPId", "Ben Id", "Ben Name", "PAN1", "BW", "TXN Date", "AS ON Date", "Age Days",
            "Account Group", "Age Category", "Total", "Total Range", "Grip Code", "ADDRESS1", "ADDRESS2", "ADDRESS3", "CITY", "STATE", "COUNTRY", "PIN", "DP_ID",
            "Branch_Code", "PAN2", "PHONE1", "EMAIL" };

        /// <summary>
        /// Builds one ageing row in which only the beneficiary id, the holder's name and the
        /// remaining quantity ("H-Stk Lef") vary.
        /// </summary>
        static object[] AgeingRow(string benId, string name, decimal left)
        {
            return new object[] { 1L, "clerk", 100m, "C", left, "T1", "B", "HO", "R", true, false, "NSE", "01/12/2026", "INFY", "C", "P1", "IN300001", benId, name,
                "ABCDE1234F", "W", new DateTime(2026, 9, 1), new DateTime(2026, 12, 1), 91L, "G1", "61-180", 100m, 100m, 1L, "A1", "A2", "A3", "Pune", "MH", "IN",
                "411001", "IN300001", "HO", "", "", "" };
        }

        // The ageing list leaves out the holdings whose remaining quantity is gone.
        [Fact]
        public void StockAgeingListKeepsOnlyStockStillHeld()
        {
            Given.Prepare();
            // The second holding has nothing left (0 remaining), so only the first is expected in
            // the list.
            OracleStandIn.Load("getStockAgeing", Given.Table(AgeingColumns, AgeingRow("10000001", "Asha Rao", 40m), AgeingRow("10000002", "Ravi Nair", 0m)));

            clsZipFile zip = new bllBeneficiaryHolding(Given.User()).getStockAgeing(1, "NSE", new DateTime(2026, 12, 1), "", 1, "", 1, "", 1, "", new DateTime(2026, 12, 1));

            BeneficiaryholdingSC held = Assert.Single(Given.Unpack<BeneficiaryholdingSC>(zip));
            Assert.Equal("10000001", held.BenId);
        }

        // The holding's printed report heads each holder's rows with the holder and prints its scrips.
        [Fact]
        public void HoldingReportPrintsTheHolders()
        {
            Given.Prepare();
            OracleStandIn.Load("getDematholding", Given.Table(new[] { "CBENDPCODE", "CBENDPID", "CDPID_ACCNO", "CHOLTYPEDESCR", "CISINCODE", "CRD_DM_MODE", "CSCRIPCODE", "CSCRIPNAME", "Cheldername", "NCLOSINGBALANCE" },
                new object[] { "NSDL", "IN300001", "10000001", "Beneficiary", "INE009A01021", "D", "INFY", "Infosys", "Asha Rao", 40m },
                new object[] { "NSDL", "IN300001", "10000001", "Beneficiary", "INE467B01029", "D", "TCS", "Tata Consultancy", "Asha Rao", 15m }));

            new bllBeneficiaryHolding(Given.User()).getBenholdingDosfile(1, "NSE", new DateTime(2026, 12, 1), "", "holding", 1, "F", "", 1, "", 1, "", 1, "", new DateTime(2026, 12, 1));

            // The report is written under the given name with an upper-case .TXT extension. Each
            // holder's heading joins the account number and name with one space.
            string text = File.ReadAllText(bllBase.getDownloadPath("") + "holding.TXT");
            Assert.Contains("10000001 Asha Rao", text);
            Assert.Contains("Infosys", text);
        }

        // The holding account fetches each day's holdings and writes the day's zero holdings stamped with their day.
        [Fact]
        public void HoldingAccountWritesEachDaysHolding()
        {
            Given.Prepare();
            // A folder named site is made beside the test binaries, with the two BMExe libraries
            // copied into its bin folder. The AppDomain's ".appPath" then points at it, so the
            // screen finds those libraries under its application path.
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            OracleStandIn.Load("benholding", Given.Table(new[] { "ISIN", "QTY" }, new object[] { "INE009A01021", 40m }));
            OracleStandIn.Load("benholdingzero", Given.Table(new[] { "ISIN", "QTY" }, new object[] { "INE467B01029", 0m }));

            // One day is given as both start and end, so a single day's holdings are fetched from
            // benholding and benholdingzero.
            new bllBeneficiaryHolding(Given.User()).getbenaccount(new DateTime(2026, 12, 1), new DateTime(2026, 12, 1), 0, "C", 0, "benacc", 1, "NSE", new DateTime(2026, 12, 1), 0, 0, 1, 1);

            string text = File.ReadAllText(bllBase.getDownloadPath() + "Beneficiaryholdtbenacc.xml");
            Assert.Contains("<ISIN>INE467B01029</ISIN>", text);
            // The zero-quantity holding's ISIN is in the XML, stamped with its day in ddMMyyyy
            // form.
            Assert.Contains("<clientdate>01122026</clientdate>", text);
        }

        // A JSON array of two records is read as two rows, each with its own values.
        [Fact]
        public void JsonArrayGivesOneRowARecord()
        {
            Given.Prepare();

            // Each object in the array becomes one row, and its property names become column
            // names.
            System.Data.DataTable table = new bllBeneficiaryHolding(Given.User()).JsonStringToDataTable("[{\"Isin\":\"INE009A01021\",\"Qty\":\"40\"},{\"Isin\":\"INE467B01029\",\"Qty\":\"15\"}]");

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("INE009A01021", table.Rows[0]["Isin"]);
            // The values stay as text: a quoted "15" is read as the string "15", not a number.
            Assert.Equal("15", table.Rows[1]["Qty"]);
        }
    }
}
