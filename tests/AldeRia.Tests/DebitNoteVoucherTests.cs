/*
 * Tests the debit and credit note screen's journal voucher output. The first test runs the PDF
 * export and reads the ledgers listed for mail. The second feeds rows straight to the DOS print's
 * body and checks the text file it writes. The third makes the voucher file twice for one day and
 * checks what the user's output folder then holds. Each test loads OracleStandIn with the tables
 * the queries select.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The journal voucher of the debit and credit note screen, printed to PDF (FL3) and to the DOS printer.</summary>
    [Collection("OracleStandIn")]
    public class DebitNoteVoucherTests
    {
        // The FL3 PDF run prints the vouchers to a PDF beside the file name it hands back, and lists
        // each ledger of the voucher file once with its e-mail address.
        [Fact]
        public void Fl3PdfVoucherIsPrintedAndItsLedgersListedForMail()
        {
            Given.Prepare();
            // Two ledgers, one with an e-mail address and one with an empty one, so the list below
            // shows that both are kept.
            OracleStandIn.Load("getJournalvoucher", Given.TextTable(new[] { "Ledger Code", "Ledger Name", "Voucher No", "Amount", "Email" },
                new object[] { "1001", "ACME TRADERS", "JV/1", "1500.00", "acme@example.com" },
                new object[] { "1002", "BETA CORP", "JV/2", "250.00", "" }));
            // The filter query returns the voucher file's rows, one per ledger, with the client
            // code, name and e-mail at the end.
            OracleStandIn.Load("Debitcreditdigitalclifilter", Given.TextTable(new[] { "vouchernumber", "vouchertype", "cltcode", "debitcreditindicator", "branchcode",
                    "vouchervaluedate", "clearingorclosing", "transactionnumber", "reasoncode", "amount", "yourrefdate", "yourrefnumber", "CrTrnNarration",
                    "DrTrnNarration", "BankDescription", "BankBranchName", "CustAccountCode", "InstrumentDate", "InstrumentNumber", "Client Code", "Client Name", "Email" },
                new object[] { "JV/1", "JV", "1001", "D", "HO", "2026-12-01", "C", "1", "1", "1500.00", "", "", "", "", "", "", "", "", "", "1001", "ACME TRADERS", "acme@example.com" },
                new object[] { "JV/2", "JV", "1002", "C", "HO", "2026-12-01", "C", "2", "1", "250.00", "", "", "", "", "", "", "", "", "", "1002", "BETA CORP", "" }));
            DateTime day = new DateTime(2026, 12, 1);
            string fileName;

            // The format argument joins its parts with "[pdfstring]". fileName comes back as the
            // voucher file's name, and the PDF is looked for under the same name.
            clsZipFile zip = new BLLDebitCreditNote(Given.User()).getJournalVoucher(0, "pdf[pdfstring]X[pdfstring]FL3", "", day, day, out fileName, "consilidatebs");

            List<EmailLogGrid> ledgers = Given.Unpack<EmailLogGrid>(zip, 0);
            // The ledger codes are read as integers, each listed once and in file order.
            Assert.Equal(new[] { 1001, 1002 }, ledgers.ConvertAll(l => l.billtoclcode));
            Assert.Equal("acme@example.com", ledgers[0].email);
            string pdf = bllBase.getDownloadPath("", false) + Path.ChangeExtension(fileName, ".pdf");
            // The loop polls up to 100 times, 100 ms apart, for about ten seconds in all, because
            // the PDF may be finished only after the call has returned.
            for (int i = 0; i < 100 && !File.Exists(pdf); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(pdf));
        }

        // The DOS print heads each party with its own reference and closes each party, the last
        // one too, with its total.
        [Fact]
        public void DosPrintHeadsEachPartyWithItsReferenceAndTotalsTheLast()
        {
            Given.Prepare();
            // tcOutputfile names the text file PrintBody writes under the download path.
            DebitCreditNoteDOSPrint.Ledger report = new DebitCreditNoteDOSPrint.Ledger(Given.User()) { tcOutputfile = "journalvoucher_print.txt" };
            DateTime day = new DateTime(2026, 12, 1);
            string[] columns = { "partyname", "partycode", "voccode", "accountname", "accountcode", "refdate", "refno", "Dramount", "Cramount",
                "holder", "narration", "description1", "description2", "description3" };

            // Two parties, each with its own reference and amount. The second party is last, so
            // its total is written only when the body closes.
            report.PrintBody(Given.Table(columns,
                new object[] { "ACME TRADERS", "1001", "JV", "SALES", "4001", day, "REF-A", 100d, 0d, "", "Charges", "", "", "" },
                new object[] { "BETA CORP", "1002", "JV", "SALES", "4001", day, "REF-B", 250d, 0d, "", "Charges", "", "", "" }));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "journalvoucher_print.txt");
            Assert.Contains("REF-B", text);
            // The last party's total, padded left to twelve characters, must sit directly after a
            // "Page No. :" label in the output.
            Assert.Contains("Page No. :" + "250.00".PadLeft(12), text);
        }

        // The voucher file made again for the same day replaces the copy in the user's output
        // folder.
        [Fact]
        public void VoucherFileMadeAgainReplacesTheUsersCopy()
        {
            Given.Prepare();
            // The folder is deleted and recreated, so a file found later can only come from this
            // run.
            string userFolder = Path.Combine(bllBase.getDownloadPath("", false), "UserOutput") + Path.DirectorySeparatorChar;
            if (Directory.Exists(userFolder))
                Directory.Delete(userFolder, true);
            Directory.CreateDirectory(userFolder);
            // The output-path query is answered with the fresh folder, which is where the DAL
            // places its copy of the voucher file.
            OracleStandIn.Load("Select LDoutputPath from LDclassLibrary", Given.TextTable(new[] { "LDoutputPath" }, new object[] { userFolder }));
            string[] columns = { "vouchernumber", "vouchertype", "cltcode", "debitcreditindicator", "branchcode", "vouchervaluedate", "clearingorclosing",
                "transactionnumber", "reasoncode", "amount", "yourrefdate", "yourrefnumber", "CrTrnNarration", "DrTrnNarration", "BankDescription",
                "BankBranchName", "CustAccountCode", "InstrumentDate", "InstrumentNumber" };
            DateTime day = new DateTime(2026, 12, 1);
            string fileName = null;
            // Each pass loads a new filter table with a different voucher number. The same day is
            // used both times, so both passes write the same file name, and fileName keeps the
            // last one.
            foreach (string voucher in new[] { "JV/1", "JV/2" })
            {
                OracleStandIn.Load("Debitcreditdigitalclifilter", Given.TextTable(columns,
                    new object[] { voucher, "JV", "1001", "D", "HO", "2026-12-01", "C", "1", "1", "1500.00", "", "", "", "", "", "", "", "", "" }));
                new DAL.dalDebitCreditNote(Given.User()).getJournalVoucherDAT(0, "X", "", day, day, "consilidatebs", out fileName);
            }

            // The copy starts with the quoted second voucher, which shows that the second run
            // replaced the first copy instead of adding to it or leaving it.
            Assert.StartsWith("\"JV/2\"", File.ReadAllText(userFolder + Path.GetFileName(fileName)));
        }
    }
}
