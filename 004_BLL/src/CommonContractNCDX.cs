/*
 * Turns contract ledger data into a fixed-width text report with page breaks, a header block,
 * detail lines and footer totals. PrintBody reads layout settings from column 5 of the first 45
 * rows of a settings table. For each copy it walks the control rows and groups that control's
 * master rows by invoice number. printDtlRpt writes one line per row with debit and credit
 * columns, then PrintFooter writes the totals and the net amount in words. printReport closes a
 * page and, through ReportTop, opens the next; the line and page counters are shared fields, so
 * every method moves the same position.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Data;
using System.Diagnostics;
using System.Globalization;

using Model;
using AldeRia.bll;
using Reports;


using Model.MainReport;



/// <summary>
/// Holds only the nested Ledger class and has no members of its own.
/// </summary>
public class CommonContractNCDX
{
    /// <summary>
    /// Keeps every layout setting and running total in fields, and all of them are set during
    /// PrintBody. The private methods read those fields, so they give meaningful output only when
    /// called from inside PrintBody after the settings are loaded.
    /// </summary>
    public class Ledger : DosPrinting
    {

        /// <summary>
        /// Set by the constructor and passed to GetRundate at the start of PrintBody.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;

        public DateTime tdContractDate = System.DateTime.Now.Date;
        /// <summary>
        /// This StringTable text serves as a filler line in ReportTop and as the terminator
        /// appended to many header lines.
        /// </summary>
        private string Line110chrs = StringTable.Get(109889);
        /// <summary>
        /// The number in each lnPlines name does not match the settings row it comes from;
        /// lnPlines49, for example, is read from row 17 and is the line count at which a page break
        /// is taken.
        /// </summary>
        int lnPlines2 = 0;
        int lnPlines4 = 0;
        int lnPlines7 = 0;
        int lnPlines10 = 0;
        int lnPlines13 = 0;
        int lnPlines16 = 0;
        int lnPlines20 = 0;
        int lnPlines23 = 0;
        int lnPlines25 = 0;
        int lnPlines27 = 0;
        int lnPlines30 = 0;
        int lnPlines34 = 0;
        int lnPlines36 = 0;
        int lnPlines39 = 0;
        int lnPlines42 = 0;
        int lnPlines44 = 0;
        int lnPlines46 = 0;
        int lnPlines49 = 0;
        int lnPlines52 = 0;
        int lnPlines54 = 0;
        int lnPlines58 = 0;
        int lnPlines62 = 0;
        int lnPlines63 = 0;
        int lnPlines65 = 0;
        string lcTlblank = string.Empty;
        int lnPlines66 = 0;
        int lnPlines72 = 0;
        int lnPlines75 = 0;
        string lcTlrept = string.Empty;
        string lcTlboldstart = string.Empty;
        string lcTlmargin = string.Empty;
        string lcTlcomp = string.Empty;
        string lcDate = string.Empty;
        string lcTitle = string.Empty;
        string lcTlhnew = string.Empty;
        string lcTlunderstart = string.Empty;
        string lcTlunderend = string.Empty;
        string lcTlenbolden = string.Empty;
        string lcTlcondon = string.Empty;
        string lcTlcondoff = string.Empty;
        int lnTllinelen = 0;
        string lcTlprintdt = string.Empty;
        int lnPlines76 = 0;
        string lcTlcust = string.Empty;
        int lnPlines78 = 0;
        string lcTldrtot = string.Empty;
        string lcTlcrtot = string.Empty;
        string lcTrline = string.Empty;
        /// <summary>
        /// Counts the blank lines still to write in printReport and ends at zero.
        /// </summary>
        public int lnLinestoskip = 0;
        /// <summary>
        /// Running debit and credit totals for one invoice block. printDtlRpt resets them and
        /// PrintFooter reads them to print the totals and their difference.
        /// </summary>
        double lnNoTotBal = 0.0;
        double lnNoTrTotBal = 0.0;
        double lnDebAmt = 0.0;
        int lnLineLenght = 173;
        /// <summary>
        /// Debit and credit halves of the current detail line. Both are cleared for each row.
        /// </summary>
        string lcSubTrTotBalText = string.Empty;
        string lcTrTotBalText = string.Empty;
        /// <summary>
        /// Column widths that printDtlRpt derives from the settings. PrintFooter reuses them, so
        /// before any detail row has been formatted they are still zero.
        /// </summary>
        int lnPlines77 = 0;
        int lnPlines79 = 0;
        int lnPlines80 = 0;
        int lnPlines83 = 0;
        int lnPlines85 = 0;
        int lnPlines86 = 0;
        int lnPlines87 = 0;
        int lnPlines88 = 0;
        int lnPlines89 = 0;
        int lnPlines90 = 0;
        int lnPlines91 = 0;
        int lnPlines92 = 0;
        int lnPlines93 = 0;
        int lnPlines94 = 0;
        int lnPlines95 = 0;
        int lnPlines106 = 0;
        Model.MainReport.CpmmonContractEntity cceObj = new Model.MainReport.CpmmonContractEntity();
        bool lbOnlyPreview = false;
        /// <summary>
        /// Stores the user for the GetRundate call made by PrintBody.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Any exception is replaced by a new Exception whose message carries the text, the method
        /// name and a line number read from the stack trace. The original exception is not attached
        /// as the inner exception.
        /// </summary>
        public void PrintBody(DataTable loDataTable, DataSet lods)
        {
            try
            {


                GetRundate(CurrUserObj);             
                // The settings table needs at least 45 rows and six columns. Every numeric setting
                // goes through Convert.ToInt16, so a value outside -32768..32767 throws and ends
                // up in the catch block.
                lnPlines2 = Convert.ToInt16(loDataTable.Rows[0][5]);
                // The page length is copied to tnPagelength before GetOptionSelect runs.
                tnPagelength = lnPlines2;
                GetOptionSelect(false, "");                
                lnPlines4 = Convert.ToInt16(loDataTable.Rows[1][5]);
                lnPlines7 = Convert.ToInt16(loDataTable.Rows[2][5]);
                lnPlines10 = Convert.ToInt16(loDataTable.Rows[3][5]);
                lnPlines13 = Convert.ToInt16(loDataTable.Rows[4][5]);
                lnPlines16 = Convert.ToInt16(loDataTable.Rows[5][5]);
                lnPlines20 = Convert.ToInt16(loDataTable.Rows[6][5]);
                lnPlines23 = Convert.ToInt16(loDataTable.Rows[7][5]);
                lnPlines25 = Convert.ToInt16(loDataTable.Rows[8][5]);
                lnPlines27 = Convert.ToInt16(loDataTable.Rows[9][5]);
                lnPlines30 = Convert.ToInt16(loDataTable.Rows[10][5]);
                lnPlines34 = Convert.ToInt16(loDataTable.Rows[11][5]);
                lnPlines36 = Convert.ToInt16(loDataTable.Rows[12][5]);

                lnPlines39 = Convert.ToInt16(loDataTable.Rows[13][5]);
                lnPlines42 = Convert.ToInt16(loDataTable.Rows[14][5]);
                lnPlines44 = Convert.ToInt16(loDataTable.Rows[15][5]);
                lnPlines46 = Convert.ToInt16(loDataTable.Rows[16][5]);
                lnPlines49 = Convert.ToInt16(loDataTable.Rows[17][5]);
                lnPlines52 = Convert.ToInt16(loDataTable.Rows[18][5]);
                lnPlines54 = Convert.ToInt16(loDataTable.Rows[19][5]);
                lnPlines58 = Convert.ToInt16(loDataTable.Rows[20][5]);
                lnPlines62 = Convert.ToInt16(loDataTable.Rows[21][5]);
                lnPlines63 = Convert.ToInt16(loDataTable.Rows[22][5]);
                lnPlines65 = Convert.ToInt16(loDataTable.Rows[23][5]);
                // This flag is compared with "Y" in printReport to decide whether the page is
                // filled with blank lines.
                lcTlblank = Convert.ToString(loDataTable.Rows[24][5]);

                lnPlines66 = Convert.ToInt16(loDataTable.Rows[25][5]);
                lnPlines72 = Convert.ToInt16(loDataTable.Rows[26][5]);
                lnPlines75 = Convert.ToInt16(loDataTable.Rows[27][5]);
                // Rows 28 to 43 hold text switches. lcDate, lcTlcomp and lcTlcondoff are compared
                // with "Y"; lcTlrept and lcTlboldstart are compared with a StringTable value in
                // printDtlRpt.
                lcTlrept = Convert.ToString(loDataTable.Rows[28][5]);
                lcTlboldstart = Convert.ToString(loDataTable.Rows[29][5]);
                lcTlmargin = Convert.ToString(loDataTable.Rows[30][5]);
                lcTlcomp = Convert.ToString(loDataTable.Rows[31][5]);
                lcDate = Convert.ToString(loDataTable.Rows[32][5]);
                lcTitle = Convert.ToString(loDataTable.Rows[33][5]);
                lcTlhnew = Convert.ToString(loDataTable.Rows[34][5]);
                lcTlunderstart = Convert.ToString(loDataTable.Rows[35][5]);
                lcTlunderend = Convert.ToString(loDataTable.Rows[36][5]);
                lcTlenbolden = Convert.ToString(loDataTable.Rows[37][5]);
                lcTlcondon = Convert.ToString(loDataTable.Rows[38][5]);
                lcTlcondoff = Convert.ToString(loDataTable.Rows[39][5]);
                // Indent used for the condensed date, user and page-id lines in ReportTop.
                lnTllinelen = Convert.ToInt16(loDataTable.Rows[40][5]);
                lcTlprintdt = Convert.ToString(loDataTable.Rows[41][5]);
                lnPlines76 = Convert.ToInt16(loDataTable.Rows[42][5]);
                lcTlcust = Convert.ToString(loDataTable.Rows[43][5]);
                lnPlines78 = Convert.ToInt16(loDataTable.Rows[44][5]);

                DataRow drLastControl = null;

                for (int counter = 0; counter <= tnTotcopies - 1; counter++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;

                    foreach (DataRow drControl in lods.Tables["tbl_Control"].Rows)
                    {
                        drLastControl = drControl;
                        DataTable dtPayThroughDetail = lods.Tables["tbl_CPMMasterPayThroughDetail"];

                        // When the line count has reached lnPlines49, a page break is taken before
                        // this control. With lnPageno set to 0 first, printReport raises it to 1
                        // in non-ole mode and leaves lnPlineno at 1. The header test below then
                        // fails, so only one header is written.
                        if (lnPlineno >= lnPlines49)
                        {
                            lnPageno = 0;
                            lnPlineno = 0;

                            printReport(drControl, dtPayThroughDetail);
                            // In ole mode this adds one to lcPageno on top of the increment
                            // printReport already made; an empty lcPageno counts as 0.
                            lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
                        }
                        // A header is written here only at the very start of a copy; later headers
                        // come from printReport.
                        if (lnPageno == 1 && lnPlineno == 0)
                        {
                            ReportTop(drControl, dtPayThroughDetail);
                        }



                        // Matches master rows on trimmed ControlNo and groups them on untrimmed
                        // InvoiceNo. LINQ to Objects yields the groups in order of first
                        // appearance, and a null ControlNo would throw when trimmed.
                        var rsSelectedInv = from row in lods.Tables["tbl_MasterRpt"].AsEnumerable()
                                            where row.Field<string>("ControlNo").Trim() == drLastControl.Field<string>("ControlNo").Trim()
                                            group row by row.Field<string>("InvoiceNo") into grp
                                            select grp;

                        foreach (var v in rsSelectedInv)
                        {
                            DataTable dtSelectedTblInv = null;
                            // A group always holds at least one row, so CopyToDataTable receives a
                            // non-empty sequence and copies the rows into a new table with the
                            // same schema.
                            dtSelectedTblInv = v.CopyToDataTable<DataRow>();

                            // Each invoice block writes its detail lines and footer and then
                            // always calls printReport. Unless lbOnlyPreview is set, that call
                            // ends the page with the end marker and starts a new header.
                            printDtlRpt(dtSelectedTblInv, drLastControl, dtPayThroughDetail, lods.Tables["tbl_INST_CPM"]);
                            printReport(drControl, dtPayThroughDetail);
                        }

                    }


                    // drLastControl holds the last control row after the loop; it stays null when
                    // tbl_Control is empty, and the footer then reads from null.
                    PrintFooter(drLastControl, lods.Tables["tbl_INST_CPM"], lods.Tables["tbl_INST"]);

                }

                SW.Flush();
                SW.Close();
            }
            catch (Exception ex)

            {

                // Stays 0 when no line number can be read from the stack trace.
                int n = 0;

                // The line number is the first number in the stack trace text after " line".
                if (Regex.IsMatch(ex.StackTrace, @"line+\s+\d"))
                {
                    // The match must start after the first character of the trace text.
                    if (Regex.Match(ex.StackTrace, @"line+\s+\d").Index > 0)
                    {
                        // Starts six characters past the first " line" and takes the first run of
                        // digits; TryParse leaves n at 0 when there is none.
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(" line") + 6), @"\d+").Value, out n);
                    }
                }


                // GetCurrentMethod here reports PrintBody, so the message always names this
                // method.
                string msgx = "Error Occured: " + ex.Message + System.Environment.NewLine + "Method Name: " + MethodBase.GetCurrentMethod().Name + " Line No:" + n.ToString();


                throw (new Exception(msgx));
            }
        }

        /// <summary>
        /// Finishes the current page and, unless lbOnlyPreview is set, starts the next one. It
        /// optionally fills the page with blanks, skips lnPlines66 lines, optionally writes the
        /// start date, writes the end marker, resets the counters and writes a new header.
        /// </summary>
        private void printReport(DataRow dr, DataTable dtTerms)
        {
            if (lcTlblank == "Y")
            {
                if (!tlOlereports)
                {
                    while (lnPlineno <= lnPlines49)
                    {
                        WritetoFile(lnSameLine, "".PadLeft(0));
                        lnPlineno += 1;
                    }
                }
                else
                {
                    while (lnPlineno <= lnPlines49)
                    {
                        WritetoFile(lnSameLine, "".PadLeft(0));
                        lnPlineno += 1;
                    }
                }

                // In ole mode the lines already written past lnPlines49 + 1 are subtracted. For
                // example, lnPlines66 = 5, lnPlines49 = 45 and lnPlineno = 48 give 5 - (48 - 46) =
                // 3 lines.
                if (!tlOlereports)
                    lnLinestoskip = lnPlines66;
                else
                    lnLinestoskip = lnPlines66 - (lnPlineno - (lnPlines49 + 1));

                while (lnLinestoskip != 0)
                {

                    WritetoFile(lnSameLine, "".PadLeft(0));
                    lnLinestoskip -= 1;
                }
            }


            // Writes tdStartdate in the current culture's short date form, followed by two blank
            // lines.
            if (lcDate == "Y")
            {

                WritetoFile(lnSameLine, tdStartdate.ToShortDateString());
                WritetoFile(lnSameLine, "".PadLeft(0));
                WritetoFile(lnSameLine, "".PadLeft(0));
            }

            // Only this branch moves to a new page; the preview branch writes just the end marker.
            if(!lbOnlyPreview)
            { 
            WritetoFile(lnPlineno, "".PadLeft(0) + @"*** END OF REPORT ***");

            if (!tlOlereports)
            {
                lnPlineno = 0;
                lnPageno = lnPageno + 1;

                // Page numbers wrap back to 1 after 32700.
                if (lnPageno > 32700)
                    lnPageno = 1;
            }
            else
            {
                lnPlineno = 0;
                // In ole mode the page count is kept in the lcPageno string, and lnPageno is left
                // unchanged.
                lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
            }

            ReportTop(dr, dtTerms);
            WritetoFile(1, "".PadLeft(0));
            lnPlineno = lnPlineno + 1;
            }
            else
            {
                WritetoFile(1, "".PadLeft(0) + @"*** END OF REPORT ***");
            

            }


        }

        /// <summary>
        /// Prints one invoice block. It resets the block totals and builds one line per row:
        /// references, the debit columns, the invoice number, then the credit columns. It ends with
        /// PrintFooter, using dtInst for the net amount.
        /// </summary>
        private void printDtlRpt(DataTable dt,DataRow dr,DataTable dtTerms,DataTable dtInst)
        {
            lnNoTotBal = 0.0;
            lnNoTrTotBal = 0.0;
            lcTldrtot = string.Empty;
            lcTlcrtot = string.Empty;
            for (int counter = 0; counter <= dt.Rows.Count - 1; counter++)
            {
                DataRow loRrow = dt.Rows[counter];
                lcSubTrTotBalText = string.Empty;
                lcTrTotBalText = string.Empty;
                // Column names come from StringTable. Field<T> throws on a type mismatch or on
                // DBNull for the non-nullable numeric types, and a null string throws when
                // trimmed.
                string lcRef1 = loRrow.Field<string>(StringTable.Get(206114)).Trim();
                string lcRef2 = loRrow.Field<string>(StringTable.Get(213756)).Trim();
                string lcRef3 = loRrow.Field<string>(StringTable.Get(292494)).Trim();
                decimal lnDrQty = loRrow.Field<decimal>(StringTable.Get(292561));
                short lnLotNo = loRrow.Field<short>(StringTable.Get(935070));
                string lcLotType = loRrow.Field<string>(StringTable.Get(935089)).Trim();
                decimal lnDrRate = loRrow.Field<decimal>(StringTable.Get(10466));
                decimal lnPrice = loRrow.Field<decimal>(StringTable.Get(935126));
                // Price is formatted to two decimals with the invariant culture, and the detail
                // lines parse it back to double using the same culture.
                string lcPrice = lnPrice.ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).Trim();
                decimal lnAmount = loRrow.Field<decimal>(StringTable.Get(935159));
                // This column is read through the indexer and ToString, so DBNull gives an empty
                // mark that matches neither side.
                string lcDrCr = loRrow[StringTable.Get(205829)].ToString().Trim();
                decimal lnCrQty = loRrow.Field<decimal>(StringTable.Get(292615));
                decimal lnCrRate = loRrow.Field<decimal>(StringTable.Get(10533));
                string lcInvoiceNo = loRrow.Field<string>("InvoiceNo").Trim();
                decimal lnCharges = loRrow.Field<decimal>(StringTable.Get(204274));
                string lcLot = string.Concat(lnLotNo.ToString(), StringTable.Get(60705), lcLotType);

                // When the setting matches, the trimmed reference loses its first eight
                // characters. A value of exactly eight gives an empty string, and a shorter one
                // throws ArgumentOutOfRangeException.
                if (lcTlrept == StringTable.Get(32440))
                    lcRef1 = loRrow.Field<string>(StringTable.Get(206114)).Trim().Substring(8);
                if (lcTlboldstart == StringTable.Get(32440))
                    lcRef2 = loRrow.Field<string>(StringTable.Get(213756)).Trim().Substring(8);

                // The lot columns on both sides are fixed at 10 characters and the invoice column
                // at 25.
                lnPlines106 = 10;
                lnPlines95 = 10;
                int lnInvLen = 25;
                // Widths are differences between successive column end positions from the
                // settings. For example, lnPlines4 = 10 and lnPlines7 = 22 give a second reference
                // width of 12. A negative width makes PadLeft throw, so the positions must rise in
                // the order used here.
                lnPlines77 = lnPlines4;
                lnPlines79 = lnPlines7 - lnPlines4;
                lnPlines80 = lnPlines10 - lnPlines7;
                lnPlines83 = lnPlines13 - lnPlines10;
                lnPlines85 = lnPlines16 - lnPlines13;
                lnPlines86 = lnPlines20 - lnPlines16;
                lnPlines87 = lnPlines23 - lnPlines20;
                lnPlines88 = lnPlines25 - lnPlines23;
                lnPlines89 = lnPlines30 - lnPlines25;
                // This is the space left after the 25-character invoice column up to the first
                // credit column. For example, lnPlines30 = 100 and lnPlines27 = 140 give 140 - 100
                // - 25 = 15.
                lnPlines90 = lnPlines27 - lnPlines30 - lnInvLen;
                lnPlines91 = lnPlines34 - lnPlines27;
                lnPlines92 = lnPlines36 - lnPlines34;
                lnPlines93 = lnPlines39 - lnPlines36;
                lnPlines94 = lnPlines42 - lnPlines39;

                string lcDebit = StringTable.Get(207291);
                // Each row is formatted on the side given by its own debit or credit mark.
                if (lcDrCr == lcDebit)
                {
                    // Each value is right-aligned in its column. PadLeft never truncates, so a
                    // value wider than its column pushes the following columns to the right.
                    lcSubTrTotBalText = Math.Abs(Convert.ToDouble(lnDrQty)).ToString(StringTable.Get(9230), System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines83) +
                                        Convert.ToDouble(lnCharges).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines85) +
                                        lcLot.Trim().PadLeft(lnPlines106) +
                                        Convert.ToDouble(lnDrRate).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines86) +
                                        Convert.ToDouble(lcPrice, System.Globalization.CultureInfo.InvariantCulture).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines87) +
                                        Convert.ToDouble(lnAmount).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines88);

                    // Only nonzero amounts change the total. For example, amounts 100.5, 0 and 20
                    // leave the text at "100.50", "100.50" and then "120.50". Zeros before any
                    // nonzero amount keep the text blank.
                    if (lnAmount != decimal.Zero)
                    {
                        lnNoTotBal += Convert.ToDouble(lnAmount);
                        lcTldrtot = lnNoTotBal.ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (lnNoTotBal == 0d)
                    {
                        lcTldrtot = "";
                    }
                }

                string lcCredit = StringTable.Get(220993);
                if (lcDrCr == lcCredit)
                {
                    // Same layout as the debit half, using the credit quantity, credit rate and
                    // credit widths. The lot column is again 10 wide.
                    lcTrTotBalText = Math.Abs(Convert.ToDouble(lnCrQty)).ToString(StringTable.Get(9230), System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines90) +
                                     Convert.ToDouble(lnCharges).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines91) +
                                     lcLot.Trim().PadLeft(lnPlines95) +
                                     Convert.ToDouble(lnCrRate).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines92) +
                                     Convert.ToDouble(lcPrice, System.Globalization.CultureInfo.InvariantCulture).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines93) +
                                     Convert.ToDouble(lnAmount).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(lnPlines94);

                    // Credit totals follow the same rule as debit totals and add the amount with
                    // its own sign.
                    if (lnAmount != decimal.Zero)
                    {
                        lnNoTrTotBal += Convert.ToDouble(lnAmount);
                        lcTlcrtot = lnNoTrTotBal.ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (lnNoTrTotBal == 0d)
                    {
                        lcTlcrtot = "";
                    }
                }

                // A row that is not a debit gets blanks as wide as the whole debit half, which
                // keeps the invoice and credit columns aligned.
                string lcDrPart = string.IsNullOrWhiteSpace(lcSubTrTotBalText)
                    ? "".PadLeft(lnPlines83 + lnPlines85 + lnPlines106 + lnPlines86 + lnPlines87 + lnPlines88)
                    : lcSubTrTotBalText;

                // lcSubTrTotBalText and lcTrTotBalText are cleared at the start of each row, so a
                // row without a debit or credit part leaves that side blank.
                lnVarline = lcRef1.PadLeft(lnPlines77) +
                            lcRef2.PadLeft(lnPlines79) +
                            lcRef3.PadLeft(lnPlines80) +
                            lcDrPart +
                            "".PadLeft(lnPlines89) +
                            lcInvoiceNo.PadRight(lnInvLen, ' ').Substring(0, lnInvLen) +
                            lcTrTotBalText +
                            StringTable.Get(286482);

                // The line is written at the current line number, and the counter is advanced once
                // per row.
                WritetoFile(lnPlineno, lnVarline);
                lnPlineno = lnPlineno + 1;
            }

            PrintFooter(dr, dtInst, dtTerms);
        }


        /// <summary>
        /// Writes the net amount line, a dashed rule, the debit total, the credit total, their
        /// difference, a double rule and the difference in words. After most of these lines it
        /// takes a page break if the line count has reached lnPlines49.
        /// </summary>
        private void PrintFooter(DataRow dr,DataTable dt,DataTable dtComp)
        {
            // dt must contain at least one row, with NetAmt typed as double and DRCR as string.
            DataRow loRrow = dt.Rows[0];
           
            double lnTotBal1 = loRrow.Field<double>("NetAmt");
            string pcTotBal = loRrow.Field<string>("DRCR");
            // The widths telescope to lnPlines25, so lnAmtPad is lnPlines25 + 10. That places the
            // right edge of these amounts on the end of the debit amount column.
            int lnAmtPad = lnPlines77 + lnPlines79 + lnPlines80 + lnPlines83 + lnPlines85 + lnPlines86 + lnPlines87 + lnPlines88 + 10;

            string tscTrline = (lnTotBal1.ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(lnAmtPad) +
                              "".PadLeft(lnPlines89) + pcTotBal.PadRight(lnPlines27 - lnPlines30);

            WritetoFile(1, tscTrline);
            if (lnPlineno >= lnPlines49)
                printReport(dr, dtComp);
            WritetoFile(1, new string('-', 12).PadLeft(lnAmtPad));

            // The debit total text comes from the last invoice block printed. It is blank if that
            // block had no nonzero debit amount.
            string tscTrline1 = lcTldrtot.PadLeft(lnAmtPad) +
                               "".PadLeft(lnPlines89) + StringTable.Get(935246).PadRight(lnPlines27 - lnPlines30);
            WritetoFile(1, tscTrline1);
            if (lnPlineno >= lnPlines49)
                printReport(dr, dtComp);

            string tscTrline2 = lcTlcrtot.PadLeft(lnAmtPad) +
              "".PadLeft(lnPlines89) + StringTable.Get(935269).PadRight(lnPlines27 - lnPlines30);
            WritetoFile(1, tscTrline2);
            if (lnPlineno >= lnPlines49)
                printReport(dr, dtComp);

            // The net is the running debit total minus the running credit total of the current
            // invoice block; these totals are reset at the start of each block.
            double lnDiff = lnNoTotBal - lnNoTrTotBal;
            // A negative difference is printed with its minus sign.
            string tscTltheline = (lnDiff.ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(lnAmtPad) +
                                  "".PadLeft(lnPlines89) +
                                  StringTable.Get(935294).PadRight(lnPlines27 - lnPlines30);
            WritetoFile(1, tscTltheline);
            WritetoFile(1, new string('=', 12).PadLeft(lnAmtPad));
            if (lnPlineno >= lnPlines49)
                printReport(dr, dtComp);

            if (!string.IsNullOrWhiteSpace(tscTltheline.ToString()))
            {
                // The words are built from the absolute difference rounded to two decimals through
                // formatting. For example, -1234.567 becomes 1234.57, and 24 spaces plus "TOTAL: "
                // come before the words.
                string tscTltheLine = "".PadLeft(24) +
                                      "TOTAL: " + GetNoInWords(Convert.ToDouble(Math.Abs(lnDiff).ToString("###########0.00", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture));
                WritetoFile(1, tscTltheLine.PadLeft(lnPlines76));
                if (lnPlineno >= lnPlines49)
                    printReport(dr, dtComp);
            }
        }

        /// <summary>
        /// Writes the page header. It starts with lnPlines44 filler lines, plus one more after the
        /// first page, then optional condensed date, user and page-id lines. The address and
        /// receipt lines follow, built from the control row and the first row of lto.
        /// </summary>
        private void ReportTop(DataRow dr, DataTable lto)
        {
            
            for (int c = 0; c < lnPlines44; c++)
            {
                WritetoFile(c, Line110chrs);
            }


            if (lnPageno > 1)
                WritetoFile(lnSameLine, Line110chrs);


            // lto must contain at least one row. It supplies the receipt number, transaction
            // number and creation date.
            DataRow ltRow = lto.Rows[0];

            if (lcTlcondoff == "Y")
            {
                string tscTlprintdt = "".PadLeft(lnTllinelen) + dr.Field<string>("CreateLDDate") + dr.Field<string>("CreateNSEDate");

                WritetoFile(lnPlineno, tscTlprintdt);

                string tscTluline = "".PadLeft(lnTllinelen) + dr.Field<string>("UserCode") + StringTable.Get(109889);

                WritetoFile(lnPlineno, tscTluline);
                string tscTlcust = "".PadLeft(lnTllinelen) + "      PAGE-ID" + "".PadLeft(0);

                WritetoFile(lnPlineno, tscTlcust);
            }

            var lcRepName = (tlOlereports ? ("PAGE: " + lnPageno.ToString()) : ("PAGE: " + lnPageno.ToString())) + StringTable.Get(932364);
            // Only slots 1 and 2 are read later, and lnPlines52 and lnPlines54 must lie between 0
            // and 3. With lnPlines52 = 1 and lnPlines54 = 2, the receipt text and date both
            // appear; a slot that is never filled adds nothing when concatenated.
            string[] lcReport = new string[4];
            lcReport[lnPlines52] = ltRow.Field<string>("ReceiptNo") + ltRow.Field<long>("TransNo").ToString();
            // The month abbreviation follows the current culture.
            lcReport[lnPlines54] = ltRow.Field<DateTime>("CreateDate").ToString("dd/MMM/yyyy");
            var trans = dr.Field<string>("Description");
            var lcFrom = StringTable.Get(932276) + dr.Field<string>("ControlNo");
            var lcLocalRef = dr.Field<string>("LocalRef");
            var lcReceiveName = dr.Field<string>("ReceiveName");
            // This is the room left in an lnPlines58-wide line after the fixed texts, and it is
            // reduced by 9 more when lnPlines52 is 2. For example, 120 - 20 - 10 - 8 - 15 - 5 - 4
            // = 58.
            var transpad = lnPlines58 - trans.Length - lcFrom.Length - lcLocalRef.Length - lcReceiveName.Length - lnPlines72 - lnPlines75;
            if (lnPlines52 == 2)
                transpad = transpad - 9;
            var tscTlleft = "".PadLeft(lnPlines72) + 
                            StringTable.Get(8692) + trans + 
                            lcReceiveName +
                            "".PadLeft(lnPlines72) + 
                            lcFrom +
                            "".PadLeft(lnPlines72) + 
                            lcLocalRef +
                            string.Concat(StringTable.Get(8692), Convert.ToString(lcReport[1])).PadLeft(transpad) +
                            (lcTlcondoff == "Y" ? StringTable.Get(109889) : "");
            WritetoFile(lnPlineno, tscTlleft);

            string lcPhone = dr.Field<string>("Phone") ?? string.Empty;
            // A blank or null phone gives 60 spaces of padding less its length; any other phone
            // gives lnPlines75.
            int lnPhoneLen = (string.IsNullOrWhiteSpace(lcPhone) ? lnPlines75 + 60 - (lcPhone.Length + lnPlines75) : lnPlines75);
            int lnPadNo = 0;

            // With the switch on, lcDoubstrikeend is written on its own line and its length is
            // also taken off the padding.
            if (lcTlcomp == "Y")
            {
                WritetoFile(lnPlineno, lcDoubstrikeend);
                lnPadNo = lnPlines62 - lcPhone.Length - lcRepName.Length - lcDoubstrikeend.Length - lnPhoneLen;
            }
            else
            {
                lnPadNo = lnPlines62 - lcPhone.Length - lcRepName.Length - lnPhoneLen;
            }

            // A padding of zero or less falls back to lnPlines58.
            if (!(lnPadNo > 0))
                lnPadNo = lnPlines58;
            var tscTlright = "".PadLeft(lnPlines75) + 
                              lcPhone + 
                              "".PadLeft(lnPhoneLen) + 
                              lcRepName + 
                              (StringTable.Get(8692) + lcReport[2]).PadLeft(lnPadNo) + 
                              StringTable.Get(109889);
            WritetoFile(lnPlineno, tscTlright);
            // PrintName must not be null, because its length is read when it is not empty.
            string lcPtype = dr.Field<string>("PrintName");
            // An empty print name gives lnPlines75 + 60 spaces; otherwise the padding is the name
            // length minus lnPlines75, and never less than zero.
            int lnPTypeLen = lcPtype == string.Empty ? lnPlines75 + 60 : Math.Max(0, lcPtype.Length - lnPlines75);
            string tscTlanother = "".PadLeft(lnPlines75) + 
                                   lcPtype +
                                   "".PadLeft(lnPTypeLen) + 
                                   StringTable.Get(932430) + 
                                   dr.Field<string>("BankBranch") +
                                   StringTable.Get(109889);
            WritetoFile(lnPlineno, tscTlanother);
            string tscTlummm = "".PadLeft(lnPlines75) + dr.Field<string>("Fax") + StringTable.Get(109889);
            WritetoFile(lnPlineno, tscTlummm);

            // The middle field is read as an int; the two fields around it are strings.
            string tscTllaaa = "".PadLeft(lnPlines75) + 
                                dr.Field<string>(StringTable.Get(278138)) +
                                dr.Field<int>(StringTable.Get(278149)).ToString() +
                                dr.Field<string>(StringTable.Get(278166)) +
                                StringTable.Get(109889);
            WritetoFile(lnPlineno, tscTllaaa);

            // lnPlines75 must be at least lnPlines65, or PadLeft throws.
            int lnComLen = lnPlines75 - lnPlines65;

            string tscTxxx = "".PadLeft(lnPlines75) +
                             StringTable.Get(935376) +
                             dr.Field<string>(StringTable.Get(467482)) +
                             "".PadLeft(lnComLen) +
                             StringTable.Get(935411) +
                             dr.Field<string>(StringTable.Get(481243));
            WritetoFile(lnPlineno, tscTxxx);

            // After the header, lnPlines46 filler lines are written, counting down to zero; a
            // setting of 0 writes none.
            if (lnPlines46 != 0)
            {
                tnPageskip = lnPlines46;
                while (tnPageskip != 0)
                {

                    WritetoFile(lnSameLine, Line110chrs);
                    tnPageskip = tnPageskip - 1;
                }
            }
        }
  
    }





}
