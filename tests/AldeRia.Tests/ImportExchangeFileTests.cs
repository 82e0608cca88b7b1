using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange file imports of the import screen: span files, the F&amp;O close-out, exposure margins and the import log.</summary>
    [Collection("OracleStandIn")]
    public class ImportExchangeFileTests
    {
        // A span file of the NSE currency segment is split by the scheduler's workers into the four
        // files the span procedure takes; their upload to the database server then stops on the
        // host's FTP setup, which the file's row reports.
        [Fact]
        public void SpanFileIsSplitIntoTheFourSpanFilesBeforeTheirUpload()
        {
            Given.Prepare();
            DateTime started = DateTime.Now.AddSeconds(-1);
            string file = "nsecspan" + Guid.NewGuid().ToString("N") + ".xml";
            File.WriteAllText(bllBase.getDownloadPath() + file, "<ROOT><SNAP_QUOTE_RESPONSE><UpdateID>14-Dec-2026</UpdateID></SNAP_QUOTE_RESPONSE></ROOT>");
            OracleStandIn.Load("EXCHANGEMASTER", Given.Table(new[] { "PARTICIPANTCODE" }, new object[] { "NSEC" }));
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "7", NEWFILENAME = file, DOPDATE = new DateTime(2026, 12, 14) } };

            clsZipFile zip = new bllImportExchange(Given.User()).ImportExchange(rows, "ConstExchangeOperDisclosure", out string error);

            Assert.Equal("ERROR: FTP SETUP DETAIL NOT FOUND PLZ CHECK SETUP", error);
            Assert.Equal(error, Given.Unpack<ExchSpanMarginSC>(zip, 0).Single().ErrorFlag);
            foreach (string part in new[] { "FUTPF_NSEC", "OOPPF_NSEC", "CCDEF_NSEC", "Spread_NSEC" })
                Assert.Contains(new DirectoryInfo(bllBase.getDownloadPath()).GetFiles(part + "*.txt"), f => f.LastWriteTime >= started);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.StartsWith("CMVL2.IEQUATE_SPAN"));
        }

        // The exchange list of the margin import carries, for each exchange, the folder its margin
        // files are read from; an exchange with no folder keeps none.
        [Fact]
        public void MarginImportListsEachExchangeWithItsFileFolder()
        {
            Given.Prepare();
            string[] columns = { "Exchcode", "ExchangeName", "Addinfo", "Address1", "Address_2", "Address_3", "Country ", "Email", "Lock", "Phones", "Website" };
            OracleStandIn.Load("from exchangemaster", Given.TextTable(columns, new object[] { "NSE", "National", "", "", "", "", "IN", "", "N", "", "" }, new object[] { "BSE", "Bombay", "", "", "", "", "IN", "", "N", "", "" }));
            OracleStandIn.Load("from exchfilenames", Given.TextTable(new[] { "CEXCHCODE", "FILEDIRECTORY" }, new object[] { "NSE", " /imports/nse " }));

            clsZipFile zip = new bllImportExchange(Given.User()).GetExchangeDetails("ImportMargin");

            List<getExchangemaster> exchanges = Given.Unpack<getExchangemaster>(zip, 0);
            Assert.Equal("/imports/nse", exchanges.Single(e => e.Exchcode == "NSE").FileDirectry);
            Assert.Null(exchanges.Single(e => e.Exchcode == "BSE").FileDirectry);
            OracleRun files = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("from exchfilenames"));
            Assert.Equal("IMPORTMARGIN", Convert.ToString(files["filetype"]));
        }

        // The import and export log lists each exchange function with its line and the day of its
        // last action; a function never run has neither.
        [Fact]
        public void ImportLogListsEachFunctionWithItsLineAndLastAction()
        {
            Given.Prepare();
            var log = new System.Data.DataTable();
            foreach (string column in new[] { "cexchcode", "cexchfunc", "iline", "csonline", "cactive", "cmessage", "actiondate" })
                log.Columns.Add(column, column == "iline" ? typeof(decimal) : column == "actiondate" ? typeof(DateTime) : typeof(string));
            log.Rows.Add("NSE", "BHAV", 3m, "Y", "Y", "done", new DateTime(2026, 12, 14));
            log.Rows.Add("BSE", "SPAN", DBNull.Value, "N", "Y", "", DBNull.Value);
            OracleStandIn.Load("FileImportExportstat", log);

            clsZipFile zip = new bllImportExchange(Given.User()).FileImpExpstat(1, new DateTime(2026, 12, 1), new DateTime(2026, 12, 14));

            List<Fileimpexpstat> lines = Given.Unpack<Fileimpexpstat>(zip);
            Assert.Equal(new decimal?[] { 3m, null }, lines.Select(l => l.iline));
            Assert.Equal(new DateTime?[] { new DateTime(2026, 12, 14), null }, lines.Select(l => l.actiondate));
            Assert.Equal("BHAV", lines[0].cexchfunc);
        }

        // The F&O close-out of a segment writes the day's close-out file, which comes back zipped,
        // and the segment's row names it and reports the run done.
        [Fact]
        public void CloseOutHandsBackTheDaysCloseOutFile()
        {
            Given.Prepare();
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            OracleStandIn.Load("focloseout", Given.TextTable(new[] { "CCLIENTCODE", "CSCRIPCODE", "REMARKS" }, new object[] { "C001", "NIFTY", "closed" }));
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSEFO", GROUPCODE = "F", VALLAN = 1, tcOption = "", tnClearingmember = "0" } };

            List<clsZipFile> zips = new bllImportExchange(Given.User()).focloseout(rows, new DateTime(2026, 12, 14));

            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zips[0].ZipStream)))
                Assert.Equal(new[] { "Focloseout_14122026.txt" }, archive.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(e => Path.GetFileName(e.Name)));
            ExchSpanMarginSC segment = Given.Unpack<ExchSpanMarginSC>(zips[1], 1).Single();
            Assert.Equal("S", segment.ErrorFlag);
            Assert.Equal("Focloseout_14122026.txt", segment.NEWFILENAME);
        }

        // The demat export of a CDSL settlement hands back the instruction rows its export gives,
        // in the container of CDSL rows.
        [Fact]
        public void DematExportHandsBackTheCdslInstructionRows()
        {
            Given.Prepare();
            PlaceZipComponent();
            OracleStandIn.Load("cdslexport", Given.TextTable(new[] { "TC_VALUE" }, new object[] { "IN0001" }, new object[] { "IN0002" }));
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSE", GROUPCODE = "N", VALLAN = 1, COOWNCODE = "CDS06", NDIRECTCDSLNSDL = 1, CDEPOSITORY = "CDSL", DEXCUTIONDT = "14-Dec-2026" } };

            List<clsZipFile> zips = new bllImportExchange(Given.User()).getExpoDemattrans(rows, out string warning);

            Assert.Equal(new[] { "IN0001", "IN0002" }, Given.Unpack<ModDematCDSLTab1>(zips[1], 1).Select(r => r.TC_VALUE));
            Assert.Equal("", warning);
        }

        // A direct-depository owner code too short for any prefix rule falls through to the
        // default depository export, whose rows come back.
        [Fact]
        public void DematExportOfAShortOwnerCodeHandsBackTheDefaultExportRows()
        {
            Given.Prepare();
            PlaceZipComponent();
            OracleStandIn.Load("dpexport", Given.TextTable(new[] { "TC_VALUE" }, new object[] { "IN0001" }));
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSE", GROUPCODE = "N", VALLAN = 1, COOWNCODE = "CD", NDIRECTCDSLNSDL = 1, CDEPOSITORY = "CDSL", DEXCUTIONDT = "14-Dec-2026" } };

            List<clsZipFile> zips = new bllImportExchange(Given.User()).getExpoDemattrans(rows, out string warning);

            Assert.Equal(new[] { "IN0001" }, Given.Unpack<ModDematCDSLTab1>(zips[1], 1).Select(r => r.TC_VALUE));
        }

        // A selected file of the span upload is imported once: one set of contract rows comes
        // back for it.
        [Fact]
        public void SelectedSpanUploadFileIsImportedOnce()
        {
            Given.Prepare();
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSE", NEWFILENAME = "nsespan.spn", DOPDATE = new DateTime(2026, 12, 14) } };

            clsZipFile zip = new bllImportExchange(Given.User()).ImportExchange(rows, "ConstExchangeOperSpanUpload", out string error);

            Assert.Single(Given.Unpack<ListContainer>(zip, 3));
        }

        // A close-out of the PLWHTHDR option with no transfer segment chosen asks for one on the
        // segment's row, in full.
        [Fact]
        public void CloseOutWithoutATransferSegmentAsksForOne()
        {
            Given.Prepare();
            PlaceZipComponent();
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSEFO", GROUPCODE = "F", VALLAN = 1, tcOption = "PLWHTHDR", tnClearingmember = "0" } };

            List<clsZipFile> zips = new bllImportExchange(Given.User()).focloseout(rows, new DateTime(2026, 12, 14));

            Assert.Equal("Please Select Transfer Segment.", Given.Unpack<ExchSpanMarginSC>(zips[1], 1).Single().ErrorFlag);
        }

        // Each segment of a close-out leaves its own rows: a segment with none, after one with
        // rows, leaves none.
        [Fact]
        public void CloseOutSegmentWithoutRowsLeavesNone()
        {
            Given.Prepare();
            PlaceZipComponent();
            OracleStandIn.Load("focloseout", Given.TextTable(new[] { "CCLIENTCODE", "CSCRIPCODE", "REMARKS" }, new object[] { "C001", "NIFTY", "closed" }));
            var rows = new List<ExchSpanMarginSC>
            {
                new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSEFO", GROUPCODE = "F", VALLAN = 1, tcOption = "", tnClearingmember = "0" },
                new ExchSpanMarginSC { Nselect = true, EXCHCODE = "NSEFO", GROUPCODE = "F", VALLAN = 1, tcOption = "ExportCashSettle", tnClearingmember = "0" }
            };

            List<clsZipFile> zips = new bllImportExchange(Given.User()).focloseout(rows, new DateTime(2026, 12, 14));

            List<ListContainer> segments = Given.Unpack<ListContainer>(zips[1], 0);
            Assert.Equal("closed", Compressor.ProtoBufDeserial<List<tblFocloseTbl1SC>>(segments[0].ListItem).Single().Remarks);
            Assert.Empty(Compressor.ProtoBufDeserial<List<tblFocloseTbl1SC>>(segments[1].ListItem) ?? new List<tblFocloseTbl1SC>());
        }

        // The exposure margin rows of a margin file carry the exchange they were imported for.
        [Fact]
        public void ExposureMarginRowsCarryTheirExchange()
        {
            Given.Prepare();
            OracleStandIn.Load("ImportMvmmargin", Given.TextTable(new[] { "X" }), Given.Table(new[] { "Title", "Scrip", "Exp.Margin" }, new object[] { "ACME LTD", "ACME", 12.5m }));
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "CDSLNSEX", NEWFILENAME = "margin.csv" } };

            clsZipFile zip = new bllImportExchange(Given.User()).ImportExposureMargin(rows, new DateTime(2026, 12, 14), "ImportMargin");

            Assert.Equal("CDSLNSEX", Given.Unpack<ExposureMarginSC>(zip, 1).Single().SettCat);
        }

        // The exposure margins read from the file stay in the database: their import is committed.
        [Fact]
        public void ExposureMarginImportIsCommitted()
        {
            Given.Prepare();
            var rows = new List<ExchSpanMarginSC> { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "CDSLNSEX", NEWFILENAME = "margin.csv" } };

            new bllImportExchange(Given.User()).ImportExposureMargin(rows, new DateTime(2026, 12, 14), "ImportMargin");

            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText);
        }

        // A BEN file the import procedure rejects through its error output is reported with that
        // error, and nothing of it is kept. (The screen first uploads the file to the firm's
        // server, which a test can't reach, so the import is run on the data layer.)
        [Fact]
        public void BenImportRejectedByTheProcedureReportsItsError()
        {
            Given.Prepare();
            OracleStandIn.LoadOutput("sUFSApplProcName", "errout", "Invalid BEN file format");

            string result = new DAL.dalImportExchange(Given.User()).ImportBenTransaction("CDSL", "ben.txt", "/imports", new DateTime(2026, 12, 14));

            Assert.Equal("Invalid BEN file format", result);
            Assert.Equal("ROLLBACK", OracleStandIn.Runs.Last().CommandText);
        }

        // The close-out's files are zipped by the site's zip component, loaded from its bin folder.
        private static void PlaceZipComponent()
        {
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
        }
    }
}
