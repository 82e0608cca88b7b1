using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client query screen: its list of fields to choose and the query's result for the chosen fields.</summary>
    [Collection("OracleStandIn")]
    public class ClientQueryTests
    {
        // With no saved layout the fields come from the country's query master, a field chosen when NSELECT is not 0.
        [Fact]
        public void FieldListComesFromTheCountrysQueryMaster()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientQuery", Given.Table(
                new[] { "NSELECT", "CDISPNAME", "CCONDITION", "CFILTERVALUE", "CFIELDNAME", "CTABLENAME", "CDATATYPE", "CENDCONDITION", "CENDFilterValue", "NPROPERCASE" },
                new object[] { 1, "Client Code", "=", "A1", "CCLIENTCODE", "CLIENTMASTER", "C", "", "", 0 },
                new object[] { 0, "PAN", "", "", "RESIDENCEPANNO", "CLIENTMASTER", "C", "", "", 1 }));

            List<GetClientQuery> fields = Given.Unpack<GetClientQuery>(new bllClientQuery(Given.User()).getClientQueryDetails("India"), 0);

            Assert.Equal(new[] { "Client Code:True", "PAN:False" }, fields.Select(f => f.cDispName + ":" + f.NSelect));
        }

        // A user without the unmasked role sees the PAN masked, and the tag columns come back under the screen's names.
        [Fact]
        public void ResultMasksThePanAndNamesTheTagColumns()
        {
            Given.Prepare();
            OracleStandIn.Load("getQueryDetails", Given.Table(
                new[] { "TAG_01", "TAG_02", "TAG_07", "RESIDENCEPANNO", "CONTACTMAILID" },
                new object[] { "ASHA", "A1", "M01", "ABCDE1234F", " asha@x.in " }));
            var zipped = new System.IO.MemoryStream();
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(zipped))
            {
                byte[] fields = global::Serialization.Server.Serialize(new List<GetClientQuery> { new GetClientQuery { NSelect = true, cDispName = "PAN", CfieldName = "RESIDENCEPANNO" } });
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("fields"));
                zip.Write(fields, 0, fields.Length);
            }

            DataTable result = new bllClientQuery(Given.User()).getQueryDetailstbl(zipped.ToArray(), 0, "", 0, "A1", "A1", "1001", 1, "", 1, "", "", 1,
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "Query", out string[] files, 1, "", "");

            DataRow row = result.Rows[0];
            Assert.Equal("A1 ASHA M01 AB*****34F asha@x.in", $"{row["CLCODE"]} {row["CLNAME"]} {row["MEMCODE"]} {row["RESIDENCEPANNO"]} {row["CONTACTMAILID"]}");
        }

        // Resetting the query layout clears the details of the user's query layout only.
        [Fact]
        public void ResetClearsOnlyTheQueryLayout()
        {
            Given.Prepare();

            new bllClientQuery(Given.User()).ClientQuerySave("Reset");

            OracleRun delete = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("delete  client_personal_layout_details"));
            Assert.Contains("client_personal_layout.LayoutName='QueryDets'", delete.CommandText);
        }
    }
}
