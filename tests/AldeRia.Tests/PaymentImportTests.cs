using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using Model;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The payment import screen's journal upload file.</summary>
    [Collection("OracleStandIn")]
    public class PaymentImportTests
    {
        // Only the selected journal rows go into the upload file, one comma-separated line each,
        // dates as yyyyMMdd and the maker-checker and invoice fields last.
        [Fact]
        public void JournalUploadFileHoldsTheSelectedRows()
        {
            Prepare();
            var rows = new List<ScJvImport>
            {
                new ScJvImport { inSelected = 1, icvoucherno = "JV1", idvoucherdate = new DateTime(2026, 3, 2), icclientcode = "C001", inamount = 1500,
                    icMakerChecker = "M", icInvoiceNumber = "INV7", idInvoiceDate = new DateTime(2026, 3, 5) },
                new ScJvImport { inSelected = 0, icvoucherno = "JV2", idvoucherdate = new DateTime(2026, 3, 2) },
            };

            string file = new BLLPaymentImport(User()).GenerateJVDAT(rows);

            string text = File.ReadAllText(bllBase.getDownloadPath("", false) + file).Trim();
            Assert.StartsWith("JV1,20260302,", text);
            Assert.EndsWith(",M,INV7,20260305,", text);
            Assert.DoesNotContain("JV2", text);
        }
    }
}
