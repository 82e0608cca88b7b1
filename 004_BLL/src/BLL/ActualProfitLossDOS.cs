/*
 * Writes a fixed-width text profit and loss report from a DataTable, one line per row, using the
 * print helpers and fields inherited from DosPrinting. PrintBody drives the whole run. It loads
 * settings, renames columns for the D and S options, then prints each requested copy as a header,
 * the rows and a closing rule, breaking pages when the line counter reaches lnPgbreak.
 * PrintPageHeader picks the report number, title and column heading by option type, passes them to
 * GetHeading and resets the line counter that PrintBody advances. The writer SW is flushed and
 * closed once, after every copy has been written.
 */
using System;
using System.Data;

namespace BLL
{
    public class ActualProfitLossDOS : DosPrinting
    {
        /// <summary>
        /// Keeps the user so PrintBody can pass it to GetRundate.
        /// </summary>
        public ActualProfitLossDOS(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; }

        public void PrintBody(DataTable loDataTable, string OptionType)
        {
            // Both calls run before the first header is printed, so whatever they load is in place
            // when PrintPageHeader runs.
            GetOptionSelect();
            GetRundate(CurrUserObj);

            string lcCondensemode1 = string.Empty;

            // The renames change the caller's table in place. Passing the same table again with D
            // or S finds no SecurityCode or GLCode column; the indexer returns null, so the rename
            // throws. For R and any other option, the table must already have Code and Descripton
            // columns.
            if ((OptionType == "D"))
            {
                loDataTable.Columns["SecurityCode"].ColumnName = "Code";
                loDataTable.Columns["SecurityName"].ColumnName = "Descripton";
            }
            else if ((OptionType == "S"))
            {
                loDataTable.Columns["GLCode"].ColumnName = "Code";
                loDataTable.Columns["GLName"].ColumnName = "Descripton";
            }
            // print the report once for each copy
            for (short IntNo = 0; IntNo <= (tnTotcopies - 1); IntNo++)
            {
                // The counters reset for each copy, so every copy starts again at page 1. With
                // tnTotcopies at 2 the loop runs for IntNo 0 and 1. With 0 it prints nothing, but
                // SW is still closed.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintPageHeader(OptionType);
                // lcCondensemode1 stays empty throughout this method, so writing or appending it
                // adds no characters.
                WritetoFile(1, lcCondensemode1);

                // print rows
                foreach (DataRow dr in loDataTable.Rows)
                {
                    // When tnPageskip is 1, the line and page counters restart on every row, so
                    // the break check below never fires.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // A full page gets a footer, a new page number, and a fresh header;
                    // PrintPageHeader sets lnPlineno back to 7 + lnExtraline.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintPageFooter(OptionType);
                        lnPageno += 1;
                        PrintPageHeader(OptionType);
                    }

                    llBottomconfirmation = false;
                    string shortvalue = string.Empty;
                    string shortpercentage = string.Empty;
                    string shortvalue1 = string.Empty;
                    string shortpercentage1 = string.Empty;
                    string shortvalue2 = string.Empty;
                    string shortpercentage2 = string.Empty;
                    string shortvalue3 = string.Empty;
                    string shortpercentage3 = string.Empty;
                    string shortvalue4 = string.Empty;
                    string shortpercentage4 = string.Empty;
                    string shortvalue5 = string.Empty;
                    string shortpercentage5 = string.Empty;
                    string shortpercentage6 = string.Empty;
                    string shortvalue6 = string.Empty;

                    if ((OptionType == "R"))
                    {
                        // Every value is formatted with the invariant culture, so zero prints as
                        // "0.00" and separators do not depend on machine settings. Each field is
                        // padded left and then cut to its width from the left. For example,
                        // PriorQty 12.5 gives "12.50", padded to "  12.50". PriorQty 1234567 gives
                        // "1,234,567.00", and Substring(0, 7) keeps only "1,234,5".
                        string lcBufferline1 = lcCpi12 + lcCondensemode + " " + bllBase.String(((dr["Code"] == DBNull.Value) ? " " : dr["Code"]), true).PadRight(10).Substring(0, 10) + " " + bllBase.String(((dr["Descripton"] == DBNull.Value) ? " " : dr["Descripton"]), true).Trim().PadRight(20).Substring(0, 20) + " " + Convert.ToDouble(dr["PriorQty"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) + " " + Convert.ToDouble(dr["PriorValue"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(16).Substring(0, 16) + " " + Convert.ToDouble(dr["CurBuy"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(22).Substring(0, 22) + " " + Convert.ToDouble(dr["CurSell"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(24).Substring(0, 24) + " " + Convert.ToDouble(dr["CurPnL"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(15).Substring(0, 15) + " " + Convert.ToDouble(dr["PlRealised"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(16).Substring(0, 16) + " " + Convert.ToDouble(dr["PriceChange"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(25).Substring(0, 25) + " " + Convert.ToDouble(dr["PlPrice"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(16).Substring(0, 16) + " " + Convert.ToDouble(dr["Fx"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(25).Substring(0, 25) + " " + Convert.ToDouble(dr["PlFx"]).ToString("###,###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(24).Substring(0, 24) + lcCondensemode1;
                        WritetoFile(lnSameLine, lcBufferline1);
                        lnPlineno += 1;
                    }
                    else
                    {

                        // In this branch a zero value becomes a single space, which Trim turns
                        // into an empty string, so that column prints as blanks. string.Format
                        // here uses the current culture, unlike the invariant formatting in the R
                        // branch.
                        if ((Convert.ToDouble(dr["PriorQty"]) == 0))
                            shortvalue = " ";
                        else
                            shortvalue = Convert.ToString(string.Format("{0:###0.00}", dr["PriorQty"]));


                        if ((Convert.ToDouble(dr["PriorValue"]) == 0))
                            shortpercentage = " ";
                        else
                            shortpercentage = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["PriorValue"]));


                        if ((Convert.ToDouble(dr["CurPnL"]) == 0))
                            shortvalue1 = " ";
                        else
                            shortvalue1 = " ";


                        if ((Convert.ToDouble(dr["CurBuy"]) == 0))
                            shortpercentage1 = " ";
                        else
                            shortpercentage1 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["CurBuy"]));


                        if ((Convert.ToDouble(dr["PriorQty"]) == 0))
                            shortvalue2 = " ";
                        else
                            shortvalue2 = " ";


                        if ((Convert.ToDouble(dr["CurSell"]) == 0))
                            shortpercentage2 = " ";
                        else
                            shortpercentage2 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["CurSell"]));


                        if ((Convert.ToDouble(dr["PriorValue"]) == 0))
                            shortvalue3 = " ";
                        else
                            shortvalue3 = " ";


                        if ((Convert.ToDouble(dr["CurPnL"]) == 0))
                            shortpercentage3 = " ";
                        else
                            shortpercentage3 = Convert.ToString(string.Format("{0:###0.00}", dr["CurPnL"]));


                        if ((Convert.ToDouble(dr["PlRealised"]) == 0))
                            shortvalue4 = " ";
                        else
                            shortvalue4 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["PlRealised"]));


                        if ((Convert.ToDouble(dr["CurPnL"]) == 0))
                            shortpercentage4 = " ";
                        else
                            shortpercentage4 = " ";


                        if ((Convert.ToDouble(dr["PriceChange"]) == 0))
                            shortvalue5 = " ";
                        else
                            shortvalue5 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["PriceChange"]));


                        if ((Convert.ToDouble(dr["PlPrice"]) == 0))
                            shortpercentage5 = " ";
                        else
                            shortpercentage5 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["PlPrice"]));


                        if ((Convert.ToDouble(dr["Fx"]) == 0))
                            shortpercentage6 = " ";
                        else
                            shortpercentage6 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["Fx"]));


                        if ((Convert.ToDouble(dr["PlFx"]) == 0))
                            shortvalue6 = " ";
                        else
                            shortvalue6 = Convert.ToString(string.Format("{0:####,###,###,##0.00}", dr["PlFx"]));

                        // Field widths follow the order of the assignments above. For example,
                        // PriorValue 1234.5 formats as "1,234.50" and pads to the 12-wide "
                        // 1,234.50". Code and description fall back to a single space when DBNull,
                        // and are cut to 10 and 20 characters.
                        string lcBufferline2 = lcCpi12 + lcCondensemode
                            + " " + bllBase.String(((dr["Code"] == DBNull.Value) ? " " : dr["Code"]), true).PadRight(10).Substring(0, 10)
                            + " " + bllBase.String(((dr["Descripton"] == DBNull.Value) ? " " : dr["Descripton"]), true).Trim().PadRight(20).Substring(0, 20)
                            + " " + shortvalue.Trim().PadLeft(7).Substring(0, 7)
                            + " " + shortpercentage.Trim().PadLeft(12).Substring(0, 12)
                            + " " + shortvalue1.Trim().PadLeft(7).Substring(0, 7)
                            + " " + shortpercentage1.Trim().PadLeft(12).Substring(0, 12)
                            + " " + shortvalue2.Trim().PadLeft(7).Substring(0, 7)
                            + " " + shortpercentage2.Trim().PadLeft(12).Substring(0, 12)
                            + " " + shortvalue3.Trim().PadLeft(7).Substring(0, 7)
                            + " " + shortpercentage3.Trim().PadLeft(7).Substring(0, 7)
                            + " " + shortvalue4.Trim().PadLeft(12).Substring(0, 12)
                            + " " + shortpercentage4.Trim().PadLeft(7).Substring(0, 7)
                            + " " + shortvalue5.Trim().PadLeft(12).Substring(0, 12)
                            + " " + shortpercentage5.Trim().PadLeft(12).Substring(0, 12)
                            + " " + shortpercentage6.Trim().PadLeft(10).Substring(0, 10)
                            + " " + shortvalue6.Trim().PadLeft(10).Substring(0, 10)
                            + lcCondensemode1;
                        // lnPlineno counts one line per row, and the page-break check compares it
                        // with lnPgbreak.
                        WritetoFile(lnSameLine, lcBufferline2);
                        lnPlineno += 1;
                    }
                }

                // print ending line
                if ((OptionType == "S"))
                {
                    // The closing rule is 181 dashes for S and 250 for every other option; 250
                    // matches the width passed to GetHeading.
                    WritetoFile(1, lcCondensemode + new string('-', 181) + lcCondensemode1);
                }
                else
                {
                    WritetoFile(1, lcCondensemode + new string('-', 250) + lcCondensemode1);
                }

                // lcPrintLine follows the rule at the end of each copy, so multiple copies appear
                // back to back in the same output.
                WritetoFile(1, lcPrintLine);
            }

            // close the file
            SW.Flush();
            // Closing happens only after the copy loop, so all copies go into the one stream.
            SW.Close();
        }

        // print the header for each page
        private void PrintPageHeader(string vcViewtype)
        {
            // report No, heading
            if ((vcViewtype == "D"))
            {
                // D, S and R each get their own report number and title; any other option falls to
                // the GL detail pair.
                lcReportnumber = "LGMRPT017";
                lcReportHeading = "Unrealised Profit/(Loss) by Securities";
            }
            else if ((vcViewtype == "S"))
            {
                lcReportnumber = "LGMRPT018";
                lcReportHeading = "Unrealised Profit/(Loss) by Account";
            }
            else if ((vcViewtype == "R"))
            {
                lcReportnumber = "LGMRPT019";
                lcReportHeading = "Security Movement Report";
            }
            else
            {
                lcReportnumber = "IBASRPT011";
                lcReportHeading = "Security Movement Report-Detailed for GL";
            }

            // When tcReportselect is not "*", the title gets the lcCpi12 and lcCondensemode
            // strings appended; otherwise it stays unchanged.
            string lcNotes = string.Empty;

            // second part of heading
            if ((tcReportselect != "*"))
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
            else
                lcReportHeading = lcReportHeading + string.Empty;

            // Data heading
            if ((vcViewtype == "D"))
            {
                // The column headings are fixed text. S and R use identical heading text, while D
                // and the fallback use wider code and description captions.
                lcDataHeading = " -----------Code---------!-----------Descripton--------!Open Qty!Open Cost(Base)!---Buy---(Base)!--Sell---(Base)!Unrealised!Realised!<------Price Movements------>!<-------Fx Movements-------->!";
            }
            else if ((vcViewtype == "S"))
            {
                lcDataHeading = " ------Code----!--------GL Description--------!Open Qty!Open Cost(Base)!---Buy---(Base)!--Sell---(Base)!Unrealised!Realised!<------Price Movements------>!<-------Fx Movements-------->!";
            }
            else if ((vcViewtype == "R"))
            {
                lcDataHeading = " ------Code----!--------GL Description--------!Open Qty!Open Cost(Base)!---Buy---(Base)!--Sell---(Base)!Unrealised!Realised!<------Price Movements------>!<-------Fx Movements-------->!";
            }
            else
            {
                lcDataHeading = " -------GL Code------!------------GL Description------------!Open Qty!Open Cost(Base)!---Buy---(Base)!--Sell---(Base)!Unrealised!Realised!<------Price Movements------>!<-------Fx Movements-------->!";
            }

            // The same control-string suffix is added to the data heading, except for R, whose
            // heading is left as is.
            if ((tcReportselect != "*"))
            {
                if ((vcViewtype != "R"))
                {
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
                }
            }

            // The notes line starts with lcCondensemode and lcDateFrom, then a fixed run of spaces
            // that pushes tcSpecialmessage toward the right side of the line.
            lcNotes = lcCondensemode + lcDateFrom + "                                                                                               " + tcSpecialmessage;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcNotes, 250);

            // calculate spacing for extra line for detail/summary
            lnPlineno = 7 + lnExtraline;
        }

        // footer for each page (ie line break)
        private void PrintPageFooter(string vcViewtype)
        {
            // The view type is ignored; every option gets the same page break, built from
            // lcPrintLine with width 180.
            GetPageBreak(lcPrintLine, 180);
        }
    }
}
