/*
 * Writes a fixed-width text report from a DataTable through the DosPrinting base. PrintBody prints
 * the whole table once per copy, up to tnTotcopies. Each copy opens with vHeading, and whenever
 * the line counter reaches lnPgbreak, rFooter closes the page and vHeading starts the next. Column
 * keys, heading texts and the line terminator all come from StringTable by number. Page state
 * (lnPlineno, lnPageno, tnPageskip) lives in base fields shared by all three methods, and SW is
 * flushed and closed only after the last copy.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using Model;
using Reports;

public class DosBankRecoSum
{
    public DosBankRecoSum()
    {
    }

    /// <summary>
    /// Report writer bound to one user, which is kept only for the GetRundate call that PrintBody
    /// makes before any output.
    /// </summary>
    public class Ledger: DosPrinting
    {

        private DateTime tdStatementDate;

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj=vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }



        public void PrintBody(DataTable loDataTable)
        {
            // Sets up the options and the run date for the current user before any copy is
            // printed.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each pass prints a complete copy, and the counters are reset so every copy is
            // numbered from page 1. With tnTotcopies at 0 or below, no rows are written but SW is
            // still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                vHeading();
                foreach (DataRow row in loDataTable.Rows)
                {
                    // When tnPageskip is 1 the counters are reset before every row, so the
                    // page-break test below never fires while lnPgbreak is above 0.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    // For example, with lnExtraline 0, vHeading leaves lnPlineno at 12, so
                    // lnPgbreak 60 allows 48 rows on a page before rFooter and a new heading.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        if (!(lnPlineno < lnPgbreak))
                        {
                            rFooter();
                            lnPageno = lnPageno + 1;
                            vHeading();
                        }
                    }

                    string lcLine = row[StringTable.GetString(462425)].ToString().Trim().PadLeft(4).Substring(0, 4) + tcColumndelimiter +
                                    row[StringTable.GetString(131357)].ToString().Trim().PadRight(33).Substring(0, 33) + tcColumndelimiter +
                                    row[StringTable.GetString(131321)].ToString().Trim().PadRight(10).Substring(0, 10) +
                                    (row[StringTable.GetString(947164)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(947164)]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(13).Substring(0, 13) +
                                    (row[StringTable.GetString(947187)].ToString() == ".00" ? " " : row[StringTable.GetString(947187)].ToString())
                                    .Trim().PadLeft(9).Substring(0, 9) +
                                    (row[StringTable.GetString(947216)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(947216)]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(15).Substring(0, 15) +
                                    (row[StringTable.GetString(947237)].ToString() == ".00" ? " " : row[StringTable.GetString(947237)].ToString())
                                    .Trim().PadLeft(8).Substring(0, 8) +
                                    (row[StringTable.GetString(947266)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(947266)]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(15).Substring(0, 15) +
                                    (row[StringTable.GetString(947287)].ToString() == ".00" ? " " : row[StringTable.GetString(947287)].ToString())
                                    .Trim().PadLeft(8).Substring(0, 8) +
                                    (row[StringTable.GetString(947326)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(947326)]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(15).Substring(0, 15) +
                                    (row[StringTable.GetString(947367)].ToString() == ".00" ? " " : row[StringTable.GetString(947367)].ToString())
                                    .Trim().PadLeft(8).Substring(0, 8) +
                                    (row[StringTable.GetString(947412)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(947412)]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(15).Substring(0, 15) +
                                    (row[StringTable.GetString(947459)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(947459)]).ToString(".00", CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(8).Substring(0, 8) +
                                    (row[StringTable.GetString(228440)].ToString() == ".00" ? " " :
                                        Convert.ToDouble(row[StringTable.GetString(228440)]).ToString(tsAmtmask, CultureInfo.InvariantCulture))
                                    .Trim().PadLeft(16).Substring(0, 16) +
                                    StringTable.GetString(109889);
                    WritetoFile(lnSameLine, lcLine);
                   
                    // Counted after the write, so the next row's page-break test includes this
                    // line.
                    lnPlineno = lnPlineno + 1;


                }

                // After the last row of each copy, a 178-dash rule and lcPrintLine end the report
                // in place of an rFooter call.
                WritetoFile(1, lcCondensemode + new string('-', 178) + StringTable.GetString(8880));
                WritetoFile(1, lcPrintLine);


            }
            SW.Flush();
            SW.Close();

        }

        private void vHeading()
        {
            // All heading fields are rebuilt on every page, and the date line shows tdMarketdate
            // as dd/MM/yyyy.
            lcReportnumber = StringTable.GetString(947486);
            lcReportHeading = lcCondensemode + StringTable.GetString(947511);
            lcDataHeading = lcCondensemode + StringTable.GetString(947641);
            lcDateFrom = lcCondensemode + StringTable.GetString(948691) + tdMarketdate.ToString("dd/MM/yyyy");
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 178, true, true, false,false);
            // Starts the page's line count at the rows the heading uses, 12 plus lnExtraline, so
            // the break test in PrintBody includes them.
            lnPlineno = 12 + lnExtraline;
        }

        private void rFooter()
        {
            // A null lcPrintLine is replaced with an empty string before it is passed on.
            if (lcPrintLine == null)
            {
                lcPrintLine = string.Empty;
            }
            GetPageBreak(lcPrintLine, 178, true);



        }
    }

}
