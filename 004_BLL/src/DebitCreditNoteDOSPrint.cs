/*
 * Lays out a debit, credit or recovery note as fixed-width text lines, from a DataTable whose rows
 * are expected to arrive grouped by party code. Ledger keeps the current user from its
 * constructor, and PrintBody drives everything: it reads options and the run date through
 * inherited DosPrinting members, then, for each requested copy, prints a page header built from
 * the first row and walks the rows. From the second party onward, a party change writes the
 * previous party's total block and a new party heading; every row writes one detail line. Page
 * position lives in inherited counters (lnPlineno, lnPageno) that are checked against lnPgbreak
 * before writing, and output is flushed and closed once, after the last copy.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using Model;

/// <summary>
/// Serves only as the container for the nested Ledger printer.
/// </summary>
public class DebitCreditNoteDOSPrint
{

    /// <summary>
    /// Works on page state inherited from DosPrinting (lnPlineno, lnPageno, tnPageskip, lnPgbreak,
    /// heading fields). Its public surface is the constructor and PrintBody.
    /// </summary>
    public class Ledger : DosPrinting
    {
        #region "Properties"

        /// <summary>
        /// Held only so PrintBody can pass it to GetRundate.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        #endregion


        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Rows[0] is read unconditionally, so an empty table throws before anything is printed.
        /// Party grouping compares each row only with the previous one, so rows of one party must
        /// be contiguous.
        /// </summary>
        public void PrintBody(DataTable loDataTable)
        {
            string lcPrintBlock = string.Empty;
            string lcPrintBlock1 = string.Empty;
            // Reset once per call, not per copy; a later copy starts at page 1 only when the
            // header sets tnPageskip to 1.
            lnPageno = 0;
            GetOptionSelect(false);
            GetRundate(CurrUserObj);
            int tmpcopies = 0;
            // Runs tnTotcopies times; zero or a negative count prints no copies, but output is
            // still flushed and closed.
            for (tmpcopies = 0; tmpcopies <= tnTotcopies - 1; tmpcopies++)
            {
                lnPlineno = 0;
                tnPageskip = 0;

                // header in debit/credit have party name,partycode
                lcPrintBlock = Convert.ToString(loDataTable.Rows[0]["partyname"]).Trim().PadRight(40).Substring(0, 40) + Strings.Space(20) + "Party :" + loDataTable.Rows[0]["partycode"].ToString().Trim().PadRight(10).Substring(0, 10) + Strings.Space(20) + "Voucher   :" + Convert.ToString(loDataTable.Rows[0]["voccode"]).Trim().PadRight(4).Substring(0, 4);
                // Each field is padded and then cut to a fixed width: "ABC" becomes 40 characters,
                // and a 50-character name is cut to 40. The refno is appended without padding, and
                // a blank refno adds nothing between Chr(15) and Chr(18). A refdate of DBNull
                // fails Convert.ToDateTime.
                lcPrintBlock1 = Convert.ToString(loDataTable.Rows[0]["accountname"]).Trim().PadRight(40).Substring(0, 40) + Strings.Space(57) + "Account :" + Convert.ToString(loDataTable.Rows[0]["accountcode"]).Trim().PadRight(40).Substring(0, 40) + Strings.Space(57) + "Ref.Date :" + Convert.ToDateTime(loDataTable.Rows[0]["refdate"]).ToString("dd/MM/yyyy").Trim().PadLeft(10) + Strings.Chr(15) + (string.IsNullOrWhiteSpace(Convert.ToString(loDataTable.Rows[0]["refno"]).Trim()) ? "" : Convert.ToString(loDataTable.Rows[0]["refno"]).Trim()) + Strings.Chr(18);

                // Page header first                
                Printpageheader(lcPrintBlock, lcPrintBlock1);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // lcNartionDesc holds the previous row's party code. lnNrtncnt counts rows in the
                // current party, lnNarrationno counts all rows in this copy, lnSlno numbers rows
                // within a party, and lnCramount totals the current party's amounts.
                string lcNartionDesc = string.Empty;
                string lcPrintTemp = string.Empty;
                string lcNartionPrintBlock = string.Empty;
                int lnNrtncnt = 0;
                int lnNarrationno = 0;
                int lnSlno = 0;
                double lnDramount = 0;
                double lnCramount = 0;

                foreach (DataRow dataRow in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    // check before each detail row printed whethere the row can be accomodated within page
                    if (!(lnPlineno < lnPgbreak))
                    {
                        // This per-row break does not reprint the page header; only the
                        // party-change path below does.
                        Pagebreak();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 0;
                    }

                    // Trace for party codes A, A, B: A gives lnNrtncnt 1 and lnNarrationno 1; the
                    // second A gives 2 and 2; B gives 1 and 3 and resets lnSlno.
                    if (dataRow["partycode"].ToString().Trim() == lcNartionDesc)
                    {                        
                        lnDramount = 0.0;
                        lnNrtncnt = lnNrtncnt + 1;
                        lnNarrationno = lnNarrationno + 1;
                    }
                    else
                    {
                        lcNartionDesc = dataRow["partycode"].ToString().Trim();
                        lnNrtncnt = 1;
                        lnNarrationno = lnNarrationno + 1;
                        lnSlno = 0;
                    }

                    // The code comparison always holds here because lcNartionDesc was just set, so
                    // this fires on the first row of each party except the table's first. That
                    // first party's heading is already in the page header.
                    if (dataRow["partycode"].ToString().Trim() == lcNartionDesc & lnNrtncnt == 1 & !(lnNarrationno == 1))
                    {
                        //Repeat heading in case of break record & new page
                        if (!(lnPlineno < lnPgbreak))
                        {
                            Pagebreak();
                            lnPageno = lnPageno + 1;
                            Printpageheader(lcPrintBlock, lcPrintBlock1);
                            lnPlineno = 0;
                        }

                        // Overwrites the heading strings, so any later page header repeats the
                        // current party rather than the first.
                        lcPrintBlock = Convert.ToString(dataRow["partyname"]).Trim().PadRight(40).Substring(0, 40) + Strings.Space(20) + "Party :" + lcNartionDesc.PadRight(10).Substring(0, 10) + Strings.Space(20) + "Voucher   :" + Convert.ToString(dataRow["voccode"]).Trim().PadRight(4).Substring(0, 4);
                        // The reference number is also taken from this row, so each party heading
                        // shows its own reference.
                        lcPrintBlock1 = Convert.ToString(dataRow["accountname"]).Trim().PadRight(40).Substring(0, 40) + Strings.Space(57) + "Account :" + Convert.ToString(dataRow["accountcode"]).Trim().PadRight(40).Substring(0, 40) + Strings.Space(57) + "Ref.Date :" + Convert.ToDateTime(dataRow["refdate"]).ToString("dd/MM/yyyy").Trim().PadLeft(10) + Strings.Chr(15) + (string.IsNullOrWhiteSpace(Convert.ToString(dataRow["refno"]).Trim()) ? "" : Convert.ToString(dataRow["refno"]).Trim()) + Strings.Chr(18);

                        if (lnNrtncnt == 1)
                        {
                            // Closes the previous party with its total shown after the "Page No.
                            // :" label. Amounts of 100 and 250.5 print "350.50", right-aligned in
                            // 12 characters; a total of 0 prints ".00", because every "#" is
                            // optional.
                            lcPrintTemp = new string('-', 117) + Strings.Chr(15) + Strings.Space(75) + "Page No. :" + lnCramount.ToString(string.Format("##########.00"), System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Strings.Chr(15) + new string('-', 117) + Strings.Chr(17) + "**********************************               *********************************" + Strings.Chr(15);
                            lnCramount = 0;
                        }
                        else
                        {
                            lcPrintTemp = string.Empty;
                        }

                        lcNartionPrintBlock = lcPrintTemp + lcPrintBlock + Strings.Chr(15) + lcPrintBlock1 + Strings.Chr(15) + new string('-', 117) + Strings.Chr(17);
                        WritetoFile(lnSameLine, lcNartionPrintBlock);
                        // Eight lines are counted for the block as a fixed figure, whatever the
                        // strings contain.
                        lnPlineno = lnPlineno + 8;

                    }
                    // Uses Dramount unless it is zero, then Cramount. Dramount 0 with Cramount 75
                    // gives 75; when both are nonzero, Dramount wins.
                    lnDramount = Convert.ToDouble(dataRow["Dramount"]) == 0 ? Convert.ToDouble(dataRow["Cramount"]) : Convert.ToDouble(dataRow["Dramount"]);
                    lnCramount = lnCramount + lnDramount;
                    lnSlno = lnSlno + 1;
                    // Serial 1 formats as "1" and is left-padded to 4; lnSlno is at least 1 here,
                    // so it never formats as empty.
                    lcNartionPrintBlock =
                        lnSlno.ToString(string.Format("###"), System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(4).Substring(0, 4) + Strings.Space(20) +
                         Convert.ToString(dataRow["holder"]).Trim().PadRight(16).Substring(0, 16) + Strings.Space(20) +
                         Convert.ToString(dataRow["narration"]).Trim().PadRight(60).Substring(0, 60) + Strings.Space(12) +
                         lnDramount.ToString(string.Format("##########.00"), System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Strings.Chr(15);

                    // A DBNull description converts to "" and is skipped. A whitespace-only one
                    // passes the check and prints a blank padded line.
                    if (!string.IsNullOrEmpty(Convert.ToString(dataRow["description1"])))
                    {                     
                        lcNartionPrintBlock = lcNartionPrintBlock + Strings.Space(22) + Convert.ToString(dataRow["description1"]).Trim().PadRight(60).Substring(0, 60) + Strings.Chr(15);
                        lnPlineno = lnPlineno + 1;
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(dataRow["description2"])))
                    {                        
                        lcNartionPrintBlock = lcNartionPrintBlock + Strings.Space(22) + Convert.ToString(dataRow["description2"]).Trim().PadRight(60).Substring(0, 60) + Strings.Chr(15);
                        lnPlineno = lnPlineno + 1;
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(dataRow["description3"])))
                    {                       
                        lcNartionPrintBlock = lcNartionPrintBlock + Strings.Space(22) + Convert.ToString(dataRow["description3"]).Trim().PadRight(60).Substring(0, 60) + Strings.Chr(15);
                        lnPlineno = lnPlineno + 1;
                    }
                    WritetoFile(lnSameLine, lcNartionPrintBlock);
                    // This counts the row's own line; description lines were counted as appended.
                    lnPlineno = lnPlineno + 1;
                }

                // Writes the last party's total and closing rule at the end of every copy.
                lcPrintTemp = new string('-', 117) + Strings.Chr(15) + Strings.Space(75) + "Page No. :" + lnCramount.ToString(string.Format("##########.00"), System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Strings.Chr(15) + new string('-', 117) + Strings.Chr(17) + "**********************************               *********************************" + Strings.Chr(15);
                WritetoFile(lnSameLine, lcPrintTemp);
            }

            // Flushed and closed only after every copy has been written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Stores the report number, heading and data heading in inherited fields, then has
        /// GetHeading lay them out at 117 columns. The two party lines are joined with Chr(15) and
        /// followed by a 117-dash rule.
        /// </summary>
        private void Printpageheader(string loLinePrintBlock, string loLinePrintBlock1)
        {
            lcReportnumber = "XIII     DEBIT/CREDIT/RECOVERY NOTE";
            lcReportHeading = "P a r t i c u l a r s       b e l o w              R s.";
            string lcPartyNarr = loLinePrintBlock + Strings.Chr(15) + loLinePrintBlock1;
            lcDataHeading = lcPartyNarr + Strings.Chr(15) + new string('-', 117) + Strings.Chr(17);
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 117, true, false, false, false);
        }
        /// <summary>
        /// Passes lcPrintLine as it stands and breaks at 117 columns.
        /// </summary>
        private void Pagebreak()
        {
            GetPageBreak(lcPrintLine, 117, true);
        }
    }
}
