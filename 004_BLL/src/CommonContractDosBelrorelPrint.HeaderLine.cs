/*
 * Builds fixed-width text lines for a printed ledger and passes each contract entity on for row
 * output. FormatReportLine picks one of six column layouts from the paper type, the current user's
 * firm number and whether a PO number was given. It pads each field to a set width and hands the
 * finished line to WritetoFile. WriteContractEntities sends every entity, in list order, to
 * WriteContractRow with the same customer-detail table and report dataset.
 */
using Model;
using AldeRia.bll;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Encoding = System.Text.Encoding;

public partial class CommonContractDosBelrorelPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// The customer name is padded and then cut with Substring, so a long name is truncated to
        /// its column. The invoice number, invoice date and PO number are only padded, so a longer
        /// value widens the line instead of being cut. A null customer name throws.
        /// </summary>
        private void FormatReportLine(string pCustomerName, string pInvoiceNumber, string pDigNo = "",
            string pInvoiceDate = "", string pPoNumber = "")
        {
            // Every branch below assigns this, so the empty string is never written.
            var lcPallet = string.Empty;
            // The exact paper type "HOT-XII-SP" selects narrower layouts with a 30-column name
            // field; any other value uses the 33-column name layouts below.
            if (lcPaperType == "HOT-XII-SP")
            {
                // FirmNumber is turned into a string and matched against three fixed values. Only
                // those firms get the layouts that have 10 blank columns after the name.
                if (CurrUserObj.FirmNumber.ToString() == "500921" || CurrUserObj.FirmNumber.ToString() == "500934" ||
                    CurrUserObj.FirmNumber.ToString() == "500911")
                {
                    // With a blank PO number, the dig number and date columns stay blank and the
                    // invoice number fills the last column. For example, "INV1" becomes 8 spaces
                    // plus "INV1", starting after 151 columns. With a PO number, the invoice
                    // number is dropped. The dig number is cut to 12, and the date and PO number
                    // are right-aligned in 12 columns each.
                    if (string.IsNullOrWhiteSpace(pPoNumber))
                        lcPallet = "".PadRight(18).Substring(0, 18) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   "".PadRight(14).Substring(0, 14) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   pCustomerName.PadRight(30).Substring(0, 30) + "" +
                                   "".PadRight(10) +
                                   "".PadLeft(12).Substring(0, 12) + "" +
                                   "".PadLeft(10) +
                                   "".PadLeft(10) +
                                   "".PadLeft(9) +
                                   "".PadLeft(10) +
                                   "".PadLeft(12) +
                                   pInvoiceNumber.PadLeft(12);
                    else
                        lcPallet = "".PadRight(17).Substring(0, 17) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   "".PadRight(14).Substring(0, 14) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   pCustomerName.PadRight(30).Substring(0, 30) + "" +
                                   "".PadRight(10) +
                                   pDigNo.PadLeft(12).Substring(0, 12) + "" +
                                   "".PadLeft(10) +
                                   "".PadLeft(10) +
                                   "".PadLeft(9) +
                                   "".PadLeft(10) +
                                   pInvoiceDate.PadLeft(12) +
                                   pPoNumber.PadLeft(12);
                }
                else
                {
                    // Other firms get 6 blank columns after the name. The last field is
                    // right-aligned in 13 columns. With a blank PO number the invoice number
                    // starts after 144 columns. When a PO number is given, the date takes only 10
                    // columns.
                    if (string.IsNullOrWhiteSpace(pPoNumber))
                        lcPallet = "".PadRight(15).Substring(0, 15) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   "".PadRight(14).Substring(0, 14) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   pCustomerName.PadRight(30).Substring(0, 30) + "" +
                                   "".PadRight(6) +
                                   "".PadLeft(12).Substring(0, 12) + "" +
                                   "".PadLeft(12) +
                                   "".PadLeft(10) +
                                   "".PadLeft(10) +
                                   "".PadLeft(10) +
                                   "".PadLeft(9) +
                                   pInvoiceNumber.PadLeft(13);
                    else
                        lcPallet = "".PadRight(15).Substring(0, 15) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   "".PadRight(14).Substring(0, 14) + "" +
                                   "".PadRight(8).Substring(0, 8) + "" +
                                   pCustomerName.PadRight(30).Substring(0, 30) + "" +
                                   "".PadRight(6) +
                                   pDigNo.PadLeft(12).Substring(0, 12) + "" +
                                   "".PadLeft(12) +
                                   "".PadLeft(10) +
                                   "".PadLeft(10) +
                                   "".PadLeft(10) +
                                   pInvoiceDate.PadLeft(10) +
                                   pPoNumber.PadLeft(13);
                }
            }
            else
            {
                // Any other paper type pads the name to 33 columns. For example, "ACME" becomes
                // "ACME" followed by 29 spaces, starting after 51 blank columns. The invoice
                // number or PO number then starts after 146 columns.
                if (string.IsNullOrWhiteSpace(pPoNumber))
                    lcPallet = "".PadRight(20).Substring(0, 20) + "" +
                               "".PadRight(8).Substring(0, 8) + "" +
                               "".PadRight(15).Substring(0, 15) + "" +
                               "".PadRight(8).Substring(0, 8) + "" +
                               pCustomerName.PadRight(33).Substring(0, 33) + "" +
                               "".PadRight(8) +
                               "".PadLeft(12).Substring(0, 12) + "" +
                               "".PadLeft(10) +
                               "".PadLeft(10) +
                               "".PadLeft(10) +
                               "".PadLeft(12) +
                               pInvoiceNumber.PadLeft(12);
                else
                    lcPallet = "".PadRight(20).Substring(0, 20) + "" +
                               "".PadRight(8).Substring(0, 8) + "" +
                               "".PadRight(15).Substring(0, 15) + "" +
                               "".PadRight(8).Substring(0, 8) + "" +
                               pCustomerName.PadRight(33).Substring(0, 33) + "" +
                               "".PadRight(8) +
                               pDigNo.PadLeft(12).Substring(0, 12) + "" +
                               "".PadLeft(10) +
                               "".PadLeft(10) +
                               "".PadLeft(10) +
                               pInvoiceDate.PadLeft(12) +
                               pPoNumber.PadLeft(12);
            }

            // Each call writes exactly one line, built from whichever of the six layouts matched.
            WritetoFile(1, lcPallet);
        }

        /// <summary>
        /// An empty list writes nothing. Rows are written in the list's own order.
        /// </summary>
        private void WriteContractEntities(List<Model.MainReport.CpmmonContractEntity> cpmmonContractEntities,
            DataTable designLanguageInvoiceCustomerDetail, DataSet dsCommericalReport)
        {
            // Each item gets the same table and dataset, so every row reads shared lookup data
            // rather than data of its own.
            foreach (var clItem in cpmmonContractEntities)
                WriteContractRow(clItem, designLanguageInvoiceCustomerDetail, dsCommericalReport);
        }
    }
}
