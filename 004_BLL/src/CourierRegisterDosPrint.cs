/*
 * Prints a courier transaction register to a DOS-style printer stream, in one of two layouts
 * picked by an option string. PrintBody sorts the input rows and then, for each requested copy,
 * writes header lines, one fixed-width, semicolon-separated line per row, and page breaks once the
 * line counter reaches the page limit. GetHeaderBody and GetBottomBody produce the page header and
 * the page footer. Line and page counters, the print stream and the printer codes all come from
 * the DosPrinting base. In the summary layout, running totals held in fields are shared between
 * the row loop and the footer.
 */
using Model;
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// Only a container for the nested Ledger printer; its constructor does nothing.
/// </summary>
public class CourierRegisterDosPrint
    {
        //constructors
        public CourierRegisterDosPrint() { }

        /// <summary>
        /// Builds report lines using the base class's counters (lnPlineno, lnPageno, lnPgbreak),
        /// its printer control codes and its SW stream.
        /// </summary>
        public class Ledger : DosPrinting
        {
            // FIELDS
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private Model.modUser currUserObj;
            /// <summary>
            /// PrintBody fills this with the sorted copy of the input rows, and every copy is
            /// printed from it.
            /// </summary>
            private DataTable sortedTable = null;
            /// <summary>
            /// "sendper" selects the summary layout with totals; any other value selects the in/out
            /// layout, where rows are grouped under a store header line.
            /// </summary>
            private string optionType;
            /// <summary>
            /// Running sums used only in summary mode and reset at the start of each copy; because
            /// GetBottomBody prints them at every page break, each footer shows the cumulative sums
            /// from the start of the copy up to that page.
            /// </summary>
            private double sameProvinceTotal = 0;
            private double independentTotal = 0;
            private double allWeatherTotal = 0;
            private double newBrandTotal = 0;
            private double newVodashTotal = 0;
            /// <summary>
            /// Summed from the "independent" column, the same column that feeds independentTotal.
            /// </summary>
            private double secondIndependentTotal = 0;
            private double retailTotal = 0;
            private double logisticsTotal = 0;


            /// <summary>
            /// The user object is kept only so PrintBody can pass it to GetRundate.
            /// </summary>
            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            private Model.modUser CurrUserObj
            {
                get
                {
                    return currUserObj;
                }
                set
                {
                    currUserObj = value;
                }
            }



            public void PrintBody(DataTable loDataTable, string tcOptionType)
            {
                optionType = tcOptionType;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);


                // Setting Sort on DefaultView also leaves the caller's table with that sort.
                // Summary mode orders by bracname, the other layout by pwbracname.
                loDataTable.DefaultView.Sort = optionType != "sendper" ? "pwbracname" : "bracname";
                DataView dataView = loDataTable.DefaultView;
                dataView.Sort = ((optionType != "sendper") ? "pwbracname" : "bracname");
                // ToTable copies the rows in view order, so the loop below sees them already
                // sorted.
                sortedTable = dataView.ToTable();



                // Each pass prints one full copy; if tnTotcopies is zero or less, no rows are
                // written, but the stream is still flushed and closed below.
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    // Counters and totals are reset for every copy, so each copy starts at page 1
                    // with zero sums.
                    sameProvinceTotal = independentTotal = allWeatherTotal = newBrandTotal = newVodashTotal = secondIndependentTotal = retailTotal = logisticsTotal = 0;
                    GetHeaderBody();

                    string lcHold = string.Empty;
                    string lcHoldys = string.Empty;
                    string lcrec = "";
                    int inum = 0;
                    int txncount = 0;

                    foreach (DataRow loRow in sortedTable.Rows)
                    {
                        llBottomconfirmation = false;
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }



                        //>>>>>>>>>>> IN WAS OUT WISE

                        if (optionType != "sendper")
                        {
                            // Consecutive rows with the same pgcname1 form a run. For values A, A,
                            // B, inum becomes 1, 2, 1, so a header line is written before the
                            // first A and before B.
                            if (loRow["pgcname1"].ToString().Trim() == lcHold)
                            {
                                inum = inum + 1;
                                txncount = txncount + 1;
                            }
                            else
                            {
                                lcHold = loRow["pgcname1"].ToString().Trim();
                                inum = 1;
                                txncount = txncount + 1;
                            }

                            // The first test is always true here because lcHold was just set to
                            // this row's value, so the header is written only when inum is 1, i.e.
                            // at the start of a run.
                            if (loRow["pgcname1"].ToString().Trim() == lcHold && inum == 1)
                            {
                                // Checked before the store header so the header is not written
                                // past the page limit.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    GetBottomBody();

                                    lnPageno = lnPageno + 1;
                                    GetHeaderBody();
                                }
                                // The store name comes from the first row of the run and is padded
                                // or cut to exactly 40 characters.
                                lcHoldys = System.Convert.ToString(loRow["pwbracname"]).Trim();

                                lcrec = lcCondensemodeoff + Bold_On + "WELCOME STORE: " +
                                                                      lcHoldys.PadRight(40).Substring(0, 40) + "CODE:" +
                                                                      lcHold.Trim() + lcHeaderend + Bold_Off +
                                                                      lcCondensemodeoff;
                                WritetoFile(lnSameLine, lcrec);
                                lnPlineno += 1;
                            }
                        }


                        // Checked again after a possible store header line, so the detail line
                        // below also fits on the page.
                        if (lnPlineno >= lnPgbreak)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                GetBottomBody();

                                lnPageno = lnPageno + 1;
                                GetHeaderBody();
                            }
                        }

                        //>>>>>> SUMMARY

                        if (optionType == "sendper")
                        {
                            // These running totals are fields and are reset at the start of each
                            // copy, so every copy shows only its own sums.
                            sameProvinceTotal = sameProvinceTotal + System.Convert.ToDouble(loRow["sameprovince"]);
                            independentTotal = independentTotal + System.Convert.ToDouble(loRow["independent"]);
                            allWeatherTotal = allWeatherTotal + System.Convert.ToDouble(loRow["allweather"]);
                            newBrandTotal = newBrandTotal + System.Convert.ToDouble(loRow["newbrand"]);
                            newVodashTotal = newVodashTotal + System.Convert.ToDouble(loRow["newvodash"]);
                            secondIndependentTotal = secondIndependentTotal + System.Convert.ToDouble(loRow["independent"]);
                            retailTotal = retailTotal + System.Convert.ToDouble(loRow["retail"]);
                            logisticsTotal = logisticsTotal + System.Convert.ToDouble(loRow["logistics"]);

                            // An empty receipt date prints "REJECTED" in the date position; any
                            // other value is parsed with Convert.ToDateTime.
                            if (loRow["pgcreceipted"].ToString() == string.Empty)
                            {
                                lcrec += "REJECTED";
                            }
                            else
                            {
                                // "dd-MM-yyyy" is always exactly 10 characters, so the padding and
                                // cut keep the column fixed.
                                lcrec = lcrec + System.Convert.ToDateTime(loRow["pgcreceipted"]).ToString("dd-MM-yyyy").Trim().PadRight(10).Substring(0, 10) + ";";
                            }

                            // Each amount is formatted with the current culture, right-aligned to
                            // 13 characters, and cut to 13. A value like 1234567.891 becomes "
                            // 1,234,567.89", while a longer result loses its rightmost characters.
                            lcrec = lcrec + loRow["pgcinvnum"].ToString().Trim().PadRight(10).Substring(0, 10) + ";" +
                                            loRow["bracname"].ToString().Trim().PadRight(40).Substring(0, 40) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["sameprovince"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["independent"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["allweather"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["newbrand"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["newvodash"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["independent"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["retail"])).PadLeft(13).Substring(0, 13) + ";" +
                                            string.Format("{0:###,##0.00}", System.Convert.ToDouble(loRow["logistics"])).PadLeft(13).Substring(0, 13) + lcCondensemodeoff;

                            // lcrec is cleared after writing so the next row starts an empty line.
                            WritetoFile(lnSameLine, lcrec);
                            lcrec = "";
                            lnPlineno = lnPlineno + 1;
                        }

                        //InWardOutWard Wise
                        else
                        {
                            // transprice is formatted with the invariant culture, so it always
                            // uses a comma for thousands and a dot for decimals. Text columns are
                            // padded and cut to fixed widths of 10, 30, 36, 1, 36, 15, 15 and 1.
                            lcrec = string.Concat(new[] { lcCpi12, lcCondensemode, Convert.ToDouble(loRow["transprice"]).ToString("###,##0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12), ";", loRow["pgcinvnum"].ToString().Trim().PadRight(10).Substring(0, 10), ";", loRow["bracname"].ToString().Trim().PadRight(30).Substring(0, 30), ";", loRow["cptransnumh"].ToString().Trim().PadRight(36).Substring(0, 36), ";", loRow["bracnumlw"].ToString().Trim().PadRight(1).Substring(0, 1), ";", loRow["indnicname"].ToString().Trim().PadRight(36).Substring(0, 36), ";", loRow["tcname"].ToString().Trim().PadRight(15).Substring(0, 15), ";", loRow["newindname"].ToString().Trim().PadRight(15).Substring(0, 15), ";", loRow["triptype"].ToString().Trim().PadRight(1).Substring(0, 1), ";" });

                            // An empty departure date is replaced by ten spaces, and no
                            // condense-off code is added in that case.
                            if (loRow["tdepartdate"].ToString() == string.Empty)
                            {
                                lcrec += "          ";
                            }
                            else
                            {
                                // With the month written out, the text is usually longer than 10
                                // characters; PadLeft does not shorten it and there is no cut
                                // here, so this column can be wider.
                                lcrec += Convert.ToDateTime(loRow["tdepartdate"]).ToString("dd MMMM yyyy").Trim().PadLeft(10) + lcCondensemodeoff;
                            }

                            WritetoFile(lnSameLine, lcrec);
                            lcrec = "";
                            lnPlineno += 1;
                        }
                    }

                    // Once per copy after all rows, writes lcPrintLine as it stands; in summary
                    // mode GetBottomBody last set it to the totals from the most recent page
                    // break.
                    WritetoFile(1, lcPrintLine);

                }
                // The stream is flushed and closed once, after every copy has been written to it.
                SW.Flush();
                SW.Close();
            }




            /// <summary>
            /// Sets the report titles for the current mode, prints them through GetHeading, and
            /// moves the line counter past the header block.
            /// </summary>
            private void GetHeaderBody()
            {

                if (optionType == "sendper")          //<< summary
                {
                    lcReportnumber = "REPCCRCRCR";
                    lcReportHeading = "COURIER TRANSACTIONS BILLING SUMMARY REPORT";
                    // Only summary mode builds the date range here; the in/out branch passes
                    // lcDateFrom with whatever value it already holds.
                    lcDateFrom = string.Concat(new[] { lcCondensemode, "From Date:", tdStartdate.ToString("dd-MM-yyyy").Trim().PadRight(10).Substring(0, 10), " To ", tdEnddate.ToString("dd-MM-yyyy").Trim().PadRight(10).Substring(0, 10) });
                    lcDataHeading = lcCondensemode + "Process    Waybill    Invoice    Detail                                    Same       Inner      Wflow      Newbran    Newvodash  Logistics  External   Branch     Terminal   Transport";
                    // The extra pitch and condense codes are added to the title unless
                    // tcReportselect is "SUMMARY".
                    lcReportHeading = (tcReportselect != "SUMMARY") ? (lcReportHeading + lcCpi12 + lcCondensemode) : (lcReportHeading + string.Empty);
                    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, true, true, false, false);
                    // The header is counted as 12 lines plus lnExtraline; detail lines start
                    // counting after that.
                    lnPlineno = 12 + lnExtraline;
                }
                else
                {
                    // in wards

                    lcReportnumber = "CCRCRRECDWA";
                    lcReportHeading = "COURIER TRANSACTIONS FOR RECEIEVED IN/OUT DATE WISE";
                    lcDataHeading = lcCondensemode + "      Out     Waybill    Invoice    Train     Collect   In      Terminal     Indp        New     Train      Delivery  Terminal  Delivery";
                    lcReportHeading = (tcReportselect != "SUMMARY") ? (lcReportHeading + lcCpi12 + lcCondensemode) : (lcReportHeading + string.Empty);
                    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 177, true, true, false, false);
                    lnPlineno = 12 + lnExtraline;
                }


            }


            /// <summary>
            /// Called at each page break in the row loop, and only there in this class.
            /// </summary>
            private void GetBottomBody()
            {
                if (optionType == "sendper")
                {
                    // Builds the totals footer with the same 13-character right-aligned columns as
                    // the detail lines; the two leading blank fields line up the totals under the
                    // amount columns.
                    lcPrintLine = "TOTALS;               ;               ;" + string.Format("{0:###,##0.00}", sameProvinceTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", independentTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", allWeatherTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", newBrandTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", newVodashTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", secondIndependentTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", retailTotal).PadLeft(13).Substring(0, 13) +
                                  ";" + string.Format("{0:###,##0.00}", logisticsTotal).PadLeft(13).Substring(0, 13);
                }
                // The width passed (175 or 177) matches the width given to GetHeading for the same
                // mode.
                GetPageBreak(lcPrintLine, (optionType == "sendper") ? 175 : 177, optionType == "sendper");
            }
        }
    }
