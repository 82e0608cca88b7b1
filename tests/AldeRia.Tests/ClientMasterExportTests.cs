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
    /// <summary>The client master export screen's front-office files, run over DAL and the export libraries on the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterExportTests
    {
        [Fact]
        public void CumballaBalanceExportWritesItsFileAndReportsItsBareName()
        {
            Given.Prepare();
            // The padded " C001 " shows that codes pass into both the zip and the file untrimmed;
            // the decimal brokerage 12.5m is read back as a double.
            OracleStandIn.Load("Cuspabalance", Given.Table(new[] { "CCLIENTCODE", "CCLIENTNAME", "NFOBRK" },
                new object[] { " C001 ", "ASHA", 12.5m }, new object[] { "C002", "RAVI", 0m }));
            string productFile;

            // The file name passed in comes back unchanged as productFile, and the second of the
            // two dates must be bound as tdEnddate.
            clsZipFile zip = new BLLClientMasterExport(Given.User()).Invclientsegmentenabled("CUSPAB_I.txt", 0, "C0", 1, "", out productFile, "V1", true, 0,
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, 0, 0);

            Assert.Equal("CUSPAB_I.txt", productFile);
            var rows = Given.Unpack<modParticipantDetails>(zip);
            Assert.Equal(new[] { "C001", "C002" }, rows.Select(r => r.CCLIENTCODE));
            Assert.Equal(new[] { 12.5, 0 }, rows.Select(r => r.NFOBRK));
            // The file starts with a header of the column names, then one comma-joined line per
            // row with no quoting or trimming, and 0m written as "0".
            Assert.Equal(new[] { "CCLIENTCODE,CCLIENTNAME,NFOBRK", " C001 ,ASHA,12.5", "C002,RAVI,0" },
                File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, productFile)));
            // Last picks the latest recorded run of the procedure.
            OracleRun export = OracleStandIn.Runs.Last(r => r.CommandText == "Cuspabalance");
            Assert.Equal(new DateTime(2026, 4, 30), export.Parameters.Single(p => p.ParameterName == "tdEnddate").Value);
        }

        // The active/inactive export writes the active and the inactive clients each to its own
        // file in the download folder and reports both files by their bare names.
        [Fact]
        public void ActiveInactiveExportReportsBothFilesByTheirBareNames()
        {
            Given.Prepare();
            // The procedure answers two tables: the first holds the active clients, the second the
            // inactive ones, here just C002.
            OracleStandIn.Load("Nowinactiveclient", Given.TextTable(new[] { "CCLIENTCODE", "CTERMCODE", "CINVCLIENTS" }, new object[] { "C001", "T01", "Y" }),
                Given.TextTable(new[] { "CCLIENTCODE" }, new object[] { "C002" }));
            string activeFile;
            string inactiveFile;

            new BLLClientMasterExport(Given.User()).Nowinactiveclient("", 0, 1, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), true, out activeFile, out inactiveFile);

            Assert.Equal("Nowactiveclient.txt", activeFile);
            Assert.Equal("Nowinactiveclient.txt", inactiveFile);
            // Joining the reported name straight onto the download path only finds the file if the
            // name carries no folder of its own.
            Assert.Equal(new[] { "CCLIENTCODE", "C002" }, File.ReadAllLines(global::BLL.bllBase.getDownloadPath("") + inactiveFile));
        }
    }
}
