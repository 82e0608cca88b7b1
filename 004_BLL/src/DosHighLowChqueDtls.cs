/*
 * Prints recovery cheque details as fixed-width text lines, grouped by consecutive party names.
 * Ledger.PrintBody prints a 175-column page header for each copy, then walks the rows. Each change
 * of party name, including the first row, writes a party heading with that row's narration, and
 * every row writes one detail line of cheque, bank, debtor and amount fields. Page fullness is
 * checked against lnPgbreak before the heading and again before the detail line, and each break is
 * followed by a reprinted header. Output is flushed and closed once, after all copies.
 */
using Microsoft.VisualBasic;
using Model;
using System;
using System.Data;
using System.Globalization;


/// <summary>
/// Serves only as the container for the nested Ledger printer.
/// </summary>
public class DosHighLowChqueDtls
{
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
        /// No row is read outside the loop, so an empty table still prints the header for each
        /// copy. Rows must be ordered so that each party's rows are contiguous.
        /// </summary>
        public void PrintBody(DataTable loDataTable)
        {
            lnPageno = 0;
            GetOptionSelect(false);
            GetRundate(CurrUserObj);
            int tmpcopies = 0;
            for (tmpcopies = 0; tmpcopies <= tnTotcopies - 1; tmpcopies++)
            {
                lnPlineno = 0;
                // Page numbering restarts at 1 for every copy.
                lnPageno = 1;
                tnPageskip = 0;
                
                Printpageheader();
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // lcnrtn counts rows in the current party; lcnrtn1 counts all rows seen in this
                // copy.
                string lcNartionDesc = string.Empty;
                string lcDrcr = string.Empty;
                string lcNarration = string.Empty;
                string lcPrintBlock = string.Empty;
                int lcnrtn = 0;
                int lcnrtn1 = 0;
                string loslno = new string('*', 45) + Strings.Chr(15);

                foreach (DataRow loDataRow in loDataTable.Rows)
                {
                    llBottomconfirmation = false;

                    if (!(lnPlineno < lnPgbreak))
                    {
                        Pagebreak();
                        lnPlineno = 0;
                        lnPageno = lnPageno + 1;
                        Printpageheader();
                    }

                    // Trace for names P, P, Q: P gives lcnrtn 1 and lcnrtn1 1; the second P gives
                    // 2 and 2; Q gives 1 and 3.
                    if (loDataRow["partyname"].ToString().Trim() == lcNartionDesc)
                    {
                        lcnrtn = lcnrtn + 1;
                        lcnrtn1 = lcnrtn1 + 1;
                    }
                    else
                    {
                        lcNartionDesc = loDataRow["partyname"].ToString().Trim();
                        lcnrtn = 1;
                        lcnrtn1 = lcnrtn1 + 1;
                    }

                    // The name test always holds after the branch above, so this fires on the
                    // first row of each party.
                    if (loDataRow["partyname"].ToString().Trim() == lcNartionDesc && lcnrtn == 1)
                    {

                        if (!(lnPlineno < lnPgbreak))
                        {
                            Pagebreak();
                            lnPlineno = 0;
                            lnPageno += 1;
                            Printpageheader();
                        }
                        // Only the narration from the party's first row is printed.
                        lcNarration = Convert.ToString(loDataRow["narration"]).Trim();

                        if (lcnrtn1 == 1)
                        {
                            loslno = string.Empty;
                        }
                        else
                        {
                            loslno = new string('*', 45) + Strings.Chr(15);
                        }

                        // A 90-dash rule separates parties, but it is left out for the copy's very
                        // first row (lcnrtn1 == 1). The party name and narration are not padded,
                        // so this line's width varies with them.
                        lcPrintBlock = Strings.Chr(18) + ((lcnrtn1 == 1) ? "" : new string('-', 90) + Strings.Chr(15)) + "Party :" + lcNartionDesc + "                    " + "Voucher : RECOVERY" + "                    " + "Naration : " + lcNarration + Strings.Chr(17) + "**********************************               *********************************" + Strings.Chr(15);
                        WritetoFile(lnSameLine, lcPrintBlock);
                        lnPlineno = lnPlineno + 3;
                    }

                    // Checked again because the heading may have filled the page.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        Pagebreak();
                        lnPlineno = 0;
                        lnPageno = lnPageno + 1;
                        Printpageheader();
                    }

                    // Each column is padded and cut to a fixed width. The amount 1234.5 prints
                    // "1234.50", left-padded to 13 characters. A DBNull chqdate or dramount fails
                    // conversion.
                    lcPrintBlock = Convert.ToDateTime(loDataRow["chqdate"]).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + Strings.Space(20) + Convert.ToString(loDataRow["chqno"]).Trim().PadRight(14).Substring(0, 14) + Strings.Space(20)
                        + Convert.ToString(loDataRow["chqbank"]).Trim().PadRight(10).Substring(0, 10) + Strings.Space(12) + Convert.ToString(loDataRow["accountname"]).Trim().PadRight(31).Substring(0, 31) + Strings.Space(20)
                        + Convert.ToString(loDataRow["debtorbank"]).Trim().PadRight(20).Substring(0, 20) + Strings.Space(20) + Convert.ToString(loDataRow["debtorbrch"]).Trim().PadRight(24).Substring(0, 24)
                        + Strings.Space(20) + Convert.ToString(loDataRow["debtorifsc"]).Trim().PadRight(10).Substring(0, 10) + Strings.Space(20) + Convert.ToDouble(loDataRow["dramount"]).ToString("##########.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13)
                        + Strings.Space(20) + Convert.ToString(loDataRow["account_no"]).Trim().PadRight(35).Substring(0, 35) + Strings.Chr(15);

                    WritetoFile(lnSameLine, lcPrintBlock);
                    lnPlineno = lnPlineno + 1;
                }
            }

            // Flushed and closed only once, after every copy.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Lays out the headings at 175 columns. lnExtraline is then added to the line count, so
        /// callers zero lnPlineno before calling this.
        /// </summary>
        private void Printpageheader()
        {
            lcReportnumber = "VI         RECOVERY CHEQUE DETAILS";
            lcReportHeading = "P a r t i c u l a r s       b e l o w              R s. ";
            lcDataHeading = "Debt Clg. DNote Date    Instrument    IType  Instrument Date Deposit Bank   IssueBank name		 Drawee Bank   Debtor Branch Debtor IFSC  Amount Rupee    Debtor AccountNo";
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, true, false, false, false);
            lnPlineno = lnPlineno + lnExtraline;
        }

        /// <summary>
        /// Clears lcPrintLine, then breaks at 90 columns with the third flag false.
        /// </summary>
        private void Pagebreak()
        {
            lcPrintLine = string.Empty;            
            GetPageBreak(lcPrintLine, 90, false);
        }
    }
}
