/*
 * Exercises the GST payable report of BLLExciseTaxPayable two ways, plus the DOSExciseTaxPayable
 * print. getGSTTaxPayable runs with angle 2 over one text row from the Gsttaxpayable procedure. It
 * returns a zip of GSTPayableSC bills and three XML strings through out parameters. FillGST is
 * called directly on a full-width table to check that the two cess totals stay apart.
 * PrintExciseTaxBody writes two rows to a text file, and its totals are matched by exact padding.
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
    /// <summary>The GST tax payable report of the excise and tax screen.</summary>
    [Collection("OracleStandIn")]
    public class GstTaxPayableTests
    {
        // The zoomed report (angle 2) maps the payable rows the report's procedure gives, one line a bill.
        [Fact]
        public void ZoomedTaxPayableMapsEachBill()
        {
            Given.Prepare();
            // Given.TextTable makes every column text, so the mapping has to trim the client code,
            // parse NSTAXPAYABLE as a number and read DTRDATE in year-month-day form.
            DataTable rows = Given.TextTable(new[] { "DTRDATE", "SALES_TYPE", "COB", "CCLIENTCODE", "CCLIENTNAME", "CBILLNO", "CSERIESCODE", "CADDR", "CADDR1",
                "CADDR2", "CADDR3", "CPIN", "CGSTNO", "CCITY", "CSTATECODE", "CSTATENAME", "NBASIC", "NSCRIPTOT", "DACDATE", "CCLCODE", "CCLNAME", "NNETAMT",
                "NSERVICETAX", "NSERVICETAX1", "NSTAXPAYABLE", "NSTAXPAYABLE1" },
                new object[] { "2026-11-30", "B2B", "MH", " C001 ", "ASHA", "GB/77", "GB", "1 Hill Rd", "", "", "", "400001", "27AAAPA1234A1Z5", "MUMBAI", "27",
                    "MAHARASHTRA", "1000", "1000", "30/11/2026", "C001", "ASHA", "1180", "90", "90", "180", "0" });
            OracleStandIn.Load("Gsttaxpayable", rows);

            var screen = new BLLExciseTaxPayable(Given.User());
            // The first argument, 2, is the angle that reaches the procedure as tnAngleselection.
            // Of the three XML strings handed back, only jvXml is checked.
            clsZipFile zip = screen.getGSTTaxPayable(2, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), 1, "", "", "", 1, "", 1, "", 1, "", 0, "GstClients",
                out string clientXml, out string jvXml, out string b2cXml);

            GSTPayableSC bill = Given.Unpack<GSTPayableSC>(zip, 0).Single();
            Assert.Equal("C001", bill.CCLIENTCODE);
            Assert.Equal("GB/77", bill.CBILLNO);
            // The payable comes from NSTAXPAYABLE (180), not from NSERVICETAX (90) or the net
            // amount (1180).
            Assert.Equal(180, bill.NSTAXPAYABLE);
            Assert.Equal(new DateTime(2026, 11, 30), bill.DTRDATE);
            // The recorded run confirms that the angle reached the procedure unchanged.
            Assert.Equal(2, OracleStandIn.Runs.Single(r => r.CommandText == "Gsttaxpayable")["tnAngleselection"]);
            Assert.StartsWith("Jv", jvXml);
        }

        // The full report's rows (angle 1) keep the two cess totals apart: the second series'
        // total comes from its own column.
        [Fact]
        public void FullTaxPayableKeepsTheSecondSeriesCessTotal()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            // Every column defaults to "0" so that FillGST can read each numeric field from the
            // one row without meeting an empty value. Only date, client, bill and the two cess
            // totals are set below.
            foreach (string column in new[] {
                "DTRDATE", "SALES_TYPE", "COB", "CCLIENTCODE", "CCLIENTNAME", "CBILLNO", "CSERIESCODE", "CADDR", "CADDR1", "CADDR2", "CADDR3",
                "CPIN", "CGSTNO", "CCITY", "CSTATECODE", "CSTATENAME", "NBASIC", "NSCRIPTOT", "DACDATE", "CCLCODE", "CCLNAME", "NNETAMT",
                "NEXCHG", "NEXCHGSTAX", "NKKEXCHG", "NKKEXCHGTAX", "NINCLSTT", "NSTT", "NINCLUTT", "NUTT", "NINCLINT", "NINT", "NINCLGST",
                "NCGST", "NSGST", "NIGST", "NSTAMPDUTY", "NINCLSTAMPDUTY", "NINCLTXNCHG", "NTXNCHG", "NINCLTXNCHGGST", "NTXNCHGGST",
                "NINCLTXNCHGGSTIGST", "NTXNCHGGSTIGST", "NINCLTXNCHGII", "NTXNCHGII", "NINCLTXNCHGGSTII", "NTXNCHGGSTII", "NINCLTXNCHGGSTIGSTII",
                "NTXNCHGGSTIGSTII", "NINCLOTHER", "NOTHERCHG", "NSLFEE", "NINCLIPFFEE", "NIPFFEE", "NINCLBYDOLFEE", "NDOLLARRATE", "NGYENRATE",
                "NEUROPEAN", "NNETTAX", "NTDSSGST", "NTDSCGST", "NTDSIGST", "NTDSIGSTCHG", "NTDSCGSTCHG", "NTDSSGSTCHG", "NTDSIGSTII",
                "NTDSIGSTCHGII", "NTDSCGSTII", "NTDSCGSTCHGII", "NTDSSGSTII", "NTDSSGSTCHGII", "NTOTNET", "NINCLSERTAX", "NBRKAMTT",
                "NSERVICETAX", "CCODE", "SBCESS", "INCLSBCESS", "KKCESS", "CESS", "SBCESSIGST", "INCLSBCESSIGST", "KKCESSIGST", "CESSIGST",
                "SBCESSU", "INCLSBCESSU", "KKCESSU", "CESSU", "SBCESSIGSTU", "INCLSBCESSIGSTU", "KKCESSIGSTU", "CESSIGSTU", "STOTALGSTAMT",
                "CESSTOTALGSTAMTII", "CESSTOTALGSTAMT", "STOTALGSTAMTII", "CESSTOTALGSTAMTIGST", "CESSTOTALGSTAMTIIIGST", "CTRANS", "STAXCODE",
                "TDSONEXPENSE", "B2CGST", "B2CCGST", "B2CIGST" })
                rows.Columns.Add(column).DefaultValue = "0";
            DataRow row = rows.NewRow();
            row["DTRDATE"] = "2026-11-30";
            row["CCLIENTCODE"] = "C001";
            row["CBILLNO"] = "GB/77";
            // The two totals get different values, 18 and 9, so reading CESSTOTALGSTAMTII from the
            // first series' column would fail the check.
            row["CESSTOTALGSTAMT"] = "18";
            row["CESSTOTALGSTAMTII"] = "9";
            rows.Rows.Add(row);

            // FillGST maps the table straight to GSTPayableSC objects, with no zip and no
            // procedure involved.
            GSTPayableSC bill = new BLLExciseTaxPayable(Given.User()).FillGST(rows).Single();
            Assert.Equal("GB/77", bill.CBILLNO);
            Assert.Equal(18, bill.CESSTOTALGSTAMT);
            Assert.Equal(9, bill.CESSTOTALGSTAMTII);
        }

        // The excise tax payable print closes with a subtotal of the rows printed since the last
        // one, even when the page is not full.
        [Fact]
        public void ExcisePrintTotalsTheRowsOfAPartPage()
        {
            Given.Prepare();
            string file = "excise_tax_payable.txt";
            // The download folder is created so that the print's file can be written there.
            Directory.CreateDirectory(bllBase.getDownloadPath(""));
            var print = new DOSExciseTaxPayable(Given.User());
            print.tcOutputfile = file;
            print.tnTotcopies = 1;
            print.gcFirmname = "ALDERIA SECURITIES";
            var rows = new List<ExciseTaxPayableSC>
            {
                new ExciseTaxPayableSC { TRDATE = new DateTime(2026, 11, 2), NBROKERAGE = 100.50, NEXCISEPAYABLE = 12 },
                new ExciseTaxPayableSC { TRDATE = new DateTime(2026, 11, 3), NBROKERAGE = 200.25, NEXCISEPAYABLE = 24 }
            };

            // Two rows leave the page far from full, so the subtotal checked below is the closing
            // one written after the last row.
            print.PrintExciseTaxBody(rows, "", "", "01/11/2026", "30/11/2026");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + file);
            // Brokerage 100.50 + 200.25 = 300.75, right-aligned in 20 characters after the label
            // padded to 11.
            Assert.Contains("Total RD".PadRight(11) + "300.75".PadLeft(20), text);
            // Excise payable 12 + 24 = 36.00 is right-aligned in 19 characters, after 0.00 in a
            // field of 43.
            Assert.Contains("0.00".PadLeft(43) + "36.00".PadLeft(19), text);
        }
    }
}
