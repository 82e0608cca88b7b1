/*
 * Writes a brokerage-sharing abstract through the DosPrinting base, with one pass over the table
 * for each requested copy. PrintBody groups consecutive rows that have the same trimmed security
 * name. It writes a block header for the first row of each run and one line of brokerage and tax
 * figures for every row. Lines used on the page are counted in the inherited lnPlineno, and
 * PrintBreak plus PrintHeading start a new page once lnPgbreak is reached. The inherited writer SW
 * is flushed and closed only after all copies are written.
 */
using Model;
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Data;

public class DosBrokerageSharingMaster
{
    public DosBrokerageSharingMaster()
    {
    }

    public class Ledger:DosPrinting
    {
        /// <summary>
        /// Handed to GetRundate. It is whatever the constructor received, null included.
        /// </summary>
        private modUser CurrUserObj { get; set; } = null;

        public Ledger(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            // The page number is reset only here and when tnPageskip is 1, so later copies keep
            // counting pages from where the previous copy ended.
            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // tnTotcopies is read after GetOptionSelect. A value of 0 or less skips the loop, so
            // only the flush and close happen.
            for (int lnLoop = 0; lnLoop <= (tnTotcopies - 1); lnLoop++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                PrintHeading();
                // If the heading call leaves tnPageskip at 1, the line count is cleared and
                // numbering restarts at page 1.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                string lcScripname = string.Empty;
                string lcISIN = string.Empty;
                string lcTmp = string.Empty;
                string lcPLine = string.Empty;
                // lnScripcnt counts rows in the current run of equal names. lnScripcnt2 counts
                // every row of this copy and is never reset per block.
                int lnScripcnt = 0;
                int lnScripcnt2 = 0;
                string lc = "".PadLeft(64, '*') + "\\par";


                foreach (DataRow loRow in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    // Checked before each row, so a page break happens before the row is written
                    // rather than in the middle of a block.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintBreak();
                        lnPageno = lnPageno + 1;
                        PrintHeading();
                        lnPlineno = 0;
                    }
                    // Grouping follows row order only: the names A, A, B, A produce three blocks.
                    if (loRow["fcScripName"].ToString().Trim() == lcScripname)
                    {
                        lnScripcnt = lnScripcnt + 1;
                        lnScripcnt2 = lnScripcnt2 + 1;
                    }
                    else
                    {
                        lcScripname = loRow["fcScripname"].ToString().Trim();
                        lnScripcnt = 1;
                        lnScripcnt2 = lnScripcnt2 + 1;
                    }
                    // After the branch above, lcScripname always equals this row's name, so this
                    // is true exactly on the first row of a run.
                    if (loRow["fcScripName"].ToString().Trim() == lcScripname & lnScripcnt == 1)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintBreak();
                            lnPageno = lnPageno + 1;
                            PrintHeading();
                            lnPlineno = 0;
                        }

                        lcISIN = Convert.ToString(loRow["fcISINcode"]).Trim();
                        lcTmp = Convert.ToString(loRow["fcScripname"]).Trim();

                        // lnScripcnt2 is 1 only on the very first row, so the asterisk separator
                        // goes between blocks but never above the first one.
                        if (lnScripcnt2 == 1)
                        {

                            lc = string.Empty;
                        }
                        else
                        {
                            lc = ("".PadLeft(64, '*')) + "\\par";
                        }
                        // The block header is counted as 4 lines. The client code is right-aligned
                        // to 12 characters, and a longer code keeps only its leftmost 12.
                        lcPLine = lcCpi12 + lcCondensemode + "~" + lc + "\\par" + lcISIN + "\u2265" + lcTmp + "\u2265" + Convert.ToString(loRow["fcClientCodeNo"]).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToString(loRow["fcClientName"]).Trim() + "~";
                        WritetoFile(lnSameLine, lcPLine);
                        lnPlineno = lnPlineno + 4;
                    }
                    lcPLine = "¬" + Convert.ToDouble(loRow["fnBrokerage"]).ToString("N", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + "0.000".PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToDouble(loRow["fnBrokpcnt"]).ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToString(loRow["fcBrokPside"]).Trim().PadRight(3).Substring(0, 3) + "\u2265" + Convert.ToDouble(loRow["fnServicetax"]).ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToString(loRow["fcSeSide"]).Trim().PadRight(3).Substring(0, 3) + "\u2265" + Convert.ToDouble(loRow["fnstampduty"]).ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToString(loRow["fcSDSide"]).Trim().PadRight(3).Substring(0, 3) + "\u2265" + Convert.ToDouble(loRow["fnStatetax"]).ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToString(loRow["fcStateSide"]).Trim().PadRight(3).Substring(0, 3) + "¬";

                    WritetoFile(lnSameLine, lcPLine);


                    lnPlineno = lnPlineno + 1;
                }
                // Each copy ends with a rule line that is not added to lnPlineno.
                WritetoFile(1, new string('-', 131) + "\\par");
            }
            SW.Flush();
            SW.Close();
        }

        private void PrintHeading()
        {
            lcReportnumber = "[30R]";
            lcReportHeading = "DEPOSITORY OPERATIONS SYSTEM-8";
            lcDataHeading = "Brokerage sharing details Abstract";
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128, true, true, false, false);
        }

        private void PrintBreak()
        {
            // The page-break line starts with the same pitch and condensed-mode prefix as the
            // block headers.
            lcPrintLine = lcCpi12 + lcCondensemode + "~";
            GetPageBreak(lcPrintLine, 131, true);
        }
    }

}
