/*
 * Lists each ledger number with its account number as printer text, once for each requested copy.
 * Each copy resets the counters, prints a heading, then writes one line per row. It breaks to a
 * new page through prnBottom and prnHeading when the line counter reaches lnPgbreak. SW is flushed
 * and closed after the final copy.
 */
using Model;
using System;
using System.Data;

public class dosInstrumentMaster
{

    public class Ledger : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        private string lcExpiry;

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
                    if (lnPlineno >= lnPgbreak)
                    {
                        prnBottom();
                        lnPageno = lnPageno + 1;
                        prnHeading();
                    }
                    // LedgerNo is fixed at 16 columns and cut if longer. AccNo is only trimmed, so
                    // it is written at full length with no padding or cut.
                    string lcDataString = lcCpi12 + lcCondensemode + loDataRow["LedgerNo"].ToString().Trim().PadRight(16).Substring(0, 16) +
                        loDataRow["AccNo"].ToString().Trim() + "" + lcPrintLf;
                    WritetoFile(lnSameLine, lcDataString);
                    lnPlineno = lnPlineno + 1;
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
            lcReportHeading = lcCpi12 + "Dos Instruments Master [Ledgers]";
            lcDataHeading = lcCpi12 + "Ledger No    Account No";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 114, true, true, false, false);
            // The counter starts past the heading's lines, so the page-break test includes them.
            lnPlineno = 12 + lnExtraline;
        }

        private void prnBottom()
        {
            GetPageBreak(lcPrintLine, 156, true);
        }
    }
}
