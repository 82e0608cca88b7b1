/*
 * Writes a fixed-width text report of exchange adjustments from a DataSet to the inherited writer
 * SW, using printing helpers and state inherited from DosPrinting. PrintBody repeats the whole
 * report tnTotcopies times. For each copy it walks every table, reads a one-character report type
 * from the table name, and handles each row, starting a seller heading whenever SELLERCODE
 * changes. Page breaks come from comparing the shared line counter lnPlineno with lnPgbreak, then
 * calling PageFooterEvent and BODYHeaderFooter. Row lines and per-table totals are built according
 * to the report type, and the writer is flushed and closed after the last copy.
 */
using System;
using System.Data;
using System.Data.OleDb;

using System.Reflection.Emit;
using System.Data.SqlClient;
using DocumentFormat.OpenXml.Vml;
using Model;
using System.Windows.Forms;
using System.Globalization;
using System.Web.UI.WebControls;

using DocumentFormat.OpenXml.Bibliography;


public class DosExchangeObligation
{
    /// <summary>
    /// Ledger relies on DosPrinting for the line and page counters, the printer control strings
    /// lcCpi12 and lcCondensemode, WritetoFile, GetHeading, GetPageBreak and SW.
    /// </summary>
    public class Ledger : DosPrinting
    {
        Model.modUser _CurrUserObj = null;
        /// <summary>
        /// PrintBody and BODYHeaderFooter share _REPORT_TYPE, which is read from the table name, so
        /// it must be set before each heading is printed.
        /// </summary>
        string _REPORT_TYPE = string.Empty;
        double lnTotDrCre = 0;
        /// <summary>
        /// Running totals for the current table: lnTotSum is reset at the start of each table, and
        /// lnTotvat is added to only in the DOS branch.
        /// </summary>
        double lnTotSum = 0;
        double lnTotvat = 0;

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj { get { return _CurrUserObj; } set { _CurrUserObj = value; } }

