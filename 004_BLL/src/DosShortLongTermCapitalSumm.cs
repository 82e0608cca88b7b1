/*
 * Writes a fixed-width text report of capital figures per client and folio from the "PrintDataset"
 * table, repeated once per copy. PrintBody walks the rows in order and treats every change of
 * client code or folio number as the start of a new group, so rows are expected to arrive grouped
 * by client and then folio. Headings and page ends go through GetHeading and GetPageBreak, which
 * call GetHeadingCustom and GetPageBreakCustom. The shared line counter lnPlineno decides when a
 * new page starts. Per-client totals live in fields and are printed as a framed subtotal line
 * whenever the client changes, and once more after the last row.
 */
using System;
using System.Data;
using Model;
using AldeRia.bll;
using Reports;

/// <summary>
/// Holds only the nested Ledger printer; its own constructor does nothing.
/// </summary>
public class DosShortLongTermCapitalSumm
{
    public DosShortLongTermCapitalSumm() { }

    /// <summary>
    /// Prints the summary through the DosPrinting base, which supplies the writer SW, the line and
    /// page counters, the page-break limit lnPgbreak and the printer control strings used
    /// throughout.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// User passed in at construction and handed to GetRundate when a print run starts.
        /// </summary>
        private Model.modUser CurrUserObj;
        /// <summary>
        /// Period start and end, set by PrintBody and printed in the heading's period line by
        /// GetHeadingCustom, so they must be set before any heading is written.
        /// </summary>
        public DateTime ldSdate;
        public DateTime ldEdate;
        /// <summary>
        /// Charge option from PrintBody; GetHeadingCustom compares its text with a string-table
        /// entry to pick which charge label the heading shows.
        /// </summary>
        private int lnChargestatus = 0;

        /// <summary>
        /// Running per-client totals, added for every detail row and printed in this order on the
        /// subtotal line. Each sums a different column: lnAccbalance sums BV, lnBvalue ltcl, lnStcl
        /// reserves_ld, lnLtcl retearning, lnReserves TotalCapital1, lnRetearning FC2 and
        /// lnTotalcapital2 BJ2. All seven are zeroed right after each subtotal is written.
        /// </summary>
        private double lnAccbalance = 0;
        private double lnBvalue = 0;
        private double lnStcl = 0;
        private double lnLtcl = 0;
        private double lnReserves = 0;
        private double lnRetearning = 0;
        private double lnTotalcapital2 = 0;

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Entry point for one print run. It stores the period and charge option for the headings,
        /// resets the page number and prepares options and the run date before looping over copies.
        /// The dataset must hold a "PrintDataset" table with the columns read below, plus the
        /// client table named through the string table.
        /// </summary>
        public void PrintBody(DataSet loDataSet, DateTime tcStartDate, DateTime tcEndDate, int tnIncludeCharges, int tnPageSkipPerClient)
        {
            ldSdate = tcStartDate;
            ldEdate = tcEndDate;
            lnChargestatus = tnIncludeCharges;

            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // One pass per copy over the same rows. Folio and client counters are locals declared
            // inside this loop, so each copy restarts them; the field totals are zeroed after the
            // closing subtotal, so they also start each copy at zero.
            for (int lnNo = 0; lnNo <= tnTotcopies - 1; lnNo++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                // GetHeading leaves lnPlineno at 17 (11 plus the 6 that GetHeadingCustom stores in
                // lnExtraline), so detail lines are counted from below the heading block.
                GetHeading();
                
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1; 
                }
                
                // lcClientCode and lcFacode hold the previous row's client and folio; lnCount
                // counts rows of the current client, lnFacount counts every row of this copy, and
                // lnFgcount counts rows in the current folio group, whose four lnTot sums cover
                // TRN_BALANCE, stcl, BV and ltcl.
                string lcClientCode = string.Empty;
                string lcClientname = string.Empty;
                string lcFacode = string.Empty;
                string lcHeadercode = string.Empty;
                string lcPrintData = string.Empty;
                int lnCount = 0;
                int lnFacount = 0;
                int lnFgcount = 0;
                double lnTotMclbalance = 0;
                double lnTotFcyamt = 0;
                double lnTotbjamt = 0;
                double lnTotfjamt = 0;

                #region Ledger Details 

                foreach (DataRow dr_Dtl in loDataSet.Tables["PrintDataset"].Rows)
                {
                    llBottomconfirmation = false;
                    // Checked before anything is printed for the row, so a full page is closed and
                    // a fresh heading written first.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBreak();
                        lnPageno = lnPageno + 1;
                        GetHeading();
                    }

                    #region Load Header
                    // Client changed: close the previous client with its subtotal. The empty check
                    // skips this on the first row of a copy, when no client has been seen yet.
                    if (dr_Dtl["client_code"].ToString().Trim() != lcClientCode && !string.IsNullOrWhiteSpace(lcClientCode))
                    {
                        // Subtotal layout: a 25-wide lead ending in a bar, then the seven totals
                        // right-aligned in widths 34, 24, 14, 12, 13, 29 and 29, with thousands
                        // separators and invariant culture, so 1234.5 prints as 1,234.50 on any
                        // machine locale.
                        lcPrintLine = "|".PadLeft(25) + lnAccbalance.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(34)
                                                             + lnBvalue.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(24)
                                                             + lnStcl.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                                             + lnLtcl.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                                                             + lnReserves.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13)
                                                             + lnRetearning.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(29)
                                                             + lnTotalcapital2.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(29);

                        // The subtotal block takes three lines, each counted in lnPlineno; the
                        // 181-character rules match the width passed to the heading.
                        WritetoFile(1, new string('-', 181));
                        lnPlineno = lnPlineno + 1;
                        WritetoFile(1, lcPrintLine);
                        lnPlineno = lnPlineno + 1;
                        WritetoFile(1, new string('-', 181));
                        lnPlineno = lnPlineno + 1;
                        // Reset so the next client's subtotal starts from zero.
                        lnAccbalance = 0;
                        lnBvalue = 0;
                        lnStcl = 0;
                        lnLtcl = 0;
                        lnReserves = 0;
                        lnRetearning = 0;
                        lnTotalcapital2 = 0;
                    }
                    #endregion Load Header

