using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The client bulk-update screen's nominee import, over its data layer.</summary>
    [Collection("OracleStandIn")]
    public class ClientUpdationTests
    {
        // The upload's rows are saved in the order of their serial numbers, each column going
        // in under its header's name.
        [Fact]
        public void NomineeImportSavesTheRowsInSerialOrder()
        {
            Prepare();
            OracleStandIn.LoadOutput("ImportNomineeDetails", "ocresult", "00 saved");
            string file = "nominees" + Guid.NewGuid().ToString("N") + ".csv";
            File.WriteAllText(bllBase.getDownloadPath() + file, "Slno,ClientCode,NomineeName\n2,C002,Ravi\n1,C001,Asha\n");

            new bllClientUpdationMaster(User()).UpdateClientMaster(file, cHRD.NominationDetailsImport);

            var saves = OracleStandIn.Runs.Where(r => r.CommandText == "ImportNomineeDetails").ToList();
            Assert.Equal(2, saves.Count);
            Assert.Equal("C001", saves[0]["ICCLIENTCODE"]);
            Assert.Equal("Asha", saves[0]["ICNOMINEENAME"]);
            Assert.Equal("C002", saves[1]["ICCLIENTCODE"]);
        }

        // Serial numbers are ordered as numbers, so row 9 is saved before row 10.
        [Fact]
        public void NomineeImportOrdersTheSerialsAsNumbers()
        {
            Prepare();
            OracleStandIn.LoadOutput("ImportNomineeDetails", "ocresult", "00 saved");
            string file = "nominees" + Guid.NewGuid().ToString("N") + ".csv";
            File.WriteAllText(bllBase.getDownloadPath() + file, "Slno,ClientCode,NomineeName\n10,C010,Ravi\n9,C009,Asha\n");

            new bllClientUpdationMaster(User()).UpdateClientMaster(file, cHRD.NominationDetailsImport);

            var saves = OracleStandIn.Runs.Where(r => r.CommandText == "ImportNomineeDetails").ToList();
            Assert.Equal(new[] { "C009", "C010" }, saves.Select(s => s["ICCLIENTCODE"]));
        }
    }
}
