using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>BLL job brought in by s8r2b5: the re-KYC review (EkycService) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r2b5Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                List<ListContainer> containers = Compressor.DecompExecute<List<ListContainer>>(entry.ToArray());
                return Compressor.ProtoBufDeserial<List<T>>(containers[0].ListItem);
            }
        }

        // The review list reads the pending requests with the screen's filters as parameters and
        // hands back each request, read-only, with its document number, birth date and photo.
        [Fact]
        public void ReviewListGivesEachRequestWithItsDocumentNumberBirthDateAndPhoto()
        {
            Prepare();
            DataTable table = new DataTable();
            table.Columns.Add("cclientcode");
            table.Columns.Add("nekycdoucmentno", typeof(int));
            table.Columns.Add("ddateofbirth", typeof(DateTime));
            table.Columns.Add("clientphoto", typeof(byte[]));
            table.Rows.Add("C001", 77, new DateTime(1980, 5, 17), new byte[] { 1, 2, 3 });
            OracleStandIn.Load("from  rekyc_clientmaster where cqueue='LDELCL'", table);

            clsZipFile zip = new EkycService(User()).getEkycMainDetails(true, DateTime.Today, DateTime.Today, "1001", "", "C001", "P", "N");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("rekyc_clientmaster"));
            Assert.Equal("P", Convert.ToString(run["crequeststatus"]));
            Assert.Equal("C001", Convert.ToString(run["cclientcode"]));
            REkycSC request = Unpack<REkycSC>(zip).Single();
            Assert.Equal("C001", request.CCLIENTCODE);
            Assert.Equal(77, request.NEKYCDOUCMENTNO);
            Assert.Equal(new DateTime(1980, 5, 17), request.dDATEOFBIRTH);
            Assert.Equal(new byte[] { 1, 2, 3 }, request.ClientPhoto);
            Assert.True(request.IsReadOnly);
        }

        // Approving a request runs SPARUP_APPROVE with the request's document number and client
        // and hands back the procedure's result as it is.
        [Fact]
        public void ApprovalRunsTheApproveProcedureAndGivesItsResult()
        {
            OracleStandIn.Clear();
            OracleStandIn.LoadOutput("SPARUP_APPROVE", "aceerrorcode", "Approved");
            REkycSC request = new REkycSC { NEKYCDOUCMENTNO = 77, CCLIENTCODE = "C001", CFIRMNUMBER = "1001" };

            string result = new EkycService(User()).SaveREkycDetails("A", request, "");

            Assert.Equal("Approved", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "SPARUP_APPROVE");
            Assert.Equal("77", Convert.ToString(run["inekycdoucmentno"]));
            Assert.Equal("A", Convert.ToString(run["ictype"]));
            Assert.Equal("clerk", Convert.ToString(run["cusername"]));
        }
    }
}
