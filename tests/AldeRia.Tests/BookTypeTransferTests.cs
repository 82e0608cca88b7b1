using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The NSE book type transfer screen over its data layer's status update.</summary>
    [Collection("OracleStandIn")]
    public class BookTypeTransferTests
    {
        // The status file (named in the exchange's place; no upload without a file name) goes to
        // the status update; its detail rows come back as the scrips' book types, its first value
        // as the result.
        [Fact]
        public void StatusUpdateHandsBackTheScripsBookTypes()
        {
            Prepare();
            OracleStandIn.Load("CkycStatusUpdate",
                Table(new[] { "RESULT" }, new object[] { "00 Updated Successfully" }),
                Table(new[] { "CSCRIPCODE", "CBOOKTYPE", "CEXCHANGE" }, new object[] { "500325", "EQ", "N" }, new object[] { "532540", "BE", "N" }));

            List<BookTypeTransfer> scrips;
            clsZipFile zip;
            string result = new bllNSEBooktypetransfer(User()).TransferNSEbooktype("", "booktype.txt", "CKYC", 0, "BinaryFilegenerate", "EQ",
                new DateTime(2026, 5, 4), out scrips, "", out zip, 0, 0);

            Assert.Equal("00 Updated Successfully", result);
            Assert.Equal(new[] { "500325:EQ", "532540:BE" }, scrips.Select(s => s.CSCRIPCODE + ":" + s.CBOOKTYPE));
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "CkycStatusUpdate");
            Assert.EndsWith("booktype.txt", Convert.ToString(run["tcValue2"]));
        }
            // The notice issued file: a header, then six fields a row (ISIN first, symbol fifth); the
        // scrips go to the scrip status table, one bound row each.
        [Fact]
        public void NoticeIssuedFileMarksItsScripsInTheScripStatus()
        {
            Prepare();
            string notice = "ISIN,A,B,C,SYMBOL,D\r\nINE001A01036,x,x,x,RELIANCE,x\r\nINE009A01021,x,x,x,INFY,x\r\n";
            File.WriteAllText(bllBase.getDownloadPath("") + "notice.csv", notice);
            // The data layer logs the import with the file's size, from its own download folder.
            File.WriteAllText(DAL.bllBase.getDownloadPath() + "notice.csv", notice);

            List<BookTypeTransfer> scrips;
            clsZipFile zip;
            string result = new bllNSEBooktypetransfer(User()).TransferNSEbooktype("notice.csv", "N", "", 0, "NoticeIssued", "", new DateTime(2026, 5, 4), out scrips, "", out zip, 0, 0);

            Assert.Equal("0", result);
            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.Contains("INSERT INTO SEGSCRIPSTATUS"));
            Assert.Equal(new[] { "INE001A01036", "INE009A01021" }, (string[])insert["isin"]);
            Assert.Equal(new[] { "RELIANCE", "INFY" }, (string[])insert["sec_isin"]);
        }

        // The NSE feedback file is generated once, and its row count comes back in the result.
        [Fact]
        public void FeedbackGenerationRunsOnceAndHandsBackItsRowCount()
        {
            Prepare();
            OracleStandIn.LoadOutput("UspNSEB_Mar_feedbackgeneration", "pnOutputRowCount", 7);

            List<BookTypeTransfer> scrips;
            clsZipFile zip;
            string result = new bllNSEBooktypetransfer(User()).TransferNSEbooktype("", "N", "", 0, "BOOKTYPEFEEDBACKNSBM", "", new DateTime(2026, 5, 4), out scrips, "", out zip, 0, 0);

            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "UspNSEB_Mar_feedbackgeneration");
            Assert.Equal("7", result.Split('@')[3]);
        }

        // A one-file CKYC import: a client the master knows, with a fourteen-digit reference
        // number, is marked verified.
        [Fact]
        public void CkycFileMarksAKnownClientVerified()
        {
            Prepare();
            OracleStandIn.Load("As CustodianUCC", TextTable(new[] { "CustodianUCC" }, new object[] { "AB12345678" }));
            OracleStandIn.Load("From IN_CKYC_CG_PERIODIC_RESPONSE Where 1=2", TextTable(new[] { "ClientCode", "CustodianUCC", "CKYCReferenceNo" }));
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ckyc.csv");
            File.WriteAllText(file, "header\r\n0,1,2,AB12345678,12345678901234,5,6,7,8,9,10,11,12,13,14,15,16\r\n");
            Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
            DAL.DBConnection.Initconnection(User(), library);

            System.Data.DataTable rejected;
            string result = new DAL.dalNSEBooktypetransfer(User()).CkycStatusUpdate(library, file, "", 1, out rejected);

            Assert.Equal("SUCCESS", result);
            OracleRun update = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE client_detail"));
            Assert.Equal(new[] { "AB12345678" }, update["prem_fromparty"]);
        }

        // The auction conversion reads a report file's sell row into the report table, with the
        // larger of its UDI value and tax per unit.
        [Fact]
        public void AuctionConversionReadsTheReportFilesSellRow()
        {
            Prepare();
            OracleStandIn.Load("from exchangeparameter", TextTable(new[] { "FUTURE_MARKETTYPE" }, new object[] { "FUT" }));
            OracleStandIn.Load("from settlementmaster", TextTable(new[] { "srm_settlement" }, new object[] { "1" }));
            OracleStandIn.Load("SELECT UNDERLYING_SYMBOL scripname", TextTable(new[] { "scripname", "instrument", "markettype", "contract_desc" }));
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            File.WriteAllText(Path.Combine(folder, "auction.csv"), "header\r\n");
            File.WriteAllText(Path.Combine(folder, "report.csv"), "header\r\nT1,S,FUT,100,4,900,300,0\r\n");
            Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
            DAL.DBConnection.Initconnection(User(), library);

            System.Data.DataTable trades;
            string written;
            System.Data.DataTable report = new DAL.dalNSEBooktypetransfer(User()).NseAuctionFileconversion(0, "NSE", "F", 1, library,
                Path.Combine(folder, "auction.csv"), Path.Combine(folder, "report.csv"), new DateTime(2026, 5, 4), folder, "", "F", "FO",
                new Ldcommon.ldclasslibrary(), 0, 0, 0, 0, 0, out trades, out written, 0, null, 0);

            Assert.NotNull(report);
            Assert.Equal("T1", report.Rows[0]["Trade_number"]);
            Assert.Equal(225d, Convert.ToDouble(report.Rows[0]["StPercentage"]));
        }
    }
}
