/*
 * Prints a stock valuation or stock take valuation report as fixed-width text lines through the
 * inherited DosPrinting helpers. PrintBody writes the whole table once per requested copy. For
 * each copy it resets the page counters, prints a heading, writes one padded line per row, and
 * calls PageBreak_Footing and common_heading when a page fills up. All of these methods share the
 * inherited line, page and heading fields, and common_heading must run before body lines because
 * it resets lnPlineno. The writer SW is flushed and closed only after the last copy.
 */
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BLL
{
    public partial class StockValuationDOS : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Keeps the user so that PrintBody can pass it to GetRundate for the run-date part of the
        /// heading.
        /// </summary>
        public StockValuationDOS(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// OptionType chooses between the stock-valuation columns (prodcode, Description) and the
        /// stock-take columns (stocktakecode, stocktakedescription). Every other column name is
        /// read the same way for both options.
        /// </summary>
        public void PrintBody(System.Data.DataTable loDataTable, string OptionType)
        {
            {
                var withblock = this;
                withblock.GetOptionSelect();
                withblock.GetRundate(CurrUserObj);
                string lockitemcode = string.Empty;
                // loopTo is tnTotcopies - 1, so a value of 2 prints copies x = 0 and x = 1. A
                // value of 0 prints nothing, and the writer is still flushed and closed.
                for (int x = 0, loopTo = Conversions.ToInteger(withblock.tnTotcopies - 1); x <= loopTo; x++)
                {

                    // Always and every time
                    {
                        var withblock1 = this;
                        withblock1.lnPlineno = 0;
                        withblock1.lnPageno = 1;
                        withblock1.tnPageskip = 0;
                    }
                    common_heading(OptionType);
                    // lockitemcode is still empty here, so this writes an empty line between the
                    // heading and the first row.
                    WritetoFile(1, lockitemcode);

                    // this is the table body 
                    foreach (DataRow TembDR in loDataTable.Rows)
                    {
                        // When tnPageskip is 1, the line and page counters restart before each
                        // row.
                        if (this.tnPageskip == 1)
                        {
                            this.lnPlineno = 0;
                            this.lnPageno = 1;
                        }

                        // skip to new page 
                        if (this.lnPlineno >= this.lnPgbreak)
                        {
                            PageBreak_Footing(OptionType);
                            {
                                var withblock2 = this;
                                withblock2.lnPageno = withblock2.lnPageno + 1;
                            }
                            common_heading(OptionType);
                        }
                        {
                            var withblock3 = this;
                            withblock3.llBottomconfirmation = false;
                        }

                        // product values
                        string prodcode = string.Empty;
                        string description = string.Empty;
                        string lcTot_TotVal1 = string.Empty;
                        string lcTot_TotVal2 = string.Empty;
                        string lcTot_TotVal3 = string.Empty;
                        string lcSupValue1 = string.Empty;
                        string lcSupValue2 = string.Empty;
                        string lcSupValue3 = string.Empty;
                        string lcSupValue4 = string.Empty;
                        if (OptionType == modGbl.cStockValReportOption.RPT_OPT_STOCK_VALUATION)
                        {
                            // PadRight then Substring gives exactly 10 columns. For example,
                            // "AB12" becomes "AB12" followed by six spaces, and a 14-character
                            // code is cut to its first 10.
                            prodcode = bllBase.String(TembDR["prodcode"], true).PadRight(10).Substring(0, 10);  // PART No
                            description = bllBase.String(TembDR["Description"], true).PadRight(17).Substring(0, 17);  // DESCRIP
                        }
                        else
                        {
                            prodcode = bllBase.String(TembDR["stocktakecode"], true).PadRight(10).Substring(0, 10);  // PART No
                            description = bllBase.String(TembDR["stocktakedescription"], true).PadRight(17).Substring(0, 17);  // DESCRIP;
                        }

                        // valuation values
                        if (Conversions.ToDouble(TembDR["PreviousCarryingValue"]) == 0)
                        {
                            lcTot_TotVal1 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcTot_TotVal1 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_NUMBER_FORMAT, TembDR["PreviousCarryingValue"])));
                        }
                        if (Conversions.ToDouble(TembDR["ZendenCarryingValue"]) == 0)
                        {
                            lcTot_TotVal2 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcTot_TotVal2 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_NUMBER_FORMAT, TembDR["ZendenCarryingValue"])));
                        }
                        if (Conversions.ToDouble(TembDR["DiffValue"]) == 0)
                        {
                            lcTot_TotVal3 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcTot_TotVal3 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_MONEY_FORMAT, TembDR["DiffValue"])));
                        }
                        if (Conversions.ToDouble(TembDR["SXGCV"]) == 0)
                        {
                            lcSupValue1 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcSupValue1 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_MONEY_FORMAT, TembDR["SXGCV"])));
                        }
                        if (Conversions.ToDouble(TembDR["SXMCV"]) == 0)
                        {
                            lcSupValue2 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcSupValue2 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_MONEY_FORMAT, TembDR["SXMCV"])));
                        }
                        if (Conversions.ToDouble(TembDR["YMGCV"]) == 0)
                        {
                            lcSupValue3 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcSupValue3 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_MONEY_FORMAT, TembDR["YMGCV"])));
                        }
                        if (Conversions.ToDouble(TembDR["YMMCV"]) == 0)
                        {
                            lcSupValue4 = modGbl.PRN_BLNKVAL;
                        }
                        else
                        {
                            lcSupValue4 = Strings.Trim(Conversions.ToString(string.Format(modGbl.PRN_MONEY_FORMAT, TembDR["YMMCV"])));
                        }
                        // Each value is right-aligned in 12 columns by PadLeft(12). Anything
                        // longer keeps only its leftmost 12 characters, so an overlong amount
                        // loses its last digits. Fields are separated by PRN_BLNKVAL.
                        string lcprintline = modGbl.PRN_BLNKVAL + prodcode + modGbl.PRN_BLNKVAL + description + modGbl.PRN_BLNKVAL + lcTot_TotVal1.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL + lcTot_TotVal2.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL + lcTot_TotVal3.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL + lcSupValue1.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL + lcSupValue2.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL + lcSupValue3.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL + lcSupValue4.Trim().PadLeft(12).Substring(0, 12) + modGbl.PRN_BLNKVAL;
                        WritetoFile(1, lcprintline);
                        // Only body rows add to lnPlineno. The heading sets the count itself, and
                        // the closing rule and total line are not counted.
                        this.lnPlineno = this.lnPlineno + 1;
                    }
                    // The 108-dash rule matches the report width of 108 that common_heading and
                    // PageBreak_Footing pass on.
                    WritetoFile(1, new string('-', 108) + modGbl.PRN_BLNKVAL);
                    // lcPrintLine is an inherited field, not the local lcprintline built above.
                    WritetoFile(1, lcPrintLine);
                }
                SW.Flush();
                SW.Close();
            }
        }

        /// <summary>
        /// Sets the report number and title for the chosen option, builds the column heading line,
        /// and prints the heading. The body line counter then starts after the heading rows.
        /// </summary>
        private void common_heading(string OptionType)
        {
            if (OptionType == modGbl.cStockValReportOption.RPT_OPT_STOCK_VALUATION)
            {
                lcReportnumber = "STOCK VALUES REPORT";
                lcReportHeading = lcProfitCenter + "STOCK VALUES REPORT";
            }
            else
            {
                lcReportnumber = "STOCK TAKE VALUES REPORT";
                lcReportHeading = lcProfitCenter + "STOCK TAKE VALUES REPORT";
            }
            if (OptionType == modGbl.cStockValReportOption.RPT_OPT_STOCK_VALUATION)
            {
                // For the stock valuation option, the gap after the description heading is 11
                // spaces. The stock take option uses 27 spaces.
                lcDataHeading = lcCode1 + "     " + lcDescrip1 + "           " + lcPreTotalQty1 + "     " + lcZendenTotalQty1 + "     " + lcSXGCV1 + "     " + lcSXMCV1;
            }
            else
            {
                lcDataHeading = lcCode1 + "     " + lcDescrip1 + "                           " + lcPreTotalQty1 + "     " + lcZendenTotalQty1 + "     " + lcSXGCV1 + "     " + lcSXMCV1;
            }

            // lcCpi12 is added to the column heading unless every record status was selected.
            if (tcReportselect != modGbl.cRecordStatus.RVB_ALL)
                lcDataHeading = lcDataHeading + lcCpi12;
            // The date text and the special message are joined by PRN_BLNKVAL_4 to form the
            // message line of the heading.
            string tempSpecialmessage = lcDateFrom + modGbl.PRN_BLNKVAL_4 + tcSpecialmessage;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, tempSpecialmessage, 108, true, false, false, false);
            {
                var withblock = this;
                // The heading takes 7 lines plus lnExtraline. For example, with lnExtraline = 2,
                // the body count starts at 9 and moves toward lnPgbreak from there.
                withblock.lnPlineno = 7 + lnExtraline;
            }
        }

        /// <summary>
        /// Writes the page-break footing through GetPageBreak, using the inherited lcPrintLine at a
        /// width of 108. OptionType is accepted but not used.
        /// </summary>
        private void PageBreak_Footing(string OptionType)
        {
            GetPageBreak(lcPrintLine, 108, false);
        }
    }
}
