/*
 * Tests the dealer master export of bllFTDealerMasterExport. Both tests point the application root
 * at a site folder beside the test binaries and copy the two BMExe libraries into its bin folder.
 * They answer the file-name query with an empty table and the dealer query with one client row.
 * The first test reads the text file written into the download path; the second inspects the one
 * UNION query the export ran.
 */
using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The dealer master export screen's client export, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DealerMasterExportTests
    {
        // The default export writes one file a dealer, a line for each client with its dealer
        // code, client type, phone and address, and hands the written file back in the zip.
        [Fact]
        public void ExportWritesTheDealersClientFile()
        {
            Given.Prepare();
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            // The ".appPath" value sets the application root, and it ends with a separator so that
            // paths joined to it stay inside the site folder.
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            // An empty Filename and Reccount table leaves the export to build its own file name
            // from the dealer code and the suffix.
            OracleStandIn.Load("as Filename", Given.TextTable(new[] { "Filename", "Reccount" }));
            OracleStandIn.Load("deale_info.dealercode", Given.TextTable(
                new[] { "dealercode", "rcv_id", "clmast_id", "client_type", "phoneextno", "mail_add1", "client_id" },
                new object[] { "D7", "D7", "D7{^}", "1", "22", "1 Hill Road", "C01" }));

            // The first argument 1 and the empty client code ask for the default export of every
            // client. "_clients.txt" is the file suffix the written file is searched by below.
            clsZipFile zip = new bllFTDealerMasterExport(Given.User()).getFTDelMastExport(1, "", 0, 0, DateTime.Today, DateTime.Today, "",
                "_clients.txt", DateTime.Today, 1, 1, "", "", 1, 0, 0, "FT", 0, "", 0, 0, 0);

            Assert.NotNull(zip);
            // Exactly one file whose name ends in the dealer code and the suffix must exist.
            string written = Directory.GetFiles(bllBase.getDownloadPath(""), "*D7_clients.txt").Single();
            // The one row gives two lines, one with rcv_id and one with clmast_id. Each line puts
            // the dealer code, then client_type, phoneextno and mail_add1 after the fixed leading
            // field. client_id is not written.
            Assert.Equal(new[] { "832,D7,D7,1,22,1 Hill Road", "832,D7,D7{^},1,22,1 Hill Road" }, File.ReadAllLines(written));
        }

        // An export of one client reads that client only, in every part of the dealer query.
        [Fact]
        public void ExportOfOneClientReadsOnlyThatClient()
        {
            Given.Prepare();
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            OracleStandIn.Load("as Filename", Given.TextTable(new[] { "Filename", "Reccount" }));
            OracleStandIn.Load("deale_info.dealercode", Given.TextTable(
                new[] { "dealercode", "rcv_id", "clmast_id", "client_type", "phoneextno", "mail_add1", "client_id" },
                new object[] { "D7", "D7", "D7{^}", "1", "22", "1 Hill Road", "C01" }));

            // Unlike the default run, the first argument is 0 and the client code is C01.
            Assert.NotNull(new bllFTDealerMasterExport(Given.User()).getFTDelMastExport(0, "C01", 0, 0, DateTime.Today, DateTime.Today, "",
                "_client.txt", DateTime.Today, 1, 1, "", "", 1, 0, 0, "FT", 0, "", 0, 0, 0));

            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains(" UNION "));
            Assert.Equal("C01", query["clientcode"]);
            // Every branch of the UNION filters on the same bound :clientcode, so no branch can
            // bring in other clients.
            Assert.All(query.CommandText.Split(new[] { " UNION " }, StringSplitOptions.None), part => Assert.Contains("cliemast.clientcode = :clientcode", part));
        }
    }
}
