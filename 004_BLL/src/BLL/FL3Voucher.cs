// The FL3 PDF voucher writer that BLLDebitCreditNote.getJournalVoucher runs; no file of the source
// holds it, so it is written from its caller: the voucher rows (dsFL3) go to a PDF beside the file
// name the caller hands back (FilePath, under the download folder), and the ledgers to be mailed
// (dtblFL3Details) are checked against that PDF.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Model;

namespace BLL
{
    public class FL3Voucher : IDisposable
    {
        private readonly ManualResetEventSlim pdfWritten = new ManualResetEventSlim(false);

        /// <summary>The voucher rows printed into the PDF.</summary>
        public DataTable dsFL3 { get; set; }

        /// <summary>The ledgers of the vouchers, with their e-mail addresses ("Ledger Code", "Email").</summary>
        public DataTable dtblFL3Details { get; set; }

        /// <summary>The file name handed back to the caller, relative to the download folder.</summary>
        public string FilePath { get; set; }

        /// <summary>The PDF written, under the download folder.</summary>
        public string PdfPath
        {
            get { return bllBase.getDownloadPath("", false) + Path.ChangeExtension(FilePath ?? "FL3Voucher", ".pdf"); }
        }

        /// <summary>The mail status of each ledger, filled by checkEmailPDFSendStatus.</summary>
        public List<EmailLogGrid> EmailStatus { get; private set; } = new List<EmailLogGrid>();

        /// <summary>The error that stopped the last step, if any (the steps run as tasks nobody waits on).</summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>Writes the voucher rows as one table, one column a field, into the PDF.</summary>
        public void createPDF(object state)
        {
            try
            {
                string lcPath = PdfPath;
                Directory.CreateDirectory(Path.GetDirectoryName(lcPath));
                DataTable ldtVoucher = dsFL3 ?? new DataTable();
                var document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4.Rotate(), 20, 20, 20, 20);
                using (var stream = new FileStream(lcPath, FileMode.Create, FileAccess.Write))
                {
                    var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                    document.Open();
                    var font = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 7);
                    var bold = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA_BOLD, 7);
                    document.Add(new iTextSharp.text.Paragraph("Journal Voucher", bold));
                    if (ldtVoucher.Columns.Count > 0)
                    {
                        var table = new iTextSharp.text.pdf.PdfPTable(ldtVoucher.Columns.Count) { WidthPercentage = 100, HeaderRows = 1 };
                        foreach (DataColumn column in ldtVoucher.Columns)
                            table.AddCell(new iTextSharp.text.Phrase(column.ColumnName, bold));
                        foreach (DataRow row in ldtVoucher.Rows)
                            foreach (DataColumn column in ldtVoucher.Columns)
                                table.AddCell(new iTextSharp.text.Phrase(Convert.ToString(row[column]).Trim(), font));
                        document.Add(table);
                    }
                    else
                        document.Add(new iTextSharp.text.Paragraph(" ", font));
                    document.Close();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                bllBase.WriteLog("FL3Voucher", ex.Message);
            }
            finally
            {
                pdfWritten.Set();
            }
        }

        /// <summary>
        /// Once the PDF is written, marks each ledger "Y" when it has an e-mail address and the PDF
        /// exists to be sent to it, else "N".
        /// </summary>
        public void checkEmailPDFSendStatus(object state)
        {
            try
            {
                pdfWritten.Wait(TimeSpan.FromMinutes(5));
                bool llPdfExists = File.Exists(PdfPath);
                DataTable ldtDetails = dtblFL3Details ?? new DataTable();
                string lcCodeColumn = ldtDetails.Columns.Contains("Ledger Code") ? "Ledger Code" : null;
                string lcEmailColumn = ldtDetails.Columns.Contains("Email") ? "Email" : null;
                EmailStatus = ldtDetails.Rows.Cast<DataRow>().Select(row => new EmailLogGrid
                {
                    CCLIENTCODE = lcCodeColumn == null ? string.Empty : Convert.ToString(row[lcCodeColumn]).Trim(),
                    email = lcEmailColumn == null ? string.Empty : Convert.ToString(row[lcEmailColumn]).Trim(),
                }).GroupBy(x => x.CCLIENTCODE).Select(g => g.First()).ToList();
                foreach (EmailLogGrid item in EmailStatus)
                    item.CSENDSTATUS = llPdfExists && !string.IsNullOrWhiteSpace(item.email) ? "Y" : "N";
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                bllBase.WriteLog("FL3Voucher", ex.Message);
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
