/*
 * Writes a client-wise brokerage abstract through the DosPrinting base, once for each requested
 * copy. PrintBody groups consecutive rows by trimmed security name. For each group it writes a
 * header with the ISIN, the name and the group's first-row amount and type, followed by one
 * brokerage line per row. Before each row and after each header it compares the inherited line
 * counter with lnPgbreak and starts a new page with a heading when the limit is reached. After all
 * copies, the inherited writer SW is flushed and closed.
 */
using Model;
using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

public class DosCarryForwardBrokerage
{
    public DosCarryForwardBrokerage()
    {
    }

    public class Ledger:DosPrinting
    {
        /// <summary>
        /// Passed to GetRundate. It holds whatever the constructor was given, including null.
        /// </summary>
        private modUser CurrUserObj { get; set; } = null;

        public Ledger(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            // Page numbering is not reset between copies unless the heading sets tnPageskip to 1.
            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // With tnTotcopies of 0 or less, nothing is written before the flush and close.
            for (int lnLoop = 0; lnLoop <= (tnTotcopies - 1); lnLoop++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                PrintHeading();
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                string lcScripname = string.Empty;
                string lcISIN = string.Empty;
                string lcTmp = string.Empty;
                string lcPLine = string.Empty;
                // lnScripcnt restarts at 1 for each new name. lnScripcnt2 keeps counting across
                // the whole copy.
                int lnScripcnt = 0;
                int lnScripcnt2 = 0;
                string lc = "".PadLeft(42, '*') + "\\par";

                foreach (DataRow loRow in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintBreak();
                        lnPageno = lnPageno + 1;
                        PrintHeading();
                        lnPlineno = 0;
                    }
                    // Only adjacent rows are grouped, so the names A, B, A give three separate
                    // headers.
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
                    // lcScripname was just set to this row's name, so only lnScripcnt == 1 decides
                    // this, which is true on a run's first row.
                    if (loRow["fcScripName"].ToString().Trim() == lcScripname & lnScripcnt == 1)
                    {
                        if (!(lnPlineno < lnPgbreak))
                        {
                            PrintBreak();
                            lnPageno = lnPageno + 1;
                            PrintHeading();
                            lnPlineno = 0;

                        }
                                lcISIN = Convert.ToString(loRow["fcISINcode"]).Trim();
                        lcTmp = Convert.ToString(loRow["fcScripname"]).Trim();
                        
                            // lnScripcnt2 equals 1 only for the copy's first row, which keeps the
                            // asterisk line off the top block.
                            if (lnScripcnt2== 1)
                        {
                            
                            lc=string.Empty;
                        }
                        else
                        {
                                lc = "".PadLeft(42, '*') + "\\par";
                        }
                        // The amount and type in the block header come from the current row, the
                        // first row of this security. An empty table never reaches this line.
                        lcPLine = "~" + lc + "\\par" + "\u2265" + lcISIN + "\u2265" + lcTmp + "\u2265" +
                                  "S" + "\u2265" + 
                                  Convert.ToDouble(loRow["fnamt"]).ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "\u2265" + "DB" + "\u2265" +
                                  loRow["fctype"].ToString().Trim() + "~";
                        WritetoFile(lnSameLine, lcPLine);
                        // The header is counted as 7 lines. The amount field is cut to 8
                        // characters, so 12345.678 formats to "12345.678" and prints as
                        // "12345.67".
                        lnPlineno = lnPlineno + 7;
                    }
                    // A second check after the header keeps a detail line from being written
                    // beyond the page limit that the 7 header lines may have reached.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        PrintBreak();
                        lnPageno = lnPageno + 1;
                        PrintHeading();
                        lnPlineno = 0;

                     }

                        lcPLine = "¬" + Convert.ToDouble(loRow["fnBrokerage"]).ToString("N", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + "0.000".PadLeft(12).Substring(0, 12) + "\u2265" +
                                  Convert.ToDouble(loRow["fnBrokpcnt"]).ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "\u2265" + Convert.ToString(loRow["fcBrokPside"]).Trim().PadRight(3).Substring(0, 3) + "¬";
                    WritetoFile(lnSameLine, lcPLine);

                        lnPlineno = lnPlineno + 1;
                }
                // Unlike the detail lines, the closing rule is counted before it is written.
                lnPlineno = lnPlineno + 1;
                WritetoFile(1, new string('-', 84) + "\\par");
            }
            SW.Flush();
            SW.Close();
        }

        private void PrintHeading()
        {
            lcReportnumber = "[31R]";
            lcReportHeading = "DEPOSITORY OPERATIONS SYSTEM-8";
            lcDataHeading = "Client wise brokerage abstract";
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 84, true, false, false, false);
        }

        private void PrintBreak()
        {
            // Passes the inherited lcPrintLine as it stands, because this class never assigns it.
            // Unlike the sharing report, no pitch prefix is built here.
            GetPageBreak(lcPrintLine, 84, true);
        }

    }


}
