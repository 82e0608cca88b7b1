/*
 * Tests bllBillFinancialDataCheck against rows loaded into OracleStandIn under the billplusfinance
 * procedure name. Each test calls the business method and then checks two things: the results
 * unpacked from the zip it returns, and the procedure runs that OracleStandIn recorded. The first
 * test reads the bill-wise and client-wise lists back by their index in the zip. The second test
 * first saves an empty two-list file in the download folder, because getBillFinancialFile is
 * handed that file's name.
 */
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
    /// <summary>The bill against financial data check, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BillFinancialDataCheckTests
    {
        // The check runs the bill-wise angle and the client-wise angle for the period and hands
        // back both lists, each row mapped from its own columns.
        [Fact]
        public void CheckHandsBackTheBillAndClientDifferencesOfThePeriod()
        {
            Given.Prepare();
            string[] columns = { "cExchcode", "cbooktypecode", "cbooktype", "nsettlement", "dtrandate", "ndebitvalue", "ncreditvalue", "nexdebitvalue", "nexcreditvalue",
                "nledgerdr", "nledgercr", "ndifference", "cclientcode", "cclientname", "cfamilyname", "cbranchcode", "ctermcode", "cdealercode", "cteamleader",
                "cintroducercode", "crelationshipcode", "csubfamily" };
            // One row serves both angles, so each list gets exactly one record mapped from the
            // same columns. Decimal columns come back in the model's own numeric types: 19101m
            // arrives as the int 19101 and 1500m as the double 1500.0.
            OracleStandIn.Load("billplusfinance", Given.Table(columns,
                new object[] { "NSE", "N", "NORMAL", 19101m, new DateTime(2026, 12, 1), 1500m, 0m, 1400m, 0m, 1400m, 0m, 100m, "C001", "ASHA", "F1", "B1", "T1", "D1", "L1", "I1", "R1", "S1" }));

            var zip = new bllBillFinancialDataCheck(Given.User()).billplusfinance(new DateTime(2026, 12, 1), new DateTime(2026, 12, 5));

            modBillFinancialDataCheck bill = Assert.Single(Given.Unpack<modBillFinancialDataCheck>(zip, 0));
            modBillFinancialDataCheck client = Assert.Single(Given.Unpack<modBillFinancialDataCheck>(zip, 1));
            Assert.Equal(new object[] { "NSE", 19101, 1500.0, 100.0 }, new object[] { bill.CExchCode, bill.NSettlement, bill.NDebitValue, bill.NDifference });
            Assert.Equal(new object[] { "C001", "ASHA", "B1", "S1" }, new object[] { client.CClientCode, client.CClientName, client.CBranchCode, client.CSubFamily });
            // The billplusfinance runs are taken in the order they were recorded, so 1 then 2
            // means the bill-wise angle runs before the client-wise one.
            Assert.Equal(new object[] { 1, 2 }, OracleStandIn.Runs.Where(r => r.CommandText.EndsWith("billplusfinance")).Select(r => (object)Convert.ToInt32(r["tnAngleSeletion"])).ToArray());
        }

        // An XML file asked for the client-wise data is built from the client-wise angle.
        [Fact]
        public void ClientWiseXmlFileIsBuiltFromTheClientAngle()
        {
            Given.Prepare();
            OracleStandIn.Load("billplusfinance", Given.Table(new[] { "cclientcode", "ndifference" }, new object[] { "C001", 100m }));
            // The saved file wraps two empty compressed lists in one container, the same two-part
            // shape the data check hands back.
            List<ListContainer> saved = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(new List<modBillFinancialDataCheck>(), ""), Compressor.ExeByte(new List<modBillFinancialDataCheck>(), "") });
            File.WriteAllBytes(bllBase.getDownloadPath("") + "billfinance.list", Compressor.ExeByte(saved, ""));

            // The pipe-separated request gives exchange, book type, the two period ends, then
            // Client and XmlFile. Client is what selects the client-wise angle checked below.
            clsZipFile zip = new bllBillFinancialDataCheck(Given.User()).getBillFinancialFile("", "NSE|N|2026-12-01|2026-12-05|Client|XmlFile", 1, "Firm", "", 0, "billfinance.list");

            Assert.NotNull(zip);
            // Assert.Single shows that asking for a file runs the procedure once, for one angle
            // only.
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.EndsWith("billplusfinance"));
            Assert.Equal(2, Convert.ToInt32(run["tnAngleSeletion"]));
        }
    }
}
