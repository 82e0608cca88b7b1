/*
 * Prints a maker-checker summary of cash and bank entries as fixed-width lines, using the same
 * DosPrinting flow. PrintBody loops once per copy: it calls vHeading at the start and at each page
 * break, writes one formatted line per DataRow, and calls rFooter at the end of every copy.
 * vHeading fills the heading fields, including the date range and the zone, region, exchange,
 * branch and product filter codes, and it resets the line counter. The counters and the output
 * stream SW are base fields shared by all methods, and SW is flushed and closed once after all
 * copies.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using Model;
using Reports;

public class DosCashBankMakerChecker
{


    public DosCashBankMakerChecker()
    {

    }
    /// <summary>
    /// Report writer bound to one user, which is used only by GetRundate.
    /// </summary>
    public class Ledger : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj=vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each copy restarts at page 1. If tnTotcopies is 0 or below, nothing but the flush
            // and close runs.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                vHeading();
                foreach (DataRow row in loDataTable.Rows)
                {
                    // A tnPageskip of 1 resets the counters before each row, so pages never break.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    // Breaks the page once lnPlineno reaches lnPgbreak. The page is closed by
                    // rFooter before the page number rises and the heading is written again.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        if (!(lnPlineno < lnPgbreak))
                        {
                            rFooter();
                            lnPageno = lnPageno + 1;
                            vHeading();
                        }
                    }

                    // Columns are forced to fixed widths by trim, pad and Substring. The widths
                    // are REF_NUMBER 15, VALUE_DATE 10, ACCOUNT_NO 10, NARRATION 31, DR_CR 4 and
                    // each amount 13, then TRANSACTION_TYPE 5 and CASH_CHEQUE_NO 10. The first
                    // character of MAKER_BRANCH follows CASH_CHEQUE_NO with no delimiter between
                    // them. After that come USER_ID 10, APPROVER_BRANCH 25, AUTHORISED_ON 10 and
                    // APPROVER_USER_ID 12. Both dates print as dd/MM/yyyy, and Convert.ToDateTime
                    // throws on DBNull or unparseable text. Amounts whose text is ".00" print
                    // blank; the rest use tsAmtmask in the invariant culture.
                    string lcLine = lcCpi12 + lcCondensemode +
                                    row["REF_NUMBER"].ToString().Trim().PadRight(15).Substring(0, 15) +
                                    tcColumndelimiter +
                                    Convert.ToDateTime(row["VALUE_DATE"]).ToString("dd/MM/yyyy").Trim().PadRight(10)
                                   .Substring(0, 10) +
                                    tcColumndelimiter + row["ACCOUNT_NO"].ToString().Trim().PadRight(10)
                                    .Substring(0, 10) +
                                    tcColumndelimiter + row["NARRATION"].ToString().Trim().PadRight(31)
                                    .Substring(0, 31) +
                                    tcColumndelimiter + row["DR_CR"].ToString().Trim().PadRight(4)
                                    .Substring(0, 4) + tcColumndelimiter +
                                    (row["DEBIT_AMOUNT"].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row["DEBIT_AMOUNT"]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(13).Substring(0, 13) +
                                    tcColumndelimiter
                                    + (row["credit_amount"].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row["credit_amount"]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(13)
                                    .Substring(0, 13) +
                                    tcColumndelimiter +
                                    (row["TRANSACTION_TYPE"].ToString() == ".00" ? " " : row["TRANSACTION_TYPE"]
                                        .ToString()).Trim().PadLeft(5).Substring(0, 5) +
                                    tcColumndelimiter
                                    + row["CASH_CHEQUE_NO"].ToString().Trim().PadRight(10).Substring(0, 10)
                                    + row["MAKER_BRANCH"].ToString().Trim().PadRight(1).Substring(0, 1) + tcColumndelimiter
                                    + row["USER_ID"].ToString().Trim().PadRight(10).Substring(0, 10) + tcColumndelimiter
                                    + row["APPROVER_BRANCH"].ToString().Trim().PadRight(25).Substring(0, 25) +
                                    tcColumndelimiter
                                    + Convert.ToDateTime(row["AUTHORISED_ON"]).ToString("dd/MM/yyyy").Trim().PadRight(10)
                                    .Substring(0,10) + tcColumndelimiter
                                    + row["APPROVER_USER_ID"].ToString().Trim().PadRight(12).Substring(0, 12)
                                    + StringTable.GetString(109889);

                    WritetoFile(lnSameLine, lcLine);
                    // Counted after the write, so the break test for the next row includes this
                    // line.
                    lnPlineno = lnPlineno + 1;

                }


                // Each copy ends with rFooter, so the last page is closed the same way as pages
                // closed by a break.
                rFooter();
            }
            SW.Flush();
            SW.Close();


        }
        private void vHeading()
        {
            // Every heading string is prefixed with lcCpi12 and lcCondensemode, as the body lines
            // are.
            lcReportnumber = lcCpi12 + lcCondensemode + "DOS_CASHBANK_APP_SUMMARY";
            lcReportHeading = lcCpi12 + lcCondensemode + "BANKRECONSILIATION MAKER CHECKER SUMMARY";
            // The column titles and the dash row beneath them are held in one field, each part
            // carrying its own prefix.
            lcDataHeading = lcCpi12 + lcCondensemode +
                            "REFNO.            VALUE DATE   ACCT NO.       DESCRIPTION                   D/C    DEBIT AMOUNT  CREDIT AMOUNT  TYPE   TRN NO.      BC B-USERID   APPROVER BRANCH         APPROVED ON APPROVER U-ID" +
                            lcCpi12 + lcCondensemode +
                            "----------------  ----------   ------------  ----------------------------- ----  -------------  ------------- ------ ---------- - ---------- ------------------------- ---------- ------------";
            // Shows the tdStartdate to tdEnddate range and the tcSpecialmessage narration filter.
            // The five filter codes follow, joined by the same StringTable separator.
            lcDateFrom = lcCpi12 + lcCondensemode + "FROM:" + tdStartdate.ToString("dd/MM/yyyy") + " TO: "+ tdEnddate.ToString("dd/MM/yyyy")+" NARRATION: "+ tcSpecialmessage+
                         "  ZONE: "+ tcZonecode+StringTable.GetString(105637)+ tcRegioncode+StringTable.GetString(105637)+ tcExchangecode + StringTable.GetString(105637)+tcBrCode + StringTable.GetString(105637)+ tcProductcode;
            // The width of 177 matches the one rFooter passes to GetPageBreak.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 177, true, true, false,false);
            // Counts the heading rows, 12 plus lnExtraline, toward the page's line limit.
            lnPlineno = 12 + lnExtraline;
        }

        private void rFooter()
        {
            // Passes lcPrintLine on as it is, without replacing null.
            GetPageBreak(lcPrintLine, 177, false);
        }
    }

}
