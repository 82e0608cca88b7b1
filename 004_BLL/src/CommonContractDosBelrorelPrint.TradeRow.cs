/*
 * Formats one trade record into a fixed-width text row, writes it to the report file at the
 * current line counter, and then copies the record's totals, charges and header labels into shared
 * fields of the Ledger printer. The layout depends on the firm number and paper type: some firms
 * get gaps derived from the column positions held in class fields, others get hard-coded column
 * widths. Running totals for buy, sell and net amounts accumulate across calls, so their values
 * depend on every row written since those fields were last set. When the line counter reaches
 * linesPerPage it is reset and PrintContractPage is called with the same record.
 */
using System;
using System.Text.RegularExpressions;
using BLL;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using System.Globalization;
using Model;
using Model.MainReport;
using Reports;

public partial class CommonContractDosBelrorelPrint
{

    public partial class Ledger : DosPrinting
    {
        #region Routine for Writing Ledger Records to text file
        /// <summary>
        /// Builds and writes one contract row for idr, advancing lnPlineno by one if the write
        /// succeeds, and starts a new page once the counter reaches linesPerPage; dt_Ledger and
        /// dataset are only passed on to PrintContractPage.
        /// </summary>
        private void WriteContractRow(Model.MainReport.CpmmonContractEntity idr, System.Data.DataTable dt_Ledger, System.Data.DataSet dataset)
        {

            #region LedgerSection

            #region seq_type
            // Every gap starts at zero and is recomputed below from the shared column positions
            // before any row is built.
            int spacebetweenscrip = 0;
            int spacebetweentrade = 0;
            int spacebetweenqnt = 0;
            int spacebetweensell = 0;
            int spacebetweenquantity = 0;
            int spacebetweengross = 0;
            int spacebetweenbrokerage = 0;
            int spacebetweennetrate = 0;
            int spacebetweenclosing = 0;
            int spacebetweennet = 0;
            int spacebetweenclrate = 0;
            int spacebetweennsevalue = 0;
            // In the offset layouts the scrip name is always padded or cut to exactly 30
            // characters.
            int scriptlength = 30;
            int tt;
            // tt is the right edge of the last column: 187 when the firm number is "0033",
            // otherwise 240; the net-value gap below is tt minus charsPerLine.
            tt = CurrUserObj.FirmNumber.ToString() == "0033" ? 187 : 240;
            #endregion
            #region With OrderTime


            //ORDERTIME,TRADENO,TRADETIME,BUYSELLFLAG
            string Ordertime = string.IsNullOrWhiteSpace(idr.OrderTime) ? " " : idr.OrderTime;
            // Null or whitespace values become one space, so the Length reads below never see null
            // and each field still takes one column.
            string tradeno = string.IsNullOrWhiteSpace(idr.TradeNUmber) ? " " : idr.TradeNUmber;
            string tradetime = string.IsNullOrWhiteSpace(idr.TradeTime) ? " " : idr.TradeTime;
            string scrip = string.IsNullOrWhiteSpace(idr.cPrintscripname) ? " " : idr.cPrintscripname;
            string buysell = string.IsNullOrWhiteSpace(idr.BuySellFlag) ? " " : idr.BuySellFlag;
            string ordernumber = idr.OrderNumber;

            // Under the 8-character title mode, an order number longer than 8 keeps only what
            // follows its first 8 characters, so "1234567890" becomes "90".
            if (titleText == ConstantValues.DOS_ALPHANUMERIC_SIZE_8 && (idr.OrderNumber.Count() > 8))
            {
                ordernumber = idr.OrderNumber.Substring(8);
            }

            // The row is indented by rowCount spaces before the order number.
            spacebetweenscrip = rowCount;
            // Each gap is the next column start minus the field length minus the previous column
            // start; if the field is too long the result would be negative, which PadRight rejects
            // with an exception, so the gap falls back to the plain distance between column
            // starts. With startOffset 20 and rowCount 2, a 10-character order number gives 8, a
            // 25-character one gives 18.
            spacebetweentrade = (startOffset - (ordernumber.Length) - rowCount < 0 ? (startOffset - rowCount) : (startOffset - (ordernumber.Length) - rowCount));

            // Same rule for the order time, measured from startOffset to endOffset.
            spacebetweenqnt = (endOffset - (Ordertime.Length) - startOffset < 0 ? endOffset - startOffset : endOffset - (Ordertime.Length) - startOffset);

            // Same rule for the trade number, measured from endOffset to marginLeft.
            spacebetweensell = (marginLeft - (tradeno.Length) - endOffset < 0 ? (marginLeft - endOffset) : marginLeft - tradeno.Length - endOffset);


            // For firm "0033" the overflow test also subtracts the full order number length and
            // rowCount, but the gap it yields is computed the same way as for other firms.
            if (CurrUserObj.FirmNumber.ToString() == "0033")
            {
                spacebetweennsevalue = (idr.OrderNumber.Length - rowCount - marginTop - (tradetime.Length) - marginLeft < 0 ? marginTop - marginLeft : marginTop - (tradetime.Length) - marginLeft);
            }
            else
            {
                spacebetweennsevalue = (marginTop - (tradetime.Length) - marginLeft < 0 ? marginTop - marginLeft : marginTop - (tradetime.Length) - marginLeft);
            }

            // Gap after the 30-character scrip column, from marginTop to tabWidth, with the same
            // fallback when the scrip width overflows.
            spacebetweenclrate = (tabWidth - scriptlength - marginTop < 0 ? tabWidth - marginTop : tabWidth - scriptlength - marginTop);
            // The remaining gaps are plain differences between consecutive column positions with
            // no fallback; they serve as PadLeft widths, so each number is right-aligned to end at
            // its column position. With marginRight 100 and tabWidth 88 the quantity is
            // right-aligned in 12 characters.
            spacebetweenquantity = marginRight - tabWidth;
            spacebetweengross = copyCount - marginBottom;
            spacebetweenbrokerage = printerIndex - copyCount;
            spacebetweennetrate = lineHeight - printerIndex;
            spacebetweenclosing = charsPerLine - lineHeight;
            spacebetweennet = tt - charsPerLine;



            // A zero amount prints as an empty string. Quantity is shown as its absolute value
            // with two decimals, so -150 becomes "150.00"; rates get four decimals, so 12.5
            // becomes "12.5000". InvariantCulture keeps '.' as the decimal point whatever the
            // machine locale.
            classText = Convert.ToDouble(idr.Quantity) == 0 ? "" : Math.Abs(Convert.ToDouble(idr.Quantity)).ToString("0.00", CultureInfo.InvariantCulture);
            subcategoryText = Convert.ToDouble(idr.CrossCurrencyRate) == 0 ? "" : Convert.ToDouble(idr.CrossCurrencyRate).ToString("0.0000", CultureInfo.InvariantCulture);
            categoryText = Convert.ToDouble(idr.GrossRate) == 0 ? "" : Convert.ToDouble(idr.GrossRate).ToString("0.0000", CultureInfo.InvariantCulture);
            orderText = Convert.ToDouble(idr.Brokerage) == 0 ? "" : Convert.ToDouble(idr.Brokerage).ToString("0.0000", CultureInfo.InvariantCulture);
            invoiceText = Convert.ToDouble(idr.NetRate) == 0 ? "" : Convert.ToDouble(idr.NetRate).ToString("0.0000", CultureInfo.InvariantCulture);
            receiptText = Convert.ToDouble(idr.CLosingRate) == 0 ? "" : Convert.ToDouble(idr.CLosingRate).ToString("0.00", CultureInfo.InvariantCulture);
            quoteText = Convert.ToDouble(idr.NPRINTNETVALUE) == 0 ? "" : Convert.ToDouble(idr.NPRINTNETVALUE).ToString("0.00", CultureInfo.InvariantCulture);

            // A fixed marker string is appended to the report file before the row is built; a
            // second one is appended after the totals are copied.
            File.AppendAllText(BLL.bllBase.getDownloadPath("") + AccReport_Path, "b00f0dhtm");
            try
            {
                // selectedIndex and totalWeight are set from the paper type: small paper uses 53
                // for firms "0061", "0031" and "0036" and 51 for the others, any other paper uses
                // 57. Here totalWeight only sets the indent of the blank-order row for firm
                // "0033".
                if (lcPaperType == ConstantValues.DOS_PAPER_SMALL)
                {
                    int smallPaperWidth = (CurrUserObj.FirmNumber.ToString() == "0061" || CurrUserObj.FirmNumber.ToString() == "0031" || CurrUserObj.FirmNumber.ToString() == "0036") ? 53 : 51;
                    selectedIndex = smallPaperWidth;
                    totalWeight = smallPaperWidth;
                }
                else
                {
                    selectedIndex = 57;
                    totalWeight = 57;
                }

                // Three layouts follow: firm "0033" uses computed gaps, firms "0061", "0031",
                // "0036" and "0011" use fixed widths, and every other firm uses computed gaps.
                if (CurrUserObj.FirmNumber.ToString() == "0033")
                {
                    // When both the order number and the order time are blank, the four identifier
                    // columns are replaced by an indent of totalWeight + 3 spaces, the scrip
                    // starts there, and the last column gets two extra characters of padding.
                    if (string.IsNullOrWhiteSpace(ordernumber) && string.IsNullOrWhiteSpace(Ordertime))
                    {
                        // This path reads idr.BuySellFlag directly, not the blank-guarded copy.
                        groupText = " ".PadLeft(Convert.ToInt32(totalWeight) + 3) +
                                          scrip.PadRight(scriptlength, ' ').Substring(0, scriptlength) +
                                         " ".PadRight(spacebetweenclrate) +
                                         (idr.BuySellFlag == string.Empty ? " " : idr.BuySellFlag) +
                                         " " +
                                         classText.PadLeft(spacebetweenquantity) +
                                         categoryText.PadLeft(spacebetweengross) +
                                         orderText.PadLeft(spacebetweenbrokerage) +
                                         invoiceText.PadLeft(spacebetweennetrate) +
                                         receiptText.PadLeft(spacebetweenclosing) +
                                         quoteText.PadLeft(spacebetweennet + 2) +
                                         "\r\n";
                    }

                    else
                    {
                        // Full row: the four identifier fields, each followed by its computed gap,
                        // then scrip, buy/sell flag and right-aligned amounts.
                        groupText = " ".PadRight(spacebetweenscrip) + ordernumber + " ".PadRight(spacebetweentrade) +
                                 Ordertime + " ".PadRight(spacebetweenqnt) + tradeno + " ".PadRight(spacebetweensell)
                                + tradetime + " ".PadLeft(spacebetweennsevalue)
                                + scrip.PadRight(scriptlength, ' ').Substring(0, scriptlength) +
                                         " ".PadRight(spacebetweenclrate) +
                                         (idr.BuySellFlag == string.Empty ? " " : idr.BuySellFlag) +
                                         " " +
                                         classText.PadLeft(spacebetweenquantity) +
                                         categoryText.PadLeft(spacebetweengross) +
                                         orderText.PadLeft(spacebetweenbrokerage) +
                                         invoiceText.PadLeft(spacebetweennetrate) +
                                         receiptText.PadLeft(spacebetweenclosing) +
                                         quoteText.PadLeft(spacebetweennet) +
                                         "\r\n";
                    }
                }
                else if (CurrUserObj.FirmNumber.ToString() == "0061" || CurrUserObj.FirmNumber.ToString() == "0031" || CurrUserObj.FirmNumber.ToString() == "0036" || CurrUserObj.FirmNumber.ToString() == "0011")
                {
                    // Fixed layouts use PadRight(n).Substring(0, n) on text fields so each takes
                    // exactly n characters: a 20-character order number in a 16-wide column keeps
                    // only its first 16. Amount fields other than quantity are only padded, so a
                    // longer value widens the row.
                    if (lcPaperType == ConstantValues.DOS_PAPER_SMALL)
                    {
                        // Firms "0061", "0031" and "0036" on small paper, including the
                        // cross-currency rate column.
                        if (CurrUserObj.FirmNumber.ToString() == "0061" || CurrUserObj.FirmNumber.ToString() == "0031" || CurrUserObj.FirmNumber.ToString() == "0036")
                        {
                            // The quantity is cut to 12 characters from the left, so a value wider
                            // than 12 loses its rightmost digits.
                            groupText = ordernumber.PadRight(16).Substring(0, 16) + " "
                                            + Ordertime.PadRight(8).Substring(0, 8) + " "
                                            + tradeno.PadRight(14).Substring(0, 14) + " "
                                            + tradetime.PadRight(8).Substring(0, 8) + " "
                                            + scrip.PadRight(30).Substring(0, 30) + " "
                                            + (idr.BuySellFlag == string.Empty ? "" : idr.BuySellFlag).PadLeft(10)
                                            + classText.PadLeft(12).Substring(0, 12) + " "
                                            + subcategoryText.PadLeft(10) + " "
                                            + categoryText.PadLeft(10) + " "
                                            + orderText.PadLeft(9) + " "
                                            + invoiceText.PadLeft(10) + " "
                                            + receiptText.PadLeft(9) + " "
                                            + quoteText.PadLeft(15) + "\r\n";
                        }
                        else
                        {
                            // Firm "0011" on small paper: same columns with slightly different
                            // widths and a 6-wide buy/sell flag.
                            groupText = ordernumber.PadRight(15).Substring(0, 15) + " "
                                            + Ordertime.PadRight(8).Substring(0, 8) + " "
                                            + tradeno.PadRight(14).Substring(0, 14) + " "
                                            + tradetime.PadRight(8).Substring(0, 8) + " "
                                            + scrip.PadRight(30).Substring(0, 30) + " "
                                            + (idr.BuySellFlag == string.Empty ? " " : idr.BuySellFlag).PadLeft(6)
                                            + classText.PadLeft(12).Substring(0, 12) + " "
                                            + subcategoryText.PadLeft(12) + " "
                                            + categoryText.PadLeft(10) + " "
                                            + orderText.PadLeft(10) + " "
                                            + invoiceText.PadLeft(10) + " "
                                            + receiptText.PadLeft(9) + " "
                                            + quoteText.PadLeft(13) + "\r\n";
                        }
                    }
                    else
                    {
                        // Any other paper for these four firms: wider identifier and scrip columns
                        // and no cross-currency rate column.
                        groupText = ordernumber.PadRight(20).Substring(0, 20) + " "
                                        + Ordertime.PadRight(8).Substring(0, 8) + " "
                                        + tradeno.PadRight(15).Substring(0, 15) + " "
                                        + tradetime.PadRight(8).Substring(0, 8) + " "
                                        + scrip.PadRight(33).Substring(0, 33) + " "
                                        + (idr.BuySellFlag == string.Empty ? " " : idr.BuySellFlag).PadLeft(8)
                                        + classText.PadLeft(12).Substring(0, 12) + " "
                                        + categoryText.PadLeft(10) + " "
                                        + orderText.PadLeft(10) + " "
                                        + invoiceText.PadLeft(10) + " "
                                        + receiptText.PadLeft(12) + " "
                                        + quoteText.PadLeft(12) + "\r\n";
                    }
                }
                else
                {
                    // Default layout for all remaining firms, the same shape as the full "0033"
                    // row.
                    groupText = " ".PadRight(spacebetweenscrip) + ordernumber + " ".PadRight(spacebetweentrade) +
                    Ordertime + " ".PadRight(spacebetweenqnt) + tradeno + " ".PadRight(spacebetweensell)
                    + tradetime + " ".PadLeft(spacebetweennsevalue)
                    + scrip.PadRight(scriptlength, ' ').Substring(0, scriptlength) +
                    " ".PadRight(spacebetweenclrate) +
                    (idr.BuySellFlag == string.Empty ? " " : idr.BuySellFlag) +
                    " " +
                    classText.PadLeft(spacebetweenquantity) +
                    categoryText.PadLeft(spacebetweengross) +
                    orderText.PadLeft(spacebetweenbrokerage) +
                    invoiceText.PadLeft(spacebetweennetrate) +
                    receiptText.PadLeft(spacebetweenclosing) +
                    quoteText.PadLeft(spacebetweennet) +
                    "\r\n";
                }

                // The row goes out at the current counter, which then advances; the page check
                // further down reads that counter.
                WritetoFile(lnPlineno, groupText);
                lnPlineno += 1;
            }
            catch (Exception ex)
            {
                // A failure while building or writing the row is caught, so the row is skipped and
                // lnPlineno does not advance, but the totals, labels and page check below still
                // run.
                int linenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"line"))
                {

                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"line").Index > 0)
                    {

                        // The digits are read starting six characters past the first "line" in the
                        // stack trace.
                        linenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + (6)));
                    }
                }

                string error = "*********Error " + ex.Message
                        + Environment.NewLine + "At " + System.Reflection.MethodBase.GetCurrentMethod().Name + " On Line " + linenumber.ToString();
            }



            #region Added to show Traded quantity and Average Rate

            #region Buy and Sell Column

            // Buy quantity, average and value are copied only when the buy quantity is nonzero;
            // otherwise all three fields are zeroed.
            if (idr.BuyQuantity != 0)
            {

                scaleFactor = (Convert.ToDouble(idr.BuyQuantity));
                pageWidthMm = Convert.ToDouble(idr.NBUYAVERAGE);
                pageHeightMm = Convert.ToDouble(idr.NBuyValue);

            }
            else
            {
                scaleFactor = 0;
                pageWidthMm = 0;
                pageHeightMm = 0;
            }
            // Same rule for the sell quantity, average and value.
            if (idr.SellQuantity != 0)
            {
                leftMarginMm = (Convert.ToDouble(idr.SellQuantity));
                rightMarginMm = Convert.ToDouble(idr.NSELLAVERAGE);
                topMarginMm = Convert.ToDouble(idr.NSellValue);
            }
            else
            {
                leftMarginMm = 0;
                rightMarginMm = 0;
                topMarginMm = 0;

            }

            // Net quantity and net average; gutterWidthMm is only set, to zero, when the net
            // quantity is zero.
            if (idr.NNETQUANTITY != 0)
            {
                bottomMarginMm = Convert.ToDouble(idr.NNETQUANTITY);
                columnWidthMm = Convert.ToDouble(idr.NNETAVERAGE);
            }
            else
            {
                bottomMarginMm = 0;
                columnWidthMm = 0;
                gutterWidthMm = 0;
            }

            // Square-off total, copied or zeroed.
            if (idr.NSQOFFTOTAL != 0)
            {

                rowHeightMm = Convert.ToDouble(idr.NSQOFFTOTAL);
            }
            else
            {
                rowHeightMm = 0;
            }

            // Delivery total, copied or zeroed.
            if (idr.NDELTOTAL != 0)
            {
                lineWidthMm = Convert.ToDouble(idr.NDELTOTAL);
            }
            else
            {
                lineWidthMm = 0;
            }
            // The buy STT amount is copied when NSTTPDELVALUE is nonzero, so the field tested
            // differs from the field read.
            if (idr.NSTTPDELVALUE != 0)
            {
                amountTotal = Convert.ToDouble(idr.BUYSTT);
            }
            else
            {
                amountTotal = 0;
            }

            // Likewise the sell STT amount is gated on NSTTSDELVALUE.
            if (idr.NSTTSDELVALUE != 0)
            {
                taxRate = Convert.ToDouble(idr.SELLSTT);
            }
            else
            {
                taxRate = 0;
            }
            // Job STT value, copied or zeroed.
            if (idr.sttjobvalue != 0)
            {
                discountRate = Convert.ToDouble(idr.sttjobvalue);
            }
            else
            {
                discountRate = 0;
            }
            // Futures STT value, copied or zeroed.
            if (idr.NSTTPONFUT != 0)
            {
                unitPrice = Convert.ToDouble(idr.NSTTPONFUT);
            }
            else
            {
                unitPrice = 0;
            }
            // Options STT value, copied or zeroed.
            if (idr.NSTTPONOPT != 0)
            {
                balanceDue = Convert.ToDouble(idr.NSTTPONOPT);
            }
            else
            {
                balanceDue = 0;
            }
            // Total STT, copied or zeroed.
            if (idr.STT != 0)
            {
                depositAmount = Convert.ToDouble(idr.STT);
            }
            else
            {
                depositAmount = 0;
            }

            // Running buy total: each nonzero row value is added and the text refreshed. A zero
            // row leaves the text unchanged unless the total is still zero, in which case it
            // becomes "0.00". Rows of 100.5 and then 0 leave "100.50".
            if (idr.BuyNetTotsl != 0)
            {
                marginAdjust += Convert.ToDouble(idr.BuyNetTotsl);
                introText = marginAdjust.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (marginAdjust == 0)
            {
                introText = "0.00";
            }
            // Running sell total, kept the same way.
            if (idr.SellNetTotsl != 0)
            {
                spacingAdjust += Convert.ToDouble(idr.SellNetTotsl);
                closingText = spacingAdjust.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (spacingAdjust == 0)
            {
                closingText = "0.00";
            }
            // Running net amount due, kept the same way.
            if (idr.NetTotslDueTo != 0)
            {
                offsetX += Convert.ToDouble(idr.NetTotslDueTo);
                partyAText = offsetX.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (offsetX == 0)
            {
                partyAText = "0.00";
            }


            // Each charge prints as an absolute value with two decimals, or as an empty string
            // when zero.
            appendixText = idr.NINSTTURNOVERTAX != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTTURNOVERTAX)).ToString("0.00", CultureInfo.InvariantCulture) : "";
            exhibitText = idr.NINSTOTHERCHARGE != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTOTHERCHARGE)).ToString("0.00", CultureInfo.InvariantCulture) : "";
            scheduleText = idr.NINSTSERVICETAX != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTSERVICETAX)).ToString("0.00", CultureInfo.InvariantCulture) : "";
            projectText = idr.NINSTCESS != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTCESS)).ToString("0.00", CultureInfo.InvariantCulture) : "";
            annexText = idr.NINSTSTAMPCHARGE != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTSTAMPCHARGE)).ToString("0.00", CultureInfo.InvariantCulture) : "";
            referenceText = idr.NINSTSTTAMOUNT != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTSTTAMOUNT)).ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;

            // All spaces are stripped from the included-charges text.
            addressLabel = !string.IsNullOrWhiteSpace(idr.InclCharges) ? idr.InclCharges.Replace(" ", string.Empty) : string.Empty;
            mobileText = !string.IsNullOrWhiteSpace(idr.CISINCODE) ? idr.CISINCODE : string.Empty;
            departmentText = idr.NINSTKKCESS != 0 ? Math.Abs(Convert.ToDouble(idr.NINSTKKCESS)).ToString("0.00", CultureInfo.InvariantCulture) : "";

            // Contract number and header labels become one space when blank, matching the guard
            // used for the row fields.
            TargetContractNumber = string.IsNullOrWhiteSpace(idr.ContractNumber) ? " " : idr.ContractNumber;
            referenceLabel = string.IsNullOrWhiteSpace(idr.SQOFFTOTALLABEL) ? " " : idr.SQOFFTOTALLABEL;
            revisionLabel = string.IsNullOrWhiteSpace(idr.CINSTSERVICETAXHEADER) ? " " : idr.CINSTSERVICETAXHEADER;
            signatureLabel = string.IsNullOrWhiteSpace(idr.CINSTDELTAXHEADER) ? " " : idr.CINSTDELTAXHEADER;
            dateLabel = string.IsNullOrWhiteSpace(idr.CINSTOTHERHEADER) ? " " : idr.CINSTOTHERHEADER;
            numberLabel = string.IsNullOrWhiteSpace(idr.CINSTSTAMPHEADER) ? " " : idr.CINSTSTAMPHEADER;
            nameLabel = string.IsNullOrWhiteSpace(idr.sttdeliver) ? " " : idr.sttdeliver;
            // INSTITUTE is copied as is, without a blank check.
            isInitialized = idr.INSTITUTE;
            phoneLabel = string.IsNullOrWhiteSpace(idr.BuySellFlag) ? " " : idr.BuySellFlag;
            // The net-value and scrip gaps computed for this row are kept in shared fields after
            // the method returns.
            pageNumberCurrent = spacebetweennet;
            pageCountTotal = spacebetweennsevalue;
            poText = string.IsNullOrWhiteSpace(idr.cPrintscripname) ? " " : idr.cPrintscripname;


            // Second marker, written after every shared field for this record is set.
            File.AppendAllText(BLL.bllBase.getDownloadPath("") + AccReport_Path, "b00f0dhtn");
            // Once the counter reaches linesPerPage it is reset to zero before PrintContractPage
            // runs, and that call gets the current record along with both tables.
            if (lnPlineno >= linesPerPage)
            {
                lnPlineno = 0;
                PrintContractPage(dt_Ledger, idr, dataset);
            }

            #endregion

            #endregion

            #endregion

            #endregion

        }
        #endregion
    }
}
