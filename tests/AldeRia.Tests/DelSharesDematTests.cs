/*
 * Tests DelSharesDematDosPrint's client-wise body. It prints one delivery entity under the "="
 * operator to a temporary file in the download path and checks how a large quantity and value are
 * formatted in their columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using BLL.DosReports.QweryData.ClientWiseDetails;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The delivery shares / demat debit-credit DOS print.</summary>
    [Collection("OracleStandIn")]
    public class DelSharesDematTests
    {
        // The client-wise print with the "=" operator: every amount keeps all its digits,
        // right-aligned in its column.
        [Fact]
        public void ClientWisePrintKeepsEveryDigitOfTheAmounts()
        {
            Given.Prepare();
            // tdStartdate is set because the print heading uses the report's start date;
            // tcOutputfile names the file read back below.
            DelSharesDematDosPrint.Ledger report = new DelSharesDematDosPrint.Ledger(Given.User()) { tcOutputfile = "delsharesdemat_client.tmp", tdStartdate = new DateTime(2026, 4, 1) };

            // The last argument names the client the body is printed for, matching the entity's
            // ClientCode.
            report.PrintBodyByClient(new List<NotionalProfitLossDerEntity>
            {
                new NotionalProfitLossDerEntity { ClientCode = "C1", ClientName = "FIRST CLIENT", BrCode = "HO", ScripCode = "INFY", ScripName = "INFOSYS",
                    ExchangeName = "NSE", BookType = "N", Settlement = 2026001, ProductCode = 1, DelQty = 1234, DelValue = 56789.5 }
            }, new DelSharesDematCriteria { FormType = FormTypeName.OMDELNSE, OperatorCriteria = "=" }, "C1");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "delsharesdemat_client.tmp");
            // Trace: DelQty 1234 prints as "1,234.00" and DelValue 56789.5 as "56,789.50". Each is
            // right-aligned in ten characters between pipes, with no digit cut off.
            Assert.Contains("|" + "1,234.00".PadLeft(10) + "|" + "56,789.50".PadLeft(10) + "|", text);
        }
    }
}
