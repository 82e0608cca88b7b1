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
    /// <summary>Files that go zipped between the front end and the screens: the rows a screen is sent, and the report it hands back.</summary>
    [Collection("OracleStandIn")]
    public class ZipTransferTests
    {
        // The POA to NBFC save gets its instruction rows zipped: the screen unzips them, writes
        // them to an XML file in the download folder and hands that file to the procedure.
        [Fact]
        public void PoaToNbfcSaveHandsTheUploadedRowsToTheProcedure()
        {
            Given.Prepare();
            List<POAtoNBFCSC> rows = new List<POAtoNBFCSC> { new POAtoNBFCSC { CEXCHCODE = "NSE", CGROUPCODE = "N1" } };
            File.WriteAllBytes(bllBase.getDownloadPath() + "poaupload.zip", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(rows)));

            new BLLPOAtoNBFC(Given.User()).poatonbfcUpdation("poaupload.zip", "N", new DateTime(2026, 12, 1), "NSE", "N1", 1, new DateTime(2026, 12, 1), "IN300001", "C001", 0, "1001", "T", "R");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.EndsWith("poatonbfcUpdation"));
            Assert.Contains("<CEXCHCODE>NSE</CEXCHCODE>", File.ReadAllText(Convert.ToString(run["tcXmlFileName"])));
        }

        // Two users saving POA to NBFC instructions one right after the other each hand the
        // procedure their own XML file, holding their own rows.
        [Fact]
        public void PoaToNbfcSavesInTheSameSecondKeepTheirOwnFiles()
        {
            Given.Prepare();
            File.WriteAllBytes(bllBase.getDownloadPath() + "poaupload1.zip", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(
                new List<POAtoNBFCSC> { new POAtoNBFCSC { CEXCHCODE = "NSE", CCLIENTCODE = "C001" } })));
            File.WriteAllBytes(bllBase.getDownloadPath() + "poaupload2.zip", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(
                new List<POAtoNBFCSC> { new POAtoNBFCSC { CEXCHCODE = "NSE", CCLIENTCODE = "C002" } })));

            new BLLPOAtoNBFC(Given.User()).poatonbfcUpdation("poaupload1.zip", "N", new DateTime(2026, 12, 1), "NSE", "N1", 1, new DateTime(2026, 12, 1), "IN300001", "C001", 0, "1001", "T", "R");
            new BLLPOAtoNBFC(Given.User()).poatonbfcUpdation("poaupload2.zip", "N", new DateTime(2026, 12, 1), "NSE", "N1", 1, new DateTime(2026, 12, 1), "IN300001", "C001", 0, "1001", "T", "R");

            List<OracleRun> runs = OracleStandIn.Runs.Where(r => r.CommandText.EndsWith("poatonbfcUpdation")).ToList();
            Assert.Equal(2, runs.Count);
            Assert.Contains("<CCLIENTCODE>C001</CCLIENTCODE>", File.ReadAllText(Convert.ToString(runs[0]["tcXmlFileName"])));
            Assert.Contains("<CCLIENTCODE>C002</CCLIENTCODE>", File.ReadAllText(Convert.ToString(runs[1]["tcXmlFileName"])));
        }

        // The used and unused cheques report printed to a file comes back zipped, through the
        // compression component the front end's site holds in its bin folder.
        [Fact]
        public void ChequeReportComesBackZipped()
        {
            Given.Prepare();
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            OracleStandIn.Load("getusedunusedchequedetails", Given.Table(
                new[] { "CBANKNAME", "clcode", "name", "opening", "debit", "credit", "coursecharge", "PreviousRegistrationDues", "previousCarry" },
                new object[] { "HDFC", "C001", "Asha Rao", 10.0, 5.0, 2.0, 0.0, 0.0, 13.0 }));

            clsZipFile zip = new BLLUsedUnusedCheque(Given.User()).getusedunusedDosFile("cheques", "F", 1, "Northwind");

            Assert.Equal("cheques.zip", zip.ZipName);
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (StreamReader entry = new StreamReader(archive.GetInputStream(archive[0])))
                Assert.Contains("C001           Asha Rao", entry.ReadToEnd());
        }
    }
}
