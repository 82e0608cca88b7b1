/*
 * Prints the narration master, one entry per row with an optional continuation line, once for each
 * requested copy. For each copy the counters are reset and a heading is printed. Before each row,
 * the line counter is checked against lnPgbreak to decide whether to start a new page. SW is
 * flushed and closed only after all copies are written.
 */
using Model;
using System;
using System.Data;

public class dosNarrationMaster
{

    public class Ledger : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }

        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int lnCopy = 0; lnCopy <= tnTotcopies - 1; lnCopy++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                prnHeading();

                foreach (DataRow loDataRow in loDataTable.Rows)
                {
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    // The check runs before the row is written. A two-line entry started one line
                    // short of lnPgbreak is written whole, and the counter ends one past the
                    // limit.
                    if (lnPlineno >= lnPgbreak)
                    {
                        prnBottom();
                        lnPageno += 1;
                        prnHeading();
                    }
                    // The columns are 11, 47 and 46 characters wide, 104 in all, and longer text
                    // is cut to fit.
                    string lcDataString = lcCpi12 + loDataRow["conline"].ToString().Trim().PadRight(11).Substring(0, 11) +
                         loDataRow["Inline"].ToString().Trim().PadRight(47).Substring(0, 47) +
                         loDataRow["D_CNline"].ToString().Trim().PadRight(46).Substring(0, 46) + "" + lcPrintLf;
                    // A second line is printed only when CNline1 is non-empty. It is indented 11
                    // spaces so it sits under the Instruction column. The page-line counter
                    // advances once for each line written.
                    if (loDataRow["CNline1"].ToString() != "")
                    {
                        // The test uses the untrimmed value, so a CNline1 holding only spaces
                        // still prints a blank continuation line. A DBNull value converts to an
                        // empty string and skips it.
                        lcDataString = lcDataString + lcCpi12 + "".PadLeft(11) + loDataRow["CNline1"].ToString().Trim().PadRight(47).Substring(0, 47) +
                            loDataRow["CNline2"].ToString().Trim().PadRight(46).Substring(0, 46) + "" + lcPrintLf;
                        lnPlineno += 1;
                    }
                    WritetoFile(lnSameLine, lcDataString);
                    lnPlineno += 1;
                }
                WritetoFile(1, lcCpi12 + new string('-', 114) + lcPrintCrLf);
                WritetoFile(1, lcPrintLine);
            }
            SW.Flush();
            SW.Close();
        }

        private void prnHeading()
        {
            lcReportnumber = "";
            lcReportHeading = lcCpi12 + "Dos Narration Master [Beneficiary]";
            lcDataHeading = lcCpi12 + "BKafter   Instruction                    Details";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 114, true, true, false, false);
            // Row counting resumes after the heading's lines, so headings share the lnPgbreak
            // limit with the body.
            lnPlineno = 12 + lnExtraline;
        }

        private void prnBottom()
        {
            GetPageBreak(lcPrintLine, 114, true);
        }
    }
}
