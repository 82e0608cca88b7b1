/*
 * Prints the dealer master from a DataTable in 162 condensed columns, once for each copy counted
 * in tnTotcopies. The constructor stores the current user, which PrintBody passes to GetRundate
 * before printing. Each copy prints a heading, then one line per row, breaking to a new page and
 * heading when lnPlineno reaches lnPgbreak. Ledgerheading resets the line counter after every
 * heading. The writer is flushed and closed after all copies.
 */
using System;
using System.Data;

using System.Windows;
using Model;
using BLL;
using DAL;

class dosDealerMaster
{
    public class Ledger : DosPrinting
    {
        string loIsindefault;

        #region Properties
        private Model.modUser cru;
        private Model.modUser CurrUserObj
        {
            get { return cru;}
            set { cru = value;}
        }
        #endregion


        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                Ledgerheading();

                foreach (System.Data.DataRow row in loDataTable.Rows)
                {

                    // tnPageskip is tested before every row, so a value set by a heading resets
                    // the counters at the next row.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;

                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            // The footer is empty, and lnPlineno falls back only through
                            // Ledgerheading, which sets it to 12 plus lnExtraline.
                            LedPageBreak();

                            lnPageno = lnPageno + 1;

                            Ledgerheading();
                        }

                    }

                    // Every row starts with the lcCpi12 and lcCondensemode prefixes. The visible
                    // text is 10, 30, 4, 15, 20, 15, 16, 16 and 16 characters, plus separators of
                    // 2, 6 and six more of 2. That totals 162, the width given to GetHeading.
                    // Longer values are cut, and row["..."].ToString() prints DBNull as blanks.
                    string illustri = lcCpi12 +
                      lcCondensemode + row["OOWNCODE"].ToString().Trim().PadRight(10).Substring(0, 10) + "  " +
                      row["FIBSACCT"].ToString().Trim().PadRight(30).Substring(0, 30) + "      " +
                      row["CBRCODE"].ToString().Trim().PadRight(4).Substring(0, 4) + "  " +
                      row["CCITY"].ToString().Trim().PadRight(15).Substring(0, 15) + "  " +
                      row["CSTATE"].ToString().Trim().PadRight(20).Substring(0, 20) + "  " +
                      row["COUNTRY"].ToString().Trim().PadRight(15).Substring(0, 15) + "  " +
                      row["CFRONTCODE"].ToString().Trim().PadRight(16).Substring(0, 16) + "  " +
                      row["CFOFRONTCODE"].ToString().Trim().PadRight(16).Substring(0, 16) + "  " +
                      row["CCURFOFRONTCODE"].ToString().Trim().PadRight(16).Substring(0, 16) + System.Environment.NewLine;

                    WritetoFile(lnSameLine, illustri);
                    lnPlineno = lnPlineno + 1;

                }


            } // End of TotCopies


            SW.Flush();
            SW.Close();
        }


        private void Ledgerheading()
        {
            lcReportnumber = "Report : 011";
            // The firm code is printed on its own line above the title. lcDateFrom is not assigned
            // here, so GetHeading receives whatever it already holds.
            lcReportHeading = lcCpi12 + lcCondensemode + tcFirmCode + "\r\n" + "<= DEALER MASTER REPORT FOR THE FINANCIAL YEAR : ";
            lcDataHeading = lcCpi12 + lcCondensemode + "<--Code-->  <-------- Dealer Name ------->  <Branch>  <--- City ---->  <----- State ------>  <-- Country -->  <-  ELTALIO Cash ->  <- ELTALIO F & O ->  <- Curr F & O ->";

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 162, true, true, false,false);
            lnPlineno = 12 + lnExtraline;
        }


        private void LedPageBreak()
        {
            lcPrintLine = string.Empty;
            GetPageBreak(lcPrintLine, 162, false);
        }
    }
}