        public void PrintBody(System.Data.DataSet loDataSet)
        {
            // The page count restarts on each call, and GetOptionSelect and GetRundate run before
            // any output is written.
            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // Character 10 of the first table name (index 9) sets the type used by the first
            // heading. Any table name shorter than ten characters makes Substring throw
            // ArgumentOutOfRangeException.
            _REPORT_TYPE = loDataSet.Tables[0].TableName.ToString().Substring(9, 1);
            // The whole dataset is printed once per copy. Page numbering carries on across copies,
            // because lnPageno is reset only before this loop unless the heading call sets
            // tnPageskip to 1.
            for (int i = 0; i <= (tnTotcopies - 1); i++)
            {

                // Each copy starts with an empty page line count and a cleared tnPageskip, so the
                // check after the heading sees only what BODYHeaderFooter set.
                lnPlineno = 0;
                tnPageskip = 0;
                BODYHeaderFooter();


                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // Seller tracking lives per copy, not per table, so a seller code that continues
                // from one table into the next gets no new heading.
                string vcSeller = string.Empty;
                string body = string.Empty;
                int vnSellerRecount = 0;
                int vnTotStationRecount = 0;

                string lcDashBreak = new string(Convert.ToChar("*"), 64) + Environment.NewLine;

                foreach (DataTable loDataTable in loDataSet.Tables)
                {
                    // The type is re-read for every table so the headings and row layout follow
                    // the current table, and the totals restart at zero here.
                    _REPORT_TYPE = loDataTable.TableName.ToString().Substring(9, 1);
                    lnTotSum = 0;
                    lnTotvat = 0;
                    foreach (DataRow loDataRow in loDataTable.Rows)
                    {
                        llBottomconfirmation = false;
                        // When the page is full, the break happens before the row: footer, next
                        // page number, fresh heading, then the line count restarts.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageFooterEvent();
                            lnPageno++;
                            BODYHeaderFooter();
                            lnPlineno = 0;
                        }

                        // vnTotStationRecount rises on every row, while vnSellerRecount restarts
                        // at 1 for a new seller. For rows A, A, B the seller/total counts go 1/1,
                        // 2/2, then 1/3.
                        if (loDataRow["SELLERCODE"].ToString().Trim() == vcSeller)
                        {
                            vnSellerRecount++;
                            vnTotStationRecount++;
                        }
                        else
                        {
                            { vcSeller = loDataRow["SELLERCODE"].ToString().Trim(); vnSellerRecount = 1; vnTotStationRecount++; }
                        }
                                              
                        // This is true only on a seller's first row. The first row of a copy
                        // (total count 1) gets its heading without the 64-asterisk separator, and
                        // later sellers get the separator above. With A, A, B, the heading for A
                        // has no asterisks and the heading for B does.
                        if (loDataRow["SELLERCODE"].ToString().Trim() == vcSeller && vnSellerRecount == 1)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageFooterEvent();
                                lnPageno += 1;
                                BODYHeaderFooter();
                                lnPlineno = 0;
                            }

                            vcSeller = Convert.ToString(loDataRow["SELLERCODE"]).Trim();
                            if (vnTotStationRecount == 1)
                                lcDashBreak = string.Empty;
                            else
                                lcDashBreak = new string(Convert.ToChar("*"), 64) + Environment.NewLine;
                            
                            body = lcCpi12 + lcCondensemode + Environment.NewLine + lcDashBreak + "SELLER :   " + vcSeller + Environment.NewLine;
                            WritetoFile(lnSameLine, body);
                            lnPlineno = lnPlineno + 4;
                        }

                        string valuedate;
                        // A null VALUEDATE prints as blanks; the PadRight(10) below turns it into
                        // ten spaces, the same width as dd/MM/yyyy.
                        if (loDataRow["VALUEDATE"] != DBNull.Value)
                        {
                            DateTime dt = Convert.ToDateTime(loDataRow["VALUEDATE"]);
                            valuedate = dt.ToString("dd/MM/yyyy");
                        }

                        else valuedate = "";
                        if (_REPORT_TYPE == "REQ")
                        {
                            lcPrintLine = loDataRow["SELLERCODE"].ToString().Trim().PadLeft(4).Substring(0, 4) +
                                              Environment.NewLine +
                                              loDataRow["TXNCODE"].ToString().Trim().PadLeft(10).Substring(0, 10) +
                                              Convert.ToDouble(loDataRow["STATIONRATE"]).ToString("N2", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) +
                                              Environment.NewLine +
                                              valuedate.Trim().PadRight(10).Substring(0, 10) +
                                              Environment.NewLine +
                                              loDataRow["TARGETCURR"].ToString().Trim().PadLeft(10).Substring(0, 10) +
                                              Environment.NewLine +
                                              loDataRow["TARGETVAT"].ToString().Trim().PadRight(15).Substring(0, 15) +
                                              Environment.NewLine +
                                              Convert.ToString(Convert.ToDouble(loDataRow["ADJUSTMENTAMT"]) == 0 ? "" : Convert.ToString(string.Format("{0:N2}", loDataRow["ADJUSTMENTAMT"]))).Trim().PadLeft(12).Substring(0, 12) +
                                              Environment.NewLine;
                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno = lnPlineno + 1;
                            lnTotSum += Convert.ToDouble(loDataRow["ADJUSTMENTAMT"]);


                        }
                        else if (_REPORT_TYPE == "DOS")
                        {
                            // This uses the same fixed-width scheme with product and target
                            // currency and VAT columns; both adjustment amounts are always printed
                            // here, with zero shown as 0.00.
                            lcPrintLine = loDataRow["SELLERCODE"].ToString().Trim().PadLeft(4).Substring(0, 4) +
                                              Environment.NewLine +
                                              loDataRow["TXNCODE"].ToString().Trim().PadLeft(10).Substring(0, 10) +
                                              Convert.ToDouble(loDataRow["STATIONRATE"]).ToString("N2", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) +
                                              Environment.NewLine +
                                              valuedate.Trim().PadRight(10).Substring(0, 10) +
                                              Environment.NewLine +
                                              loDataRow["PRODCURR"].ToString().Trim().PadLeft(10).Substring(0,10) +
                                              Environment.NewLine +
                                              loDataRow["PRODVAT"].ToString().Trim().PadRight(15).Substring(0, 15) +
                                              Environment.NewLine +
                                              loDataRow["TARGETCURR"].ToString().Trim().PadLeft(10).Substring(0,10) +
                                              Environment.NewLine +
                                              loDataRow["TARGETVAT"].ToString().Trim().PadRight(15).Substring(0, 15) +
                                              Environment.NewLine +
                                              Convert.ToDouble(loDataRow["ADJUSTMTSTN"]).ToString("N2", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) +
                                              Environment.NewLine +
                                              Convert.ToDouble(loDataRow["ADJUSTMENTAMT"]).ToString("N2", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) +
                                              Environment.NewLine;
                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno = lnPlineno + 1;
                            // In this layout lnTotSum collects ADJUSTMTSTN and lnTotvat collects
                            // ADJUSTMENTAMT, the two columns printed in the totals below.
                            lnTotSum += Convert.ToDouble(loDataRow["ADJUSTMTSTN"]);
                            lnTotvat += Convert.ToDouble(loDataRow["ADJUSTMENTAMT"]);
                        }
                    }
                    // Totals are written after each table, using the sums reset at the start of
                    // that table; the rule width matches the layout, 85 or 128 characters.
                    if (_REPORT_TYPE == "REQ")
                    {
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string(Convert.ToChar("-"), 85) +  Environment.NewLine);

