/*
 * Writes the ISIN master listing as fixed-width printer text, once for each requested copy.
 * PrintBody sets the options and run date, then for each copy resets the page counters, prints a
 * heading and writes one line per DataTable row. When the inherited line counter reaches
 * lnPgbreak, it starts a new page through prnBottom and prnHeading. Every copy goes to the
 * inherited writer SW, which is flushed and closed only after the last copy.
 */
using Model;
using System;
using System.Data;

public class ISINDosPrint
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
                    // SLBStat 0 prints "Standing" and 1 prints "Expired". For any other value,
                    // or a DBNull status, the Expiry column is left blank.
                    lcExpiry = "";
                    // A SLBStat that is neither DBNull nor numeric makes Convert.ToInt32 throw, so
                    // PrintBody ends before SW is flushed or closed.
                    if (loDataRow["SLBStat"] != DBNull.Value && Convert.ToInt32(loDataRow["SLBStat"]) == 0)
                    {
                        lcExpiry = "Standing";
                    }
                    if (loDataRow["SLBStat"] != DBNull.Value && Convert.ToInt32(loDataRow["SLBStat"]) == 1)
                    {
                        lcExpiry = "Expired";
                    }
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    // The check runs before the row is written, so the row that reaches lnPgbreak
                    // lands on the new page, after the footer and a fresh heading.
                    if (lnPlineno >= lnPgbreak)
                    {
                        prnBottom();
                        lnPageno = lnPageno + 1;
                        prnHeading();
                    }
                    // Each field is trimmed, padded and cut to an exact width: 12 + 25 + 18 + 24 +
                    // 10 = 89 columns. A 30-character instrument name keeps only its first 25
                    // characters, and the columns stay aligned under the heading.
                    string lcDataString = lcCpi12 + loDataRow["ISINCode"].ToString().Trim().PadRight(12).Substring(0, 12) +
                         loDataRow["InstrumentName"].ToString().Trim().PadRight(25).Substring(0, 25) +
                         loDataRow["IssuerName"].ToString().Trim().PadRight(18).Substring(0, 18) +
                         loDataRow["BrokerName"].ToString().Trim().PadRight(24).Substring(0, 24) +
                         lcExpiry.Trim().PadRight(10).Substring(0, 10) + "" + lcPrintLf;
                    WritetoFile(lnSameLine, lcDataString);
                    lnPlineno = lnPlineno + 1;
                }
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 150) + lcPrintCrLf);
                WritetoFile(1, lcPrintLine);
            }
            SW.Flush();
            SW.Close();
        }

        private void prnHeading()
        {
            lcReportnumber = "";
            lcReportHeading = lcCpi12 + "Dos Isin Master";
            lcDataHeading = lcCpi12 + "ISIN Code   Instrument_Name              Issuer Name        Broker_Ag.             Expiry";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);
            // Counting resumes after the heading block, so the heading's lines count toward the
            // lnPgbreak limit.
            lnPlineno = 12 + lnExtraline;
        }

        private void prnBottom()
        {
            GetPageBreak(lcPrintLine, 156, true);
        }
    }
}
