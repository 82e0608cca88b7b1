using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL.Mailing;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The manual mailing report: the clients with contracts on a day, and the day's contracts split into files by the client's domicile.</summary>
    [Collection("OracleStandIn")]
    public class ManualMailReportTests
    {
        private static DataTable Contracts()
        {
            return Given.Table(
                new[] { "ClientCode", "ClientName", "cClientdomicilecountry", "ClientEmailID", "ContractNo", "Exchange", "ScripCode", "ScripName", "BuySell", "Quantity", "PricePerUnit", "NetAmount" },
                new object[] { "A1", "ASHA", "India", "a1@x.in", "101", "NSE", "INFY", "INFOSYS", "B", 10, 1500.0, 15000.0 },
                new object[] { "F1", "FRANK", "Foreign", "f1@x.com", "102", "NSE", "TCS", "TCS LTD", "S", 5, 3000.0, 15000.0 },
                new object[] { "A2", "ANIL", "India", "a2@x.in", "103", "BSE", "INFY", "INFOSYS", "S", 2, 1490.0, 2980.0 });
        }

        // The client list maps the procedure's columns, counting each client's PDF and Excel contracts.
        [Fact]
        public void ClientListCarriesEachClientsContractCounts()
        {
            Given.Prepare();
            OracleStandIn.Load("proc_getManualReportClientDetail", Given.Table(
                new[] { "cClientDomicilecountry", "Clientid", "shortname", "CountofPdf", "CountofXls" },
                new object[] { "India", "A1", "ASHA", 2, 1 }));

            var client = new ReportGenerationBLL().getManualReportClientDetail("clerk", "pw", "ALDERIA", "2026", new DateTime(2026, 4, 1)).Single();

            Assert.Equal("A1 ASHA India 2 1", $"{client.ClientID} {client.ClientName} {client.ClientDomicileCountry} {client.Pdfcontract} {client.Xlscontract}");
        }

        // The Indian layout writes a file for Indian clients, one for foreign clients, one for the others
        // and the whole list (another layout only the whole list); the file names are made by a hidden format, so no file is written here.
        [Fact]
        public void IndianLayoutNamesFourFiles()
        {
            Given.Prepare();
            OracleStandIn.Load("proc_getManualReport", Contracts());

            List<string> files = new ReportGenerationBLL().getManualReport("clerk", "pw", "ALDERIA", "2026", new DateTime(2026, 4, 1), "Indian");

            Assert.Equal(4, files.Count);
            Assert.Single(new ReportGenerationBLL().getManualReport("clerk", "pw", "ALDERIA", "2026", new DateTime(2026, 4, 1), "All"));
        }
    }
}