                    #region Particular Totaling Part
                    // Same client as the previous row: either extend the current folio group or
                    // close it and start a new one.
                    if (dr_Dtl["client_code"].ToString().Trim() == lcClientCode)
                    {
                        lnCount = lnCount + 1;
                        lnFacount = lnFacount + 1;
                        // Same folio again: add this row to the group sums. Blank or null cells
                        // are skipped rather than converted, which matches GetAmount returning 0
                        // for them.
                        if (dr_Dtl["folio_no"].ToString().Trim() == lcFacode)
                        {
                            lnFgcount = lnFgcount + 1;
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["TRN_BALANCE"]).Trim()))
                                lnTotMclbalance = lnTotMclbalance + Convert.ToDouble(dr_Dtl["TRN_BALANCE"]);

                            if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["stcl"]).Trim()))
                                lnTotFcyamt = lnTotFcyamt + Convert.ToDouble(dr_Dtl["stcl"]);

                            if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["BV"]).Trim()))
                                lnTotbjamt = lnTotbjamt + Convert.ToDouble(dr_Dtl["BV"]);

                            if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["ltcl"]).Trim()))
                                lnTotfjamt = lnTotfjamt + Convert.ToDouble(dr_Dtl["ltcl"]);
                        }
                        else
                        {
                            // A new folio has started, so the finished group is summarised, but
                            // only when it had two or more rows; a single-row folio gets no group
                            // line.
                            if (lnFgcount > 1)
                            {
                                // Group line: BV total, ltcl total, their sum and difference;
                                // TRN_BALANCE total, stcl total, their sum and difference; then
                                // BV/TRN_BALANCE, ltcl/stcl and (BV-ltcl)/(TRN_BALANCE-stcl). All
                                // but the BV-ltcl difference print N/A when the value or divisor
                                // is zero, which also keeps division off zero. Example: BV 150,
                                // ltcl 50, TRN_BALANCE 300, stcl 100 give 200, 100, 400, 200,
                                // 0.50, 0.50, 0.50. Numbers use ###0.00 without separators, padded
                                // to 12 and cut to their first 12 characters.
                                lcPrintData = "|"
                                             + lcDoubstrikestart
                                             + StringTable.Get(1017072)
                                             + (lnTotbjamt == 0 ? "    N/A     |" : lnTotbjamt.ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) + " "
                                             + (lnTotfjamt == 0 ? "    N/A     |" : lnTotfjamt.ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) + " "
                                             + ((lnTotbjamt + lnTotfjamt) != 0 ? Convert.ToString((lnTotbjamt + lnTotfjamt).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) : "    N/A     |") + " "
                                             + Convert.ToString((lnTotbjamt - lnTotfjamt).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) + " "

                                             + (lnTotMclbalance == 0 ? "    N/A     |" : lnTotMclbalance.ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) + " "
                                             + (lnTotFcyamt == 0 ? "    N/A     |" : lnTotFcyamt.ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) + " "
                                             + ((lnTotMclbalance + lnTotFcyamt) != 0 ? Convert.ToString((lnTotMclbalance + lnTotFcyamt).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) : "    N/A     |") + " "
                                             + ((lnTotMclbalance - lnTotFcyamt) != 0 ? Convert.ToString((lnTotMclbalance - lnTotFcyamt).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) : "    N/A     |") + " "

                                             + (lnTotMclbalance != 0 ? Convert.ToString((lnTotbjamt / lnTotMclbalance).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) : "    N/A     |") + " "
                                             + (lnTotFcyamt != 0 ? Convert.ToString((lnTotfjamt / lnTotFcyamt).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) : "    N/A     |") + " "
                                             + ((lnTotMclbalance - lnTotFcyamt) != 0 ? Convert.ToString(((lnTotbjamt - lnTotfjamt) / (lnTotMclbalance - lnTotFcyamt)).ToString("###0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12)) : "    N/A     |") + "|"

                                             + lcDoubstrikeend
                                             + StringTable.Get(278333);
                                // The counter advances by five for this block, and before it is
                                // written, so the next page-break check already accounts for it.
                                lnPlineno = lnPlineno + 5;
                                WritetoFile(lnSameLine, lcPrintData);
                            }

                            // Seed the new folio group with this row's four amounts; GetAmount
                            // turns blank or null cells into 0.
                            lcFacode = dr_Dtl["folio_no"].ToString().Trim();
                            lnFgcount = 1;
                            lnTotMclbalance = GetAmount(dr_Dtl["TRN_BALANCE"]);
                            lnTotFcyamt = GetAmount(dr_Dtl["stcl"]);
                            lnTotbjamt = GetAmount(dr_Dtl["BV"]);
                            lnTotfjamt = GetAmount(dr_Dtl["ltcl"]);
                        }
                    }
                    else
                    {
                        #region Totaling step On New client
                        // New client, including the first row of each copy: remember its client
                        // and folio and mark this as its first row, which triggers the client
                        // header below.
                        lcClientCode = dr_Dtl["client_code"].ToString().Trim();
                        lcFacode = dr_Dtl["folio_no"].ToString().Trim();
                        lnCount = 1;

                        // With page skip per client on, each client after the first starts on a
                        // new page; lnFacount is still 0 only on the first row of the copy, so the
                        // first client never forces a break.
                        if (tnPageSkipPerClient == 1 && lnFacount > 0)
                        {
                            GetPageBreak();
                            lnPageno = lnPageno + 1;
                            GetHeading();
                        }

                        lnFacount = lnFacount + 1;
                        lnFgcount = 1;

                        lnTotMclbalance = GetAmount(dr_Dtl["TRN_BALANCE"]);
                        lnTotFcyamt = GetAmount(dr_Dtl["stcl"]);
                        lnTotbjamt = GetAmount(dr_Dtl["BV"]);
                        lnTotfjamt = GetAmount(dr_Dtl["ltcl"]);

                        #endregion Totaling step On New client
                    }
                    #endregion Particular Totaling Part

                    #region Client Header
                    // lnCount is 1 only on a client's first row, so the header prints once per
                    // client.
                    if (dr_Dtl["client_code"].ToString().Trim() == lcClientCode && lnCount == 1)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno = lnPageno + 1;
                            GetHeading();
                        }

                        lcHeadercode = Convert.ToString(dr_Dtl["client_code"]).Trim();
                        // Client names come from a second table in the dataset; single quotes in
                        // the code are doubled before it goes into the Select filter expression,
                        // where a doubled quote stands for one literal quote. If no row matches,
                        // lcClientname keeps the previous client's name from this copy, or stays
                        // empty.
                        DataTable loClientTable = loDataSet.Tables[StringTable.Get(27601)].DefaultView.ToTable();
                        DataRow[] loClientRows = loClientTable.Select(StringTable.Get(1015240) + lcHeadercode.Replace("'", "''") + StringTable.Get(10841));
                        if (loClientRows.Length != 0)
                            lcClientname = Convert.ToString(loClientRows[0][StringTable.Get(107743)].ToString());

                        // The header wraps name and code in the base's header start and end codes
                        // and switches back to condensed mode; it is written with lnSameLine and
                        // not added to lnPlineno.
                        lcPrintData = StringTable.Get(286482) + lcHeaderstart + StringTable.Get(1015265) + lcClientname
                                    + StringTable.Get(1015314) + lcHeadercode + lcHeaderend + lcCondensemode + "|";
                        WritetoFile(lnSameLine, lcPrintData);
                    }
                    #endregion Client Header

                    #region Print Data
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBreak();
                        lnPageno = lnPageno + 1;
                        GetHeading();
                    }

                    // The detail line opens with bar-separated folio (10 chars), scheme name (20
                    // chars) and TRN_BALANCE (11 chars, right-aligned). PadLeft then Substring(0,
                    // n) keeps the leftmost n characters, so longer text loses its right end:
                    // 123456789012.00 becomes 12345678901. TRN_BALANCE is converted without a
                    // blank check, so every row must carry a number there.
                    lcPrintData = string.Format("{0}{1}{0}{2}{0}{3}{0}", "|",
                                                                               Convert.ToString(dr_Dtl["folio_no"]).Trim().PadRight(10).Substring(0, 10),
                                                                               Convert.ToString(dr_Dtl["scheme_name"]).Trim().PadRight(20).Substring(0, 20),
                                                                               Convert.ToDouble(dr_Dtl["TRN_BALANCE"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(11).Substring(0, 11));


                    // Each optional column prints N/A when the cell is blank or its text is
                    // exactly 0.00; a zero whose text reads 0 does not match and prints as 0.00.
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["BV"]).Trim()) &&
                                                   !(Convert.ToString(dr_Dtl["BV"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["BV"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14) + "|";
                    else
                        lcPrintData = lcPrintData + "      N/A       |";

                    // stcl uses 0.00 without separators and prints blanks, not N/A, when empty.
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["stcl"]).Trim()) &&
                                                   !(Convert.ToString(dr_Dtl["stcl"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["stcl"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "|";
                    else
                        lcPrintData = lcPrintData + "          |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["ltcl"]).Trim()) &&
                                                   !(Convert.ToString(dr_Dtl["ltcl"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["ltcl"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "|";
                    else
                        lcPrintData = lcPrintData + "    N/A     |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["reserves_ld"]).Trim()) &&
                                                   !(Convert.ToString(dr_Dtl["reserves_ld"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["reserves_ld"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13) + "|";
                    else
                        lcPrintData = lcPrintData + "     N/A     |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["retearning"]).Trim()) &&
                                                   !(Convert.ToString(dr_Dtl["retearning"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["retearning"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "|";
                    else
                        lcPrintData = lcPrintData + "    N/A     |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["TotalCapital1"]).Trim()) &&
                                                   !(Convert.ToString(dr_Dtl["TotalCapital1"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["TotalCapital1"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14) + "|";
                    else
                        lcPrintData = lcPrintData + "      N/A       |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["FC1"]).Trim()) &&                                        
                                                  !(Convert.ToString(dr_Dtl["FC1"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["FC1"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "|";
                    else
                        lcPrintData = lcPrintData + "    N/A     |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["FC2"]).Trim()) &&                                                   
                                                  !(Convert.ToString(dr_Dtl["FC2"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["FC2"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14) + "|";
                    else
                        lcPrintData = lcPrintData + "      N/A       |";


                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["BJ1"]).Trim()) &&
                                                  !(Convert.ToString(dr_Dtl["BJ1"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["BJ1"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "|";
                    else
                        lcPrintData = lcPrintData + "    N/A     |";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dr_Dtl["BJ2"]).Trim()) &&
                                                  !(Convert.ToString(dr_Dtl["BJ2"]).Trim() == "0.00"))
                        lcPrintData = lcPrintData + Convert.ToDouble(dr_Dtl["BJ2"]).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14) + "|";
                    else
                        lcPrintData = lcPrintData + "      N/A       |";

                    // Only BV, ltcl, reserves_ld, retearning, TotalCapital1, FC2 and BJ2 feed the
                    // client subtotal; TRN_BALANCE, stcl, FC1 and BJ1 are printed on the row but
                    // not totalled here.
                    lnAccbalance = lnAccbalance + GetAmount(dr_Dtl["BV"]);
                    lnBvalue = lnBvalue + GetAmount(dr_Dtl["ltcl"]);
                    lnStcl = lnStcl + GetAmount(dr_Dtl["reserves_ld"]);
                    lnLtcl = lnLtcl + GetAmount(dr_Dtl["retearning"]);
                    lnReserves = lnReserves + GetAmount(dr_Dtl["TotalCapital1"]);
                    lnRetearning = lnRetearning + GetAmount(dr_Dtl["FC2"]);
                    lnTotalcapital2 = lnTotalcapital2 + GetAmount(dr_Dtl["BJ2"]);

                    // The detail line counts as one line toward the page-break limit.
                    WritetoFile(lnSameLine, lcPrintData);
                    lnPlineno = lnPlineno + 1;
                    #endregion Print Data
                }
                #endregion Ledger Details

                // After the last row the final client's subtotal is written the same way; with no
                // rows at all this still prints a line of zeros.
                lcPrintLine = "|".PadLeft(25) + lnAccbalance.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(34)
                                                     + lnBvalue.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(24)
                                                     + lnStcl.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                                     + lnLtcl.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                                                     + lnReserves.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13)
                                                     + lnRetearning.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(29)
                                                     + lnTotalcapital2.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(29);
                                                   
                WritetoFile(1, new string('-', 181));
                lnPlineno = lnPlineno + 1;
                WritetoFile(1, lcPrintLine);
                lnPlineno = lnPlineno + 1;
                WritetoFile(1, new string('-', 181));
                lnPlineno = lnPlineno + 1;
                lnAccbalance = 0;
                lnBvalue = 0;
                lnStcl = 0;
                lnLtcl = 0;
                lnReserves = 0;
                lnRetearning = 0;
                lnTotalcapital2 = 0;

                // Closes the last page of this copy before the next copy begins.
                GetPageBreak();
            }

            // The writer is flushed and closed once, after every copy is written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Fixes the report number, title and column heading for this report and prints them at
        /// width 181 with no extra date line, then sets lnPlineno from the 6 that GetHeadingCustom
        /// records in lnExtraline, giving 17.
        /// </summary>
        private void GetHeading()
        {
            lcReportnumber = "CAP001 - MFSS";
            lcReportHeading = "SHORT/LONG TERM CAPITAL SUMMARY (WITH FC, BJ & BALANCE)©";
            lcDataHeading  = "|Folio No.  |Fund Name           |Account Value|Book Value  |Short Term Cap|Long Term Cap|Reserves     |Retained Earnings   |Accum Net Unrealized |FC Short Term   |FC Long Term   |Book Jump Short Term|Book Jump Long Term|";


            lcDateFrom = null;
            GetHeadingCustom(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 181, true, true);
            lnPlineno = 11 + lnExtraline;
        }

        /// <summary>
        /// Passes the current lcPrintLine with ShowLine off; once a subtotal has been built,
        /// lcPrintLine is non-empty, so the page ends with a 181-wide run of spaces and the
        /// page-end text.
        /// </summary>
        private void GetPageBreak()
        {
            GetPageBreakCustom(lcPrintLine, 181, false);
        }

        private static double GetAmount(object loValue)
        {
            return string.IsNullOrWhiteSpace(Convert.ToString(loValue).Trim()) ? 0 : Convert.ToDouble(loValue);
        }

        /// <summary>
        /// Writes the heading block: top line with run date, run time, page label and report
        /// number, then firm name, then title and period lines unless gcFirmnameLAst is true, the
        /// charge line, an optional date line, and the column heading between two rules. A width of
        /// 156 is printed as 150; any other width, such as 181 here, is used as given.
        /// </summary>
        public void GetHeadingCustom(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, int lnRepeatNoOfChracter = 156, bool ShowFinYear = true, bool ShowCondense = true, bool gcSetPageNumber = false, bool gcFirmnameLAst = false)
        {
            int lnLineWidth = lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150;
            // lnExtraline is reset here and raised by 6 below on every call, so callers read 6
            // from it afterwards.
            lnExtraline = 0;

            // Run date and time are refreshed only when the base's setup flags are on; otherwise
            // the values already in lcRundate and lcRuntime are reused.
            if (gcSetUpRunDate)
                lcRundate = StringTable.Get(8768) + DateTime.Today.Date.ToString(StringTable.Get(8791));

            if (gcSetUpRunTime)
                lcRuntime = StringTable.Get(8812) + DateTime.Now.ToString(StringTable.Get(8835));

            // The page label is rebuilt from lnPageno unless the caller asks to keep the existing
            // one.
            if (!gcSetPageNumber)
                lcPageno = StringTable.Get(8852) + lnPageno.ToString();

            string lcTopLine = lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode;
            if (ShowCondense)
                WritetoFile(1, lcCondensemode + lcTopLine);
            else
                WritetoFile(1, lcTopLine);

            WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
            if (!gcFirmnameLAst)
            {
                // Start and end dates use the same format key as the run date and are padded or
                // cut to 10 characters each.
                string lcPeriodLine = StringTable.Get(319334) + ldSdate.ToString(StringTable.Get(8791)).Trim().PadRight(10).Substring(0, 10)
                                    + StringTable.Get(280321) + ldEdate.ToString(StringTable.Get(8791)).Trim().PadRight(10).Substring(0, 10)
                                    + lcCpi12 + lcCondensemode;
                if (ShowFinYear)
                    WritetoFile(1, lcHeaderstart + lcReportHeading + gcFinancialyear + StringTable.Get(8873) + lcHeaderend);
                else
                    WritetoFile(1, lcHeaderstart + lcReportHeading + StringTable.Get(8873) + lcHeaderend);
                WritetoFile(1, lcPeriodLine);
            }

            // Charge line: the text of lnChargestatus is compared with a string-table entry to
            // choose one of two labels.
            WritetoFile(1, StringTable.Get(1018595) + (lnChargestatus.ToString() == StringTable.Get(14894) ? StringTable.Get(10576) : StringTable.Get(10571)) + lcCpi12 + lcCondensemode);

            if (lcDateFrom != null)
                WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);

            if (ShowCondense)
                WritetoFile(1, lcCondensemode);

            lnExtraline = lnExtraline + 6;
            WritetoFile(1, new string('-', lnLineWidth));
            if (ShowCondense)
                WritetoFile(1, lcCondensemode + lcDataHeading);
            else
                WritetoFile(1, lcDataHeading);
            WritetoFile(1, new string('-', lnLineWidth));
        }

        /// <summary>
        /// Ends a page. An empty lcPrintLine gets a rule plus the page-end text; otherwise the rule
        /// and line are repeated only when ShowLine is true, and the page-end text follows a run of
        /// spaces. A null lcPrintLine is not equal to string.Empty and takes the second path.
        /// </summary>
        public void GetPageBreakCustom(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
        {
            // Same 156-to-150 width mapping as the heading, so rules match the heading width.
            int lnLineWidth = lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150;

            if (lcPrintLine == string.Empty)
            {
                WritetoFile(1, new string('-', lnLineWidth) + StringTable.Get(8880));
                return;
            }

            if (ShowLine)
            {
                WritetoFile(1, new string('-', lnLineWidth));
                WritetoFile(1, lcPrintLine);
            }
            WritetoFile(1, new string(' ', lnLineWidth) + StringTable.Get(8880));
        }
    }
}
