using System;
using System.IO;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The client master export's client segment file in the Prideren layout, through the screen over DAL and the export library on the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ClientSegmentExportTests
    {
        // Each product record is written as id, id, subtype, record code, the last update and
        // the amount, and the library's "Processed Record Count" is taken as a good run.
        [Fact]
        public void PriderenFileListsEachRecordWithTheLastUpdate()
        {
            Prepare();
            OracleStandIn.Load("WITH product_master AS", TextTable(new[] { "drec_ldid", "subtype", "recordcode", "amount", "usepadef" },
                new object[] { " 40217 ", "EQ", "R7", "125.50", "Y" }));
            OracleStandIn.Load("SELECT MAX(dupd_stmp) maxupdateddate", Table(new[] { "maxupdateddate" }, new object[] { new DateTime(2026, 4, 2, 10, 30, 0) }));
            string productFile;

            new BLLClientMasterExport(User()).Invclientsegmentenabled("PRIDEREN", 1, "", 1, "", out productFile, "V1", true, 0,
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, 0, 0);

            // The library writes beside the data layer's folder name (the base directory) and the
            // screen reports the file's own name.
            string[] lines = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory + "x"), productFile));
            Assert.Equal(new[] { "LDID-LDID-SUBTYPE-RECORDCODE-LASTDATE-AMOUNT-USEPADEF", "40217-40217-EQ-R7-04/02/2026 10:30:00-125.50-Y" }, lines);
        }
    }
}
