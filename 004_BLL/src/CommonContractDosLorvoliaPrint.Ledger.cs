/*
 * Builds one fixed-width print line for a single contract entry, writes it to the output at line
 * position lnPlineno, then copies that contract's summary figures and header labels into instance
 * fields for later use. Column gaps come from start positions kept on the instance (countValue03
 * to countValue15, amountWidth) and from the padded lengths of the order and trade fields. One
 * specific firm number gets a narrower right edge and a separate layout that can leave out the
 * order and trade block. The buy, sell and net totals in amountValue18 to amountValue20 keep
 * adding up across calls. When lnPlineno reaches countValue21, the counter resets and
 * WriteContractDetail is called.
 */
using Model;
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Formats one contract, appends the line, and refreshes the shared summary state. The
        /// other writer methods read the instance fields set here, so this call must finish before
        /// they run.
        /// </summary>
        private void WriteContractReportLine(Model.MainReport.CpmmonContractEntity objContract, DataTable dtContractSettings, DataSet dsBrkAds)
        {
            // Widths of the space runs between columns. Each is the next column's start minus the
            // previous column's start, less the text already printed there. A gap of 0 or 1 still
            // prints one space, because " ".PadRight(n) never gets shorter than its single
            // character.
            int apiGapPaise, apiGapMyValue, apiGapMyValue1, apiGapMyValue2, apiGapMyValue3, apiGapMyValue5, apiGapMyValue6, apiGapMyValue7, apiGapMyValue8, apiGapMyValue9, apiGapMyValue10, apiGapMyValue11, apiGapMyValue12;

            // Fixed width of the scrip-name column. Names are padded or cut to exactly this many
            // characters.
            int tnCharacters = 30;

            string orderNumberToDisplay,
                orderTimeToDisplay, tradeNumber, tradeTime, displayScripName, contractCategory;

            // A zero quantity prints as blank rather than "0.0000". Math.Abs drops the sign
            // because the buy/sell flag carries the direction, so -25 prints as "25.0000".
            if (Convert.ToDouble(objContract.Quantity) == 0)
                textValue72 = "";
            else
                textValue72 = Math.Abs(Convert.ToDouble(objContract.Quantity)).ToString("F4", CultureInfo.InvariantCulture);

            if (Convert.ToDouble(objContract.GrossRate) == 0)
                itemText = "";
            else
                itemText = Convert.ToDouble(objContract.GrossRate).ToString("F4", CultureInfo.InvariantCulture);

            if (Convert.ToDouble(objContract.Brokerage) == 0)
                textValue74 = "";
            else
                textValue74 = Convert.ToDouble(objContract.Brokerage).ToString("F4", CultureInfo.InvariantCulture);

            if (Convert.ToDouble(objContract.NetRate) == 0)
                textValue75 = "";
            else
                textValue75 = Convert.ToDouble(objContract.NetRate).ToString("F4", CultureInfo.InvariantCulture);

            if (Convert.ToDouble(objContract.CLosingRate) == 0)
                textValue76 = "";
            else
                textValue76 = Convert.ToDouble(objContract.CLosingRate).ToString("F2", CultureInfo.InvariantCulture);

            if (Convert.ToDouble(objContract.NPRINTNETVALUE) == 0)
                textValue77 = "";
            else
                textValue77 = Convert.ToDouble(objContract.NPRINTNETVALUE).ToString("F2", CultureInfo.InvariantCulture);

            apiGapMyValue12 = (CurrUserObj.FirmNumber.ToString() == "FC107347") ? 187 : 197;

            // Blank text fields become a single space so the length-based padding below has
            // something to measure.
            orderTimeToDisplay = string.IsNullOrWhiteSpace(objContract.OrderTime) ? " " : objContract.OrderTime;

            tradeNumber = string.IsNullOrWhiteSpace(objContract.TradeNUmber) ? " " : objContract.TradeNUmber;

            tradeTime = string.IsNullOrWhiteSpace(objContract.TradeTime) ? " " : objContract.TradeTime;

            displayScripName = string.IsNullOrWhiteSpace(objContract.cPrintscripname) ? " " : objContract.cPrintscripname;

            contractCategory = string.IsNullOrWhiteSpace(objContract.BuySellFlag) ? " " : objContract.BuySellFlag;

            orderNumberToDisplay = objContract.OrderNumber;
            // For "FO" with an order number longer than 8 characters, the first 8 characters are
            // dropped. A 20-character number therefore shows its last 12.
            if (textValue02 == "FO" && objContract.OrderNumber.Count() > 8)
            {
                orderNumberToDisplay = objContract.OrderNumber.Substring(8);
            }

            apiGapPaise = countValue03;

            if (objContract.OrderNumber.Length < 16)
            {
                objContract.OrderNumber += " ".PadRight((16 - objContract.OrderNumber.Length));
                orderNumberToDisplay = objContract.OrderNumber;
            }

            // Order time, trade number and trade time are padded to at least 8 characters so their
            // columns line up. Longer values are left as they are.
            if (orderTimeToDisplay.Length < 8)
                orderTimeToDisplay += " ".PadRight(8 - orderTimeToDisplay.Length);

            if (tradeNumber.Length < 8)
                tradeNumber += " ".PadRight(8 - tradeNumber.Length);

            if (tradeTime.Length < 8)
                tradeTime += " ".PadRight(8 - tradeTime.Length);

            // Gap after the order number is column 04 minus column 03 minus the printed length. If
            // that goes negative, the length is left out. For example, countValue04=10,
            // apiGapPaise=2 and length 16 gives -8, so the gap becomes 8 and later columns shift
            // right.
            apiGapMyValue = countValue04 - orderNumberToDisplay.Length - apiGapPaise < 0 ? countValue04 - apiGapPaise : countValue04 - orderNumberToDisplay.Length - apiGapPaise;

            // The same rule for the order-time and trade-number gaps, each measured from the
            // previous column's start.
            apiGapMyValue1 = countValue05 - orderTimeToDisplay.Length - countValue04 < 0 ? countValue05 - countValue04 : countValue05 - orderTimeToDisplay.Length - countValue04;

            apiGapMyValue2 = countValue06 - tradeNumber.Length - countValue05 < 0 ? countValue06 - countValue05 : countValue06 - tradeNumber.Length - countValue05;

            if (CurrUserObj.FirmNumber.ToString() == "FC107347")
            {
                // For the firm, the negativity test also subtracts the full order-number length
                // and the left margin, but the two possible results are the same formulas as in
                // the general branch.
                apiGapMyValue3 = objContract.OrderNumber.Length - apiGapPaise - countValue08 - tradeTime.Length - countValue06 < 0 ? countValue08 - countValue06 : countValue08 - tradeTime.Length - countValue06;
            }
            else
                apiGapMyValue3 = countValue08 - tradeTime.Length - countValue06 < 0 ? countValue08 - countValue06 : countValue08 - tradeTime.Length - countValue06;

            // Gap after the fixed 30-character scrip name, with the same fallback to a plain
            // column difference when the value would go negative.
            apiGapMyValue5 = countValue15 - tnCharacters - countValue08 < 0 ? countValue15 - countValue08 : countValue15 - tnCharacters - countValue08;

            // Widths of the right-aligned amount columns, taken as differences of consecutive
            // column starts. PadLeft right-aligns each value in its width. For example,
            // countValue10=60 and countValue09=48 gives the rate a 12-character field.
            apiGapMyValue6 = amountWidth - countValue15;

            apiGapMyValue7 = countValue10 - countValue09;

            apiGapMyValue8 = countValue11 - countValue10;

            apiGapMyValue9 = countValue13 - countValue11;

            apiGapMyValue10 = countValue14 - countValue13;

            apiGapMyValue11 = apiGapMyValue12 - countValue14;

            File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "trace.txt", "PAGE");

            #region PRINTING
            try
            {
                // Records the total width of the order and trade block only when both order number
                // and order time have text. Otherwise amountValue22 keeps the value from an
                // earlier line.
                if (!string.IsNullOrWhiteSpace(orderNumberToDisplay) && !string.IsNullOrWhiteSpace(orderTimeToDisplay))
                    amountValue22 = (" ".PadRight(apiGapPaise)
                           + " ".PadRight(orderNumberToDisplay.Length)
                           + " ".PadRight(apiGapMyValue)
                           + " ".PadRight(orderTimeToDisplay.Length)
                           + " ".PadRight(apiGapMyValue1)
                           + " ".PadRight(tradeNumber.Length)
                           + " ".PadRight(apiGapMyValue2)
                           + " ".PadRight(tradeTime.Length)).Length;

                // For the firm, a line whose order number and order time are both blank skips the
                // order and trade block. It is indented instead by the last recorded block width
                // plus 3, and its net value column is 2 characters wider.
                if (CurrUserObj.FirmNumber.ToString() == "FC107347")
                {
                    if ((string.IsNullOrWhiteSpace(orderNumberToDisplay) && string.IsNullOrWhiteSpace(orderTimeToDisplay)))
                    {
                        textValue71 = " ".PadRight(Convert.ToInt32(amountValue22) + 3)
                                 + displayScripName.PadRight(tnCharacters, ' ').Substring(0, tnCharacters)
                                 + " ".PadRight(apiGapMyValue5)
                                 + ((objContract.BuySellFlag == string.Empty) ? " " : objContract.BuySellFlag)
                                 + " "
                                 + textValue72.PadLeft(apiGapMyValue6)
                                 + itemText.PadLeft(apiGapMyValue7)
                                 + textValue74.PadLeft(apiGapMyValue8)
                                 + textValue75.PadLeft(apiGapMyValue9)
                                 + textValue76.PadLeft(apiGapMyValue10)
                                 + textValue77.PadLeft(apiGapMyValue11 + 2)
                                 + " ";
                    }
                    else
                        textValue71 = " ".PadRight(apiGapPaise)
                             + orderNumberToDisplay
                             + " ".PadRight(apiGapMyValue)
                             + orderTimeToDisplay
                             + " ".PadRight(apiGapMyValue1)
                             + tradeNumber
                             + " ".PadRight(apiGapMyValue2)
                             + tradeTime
                             + " ".PadLeft(apiGapMyValue3)
                             + displayScripName.PadRight(tnCharacters, ' ').Substring(0, tnCharacters)
                             + " ".PadRight(apiGapMyValue5)
                             + ((objContract.BuySellFlag == string.Empty) ? " " : objContract.BuySellFlag)
                             + " "
                             + textValue72.PadLeft(apiGapMyValue6)
                             + itemText.PadLeft(apiGapMyValue7)
                             + textValue74.PadLeft(apiGapMyValue8)
                             + textValue75.PadLeft(apiGapMyValue9)
                             + textValue76.PadLeft(apiGapMyValue10)
                             + textValue77.PadLeft(apiGapMyValue11)
                             + " ";
                }
                else
                {
                    // Start column of the scrip name for the general layout, stored in
                    // countValue01 for other writers to use.
                    countValue01 = " ".PadRight(apiGapPaise).Length + orderNumberToDisplay.Length
                                               + " ".PadRight(apiGapMyValue).Length + orderTimeToDisplay.Length
                                               + " ".PadRight(apiGapMyValue1).Length + tradeNumber.Length
                                               + " ".PadRight(apiGapMyValue2).Length + tradeTime.Length
                                               + " ".PadLeft(apiGapMyValue3).Length;

                    // The scrip name is padded to 30 and then cut to 30, so the columns after it
                    // always start in the same place. A negative gap or width here throws
                    // ArgumentOutOfRangeException, which the catch below handles, and the line is
                    // then not written.
                    textValue71 = " ".PadRight(apiGapPaise)
                         + orderNumberToDisplay
                         + " ".PadRight(apiGapMyValue)
                         + orderTimeToDisplay
                         + " ".PadRight(apiGapMyValue1)
                         + tradeNumber
                         + " ".PadRight(apiGapMyValue2)
                         + tradeTime
                         + " ".PadLeft(apiGapMyValue3)
                         + displayScripName.PadRight(tnCharacters, ' ').Substring(0, tnCharacters)
                         + " ".PadRight(apiGapMyValue5)
                         + ((objContract.BuySellFlag == string.Empty) ? " " : objContract.BuySellFlag)
                         + " "
                         + textValue72.PadLeft(apiGapMyValue6)
                         + itemText.PadLeft(apiGapMyValue7)
                         + textValue74.PadLeft(apiGapMyValue8)
                         + textValue75.PadLeft(apiGapMyValue9)
                         + textValue76.PadLeft(apiGapMyValue10)
                         + textValue77.PadLeft(apiGapMyValue11)
                         + " ";
                }

                if ((string.IsNullOrWhiteSpace(objContract.OrderNumber.ToString())
                    && objContract.TranType == "10") && textValue22 == "R")
                {
                    WritetoFile(lnPlineno, textValue71);
                }
                else
                {
                    WritetoFile(lnPlineno, textValue71);
                }
                lnPlineno += 1;
            }
            catch (Exception ex)
            {
                // Finds the failing line number from the ":line N" suffix at the end of the stack
                // trace. Adding 6 skips past ":line ". If the trace has no line information, the
                // value stays 0.
                int lineNumber = 0;

                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(":line") + 6));
                    }
                }

                // Builds a message with the method name and line number. The exception goes no
                // further, so the summary section below still runs.
                string msg = "Error in function :" + ex.Message + Environment.NewLine + "Method Name :" + MethodBase.GetCurrentMethod().Name + " ,LineNumber:" + lineNumber.ToString();
            }
            #endregion

            #region SUMMARY
            #region CONTRACTSUMMARY
            // Buy quantity, average and value are copied only when the buy quantity is nonzero,
            // and are set to zero otherwise. The sell and net blocks follow the same rule.
            if (objContract.BuyQuantity != 0)
            {
                amountValue01 = Convert.ToDouble(objContract.BuyQuantity);
                amountValue02 = Convert.ToDouble(objContract.NBUYAVERAGE);
                amountValue03 = Convert.ToDouble(objContract.NBuyValue);
            }
            else
            {
                amountValue01 = 0;
                amountValue02 = 0;
                amountValue03 = 0;
            }

            if (objContract.SellQuantity != 0)
            {
                amountValue04 = Convert.ToDouble(objContract.SellQuantity);
                amountValue05 = Convert.ToDouble(objContract.NSELLAVERAGE);
                amountValue06 = Convert.ToDouble(objContract.NSellValue);
            }
            else
            {
                amountValue04 = 0;
                amountValue05 = 0;
                amountValue06 = 0;
            }


            if (objContract.NNETQUANTITY != 0)
            {
                amountValue07 = Convert.ToDouble(objContract.NNETQUANTITY);
                amountValue08 = Convert.ToDouble(objContract.NNETAVERAGE);
            }
            else
            {
                // A zero net quantity also clears amountValue09, which this method otherwise does
                // not set.
                amountValue07 = 0;
                amountValue08 = 0;
                amountValue09 = 0;
            }


            if (objContract.NSQOFFTOTAL != 0)
                amountValue10 = Convert.ToDouble(objContract.NSQOFFTOTAL);
            else
                amountValue10 = 0;

            if (objContract.NDELTOTAL != 0)
                amountValue11 = Convert.ToDouble(objContract.NDELTOTAL);
            else
                amountValue11 = 0;

            if (objContract.NSTTPDELVALUE != 0)
                amountValue12 = Convert.ToDouble(objContract.BUYSTT);
            else
                amountValue12 = 0;

            if (objContract.NSTTSDELVALUE != 0)
                amountValue13 = Convert.ToDouble(objContract.SELLSTT);
            else
                amountValue13 = 0;


            if (objContract.sttjobvalue != 0)
                amountValue14 = Convert.ToDouble(objContract.sttjobvalue);
            else
                amountValue14 = 0;

            if (objContract.NSTTPONFUT != 0)
                amountValue15 = Convert.ToDouble(objContract.NSTTPONFUT);
            else
                amountValue15 = 0;

            if (objContract.NSTTPONOPT != 0)
                amountValue16 = Convert.ToDouble(objContract.NSTTPONOPT);
            else
                amountValue16 = 0;

            if (objContract.STT != 0)
                amountValue17 = Convert.ToDouble(objContract.STT);
            else
                amountValue17 = 0;


            // Running total across calls. Its text is cleared only when both this contract's value
            // and the running total are zero. For example, after 100.5 and then 0, the text stays
            // "100.50".
            if (objContract.BuyNetTotsl != 0)
            {
                amountValue18 = amountValue18 + Convert.ToDouble(objContract.BuyNetTotsl);
                firstAmountText = amountValue18.ToString("F2", CultureInfo.InvariantCulture);
            }
            else
            {
                if (amountValue18 == 0)
                    firstAmountText = "";
            }

            // Sell-side running total, with the same carry-over rule as the buy total.
            if (objContract.SellNetTotsl != 0)
            {
                amountValue19 = amountValue19 + Convert.ToDouble(objContract.SellNetTotsl);
                secondAmountText = amountValue19.ToString("F2", CultureInfo.InvariantCulture);
            }
            else
            {
                if (amountValue19 == 0)
                    secondAmountText = "";
            }

            // Net amount due running total, with the same carry-over rule.
            if (objContract.NetTotslDueTo != 0)
            {
                amountValue20 = amountValue20 + Convert.ToDouble(objContract.NetTotslDueTo);
                amountText = amountValue20.ToString("F2", CultureInfo.InvariantCulture);
            }
            else
            {
                if (amountValue20 == 0)
                    amountText = "";
            }

            // Charge amounts are printed without sign and to two decimals, and are blank when
            // zero. For example, -12.5 becomes "12.50".
            if (objContract.NINSTTURNOVERTAX != 0)
                textValue51 = Math.Abs(Convert.ToDouble(objContract.NINSTTURNOVERTAX)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue51 = "";

            if (objContract.NINSTOTHERCHARGE != 0)
                textValue52 = Math.Abs(Convert.ToDouble(objContract.NINSTOTHERCHARGE)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue52 = "";

            if (objContract.NINSTSERVICETAX != 0)
                textValue53 = Math.Abs(Convert.ToDouble(objContract.NINSTSERVICETAX)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue53 = "";

            if (objContract.NINSTCESS != 0)
                textValue64 = Math.Abs(Convert.ToDouble(objContract.NINSTCESS)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue64 = "";

            if (objContract.NINSTSTAMPCHARGE != 0)
                textValue54 = Math.Abs(Convert.ToDouble(objContract.NINSTSTAMPCHARGE)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue54 = "";

            if (objContract.NINSTSTTAMOUNT != 0)
                textValue55 = Math.Abs(Convert.ToDouble(objContract.NINSTSTTAMOUNT)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue55 = string.Empty;

            // Removes the label prefix so only the charges text is kept for the footer.
            if (!string.IsNullOrWhiteSpace(objContract.InclCharges))
                footerText = objContract.InclCharges.Replace("Incl of Transaction Charges : ", string.Empty);
            else
                footerText = string.Empty;

            if (!string.IsNullOrWhiteSpace(objContract.CISINCODE))
                textValue62 = objContract.CISINCODE;
            else
                textValue62 = string.Empty;

            if (objContract.NINSTKKCESS != 0)
                textValue66 = Math.Abs(Convert.ToDouble(objContract.NINSTKKCESS)).ToString("F2", CultureInfo.InvariantCulture);
            else
                textValue66 = "";


            // Contract number and header labels default to a single space so later fixed-width
            // output does not collapse.
            targetContractNumber = string.IsNullOrWhiteSpace(objContract.ContractNumber) ? " " : objContract.ContractNumber;

            textValue80 = string.IsNullOrWhiteSpace(objContract.SQOFFTOTALLABEL) ? " " : objContract.SQOFFTOTALLABEL;

            textValue81 = string.IsNullOrWhiteSpace(objContract.CINSTSERVICETAXHEADER) ? " " : objContract.CINSTSERVICETAXHEADER;

            textValue82 = string.IsNullOrWhiteSpace(objContract.CINSTDELTAXHEADER) ? " " : objContract.CINSTDELTAXHEADER;

            textValue83 = string.IsNullOrWhiteSpace(objContract.CINSTOTHERHEADER) ? " " : objContract.CINSTOTHERHEADER;

            textValue84 = string.IsNullOrWhiteSpace(objContract.CINSTSTAMPHEADER) ? " " : objContract.CINSTSTAMPHEADER;

            textValue85 = string.IsNullOrWhiteSpace(objContract.sttdeliver) ? " " : objContract.sttdeliver;

            flagValue01 = objContract.INSTITUTE;

            textValue87 = string.IsNullOrWhiteSpace(objContract.BuySellFlag) ? " " : objContract.BuySellFlag;

            // Saves the gap before the scrip name and the last column gap for use by other print
            // routines.
            countValue44 = apiGapMyValue3;

            countValue45 = apiGapMyValue11;

            textValue79 = string.IsNullOrWhiteSpace(objContract.cPrintscripname) ? " " : objContract.cPrintscripname;
            #endregion
            File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "trace.txt", "CONTRACTSUMMARY");

            // A page is full when the line counter reaches countValue21. The counter restarts at 0
            // and WriteContractDetail prints what follows.
            if (lnPlineno >= countValue21)
            {
                lnPlineno = 0;
                WriteContractDetail(dtContractSettings, objContract, dsBrkAds);
            }
            #endregion
        }
    }
}
