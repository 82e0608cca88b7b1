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
    /// <summary>The payment details screen's cheque print and payment request save.</summary>
    [Collection("OracleStandIn")]
    public class PaymentDetailsTests
    {
        // A cheque leaf: its number on a plain cheque, the date, the payee, the amount in words
        // and in figures, the firm to sign for and a form feed; the payment is then marked printed.
        [Fact]
        public void ChequePrintWritesTheLeafAndMarksThePayment()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM FIRMMASTER", Given.Table(new[] { "PRINTNAME" }, new object[] { "ALDERIA SECURITIES" }));
            XmlFileWriter.ListToXml(new List<PaymentDetailsSC> { new PaymentDetailsSC { OOWNCODE = "HDFC01", CCHEQUENO = "000123", CVOUCHERNUMBER = "PV001",
                DTRANSACTIONDATE = new DateTime(2026, 4, 2), CCHEQUEPRINTNAME = "ASHA TRADERS", NDEBITAMOUNT = 12500 } }, "paymentdetailstests_cheques");
            DOSPaymentDetails print = new DOSPaymentDetails(Given.User()) { tcOutputfile = "paymentdetailstests_cheque.txt" };

            print.PrintChequeBody(bllBase.getDownloadPath("") + "paymentdetailstests_cheques.xml", "Post Print.V2", "1", "0", "0", "HDFC01");

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "paymentdetailstests_cheque.txt");
            Assert.Equal(new[] { "     000123", "".PadLeft(60) + "02/04/2026", "", "".PadLeft(10) + "ASHA TRADERS",
                "".PadLeft(15) + "Twelve Thousand Five Hundred Rupees Only", "     ", "     ", "".PadLeft(55) + "**12500.00", "",
                "".PadLeft(50) + "For ALDERIA SECURITIES", "\f" }, lines);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("SET C.ACCOUNTTYPEPAYMENT = 'PM'") && r.CommandText.Contains("C.CASHBANKNO = 'PV001'"));
        }

        // A payment request upload is saved by handing the procedure the XML file written of it.
        [Fact]
        public void PaymentRequestSaveHandsTheProcedureTheFileItWrote()
        {
            Given.Prepare();
            var requests = new List<PaymentRequestEntity> { new PaymentRequestEntity { Token = 1, Clientcode = "C001", MaxPayout = 2500 } };
            Directory.CreateDirectory(bllBase.getDownloadPath("", false) + "UploadedDocs");
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "payreq.excelxml", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(requests)));

            new bllPaymentDetail(Given.User()).PaymentReq_Save("payreq.enc", "B", "U1", "N", "Branch");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Dalvezo_PaymentReq_Save");
            string written = bllBase.getDownloadPath("", false) + "UploadedDocs/" + Path.GetFileName(Convert.ToString(run["tcValue"]));
            Assert.Contains("<Clientcode>C001</Clientcode>", File.ReadAllText(written));
        }

        // A client's own payment request upload is saved as well.
        [Fact]
        public void ClientPaymentRequestSaveIsSaved()
        {
            Given.Prepare();
            var requests = new List<PaymentRequestEntity> { new PaymentRequestEntity { Token = 1, Clientcode = "C001", MaxPayout = 2500 } };
            Directory.CreateDirectory(bllBase.getDownloadPath("", false) + "UploadedDocs");
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "clientpayreq.excelxml", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(requests)));

            Assert.Equal("OK", new bllPaymentDetail(Given.User()).PaymentReq_Save("clientpayreq.enc", "B", "C001", "N", "Client"));
        }

        // The bank file export's next batch of a day with batch 1 stored is batch 2, as stored.
        [Fact]
        public void NextBatchOfTheDayIsTheNumberItStores()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM CASHJOURNALMASTER", Given.Table(new[] { "BATCHNUMBER" }, new object[] { 1m }));

            System.Data.DataTable batch = new DAL.DALPaymentDetails(Given.User()).getBatchreinit(new DateTime(2026, 4, 2));

            Assert.Equal(2, Convert.ToInt32(batch.Rows[0][0]));
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.StartsWith("UPDATE CASHJOURNALMASTER SET BATCHNUMBER = '2'"));
        }
    }
}
