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
    }
}
