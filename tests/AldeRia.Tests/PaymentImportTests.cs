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

        // The payment upload file is named by the time on a 12-hour clock, so a longer file of an
        // earlier run can already stand under that name: the new file replaces it whole.
        [Fact]
        public void PaymentUploadFileReplacesAnEarlierFileOfTheSameName()
        {
            Prepare();
            string folder = bllBase.getDownloadPath("", false);
            string earlier = string.Join(Environment.NewLine, System.Linq.Enumerable.Repeat("OLD1,20260101,BANK,NSE,HO,,99999,D,,C999,", 20));
            var names = new List<string>();
            DateTime now = DateTime.Now;
            for (int second = 0; second < 3; second++)
                names.Add(now.AddSeconds(second).ToString("ddMMyyyyhhmmss") + ".dat");
            names.ForEach(name => File.WriteAllText(folder + name, earlier));
            var rows = new List<SCPaymentImport>
            {
                new SCPaymentImport { inSelected = 1, icvoucherno = "PV1", idvoucherdate = new DateTime(2026, 3, 2), icclientcode = "C001", inamount = 1500 },
            };

            try
            {
                string file = new BLLPaymentImport(User()).GenerateDAT(rows);

                string text = File.ReadAllText(folder + file).Trim();
                Assert.StartsWith("PV1,20260302,", text);
                Assert.DoesNotContain("OLD1", text);
            }
            finally
            {
                names.ForEach(name => File.Delete(folder + name));
            }
        }
    }
}
