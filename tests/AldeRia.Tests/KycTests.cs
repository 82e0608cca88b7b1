using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using BLL.DayToDay.General_Deductions;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The KYC checks: the re-KYC review and the IPV details.</summary>
    [Collection("OracleStandIn")]
    public class KycTests
    {
        // No IPV rows for the filter: the screen is told so instead of getting an empty list.
        [Fact]
        public void IpvDetailsWithoutRowsSayNoRecordsFound()
        {
            Given.Prepare();

            Exception error = Assert.Throws<Exception>(() => new bllIpvDetails(Given.User()).GetIpvDetails(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), "C404", "PENDING"));

            Assert.Equal("No records found", error.Message);
        }

        // With no video setting the IPV documents come back as links, not as a conversion
        // error.
        [Fact]
        public void IpvDocumentsWithoutAVideoSettingComeBack()
        {
            Given.Prepare();
            DataTable docs = new DataTable();
            docs.Columns.Add("CCLIENTCODE");
            docs.Columns.Add("CDOCTYPE");
            docs.Columns.Add("CVIDEOPATHNAME", typeof(byte[]));
            docs.Rows.Add("C001", "PAN", DBNull.Value);
            OracleStandIn.Load("FROM DMAT.IPV_DOCUMENTS", docs);

            clsZipFile zip = new bllIpvDetails(Given.User()).GetIpvDocumentDetails(new DateTime(2026, 12, 1), "C001", "9800000001", "PAN", "PENDING");

            modIpvDetails document = Assert.Single(Given.Unpack<modIpvDetails>(zip));
            Assert.Equal("C001", document.cClientCode);
            Assert.Equal("PAN", document.cDocumentType);
        }

        // The review list reads the pending requests with the screen's filters as parameters and
        // hands back each request, read-only, with its document number, birth date and photo.
        [Fact]
        public void ReviewListGivesEachRequestWithItsDocumentNumberBirthDateAndPhoto()
        {
            Given.Prepare();
            DataTable table = new DataTable();
            table.Columns.Add("cclientcode");
            table.Columns.Add("nekycdoucmentno", typeof(int));
            table.Columns.Add("ddateofbirth", typeof(DateTime));
            table.Columns.Add("clientphoto", typeof(byte[]));
            table.Rows.Add("C001", 77, new DateTime(1980, 5, 17), new byte[] { 1, 2, 3 });
            OracleStandIn.Load("from  rekyc_clientmaster where cqueue='LDELCL'", table);

            clsZipFile zip = new EkycService(Given.User()).getEkycMainDetails(true, DateTime.Today, DateTime.Today, "1001", "", "C001", "P", "N");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("rekyc_clientmaster"));
            Assert.Equal("P", Convert.ToString(run["crequeststatus"]));
            Assert.Equal("C001", Convert.ToString(run["cclientcode"]));
            REkycSC request = Given.Unpack<REkycSC>(zip, 0).Single();
            Assert.Equal("C001", request.CCLIENTCODE);
            Assert.Equal(77, request.NEKYCDOUCMENTNO);
            Assert.Equal(new DateTime(1980, 5, 17), request.dDATEOFBIRTH);
            Assert.Equal(new byte[] { 1, 2, 3 }, request.ClientPhoto);
            Assert.True(request.IsReadOnly);
        }

        // A stored PDF replaces an older, longer file of the same name whole.
        [Fact]
        public void StoredPdfReplacesAnOlderLongerFileOfItsName()
        {
            Given.Prepare();
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "aof77.pdf", new byte[] { 9, 9, 9, 9, 9, 9 });
            DataTable docs = new DataTable();
            docs.Columns.Add("cfilename");
            docs.Columns.Add("ffiledata", typeof(byte[]));
            docs.Rows.Add("AOF77.PDF", new byte[] { 1, 2, 3 });
            OracleStandIn.Load("from rekyc_rdoc", docs);

            clsZipFile pdf = new EkycService(Given.User()).getEkycpdfDocDetails("C001", 77, "DetailsFull");

            Assert.Equal(new byte[] { 1, 2, 3 }, pdf.ZipStream);
        }

        // A document row without stored file data writes no file, and the screen gets no
        // document rather than an error.
        [Fact]
        public void DocumentRowWithoutFileDataGivesNoDocument()
        {
            Given.Prepare();
            DataTable docs = new DataTable();
            docs.Columns.Add("cfilename");
            docs.Columns.Add("ffiledata", typeof(byte[]));
            docs.Rows.Add("idfront77", DBNull.Value);
            OracleStandIn.Load("from rekyc_rdoc", docs);

            clsZipFile doc = new EkycService(Given.User()).getEkycpdfDocDetails("C001", 77, "IDFRONT");

            Assert.Null(doc.ZipStream);
        }

        // Approving a request runs SPARUP_APPROVE with the request's document number and client
        // and hands back the procedure's result as it is.
        [Fact]
        public void ApprovalRunsTheApproveProcedureAndGivesItsResult()
        {
            OracleStandIn.Clear();
            OracleStandIn.LoadOutput("SPARUP_APPROVE", "aceerrorcode", "Approved");
            REkycSC request = new REkycSC { NEKYCDOUCMENTNO = 77, CCLIENTCODE = "C001", CFIRMNUMBER = "1001" };

            string result = new EkycService(Given.User()).SaveREkycDetails("A", request, "");

            Assert.Equal("Approved", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "SPARUP_APPROVE");
            Assert.Equal("77", Convert.ToString(run["inekycdoucmentno"]));
            Assert.Equal("A", Convert.ToString(run["ictype"]));
            Assert.Equal("clerk", Convert.ToString(run["cusername"]));
        }

        // The address request's new details carry the net worth the client submitted, not the
        // one on record.
        [Fact]
        public void AddressRequestGivesTheNewlySubmittedNetWorth()
        {
            Given.Prepare();
            DataTable old = Given.Table(new[] { "oldNetworth" }, new object[] { 100000 });
            DataTable requested = Given.Table(new[] { "oldNetworth", "newNetworth" }, new object[] { 100000, 250000 });
            OracleStandIn.Load("rekyc_clientmaster rk left outer join client_details ck", old, requested);

            clsZipFile zip = new EkycService(Given.User()).getEkycAddressDetails(new REkycSC { CCLIENTCODE = "C001", NEKYCDOUCMENTNO = 77 }, "");

            Assert.Equal(100000, Given.Unpack<FormDetails>(zip, 0).Single().OLDNETWORTH);
            Assert.Equal(250000, Given.Unpack<EkycAddressFatcaDetails>(zip, 1).Single().NEWNETWORTH);
        }

        // The client's KYC image is written to the KYC folder and the screen gets its bytes back.
        [Fact]
        public void KycImageComesBackAsStored()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM sysAppWebConfig", Given.TextTable(new[] { "c_key", "c_value" }, new object[] { "KYC", "kyc" }));
            DataTable docs = new DataTable();
            docs.Columns.Add("POSITION");
            docs.Columns.Add("FILETYPE");
            docs.Columns.Add("FEDOC_IMAGE", typeof(byte[]));
            docs.Rows.Add("PHOTO1", "JPEG", new byte[] { 7, 8, 9 });
            OracleStandIn.Load("from FEDETAIL", docs);

            clsZipFile image = new evviLorClassLibrary(Given.User()).getKycDoc("C001", "photo");

            Assert.Equal(new byte[] { 7, 8, 9 }, image.ZipStream);
        }
    }
}
