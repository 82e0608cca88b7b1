/*
 * Prints slip book records from a DataTable in 150 condensed columns, once for each copy counted
 * in tnTotcopies. The user given to the constructor is passed to GetRundate first. Each copy
 * prints a heading, then one line per row, with a page break and new heading whenever lnPlineno
 * reaches lnPgbreak. Each copy is closed with a dash rule, a form feed and lcPrintLine. The writer
 * is flushed and closed after the last copy.
 */
using System;
using System.Data;

using DAL;
using BLL;
using System.Data.SqlClient;
using System.Globalization;
using Model;


class SlipBookMDosPrint
{
    public class Ledger : DosPrinting
    {

        #region Properties
        private Model.modUser cul;
        private Model.modUser CurrUserObj
        {
            get { return cul;}
            set { cul = value;}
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

                    // Checked before each row, so a tnPageskip raised by a heading resets the
                    // counters at the next row.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;

                    // Ledgerheading sets lnPlineno to 12 plus lnExtraline, which is what brings
                    // the counter back under lnPgbreak.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            LedPageBreak();

                            lnPageno = lnPageno + 1;                            

                            Ledgerheading();
                        }
                      
                    }


                    string illustri = lcCpi12 + 
                        lcCondensemode + 
                        row["CEXCHCODE"].ToString().Trim().PadRight(5).Substring(0, 5) +
                        row["CBOOKTYPE"].ToString().Trim().PadRight(11).Substring(0, 11) +
                        row["CSLIPBOOK"].ToString().Trim().PadRight(4) +
                        Convert.ToDouble(row["NBOOKNUMBER"]).ToString("0",CultureInfo.InvariantCulture).Trim().PadLeft(11) +
                        (Convert.ToDouble(row["NSTARTSLIPNUMBER"]).ToString("0", CultureInfo.InvariantCulture) == "0" ? "" : Convert.ToDouble(row["NSTARTSLIPNUMBER"]).ToString("0", CultureInfo.InvariantCulture)).Trim().PadLeft(16) +
                         (Convert.ToDouble(row["NENDSLIPNUMBER"]).ToString("0", CultureInfo.InvariantCulture) == "0" ? "" : Convert.ToDouble(row["NENDSLIPNUMBER"]).ToString("0", CultureInfo.InvariantCulture)).Trim().PadLeft(16) +
                          (Convert.ToDouble(row["NENTRIESALLOWED"]).ToString("0", CultureInfo.InvariantCulture) == "0" ? "" : Convert.ToDouble(row["NENTRIESALLOWED"]).ToString("0", CultureInfo.InvariantCulture)).Trim().PadLeft(9) +
                        (row["NUSED"].ToString() == "0" ? "" : row["NUSED"].ToString()).Trim().PadLeft(8).Substring(0, 8) +
                        (row["NTOTALPAGES"].ToString() == "0" ? "" : row["NTOTALPAGES"].ToString() ) .Trim().PadLeft(7).Substring(0, 7) + 
                        System.Environment.NewLine;


                    WritetoFile(lnSameLine, illustri);
                    lnPlineno = lnPlineno + 1;

                }
                // The 150-dash rule carries the printer prefixes and ends with a form feed.
                WritetoFile(1, lcCpi12 + lcCondensemode + (new string('-', 150)) + Convert.ToChar(12));
                // lcPrintLine is not assigned in this class, so this line and the page-break
                // footer both use whatever value it already holds.
                WritetoFile(1, lcPrintLine);


            } // End of TotCopies


            SW.Flush();
            SW.Close();
        }


        private void Ledgerheading()
        {
            lcReportnumber = "Report : 162";
            lcReportHeading = lcCpi12 +  "<=SLIP BOOK DETAILS PRINTOUT FOR F.Y. : ";
            // The heading's date line carries the branch and exchange codes.
            lcDateFrom = tcBrCode + "  " + tcExchangecode;
            lcDataHeading = lcCpi12 +
                "                 <--- Slip Book Details --->                             \r\n" +
                "Exch Depository BT   <- Book No -><- Start No ->   <- End No ->   Entries    Used  Pages";

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false,false);
            // Overriding the counter after GetHeading makes each page count rows from 12 plus
            // lnExtraline.
            lnPlineno = 12 + lnExtraline;
        }


        private void LedPageBreak()
        {
            GetPageBreak(lcPrintLine, 150, true);
        }


    }
}
