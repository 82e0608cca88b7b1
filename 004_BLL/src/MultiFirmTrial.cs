/*
 * Writes a fixed-width text report, 202 columns wide, from a DataTable of per-division amounts. It
 * prints one line per row and handles page breaks, running carry-forward totals and end-of-copy
 * total lines. PrintBody drives the flow: for each copy it clears the accumulators and prints the
 * first header, then for each row it checks the line counter, formats and writes the row, and adds
 * the row's amounts into the running totals. showheader builds the heading from the zone, region
 * and firm-code settings and, from the second page on, repeats the running totals. printfooter
 * writes those totals after a form feed, just before the page break. The accumulator fields are
 * shared by all three methods, so headers and footers show totals only for rows already written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// Outer holder whose only shown content is the nested Ledger report writer.
/// </summary>
public class MultiFirmTrial
{
    public MultiFirmTrial()
    {
    }

    /// <summary>
    /// Builds the report line by line through WritetoFile, using paging state such as lnPlineno,
    /// lnPageno and lnPgbreak that its methods share.
    /// </summary>
    public class Ledger: DosPrinting
    {
        /// <summary>
        /// Set once by the constructor and passed to GetRundate at the start of PrintBody.
        /// </summary>
        private Model.modUser CurrUserObj;

        public string chkbreakup;

        /// <summary>
        /// Twenty-four running totals, added to row by row in PrintBody and read by the
        /// carry-forward lines. Each plain/_Curr pair is fed from the same row column. The pairs
        /// take the columns in the order the row line prints them: the AdDr pair takes tot_addr,
        /// the AdCr pair takes tot_addr_curr, and so on, ending with the BrOff pair taking
        /// tot_closdr_curr.
        /// </summary>
        private double tnTotAdDr = 0;
        private double tnTotAdDr_Curr = 0;
        private double tnTotAdCr = 0;
        private double tnTotAdCr_Curr = 0;
        private double tnTotOpnDr = 0;
        private double tnTotOpnDr_Curr = 0;
        private double tnTotOpnCr = 0;
        private double tnTotOpnCr_Curr = 0;
        private double tnTotDr = 0;
        private double tnTotDr_Curr = 0;
        private double tnTotCr = 0;
        private double tnTotCr_Curr = 0;
        private double tnTotClsDr = 0;
        private double tnTotClsDr_Curr = 0;
        private double tnTotClsCr = 0;
        private double tnTotClsCr_Curr = 0;
        private double tnTotClsBalDr = 0;
        private double tnTotClsBalDr_Curr = 0;
        private double tnTotClsBalCr = 0;
        private double tnTotClsBalCr_Curr = 0;
        private double tnTotHdOffAmt = 0;
        private double tnTotHdOffAmt_Curr = 0;
        private double tnTotBrOffAmt = 0;
        private double tnTotBrOffAmt_Curr = 0;

        /// <summary>
        /// Keeps the user object for the run-date lookup; no output is written until PrintBody is
        /// called.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            string lcOwnerName="";
            
            // Runs once before the copies loop, so all copies share the same option selection and
            // run date.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            
            // One pass per copy; if tnTotcopies is zero or less, nothing is written but the writer
            // is still flushed and closed.
            for(int lnCnt=0; lnCnt <= tnTotcopies - 1; lnCnt++)
            {
                // Reset on each copy so that a copy's totals and page numbers cover only its own
                // rows. lnPageno 1 makes showheader skip the carry-forward line on the first page.
                lnPlineno = 0;
                tnTotAdDr = 0;
                tnTotAdDr_Curr = 0;
                // Chained assignment evaluates right to left, setting every named total to zero.
                tnTotAdCr = tnTotAdCr_Curr = tnTotOpnDr = tnTotOpnDr_Curr = tnTotOpnCr = tnTotOpnCr_Curr = 0;
                tnTotDr = tnTotDr_Curr = tnTotCr = tnTotCr_Curr = tnTotClsDr = tnTotClsDr_Curr = tnTotClsCr = tnTotClsCr_Curr = 0;
                tnTotClsBalDr = tnTotClsBalDr_Curr = tnTotClsBalCr = tnTotClsBalCr_Curr = 0;
                tnTotHdOffAmt = tnTotHdOffAmt_Curr = tnTotBrOffAmt = tnTotBrOffAmt_Curr = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // The first page's header gets the client values, while later headers get the
                // current row's division code and name.
                showheader(tcClientcode, tcClientName, tcBrCode);
                
                // If the header call left tnPageskip at 1, the line and page counters restart
                // before any row is written.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                
                string lcTemp = String.Empty;
                
                // Rows are printed in table order; nothing here sorts or groups them.
                foreach (DataRow loNewRow in loDataTable.Rows)
                {
                    // Checked before the row is written. For example, with lnPgbreak 60 and a
                    // header leaving lnPlineno at 12, rows are written at counts 12 to 59, so each
                    // page holds 48 rows.
                    if (lnPlineno >= lnPgbreak)
                    {
                        // The footer runs before this row is added, so its carry-forward shows
                        // totals through the previous row. showheader then repeats the same
                        // figures because the new lnPageno is at least 2.
                        printfooter(loNewRow["hd_divcode"].ToString(), loNewRow["hd_divname"].ToString(), String.Empty);
                        lnPageno = lnPageno + 1;
                        showheader(loNewRow["hd_divcode"].ToString(), loNewRow["hd_divname"].ToString(), String.Empty);
                    }
                    // Display strings for the twelve amounts; a zero amount stays empty so its
                    // column prints as blanks.
                    string s_TotAdDr = string.Empty;
                    string s_TotAdDr_Curr = string.Empty;
                    string s_TotOpnDr = string.Empty;
                    string s_TotOpnDr_Curr = string.Empty;
                    string s_TotOpnCr = string.Empty;
                    string s_TotOpnCr_Curr = string.Empty;
                    string s_TotDr = string.Empty;
                    string s_TotDr_Curr = string.Empty;
                    string s_TotCr = string.Empty;
                    string s_TotCr_Curr = string.Empty;
                    string s_TotClsDr = string.Empty;
                    string s_TotClsDr_Curr = string.Empty;
                    
                    // Only an exact zero is blanked; a tiny nonzero value such as 0.001 is
                    // formatted and shows as "0.00".
                    if (Convert.ToDouble(loNewRow["tot_addr"]) == 0)
                    {
                        s_TotAdDr = "";
                    }
                    else
                    {
                        // The commas between digit placeholders turn on grouping, and
                        // InvariantCulture uses groups of three with a dot decimal whatever the
                        // machine culture. So 1234567.5 becomes "1,234,567.50" and -5 becomes
                        // "-5.00".
                        s_TotAdDr = Convert.ToDouble(loNewRow["tot_addr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_addr_curr"]) == 0)
                    {
                        s_TotAdDr_Curr = "";
                    }
                    else
                    {
                        s_TotAdDr_Curr = Convert.ToDouble(loNewRow["tot_addr_curr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_opndr"]) == 0)
                    {
                        s_TotOpnDr = "";
                    }
                    else
                    {
                        s_TotOpnDr = Convert.ToDouble(loNewRow["tot_opndr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_opndr_curr"]) == 0)
                    {
                        s_TotOpnDr_Curr = "";
                    }
                    else
                    {
                        s_TotOpnDr_Curr = Convert.ToDouble(loNewRow["tot_opndr_curr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_opncr"]) == 0)
                    {
                        s_TotOpnCr = "";
                    }
                    else
                    {
                        s_TotOpnCr = Convert.ToDouble(loNewRow["tot_opncr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_opncr_curr"]) == 0)
                    {
                        s_TotOpnCr_Curr = "";
                    }
                    else
                    {
                        s_TotOpnCr_Curr = Convert.ToDouble(loNewRow["tot_opncr_curr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_dr"]) == 0)
                    {
                        s_TotDr = "";
                    }
                    else
                    {
                        s_TotDr = Convert.ToDouble(loNewRow["tot_dr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_dr_curr"]) == 0)
                    {
                        s_TotDr_Curr = "";
                    }
                    else
                    {
                        s_TotDr_Curr = Convert.ToDouble(loNewRow["tot_dr_curr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_cr"]) == 0)
                    {
                        s_TotCr = "";
                    }
                    else
                    {
                        s_TotCr = Convert.ToDouble(loNewRow["tot_cr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_cr_curr"]) == 0)
                    {
                        s_TotCr_Curr = "";
                    }
                    else
                    {
                        s_TotCr_Curr = Convert.ToDouble(loNewRow["tot_cr_curr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_closdr"]) == 0)
                    {
                        s_TotClsDr = "";
                    }
                    else
                    {
                        s_TotClsDr = Convert.ToDouble(loNewRow["tot_closdr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    if (Convert.ToDouble(loNewRow["tot_closdr_curr"]) == 0)
                    {
                        s_TotClsDr_Curr = "";
                    }
                    else
                    {
                        s_TotClsDr_Curr = Convert.ToDouble(loNewRow["tot_closdr_curr"]).ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture);
                    }
                
                    lcOwnerName = string.Empty;
                    // Code and name are padded and then cut to exactly 11 and 34 characters, so a
                    // long name cannot shift the amounts. Amounts are only left-padded, so a value
                    // wider than its field, such as a 13-character "1,234,567.50" in a 12-wide
                    // field, pushes every later column one place right.
                    lcOwnerName = loNewRow["hd_divcode"].ToString().Trim().PadRight(11).Substring(0, 11) +
                        loNewRow["hd_divname"].ToString().Trim().PadRight(34).Substring(0, 34) + s_TotAdDr.PadLeft(13) +
                        s_TotAdDr_Curr.PadLeft(15) + s_TotOpnDr.PadLeft(12) + s_TotOpnDr_Curr.PadLeft(12) + s_TotOpnCr.PadLeft(14) +
                        s_TotOpnCr_Curr.PadLeft(14) + s_TotDr.PadLeft(12) + s_TotDr_Curr.PadLeft(14) + s_TotCr.PadLeft(10) +
                        s_TotCr_Curr.PadLeft(14) + s_TotClsDr.PadLeft(14) + s_TotClsDr_Curr.PadLeft(14) + "]";
                    // Row lines are written with lnSameLine; the total and rule lines use 1.
                    WritetoFile(lnSameLine, lcOwnerName);
                    
                    // Counts one line per row toward the lnPgbreak check at the top of the loop.
                    lnPlineno = lnPlineno + 1;
                    // Adds the raw cell values, not the display strings, so blanked zeros still
                    // add 0 and negative amounts reduce the totals.
                    tnTotAdDr = tnTotAdDr + Convert.ToDouble(loNewRow["tot_addr"]);
                    tnTotAdDr_Curr = tnTotAdDr_Curr + Convert.ToDouble(loNewRow["tot_addr"]);
                    tnTotAdCr = tnTotAdCr + Convert.ToDouble(loNewRow["tot_addr_curr"]);
                    tnTotAdCr_Curr = tnTotAdCr_Curr + Convert.ToDouble(loNewRow["tot_addr_curr"]);
                    tnTotOpnDr = tnTotOpnDr + Convert.ToDouble(loNewRow["tot_opndr"]);
                    tnTotOpnDr_Curr = tnTotOpnDr_Curr + Convert.ToDouble(loNewRow["tot_opndr"]);
                    tnTotOpnCr = tnTotOpnCr + Convert.ToDouble(loNewRow["tot_opndr_curr"]);
                    tnTotOpnCr_Curr = tnTotOpnCr_Curr + Convert.ToDouble(loNewRow["tot_opndr_curr"]);
                    tnTotDr = tnTotDr + Convert.ToDouble(loNewRow["tot_opncr"]);
                    tnTotDr_Curr = tnTotDr_Curr + Convert.ToDouble(loNewRow["tot_opncr"]);
                    tnTotCr = tnTotCr + Convert.ToDouble(loNewRow["tot_opncr_curr"]);
                    tnTotCr_Curr = tnTotCr_Curr + Convert.ToDouble(loNewRow["tot_opncr_curr"]);
                    tnTotClsDr = tnTotClsDr + Convert.ToDouble(loNewRow["tot_dr"]);
                    tnTotClsDr_Curr = tnTotClsDr_Curr + Convert.ToDouble(loNewRow["tot_dr"]);
                    tnTotClsCr = tnTotClsCr + Convert.ToDouble(loNewRow["tot_dr_curr"]);
                    tnTotClsCr_Curr = tnTotClsCr_Curr + Convert.ToDouble(loNewRow["tot_dr_curr"]);
                    tnTotClsBalDr = tnTotClsBalDr + Convert.ToDouble(loNewRow["tot_cr"]);
                    tnTotClsBalDr_Curr = tnTotClsBalDr_Curr + Convert.ToDouble(loNewRow["tot_cr"]);
                    tnTotClsBalCr = tnTotClsBalCr + Convert.ToDouble(loNewRow["tot_cr_curr"]);
                    tnTotClsBalCr_Curr = tnTotClsBalCr_Curr + Convert.ToDouble(loNewRow["tot_cr_curr"]);
                    tnTotHdOffAmt = tnTotHdOffAmt + Convert.ToDouble(loNewRow["tot_closdr"]);
                    tnTotHdOffAmt_Curr = tnTotHdOffAmt_Curr + Convert.ToDouble(loNewRow["tot_closdr"]);
                    tnTotBrOffAmt = tnTotBrOffAmt + Convert.ToDouble(loNewRow["tot_closdr_curr"]);
                    tnTotBrOffAmt_Curr = tnTotBrOffAmt_Curr + Convert.ToDouble(loNewRow["tot_closdr_curr"]);
                }
                
                lcTemp = "";
                // End-of-copy block: a rule, the plain totals, two rules, the _Curr totals and a
                // closing rule.
                WritetoFile(1, new string('-', 202));
                // The form feed prefix starts this line on a new sheet. Unlike the row cells, zero
                // totals are printed as "0.00" rather than blanked.
                lcTemp = "\x000C" + "CARRY FORWARD" + tnTotAdDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(48)
                        + tnTotAdCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(15)
                        + tnTotOpnDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                        + tnTotOpnCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                        + tnTotDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                        + tnTotCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                        + tnTotClsDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                        + tnTotClsCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                        + tnTotClsBalDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                        + tnTotClsBalCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                        + tnTotHdOffAmt.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                        + tnTotBrOffAmt.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14);
                WritetoFile(1, lcTemp);

                WritetoFile(1, new string('-', 202));
                WritetoFile(1, new string('-', 202));
                // The _Curr totals are separated by tab characters in addition to padding, so
                // their alignment depends on how the output treats tabs.
                WritetoFile(1,
                    "CARRY FORWARD" + tnTotAdDr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(42)
                    + "\t" + tnTotAdCr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + "\t" + tnTotOpnDr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + "\t" + tnTotOpnCr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + "\t" + tnTotDr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + "\t" + tnTotCr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + "\t" + tnTotClsDr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + "\t" + tnTotClsCr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + "\t" + tnTotClsBalDr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + "\t" + tnTotClsBalCr_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + "\t" + tnTotHdOffAmt_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + "\t" + tnTotBrOffAmt_Curr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13));
                // Appends an explicit carriage return and line feed after the final rule.
                WritetoFile(1, (new string('-', 202)) + "\x000D\x000A");

                // Written after each copy's totals, before the next copy starts.
                WritetoFile(1, lcInitstring1);
            }
            // The writer is closed here, so every copy must be produced in this single call.
            SW.Flush();
            SW.Close();
        }
        
        /// <summary>
        /// Builds and prints the page heading, then resets the line counter for the page body. It
        /// reads the shared totals and lnPageno, so PrintBody must update both before calling it.
        /// </summary>
        private void showheader(string tcClientcode, string tcClientName, string tcBrCode)
        {
            lcReportNo = lcReportNo;
            // The heading text and the date range are set only for this report number; otherwise
            // whatever values lcReportHeading and lcDateFrom already hold are used.
            if (lcReportNo == "multfirmauditreport") lcReportHeading = " JOINT OF MULTI/TRAIL STATEMENT OF ACCOUNT - ANAL. ABSTRACT ";
            
            lcReportnumber = "[REPORT NO : " + lcReportNo;
            // An empty zone or region code is replaced with "ALL", and the replacement stays in
            // the field for later headers.
            if (tcZonecode == String.Empty) tcZonecode = "ALL"; else tcZonecode = tcZonecode;
            if (tcRegioncode == String.Empty) tcRegioncode = "ALL"; else tcRegioncode = tcRegioncode;
            if (tcBalanceCheck == String.Empty) tcBalanceCheck = ""; else tcBalanceCheck = tcBalanceCheck;
            if (lcReportNo == "multfirmauditreport") 
            {
                // Rebuilt from scratch on each header for this report, before the level and firm
                // text is appended below. The dates print as two-digit day, two-digit month and
                // four-digit year.
                lcDateFrom = "DATE : " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy") + "]";
            }
            
            // More than two comma-separated codes are cut to the first three plus ",...". For
            // example, "N,S,E,W" shows as "N, S, E,...", and exactly three codes "A,B,C" also show
            // as "A, B, C,...". One or two codes appear unchanged.
            string[] zoneCodes = tcZonecode.Split(',');
            List<string> zoneCodeList = new List<string>(zoneCodes);
            string lcZonename = string.Empty;
            if (zoneCodeList.Count > 2)
            {
                lcZonename = zoneCodes[0] + ", " + zoneCodes[1] + ", " + zoneCodes[2] + ",...";
            }
            else
            {
                lcZonename = tcZonecode;
            }
            
            string[] regionCodes = tcRegioncode.Split(',');
            List<string> regionCodeList = new List<string>(regionCodes);
            string lcRegionname = string.Empty;
            if (regionCodeList.Count > 2)
            {
                lcRegionname = regionCodes[0] + ", " + regionCodes[1] + ", " + regionCodes[2] + ",...";
            }
            else
            {
                lcRegionname = tcRegioncode;
            }
            
            // Up to the first four firm codes are placed into the column heading; a fifth or later
            // code is not shown there. The full list still appears in the MULTIFIRM bracket.
            string[] firmCodes = tcFirmCode.Split(',');
            List<string> firmCodeList = new List<string>(firmCodes);
            string lcFirm1 = "";
            string lcFirm2 = "";
            string lcFirm3 = "";
            string lcFirm4 = "";
            // A blank first code becomes a single space, while blank second to fourth codes become
            // empty. Codes are not trimmed, so "A, B" gives " B" for the second firm.
            for (int i = 0; i <= firmCodeList.Count - 1; i++)
            {
                if (i == 0) lcFirm1 = String.IsNullOrWhiteSpace(firmCodes.GetValue(0).ToString()) ? " " : firmCodes.GetValue(0).ToString();
                else if (i == 1) lcFirm2 = String.IsNullOrWhiteSpace(firmCodes.GetValue(1).ToString()) ? "" : firmCodes.GetValue(1).ToString();
                else if (i == 2) lcFirm3 = String.IsNullOrWhiteSpace(firmCodes.GetValue(2).ToString()) ? "" : firmCodes.GetValue(2).ToString();
                else if (i == 3) lcFirm4 = String.IsNullOrWhiteSpace(firmCodes.GetValue(3).ToString()) ? "" : firmCodes.GetValue(3).ToString();
            }
            
            // Assembles the bracketed level, firm list and trial-check text that GetHeading
            // receives with the date range.
            lcDateFrom = lcDateFrom + " ]  [LEVEL : " + lcZonename + " - " + lcRegionname + " ]  [MULTIFIRM : "
                + tcFirmCode + " ]  [TRAIL CHECKED : " + tcBalanceCheck;
            
            // Fixed-position column captions; the firm codes are spliced into the second line
            // between fixed runs of spaces, so a longer code shifts the captions after it.
            lcDataHeading = "\r\n" + "                                                                                                                                                                                             TOTAL OPENING TOTAL TOTAL CLOSING     TOTAL   OFFICE /   TOTAL   OFFICE /    TOTAL    OFFICE \r\n" +
                    "DIVISON/FIRM                                 BOOK PROFIT AS CLOSED IN      -----------------    PERIOD         --------------   CLOSING      --------------   CLOSING      --------------   B/F ON C/BAL    " + lcFirm1 + "             " + lcFirm2 + "             " + lcFirm3 + "           " + lcFirm4 + "       ";
            
            lcDataHeading = lcDataHeading + "\r\n" + "                                                                                                                                                                   OPEN BAL  DEBIT  CREDIT   DEBIT   CREDIT  CREDIT   DEBIT CREDIT   DEBIT CREDIT   DEBIT CREDIT     DEBIT CREDIT ";
            
            // Passes the 202-column width, which matches the rule lines and the page-break call in
            // printfooter.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 202, true, true, false, false);
            
            // From the second page on, repeats the running totals under the heading so the page
            // continues from the previous page's footer figures.
            if (lnPageno >= 2)
            {
                lcPrintLine = "CARRY FORWARD" + tnTotAdDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(45)
                    + tnTotAdCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                    + tnTotOpnDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + tnTotOpnCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + tnTotDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + tnTotCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + tnTotClsDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + tnTotClsCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + tnTotClsBalDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + tnTotClsBalCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13)
                    + tnTotHdOffAmt.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    + tnTotBrOffAmt.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(13);
                WritetoFile(1, lcPrintLine);
            }
            
            // The body line count starts after the heading, at 12 plus lnExtraline, and grows with
            // each row until it reaches lnPgbreak.
            lnPlineno = 12 + lnExtraline;
        }
        
        /// <summary>
        /// Prints the plain running totals behind a form feed, then hands the line to GetPageBreak
        /// at the report's 202-column width.
        /// </summary>
        private void printfooter(string code, string name, string bfacDesc)
        {
            lcPrintLine = "\x000C" + "CARRY FORWARD" + tnTotAdDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(48)
                + tnTotAdCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(15)
                + tnTotOpnDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                + tnTotOpnCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                + tnTotDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                + tnTotCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                + tnTotClsDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                + tnTotClsCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                + tnTotClsBalDr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                + tnTotClsBalCr.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                + tnTotHdOffAmt.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                + tnTotBrOffAmt.ToString("##,##,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14);
            // Called only from PrintBody when lnPlineno reaches lnPgbreak; lnPageno is advanced by
            // the caller afterwards.
            GetPageBreak(lcPrintLine, 202, true);
        }
    }
}
