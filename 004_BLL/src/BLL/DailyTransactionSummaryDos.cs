/*
 * Writes a daily transaction summary as fixed-width, 180-column text through the inherited
 * DosPrinting stream SW, with one pass per requested copy. PrintBody walks the table's rows and
 * groups them by exchange code, book type and settlement number (reference3). It writes one
 * formatted line per row and keeps twelve running totals that restart whenever the group changes.
 * PrintHeader and PrintPageBreak fill the inherited heading and page-break helpers, and
 * PrintHeader also resets the shared line counter that PrintBody checks against lnPgbreak. State
 * lives in inherited fields such as lnPlineno, lnPageno and the tc group keys, and SW is closed
 * when PrintBody ends, whether it succeeds or fails.
 */
using System;
using System.Data;
using System.Globalization;

namespace BLL
{
    /// <summary>
    /// Layout and content are decided here; the control strings, counters, copy count and output
    /// stream are inherited from DosPrinting.
    /// </summary>
    public class DailyTransactionSummaryDos : DosPrinting
    {
        /// <summary>
        /// The user object is kept for GetRundate, which PrintBody calls before any output.
        /// </summary>
        public DailyTransactionSummaryDos(Model.modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }

        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Rows should arrive sorted by exchange code, book type and settlement number, because a
        /// group heading and a reset of the totals fire whenever any of the three differs from the
        /// previous row. An empty table throws when the first row is read, and the catch below
        /// closes SW and rethrows.
        /// </summary>
        public void PrintBody(DataTable loDataTable, string OptionType)
        {
            try
            {
                GetOptionSelect(false);
                GetRundate(CurrUserObj);
                string lcCurrExchangeCode = string.Empty;
                string lcCurrBookType = string.Empty;
                string lcCurrSettlementNo = string.Empty;
                string lcHeaderline = string.Empty;
                double dbTotquantity = 0;
                double dbTotmarketval = 0;
                double dbTotsarborker = 0;
                double dbTotcdbfundlevy = 0;
                double dbTotgst = 0;
                double dbTotportionfeeval = 0;
                double dbTotlevypayable = 0;
                double dbTotmarketvalsd = 0;
                double dbTotrmsgst = 0;
                double dbTotmktcdbl = 0;
                double dbTototgst = 0;
                double dbTotttl = 0;
                // Each pass writes one full copy, so a tnTotcopies of 0 writes nothing before SW
                // is closed.
                for (int cntCopies = 0; cntCopies <= tnTotcopies - 1; cntCopies++)
                {
                    //Initialise fields
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    // The first group's keys are read from the first row by position (items 0, 2
                    // and 3), not by column name. The query must therefore return exchangecode,
                    // booktypecode and reference3 in those positions, or the first row will be
                    // treated as a group change.
                    tcExchangecode = loDataTable.Columns["exchangecode"].Table.Rows[0].ItemArray[0].ToString().Trim();
                    tcBooktypecode = loDataTable.Columns["booktypecode"].Table.Rows[0].ItemArray[2].ToString().Trim();
                    tcSettlementNo = loDataTable.Columns["reference3"].Table.Rows[0].ItemArray[3].ToString().Trim();
                    // PrintHeader sets lnPlineno to 12 plus lnExtraline, replacing the 0 set
                    // above, before the first group heading is written.
                    PrintHeader(OptionType);
                    lcHeaderline = lcHeaderstart + "TIME OF TRADE - " + tcExchangecode + ":-SYSTEM/USER TYPE - " + tcBooktypecode + ": SETTLEMENT No. - " + tcSettlementNo;
                    WritetoFile(1, lcHeaderline);
                    WritetoFile(1, lcCondensemode + new string('-', 180));
                    foreach (DataRow loDataRow in loDataTable.Rows)
                    {
                        // While tnPageskip is 1, the line and page counters restart for every row.
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        // When the counter reaches lnPgbreak, the page is closed, the page number
                        // is advanced and the headings are repeated, and PrintHeader then resets
                        // lnPlineno.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintPageBreak(OptionType);
                            lnPageno += 1;
                            PrintHeader(OptionType);
                        }

                        lcCurrExchangeCode = loDataRow["exchangecode"].ToString().Trim();
                        lcCurrBookType = loDataRow["booktypecode"].ToString().Trim();
                        lcCurrSettlementNo = loDataRow["reference3"].ToString().Trim();
                        llBottomconfirmation = false;
                        // A difference in any one of the three keys starts a new group, which gets
                        // a separator, zeroed totals and a new heading line. The finished group's
                        // totals are not printed, so the TOTAL line after the loop reflects only
                        // the rows since the last change.
                        if (tcExchangecode != lcCurrExchangeCode || tcBooktypecode != lcCurrBookType || tcSettlementNo != lcCurrSettlementNo)
                        {
                            //Print files heading
                            WritetoFile(1, lcCondensemode + new string('-', 180));
                            dbTotquantity = dbTotmarketval = dbTotsarborker = dbTotcdbfundlevy = dbTotgst = dbTotportionfeeval =
                                dbTotlevypayable = dbTotmarketvalsd = dbTotrmsgst = dbTotmktcdbl = dbTototgst = dbTotttl = 0;
                            tcExchangecode = loDataRow["exchangecode"].ToString().Trim();
                            tcBooktypecode = loDataRow["booktypecode"].ToString().Trim();
                            tcSettlementNo = loDataRow["reference3"].ToString().Trim();
                            lcHeaderline = lcHeaderstart + "TIME OF TRADE - " + tcExchangecode + ":-SYSTEM/USER TYPE - " + tcBooktypecode + ": SETTLEMENT No. - " + tcSettlementNo;
                            WritetoFile(1, lcHeaderline);
                            WritetoFile(1, lcCondensemode + new string('-', 180));
                            lnPlineno += 1;
                        }
                        dbTotquantity += Convert.ToDouble(loDataRow["qty"]);
                        dbTotmarketval += Convert.ToDouble(loDataRow["marketval"]);
                        dbTotsarborker += Convert.ToDouble(loDataRow["sarborker"]);
                        dbTotcdbfundlevy += Convert.ToDouble(loDataRow["cdbfundlevy"]);
                        dbTotgst += Convert.ToDouble(loDataRow["gst"]);
                        dbTotportionfeeval += Convert.ToDouble(loDataRow["portionfeeval"]);
                        dbTotlevypayable += Convert.ToDouble(loDataRow["levypayable"]);
                        dbTotmarketvalsd += Convert.ToDouble(loDataRow["marketvalsd"]);
                        dbTotrmsgst += Convert.ToDouble(loDataRow["rmsgst"]);
                        dbTotmktcdbl += Convert.ToDouble(loDataRow["mktcdbl"]);
                        dbTototgst += Convert.ToDouble(loDataRow["otgst"]);
                        dbTotttl += Convert.ToDouble(loDataRow["ttl"]);
                        // Each field is padded and then cut with Substring to an exact width, so
                        // an overlong value is truncated on the right instead of shifting later
                        // columns. Text columns pad right, numbers pad left, and a zero amount
                        // prints blank. For example, in a culture with comma groups and a dot
                        // decimal, 1234567.891 formats as N2 to the twelve characters
                        // 1,234,567.89, which its ten-character column cuts to 1,234,567. The
                        // marketvalsd and mktcdbl values print as stored, not through N2.
                        string lcPrintline = lcCpi12 + lcCondensemode + bllBase.String((loDataRow["counter"] == System.DBNull.Value ? "" : loDataRow["counter"]), true).PadRight(10).Substring(0, 10) + " " + bllBase.String((loDataRow["clientcode"] == System.DBNull.Value ? "" : loDataRow["clientcode"]), true).PadRight(13).Substring(0, 13) + bllBase.String(loDataRow["qty"] == System.DBNull.Value ? "" : loDataRow["qty"], true).PadLeft(7).Substring(0, 7) + " " +
                                bllBase.String(loDataRow["marketval"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["marketval"]) != 0 ? Convert.ToDouble(loDataRow["marketval"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["sarborker"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["sarborker"]) != 0 ? Convert.ToDouble(loDataRow["sarborker"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["cdbfundlevy"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["cdbfundlevy"]) != 0 ? Convert.ToDouble(loDataRow["cdbfundlevy"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["gst"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["gst"]) != 0 ? Convert.ToDouble(loDataRow["gst"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["portionfeeval"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["portionfeeval"]) != 0 ? Convert.ToDouble(loDataRow["portionfeeval"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["levypayable"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["levypayable"]) != 0 ? Convert.ToDouble(loDataRow["levypayable"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["transactionby"].ToString() != "" ? loDataRow["transactionby"] : "", true).Trim().PadRight(14).Substring(0, 14) + " " + bllBase.String(loDataRow["marketvalsd"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["marketvalsd"]) != 0 ? loDataRow["marketvalsd"] : ""), true).Trim().PadLeft(10).Substring(0, 10) + " " + bllBase.String(loDataRow["rmsgst"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["rmsgst"]) != 0 ? Convert.ToDouble(loDataRow["rmsgst"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(14).Substring(0, 14) + " " + bllBase.String(loDataRow["mktcdbl"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["mktcdbl"]) != 0 ? loDataRow["mktcdbl"] : ""), true).PadLeft(10).Substring(0, 10) + " " +
                                bllBase.String(loDataRow["otgst"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["otgst"]) != 0 ? Convert.ToDouble(loDataRow["otgst"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(14).Substring(0, 14) + " " + bllBase.String(loDataRow["ttl"] == System.DBNull.Value ? "" : (Convert.ToDouble(loDataRow["ttl"]) != 0 ? Convert.ToDouble(loDataRow["ttl"]).ToString("N2", CultureInfo.CurrentCulture) : ""), true).Trim().PadLeft(14).Substring(0, 14) + lcCondensemode + lcCpi10;
                        WritetoFile(1, lcPrintline);
                        lnPlineno += 1;
                    }
                    WritetoFile(1, lcCondensemode + lcPd + new string('-', 180));
                    // The total row mirrors the detail columns. The literal label spans the
                    // counter and client columns, and the run of spaces before marketvalsd stands
                    // in for the transaction-by column and its separators. The quantity,
                    // marketvalsd and mktcdbl totals use the default ToString with padding but no
                    // Substring, so a long value widens the line.
                    string lcPrintline1 = lcCpi12 + lcCondensemode + "*** TOTAL ***                 " + dbTotquantity.ToString().PadLeft(7) + " " +
                        dbTotmarketval.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(10).Substring(0, 10) + " " + dbTotsarborker.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(10).Substring(0, 10) + " " + dbTotcdbfundlevy.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(10).Substring(0, 10) + " " + dbTotgst.ToString("N2", CultureInfo.CurrentCulture).PadLeft(10).Substring(0, 10) + " " + dbTotportionfeeval.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(10).Substring(0, 10) + " " + dbTotlevypayable.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(10).Substring(0, 10) + "                " + dbTotmarketvalsd.ToString().PadLeft(10) + " " + dbTotrmsgst.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(14).Substring(0, 14) + " " + dbTotmktcdbl.ToString().PadLeft(10) + " " + dbTototgst.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(14).Substring(0, 14) + " " + dbTotttl.ToString("N2", CultureInfo.CurrentCulture).Trim().PadLeft(14).Substring(0, 14);

                    WritetoFile(1, lcCondensemode + lcPrintline1);
                    WritetoFile(1, lcCondensemode + new string('-', 180));
                    // Each copy ends with lcPrintLine, the same inherited line that PrintPageBreak
                    // hands to GetPageBreak.
                    WritetoFile(1, lcPrintLine);
                }
                // Flushing before Close pushes buffered text out before the stream is released at
                // the end of the report.
                SW.Flush();
                SW.Close();
            }
            catch (Exception ex)
            {
                // On any failure the stream is still flushed and closed, keeping whatever was
                // already written, before the exception is passed to the caller.
                SW.Flush();
                SW.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Fills the inherited report number, title, column caption and date fields, then writes
        /// them through GetHeading at the 180-column report width.
        /// </summary>
        private void PrintHeader(string OptionType)
        {
            lcReportnumber = "REPORT #: STLR-C012 A";
            lcReportHeading = lcCondensemode + "DAILY TRANSACTION SUMMARY";
            lcDataHeading = lcCondensemode + "MKT RATE             SAR/ "     + lcCondensemode +
                lcPs + " " + lcCpi5 + lcCondensemode + "    " + lcCpi5 + lcCondensemode + " " + lcPs + " " +
                "NSL";

            // The trading date comes from the inherited tdMarketdate and is printed day first.
            lcDateFrom = lcCondensemode + "TRADING DATE: " + tdMarketdate.ToString("dd/MM/yyyy") + lcCondensemode + lcAlignPNums;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true);
            // The heading occupies 12 lines plus lnExtraline, so the counter restarts there and
            // the page-break test in PrintBody includes the heading rows.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Delegates to GetPageBreak with the inherited lcPrintLine and the same 180-column width
        /// used for the headings.
        /// </summary>
        private void PrintPageBreak(string OptionType)
        {
            GetPageBreak(lcPrintLine, 180, true);
        }
    }
}