                        lcPrintLine = lcCpi12 + lcCondensemode + "TOTAL :                  " + new string(Convert.ToChar(" "), 52) + Convert.ToDouble(lnTotSum).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12);
                        WritetoFile(1, lcPrintLine);

                        WritetoFile(1, lcCpi12 + lcCondensemode + new string(Convert.ToChar("-"), 85) +  Environment.NewLine);
                    }
                    else if (_REPORT_TYPE == "DOS")
                    {
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string(Convert.ToChar("-"), 128) + Environment.NewLine);

                        lcPrintLine = lcCpi12 + lcCondensemode + "TOTAL :                  " + new string(Convert.ToChar(" "), 92) + Convert.ToDouble(lnTotSum).ToString("N2", CultureInfo.InvariantCulture).PadLeft(10) + Environment.NewLine + Convert.ToDouble(lnTotvat).ToString("N2", CultureInfo.InvariantCulture).PadLeft(10);
                        WritetoFile(1, lcPrintLine);

                        WritetoFile(1, lcCpi12 + lcCondensemode + new string(Convert.ToChar("-"), 128) +  Environment.NewLine);
                    }
                }
            }
            // SW is flushed and closed only here, after the final copy, so buffered output reaches
            // its target before the writer closes.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Sets the report number and headings for the current _REPORT_TYPE and prints them through
        /// GetHeading at width 128. For a type that matches neither branch, the heading fields keep
        /// their earlier values.
        /// </summary>
        private void BODYHeaderFooter()
        {
            if (_REPORT_TYPE == "REQ")
            {
              lcReportnumber = "M/DO  022";
              lcReportHeading = "DOs Exchange Adjustments";
              lcDataHeading = "REQ - Station-To-Station DO Adjustments";
            }
            else if (_REPORT_TYPE == "DOS")
            {
              lcReportnumber = "M/DO  022";
              lcReportHeading = "DOs Exchange Adjustments";
              lcDataHeading = "DOS - Depots/Station DO Adjustments";
            }
            // No date range is passed to GetHeading.
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128, true, true, false, false);                
        }

        /// <summary>
        /// Passes a line made only of the printer control strings and a newline to GetPageBreak;
        /// PrintBody calls this before starting each new page.
        /// </summary>
        private void PageFooterEvent()
        {
            lcPrintLine = lcCpi12 + lcCondensemode + Environment.NewLine;
            GetPageBreak(lcPrintLine, 131, true);
        }
    }
}
