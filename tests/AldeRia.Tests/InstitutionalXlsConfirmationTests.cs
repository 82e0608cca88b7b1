/*
 * Covers bllInstutionalXLSConfirmation: the list of institutional clients to confirm for a day,
 * and the Excel confirmation built for the selected ones. The client test loads one
 * VW_CHARGES_RETRIEVAL row in which every column from Columns is blank except a few, then checks
 * the typed result. The build test loads the four result tables of InsertFIIXLSConfirmation empty
 * and checks that the procedure runs once per selected client.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The institutional (FII and DII) Excel confirmation screen.</summary>
    [Collection("OracleStandIn")]
    public class InstitutionalXlsConfirmationTests
    {
        /// <summary>
        /// Column names of the client query rows, including the lowercase family; values are
        /// assigned by these names below.
        /// </summary>
        private static readonly string[] Columns =
        {
            "CLIENTCODE", "CLIENTNAME", "BRANCHCODE", "TERMCODE", "INTERNALCODE", "family", "EXCHCODE", "BOOKTYPE", "EGROUP", "SETTLEMENT",
            "CASHEXIST", "FOEXIST", "SEGMENT", "FORMATNUMBER", "HEADERRECORD", "HEADER1", "HEADER2", "HEADER3", "HEADER4", "HEADER5", "HEADER6",
            "HEADER7", "HEADER8", "HEADER9", "HEADER10", "HEADER11", "HEADER12", "HEADER13", "FOOTER1", "FOOTER2", "FOOTER3", "FOOTER4", "FOOTER5",
            "FOOTER6", "FOOTER7", "FOOTER8", "FOOTER9", "FOOTER10", "FOOTER11", "FOOTER12", "FOOTER13", "FILETYPE", "EXCHPREFIXVALUE",
            "EXCHSUFIXVALUE", "TRADEWISEDETAILS", "GROUPBYTOTAL", "EMAILBODY", "EMAILID", "EMAILIDBC", "EMAILIDCC", "SUBJECT", "FILENAMEING",
            "FILESEPRATOR", "VERTICALCONTRACT", "NSHOWHEADER", "SETTLEMENTDATE"
        };

        // The clients to confirm for the day come back with their segment flags, settlement and
        // file type (in capitals), none of them marked to send yet.
        [Fact]
        public void ClientsToConfirmAreListedWithTheirFileSettings()
        {
            Given.Prepare();
            DataTable clients = Given.TextTable(Columns);
            DataRow row = clients.NewRow();
            foreach (string column in Columns)
                row[column] = "";
            row["CLIENTCODE"] = "FII01";
            row["family"] = "FAM1";
            // SETTLEMENT, given as text, is expected back as a number. FILETYPE, given in
            // lowercase, comes back in capitals.
            row["SETTLEMENT"] = "2026231";
            row["CASHEXIST"] = "1";
            row["FILETYPE"] = "xlsx";
            clients.Rows.Add(row);
            OracleStandIn.Load("VW_CHARGES_RETRIEVAL", clients);

            clsZipFile zip = new bllInstutionalXLSConfirmation(Given.User()).InstXLSGetClient("", new DateTime(2026, 12, 11), 1, "", "", "", 0);

            getFIIXLSClientDetail client = Assert.Single(Given.Unpack<getFIIXLSClientDetail>(zip, 0));
            Assert.Equal("FII01", client.CLIENTCODE);
            Assert.Equal("FAM1", client.FAMILY);
            Assert.Equal(2026231d, client.SETTLEMENT);
            Assert.Equal(1, client.CASHEXIST);
            Assert.Equal("XLSX", client.FILETYPE);
            // TOSEND starts false for every listed client.
            Assert.False(client.TOSEND);
        }

        // The Excel confirmation is built for every selected client, not only the first.
        [Fact]
        public void ConfirmationIsBuiltForEverySelectedClient()
        {
            Given.Prepare();
            // The confirmations are zipped by the site's zip component, loaded from its bin folder.
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            // The zip component's two DLLs are copied from the test output into a bin folder of
            // the site. .appPath on the AppDomain is pointed at that site with a trailing
            // separator, so the component is found there.
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            DataTable trades = Given.TextTable(new[] { "CLIENTCODE", "QtyMulPriceInPaisa", "ContractDate", "OtherChargesINR", "Quantity", "QtyMulPriceInPaisaV1", "segment", "GrossValue", "OthersAmountPerUnit", "fill_id", "GrossRate" });
            // All four result tables are empty; the test checks only which clients the procedure
            // is run for.
            OracleStandIn.Load("InsertFIIXLSConfirmation", trades, Given.TextTable(new[] { "BOOKNAME" }), Given.TextTable(new[] { "INTERNALCODE" }), Given.TextTable(new[] { "CLIENTCODE" }));
            var selected = new System.Collections.Generic.List<getFIIXLSClientDetail> { new getFIIXLSClientDetail { INTERNALCODE = "FII01" }, new getFIIXLSClientDetail { INTERNALCODE = "FII02" } };

            new bllInstutionalXLSConfirmation(Given.User()).Instexcelreport(selected, new DateTime(2026, 12, 11), 1, "", "", "", "", "", "", "", false, false, "", 0);

            // The procedure runs once per selected client, in list order, with INTERNALCODE passed
            // as tcInternalcode.
            Assert.Equal(new[] { "FII01", "FII02" }, OracleStandIn.Runs.Where(r => r.CommandText == "InsertFIIXLSConfirmation").Select(r => Convert.ToString(r["tcInternalcode"])));
        }
    }
}
