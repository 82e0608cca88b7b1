/*
 * Runs the finance demat transaction report with two clients' transactions but print information
 * for only one of them. It then reads back the XML file the report writes and checks that its
 * PrintBody table holds just that client's row. The report writes under the download path, so its
 * xml and OutputLogs folders are created first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client demat confirmation screen's transaction reports.</summary>
    [Collection("OracleStandIn")]
    public class ClientDematConfTests
    {
        /// <summary>
        /// Column names for the demat transaction table. Transaction returns its values in this
        /// same order, so the two must change together.
        /// </summary>
        private static readonly string[] TransactionColumns =
        {
            "CCLIENTCODE", "CDEMAT", "DTRANSFERDATE", "CSCRIPCODE", "CSCRIPNAME", "CISINCODE", "CDIRECTCLIENTCODE", "CDIRECTNAME", "NRECQTY", "NGIVQTY",
            "NSERIAL", "CGIVDEPOSITORY", "CRECDEPOSITORY", "CDPCODE", "CDPID", "CTRANSFERFLAG", "CTRFEGROUP", "NTRFVALLAN", "CPOOLTOOL", "CORIGINSERIES",
            "NNEWTRANSACTION", "NORIGINATEDFROM", "CBOOKTYPE", "CPURPOSE"
        };

        private static object[] Transaction(string client, string isin)
        {
            // The isin argument fills both CDEMAT and CISINCODE, and every other value is fixed,
            // so the rows differ only by client and ISIN.
            return new object[] { client, isin, "2026-04-10", "500001", "ACME LTD", isin, "", "", "10", "0",
                "1", "NSDL", "NSDL", "D01", "IN300001", "T", "", "1", "", "", "0", "0", "POOL", "" };
        }

        // The finance demat report, printed rather than mailed, keeps the transactions of the
        // clients it prints and leaves out those of any other client.
        [Fact]
        public void FinanceDematReportKeepsOnlyThePrintedClientsTransactions()
        {
            Given.Prepare();
            Directory.CreateDirectory(bllBase.getDownloadPath() + "xml");
            Directory.CreateDirectory(bllBase.getDownloadPath() + "OutputLogs");
            // Only C001 has print information, which is what should leave C002's transaction out
            // of the printed body.
            OracleStandIn.Load("getClientprintinformation", Given.TextTable(new[] { "CCLIENTCODE", "CCLIENTNAME" }, new object[] { "C001", "ASHA RAO" }));
            OracleStandIn.Load("demattransaction", Given.TextTable(TransactionColumns, Transaction("C001", "INE001A01011"), Transaction("C002", "INE002A01012")));
            List<string> output;

            // The out list holds paths of the written files, and the first one is read back as
            // XML.
            new BLLClientDematConf(Given.User()).getFinDematTransaction("", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, 1, "NSE", 0, 2, 1, "",
                "", "", "", "", "", 0, 0, 0, 1, 0, 0, out output);

            DataSet written = new DataSet();
            written.ReadXml(output[0]);
            DataRow body = Assert.Single(written.Tables["PrintBody"].Rows.Cast<DataRow>());
            Assert.Equal("C001", body["CCLIENTCODE"]);
            // The ISIN column carries C001's INE001A01011, not C002's INE002A01012.
            Assert.Equal("INE001A01011", body["ISIN"]);
        }
    }
}
