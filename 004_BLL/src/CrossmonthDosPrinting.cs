/*
 * Renders a ledger report as fixed-width text for a character printer, with one main line and up
 * to three sub-lines for each DataTable row. Ledger inherits its printer codes, page and line
 * counters, filter fields and output writer from DosPrinting. PrintBody drives the run: it calls
 * GetHeadingNew at the top of each page and WritePageBreaks before each new page. The running
 * debit and credit sums in tnDr and tnCr are shared by all three methods: PrintBody adds to them
 * for each row, WritePageBreaks prints them at the foot of a page, and GetHeadingNew sets them
 * back to zero. Every cell is a number padded and then cut to a fixed width so that the columns
 * line up.
 */
using System;
using System.Linq;
using System.Data;
using Model;
using AldeRia;
using System.Globalization;

/// <summary>
/// Holds no state of its own and only hosts the nested Ledger printer. Its constructor does
/// nothing.
/// </summary>
public class CrossmonthDosPrinting
{
    public CrossmonthDosPrinting()
    {


    }
    /// <summary>
    /// Ledger printer for one report run. Create it with the current user and set tnOptionselect
    /// and the inherited filter and client fields before calling PrintBody, because GetHeadingNew
    /// reads them for every heading. PrintBody closes SW at its end.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// The user handed to GetRundate at the start of PrintBody.
        /// </summary>
        private Model.modUser CurrUserObj;




        /// <summary>
        /// Chooses the report number, title and column header in GetHeadingNew. The default 0
        /// matches no case, so those values keep whatever they already held and the heading gets
        /// only the balance band line.
        /// </summary>
        public int tnOptionselect = 0;

        /// <summary>
        /// Sub-line buffers built for each row. lcDataDetail holds the charge, commission and
        /// forfeit group, lcDataDetail1 the tax group, and lcDataDetails the carry-forward,
        /// squaring and rebate group. Each buffer is emptied once it is copied out, so a row that
        /// builds none of them does not reprint the previous row's text.
        /// </summary>
        private string lcDataDetails = "";
        private string lcDataDetail = "";
        private string lcDataDetail1 = "";

        /// <summary>
        /// Running sums over the printed rows. tnDr adds the twelve current-side amounts of each
        /// row and tnCr adds the twelve brought-forward-side amounts. GetHeadingNew zeroes both, so
        /// they only cover the rows printed since the latest heading.
        /// </summary>
        private double tnDr = 0;
        private double tnCr = 0;

        /// <summary>
        /// Print-ready sub-lines for the current row, taken from the buffers above: lcCreditBF from
        /// lcDataDetail, lcdebitBF from lcDataDetail1 and lcPreviuosMonthBF from lcDataDetails.
        /// They are written in that order after the main line.
        /// </summary>
        private string lcCreditBF = "";
        private string lcdebitBF = "";
        private string lcPreviuosMonthBF = "";


        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            // For these fixed code and name pairs, the incoming table has its key columns named
            // after the client code and client name themselves. They are renamed to TR_NO and
            // TR_DESC, which are the names the row loop reads. If a pair matches but the column is
            // absent, the name indexer returns null and the rename throws.
            if (tcClientcode == "621970" && tcClientName == "CLIENT ALPHA")
            {
                DataColumnCollection columns = loDataTable.Columns;
                columns["621970"].ColumnName = "TR_NO";
                DataColumn column = loDataTable.Columns["CLIENT ALPHA"];
                column.ColumnName = "TR_DESC";
            }
            // The remaining blocks repeat the same rename for other pairs. At most one of them can
            // match, since each one tests a different client code.
            if (tcClientcode == "232338" && tcClientName == "CLIENT BRAVO")
            {
                DataColumnCollection columns = loDataTable.Columns;
                columns["232338"].ColumnName = "TR_NO";
                loDataTable.Columns["CLIENT BRAVO"].ColumnName = "TR_DESC";
            }
            if (tcClientcode == "820369" && tcClientName == "CLIENT CHARLIE")
            {
                DataColumn column = loDataTable.Columns["820369"];
                column.ColumnName = "TR_NO";
                loDataTable.Columns["CLIENT CHARLIE"].ColumnName = "TR_DESC";
            }
            if (tcClientcode == "710153" && tcClientName == "CLIENT DELTA")
            {
                loDataTable.Columns["710153"].ColumnName = "TR_NO";
                loDataTable.Columns["CLIENT DELTA"].ColumnName = "TR_DESC";
            }
            if (tcClientcode == "818310" && tcClientName == "CLIENT ECHO")
            {
                loDataTable.Columns["818310"].ColumnName = "TR_NO";
                loDataTable.Columns["CLIENT ECHO"].ColumnName = "TR_DESC";
            }
            if (tcClientcode == "096055" && tcClientName == "CLIENT FOXTROT")
            {
                loDataTable.Columns["096055"].ColumnName = "TR_NO";
                DataColumn column = loDataTable.Columns["CLIENT FOXTROT"];
                column.ColumnName = "TR_DESC";
            }
            if (tcClientcode == "587355" && tcClientName == "CLIENT GOLF")
            {
                loDataTable.Columns["587355"].ColumnName = "TR_NO";
                DataColumn column = loDataTable.Columns["CLIENT GOLF"];
                column.ColumnName = "TR_DESC";
            }
            if (tcClientcode == "129184" && tcClientName == "CLIENT HOTEL")
            {
                loDataTable.Columns["129184"].ColumnName = "TR_NO";
                DataColumn column = loDataTable.Columns["CLIENT HOTEL"];
                column.ColumnName = "TR_DESC";
            }
            // Both calls run before the copy loop, so whatever they set is in place before the
            // first GetHeadingNew.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // One full pass over the table for each copy. The line and page counters, the running
            // sums and tnPageskip are reset at the start of every pass, so each copy starts on
            // page 1 with its own totals.
            for (int k = 0; k <= tnTotcopies - 1; k++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnDr = 0;
                tnCr = 0;
                tnPageskip = 0;
                // The first heading of a copy uses the inherited client fields, while later
                // headings use the current row's TR_NO and TR_DESC. This call also zeroes tnDr and
                // tnCr.
                GetHeadingNew(tcClientcode, tcClientName, tcBrCode);
                foreach (DataRow lo_dr in loDataTable.Rows)
                {
                    // This sub-line is built only when at least one of its six amounts is
                    // positive. If all six are zero or negative, lcDataDetail stays empty and the
                    // space(121) filler is used instead.
                    if (Convert.ToDouble(lo_dr["ChargeAmt"]) > 0 || Convert.ToDouble(lo_dr["CommissionAmt"]) > 0 || Convert.ToDouble(lo_dr["ForfeitAmt"]) > 0
                      || Convert.ToDouble(lo_dr["ChargeBFAmt"]) > 0 || Convert.ToDouble(lo_dr["CommissionBFAmt"]) > 0 || Convert.ToDouble(lo_dr["ForfeitBFAmt"]) > 0
                        )
                    {
                        // Each group has three triplets: current amount (N2, 15 wide),
                        // brought-forward amount (N2, 12 wide) and a rate (0.00, 8 wide). These
                        // are followed by the sum of the three current amounts, the sum of the
                        // three brought-forward amounts, and brought-forward as a percentage of
                        // current. Example: current 100, 50 and 50 with brought-forward 30, 10 and
                        // 10 give 200.00, 50.00 and 25.00. Substring keeps only the leftmost
                        // characters, so 12345678901234.5 formatted as 12,345,678,901,234.50
                        // prints as 12,345,678,901,.
                        lcDataDetail = lcCpi12 + lcCondensemode + WriteSpool["Enable Italics"]
                                       + Convert.ToDouble(lo_dr["ChargeAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["ChargeBFAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["ChargeProp"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                                       + Convert.ToDouble(lo_dr["CommissionAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["CommissionBFAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["CommissionProp"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                                       + Convert.ToDouble(lo_dr["ForfeitAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["ForfeitBFAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["ForfeitProp"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                                       + Convert.ToDouble(Convert.ToDouble(lo_dr["ChargeAmt"]) + Convert.ToDouble(lo_dr["CommissionAmt"]) + Convert.ToDouble(lo_dr["ForfeitAmt"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15)
                                       + Convert.ToDouble(Convert.ToDouble(lo_dr["ChargeBFAmt"]) + Convert.ToDouble(lo_dr["CommissionBFAmt"]) + Convert.ToDouble(lo_dr["ForfeitBFAmt"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)
                                       + ((Convert.ToDouble(lo_dr["ChargeAmt"]) + Convert.ToDouble(lo_dr["CommissionAmt"]) + Convert.ToDouble(lo_dr["ForfeitAmt"])) == 0 ? 0 : Convert.ToDouble(Convert.ToDouble(lo_dr["ChargeBFAmt"]) + Convert.ToDouble(lo_dr["CommissionBFAmt"]) + Convert.ToDouble(lo_dr["ForfeitBFAmt"])) / (Convert.ToDouble(lo_dr["ChargeAmt"]) + Convert.ToDouble(lo_dr["CommissionAmt"]) + Convert.ToDouble(lo_dr["ForfeitAmt"])) * 100).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8);
                    }



                    // Tax sub-line in the same layout: withholding, excise and VAT amounts with
                    // their brought-forward values. Its rate columns read WITHVAT, EXCISE and
                    // StampDuty, and it is built only when one of its six amounts is positive.
                    if (Convert.ToDouble(lo_dr["WithTax"]) > 0 || Convert.ToDouble(lo_dr["ExcTax"]) > 0 || Convert.ToDouble(lo_dr["VatTax"]) > 0
                        || Convert.ToDouble(lo_dr["WithTaxBF"]) > 0 || Convert.ToDouble(lo_dr["ExcTaxBF"]) > 0 || Convert.ToDouble(lo_dr["VATTaxBF"]) > 0
                        )
                    {
                        lcDataDetail1 = lcCpi12 + lcCondensemode + WriteSpool["Enable Italics"] +
                            Convert.ToDouble(lo_dr["WithTax"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["WithTaxBF"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["WITHVAT"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                            + Convert.ToDouble(lo_dr["ExcTax"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["ExcTaxBF"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["EXCISE"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                            + Convert.ToDouble(lo_dr["VatTax"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["VATTaxBF"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["StampDuty"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                            + (Convert.ToDouble(Convert.ToDouble(lo_dr["WithTax"]) + Convert.ToDouble(lo_dr["ExcTax"]) + Convert.ToDouble(lo_dr["VatTax"]))).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15)
                             + Convert.ToDouble(Convert.ToDouble(lo_dr["WithTaxBF"]) + Convert.ToDouble(lo_dr["ExcTaxBF"]) + Convert.ToDouble(lo_dr["VATTaxBF"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)
                             + ((Convert.ToDouble(lo_dr["WithTax"]) + Convert.ToDouble(lo_dr["ExcTax"]) + Convert.ToDouble(lo_dr["VatTax"])) == 0 ? 0 : Convert.ToDouble(Convert.ToDouble(lo_dr["WithTaxBF"]) + Convert.ToDouble(lo_dr["ExcTaxBF"]) + Convert.ToDouble(lo_dr["VATTaxBF"])) / (Convert.ToDouble(lo_dr["WithTax"]) + Convert.ToDouble(lo_dr["ExcTax"]) + Convert.ToDouble(lo_dr["VatTax"])) * 100).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8);
                    }

                    // Carry-forward, squaring and rebate sub-line in the same layout. Its rate
                    // columns read CarryforwARD, SquaringARD and OLTAmt, and it is built only when
                    // one of its six amounts is positive.
                    if (Convert.ToDouble(lo_dr["CarryforwAmt"]) > 0 || Convert.ToDouble(lo_dr["SquaringAmt"]) > 0 || Convert.ToDouble(lo_dr["ComRebAmt"]) > 0
                        || Convert.ToDouble(lo_dr["CarryForwardBF"]) > 0 || Convert.ToDouble(lo_dr["SquaringBF"]) > 0 || Convert.ToDouble(lo_dr["ComRebBF"]) > 0)
                    {
                        lcDataDetails = lcCpi12 + lcCondensemode + WriteSpool["Enable Italics"]
                                            + Convert.ToDouble(lo_dr["CarryforwAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["CarryForwardBF"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["CarryforwARD"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                                            + Convert.ToDouble(lo_dr["SquaringAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["SquaringBF"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["SquaringARD"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                                           + Convert.ToDouble(lo_dr["ComRebAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["ComRebBF"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["OLTAmt"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                                           + Convert.ToDouble(Convert.ToDouble(lo_dr["CarryforwAmt"]) + Convert.ToDouble(lo_dr["SquaringAmt"]) + Convert.ToDouble(lo_dr["ComRebAmt"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15)
                                           + Convert.ToDouble(Convert.ToDouble(lo_dr["CarryForwardBF"]) + Convert.ToDouble(lo_dr["SquaringBF"]) + Convert.ToDouble(lo_dr["ComRebBF"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)
                                           + ((Convert.ToDouble(lo_dr["CarryforwAmt"]) + Convert.ToDouble(lo_dr["SquaringAmt"]) + Convert.ToDouble(lo_dr["ComRebAmt"])) == 0 ? 0 : Convert.ToDouble(Convert.ToDouble(lo_dr["CarryForwardBF"]) + Convert.ToDouble(lo_dr["SquaringBF"]) + Convert.ToDouble(lo_dr["ComRebBF"])) / (Convert.ToDouble(lo_dr["CarryforwAmt"]) + Convert.ToDouble(lo_dr["SquaringAmt"]) + Convert.ToDouble(lo_dr["ComRebAmt"])) * 100).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8);
                    }






                    // A row without this sub-line gets the space(121) filler. When the text
                    // exists, every Enable Italics code is stripped out and a Disable Italics code
                    // is appended, so nothing left in the sub-line turns italics on. The buffer is
                    // then cleared so the next row starts empty.
                    if (lcDataDetail == "")
                        lcCreditBF = space(121);
                    else if (lcDataDetail != "")
                    {
                        lcCreditBF = lcDataDetail.Replace(WriteSpool["Enable Italics"], "") + WriteSpool["Disable Italics"];
                        lcDataDetail = "";

                    }

                    // The same conversion turns the carry-forward group into lcPreviuosMonthBF.
                    if (lcDataDetails == "")
                        lcPreviuosMonthBF = space(121);
                    else if (lcDataDetails != "")
                    {
                        lcPreviuosMonthBF = lcDataDetails.Replace(WriteSpool["Enable Italics"], "") + WriteSpool["Disable Italics"];
                        lcDataDetails = "";
                    }
                    // The same conversion turns the tax group into lcdebitBF.
                    if (lcDataDetail1 == "")
                        lcdebitBF = space(121);
                    else if (lcDataDetail1 != "")
                    {
                        lcdebitBF = lcDataDetail1.Replace(WriteSpool["Enable Italics"], "") + WriteSpool["Disable Italics"];
                        lcDataDetail1 = "";
                    }

                    // When tnPageskip is 1, the line and page counters restart before every row.
                    // The line count then only grows by the lines of a single row before the
                    // page-full check.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // Cleared for every row before any of the row's lines are written.
                    llBottomconfirmation = false;

                    // If the page is already full, the page is broken before this row. The foot
                    // line with the current totals is written, the page number goes up, and a new
                    // heading is printed with this row's code and description. The new heading
                    // zeroes tnDr and tnCr, so the totals restart on the new page.
                    if (lnPlineno >= lnPgbreak)
                    {
                        WritePageBreaks(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                        lnPageno = lnPageno + 1;
                        GetHeadingNew(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                    }

                    // Main-line percentage: the sum of CrBFAmt, WithTaxCharge and charge_wht_tax
                    // over the sum of TotBfAmt, PrevMonthBFAmt and ComAllocAmt, times 100.
                    // Example: 40 + 5 + 5 against 100 + 50 + 50 gives 50 / 200 * 100 = 25.00,
                    // printed as "   25.00" to fill 8 characters.
                    string lcTotal = (Convert.ToDouble(Convert.ToDouble(lo_dr["CrBFAmt"]) + Convert.ToDouble(lo_dr["WithTaxCharge"]) + Convert.ToDouble(lo_dr["charge_wht_tax"])) / (Convert.ToDouble(lo_dr["TotBfAmt"]) + Convert.ToDouble(lo_dr["PrevMonthBFAmt"]) + Convert.ToDouble(lo_dr["ComAllocAmt"])) * 100).ToString("0.00", CultureInfo.InvariantCulture)
                        .PadLeft(8).Substring(0, 8);

                    string lcxxTotal = string.Empty;
                    // When the debit-side sum is zero, the division yields infinity or NaN, and
                    // the cell prints 0.00 instead. The sub-line percentages also print 0.00
                    // when their current sum is zero.
                    if (lcTotal.Contains("Infinity") || lcTotal.Contains("NaN"))
                    {
                        // Convert.ToString of a string returns it unchanged, so this is the
                        // literal 0.00, padded to the same 8-character width as a normal
                        // percentage.
                        var percentage = Convert.ToString("0.00", CultureInfo.InvariantCulture);
                        lcxxTotal = percentage.PadLeft(8).Substring(0, 8);
                    }
                    else
                        lcxxTotal = lcTotal;


                    // Main line: TR_NO trimmed and cut to 10 characters, TR_DESC cut to 8, and one
                    // space. Then come three triplets in the same 15/12/8 layout as the sub-lines.
                    // It ends with the sum of TotBfAmt, PrevMonthBFAmt and ComAllocAmt, the sum of
                    // CrBFAmt, WithTaxCharge and charge_wht_tax, and the percentage. The printable
                    // text comes to 10 + 8 + 1 + 105 + 35 = 159 characters.
                    string lcPrintLineitem = lcCpi12 + lcCondensemode + lo_dr["TR_NO"].ToString().Trim().PadRight(10).Substring(0, 10) + lo_dr["TR_DESC"].ToString().Trim().PadRight(8).Substring(0, 8)
                       + " " + Convert.ToDouble(lo_dr["TotBfAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["CrBFAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["DrBFAmt"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                       + Convert.ToDouble(lo_dr["PrevMonthBFAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["WithTaxCharge"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["EXCISE_COM"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                       + Convert.ToDouble(lo_dr["ComAllocAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + Convert.ToDouble(lo_dr["charge_wht_tax"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + Convert.ToDouble(lo_dr["VAT_COM"]).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + WriteSpool["Disable Italics"]
                       + Convert.ToDouble(Convert.ToDouble(lo_dr["TotBfAmt"]) + Convert.ToDouble(lo_dr["PrevMonthBFAmt"]) + Convert.ToDouble(lo_dr["ComAllocAmt"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15)
                       + Convert.ToDouble(Convert.ToDouble(lo_dr["CrBFAmt"]) + Convert.ToDouble(lo_dr["WithTaxCharge"]) + Convert.ToDouble(lo_dr["charge_wht_tax"])).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + lcxxTotal + WriteSpool["Disable Italics"];

                    // Every line written adds one to lnPlineno and is followed by a page-full
                    // check. A row's main line and sub-lines can therefore be split across pages,
                    // with a fresh heading between them.
                    WritetoFile(lnSameLine, lcPrintLineitem);
                    lnPlineno = lnPlineno + 1;

                    if (lnPlineno >= lnPgbreak)
                    {
                        WritePageBreaks(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                        lnPageno = lnPageno + 1;
                        GetHeadingNew(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");

                    }



                    // Written whenever the string is not empty. After the conversion above, it
                    // holds either the sub-line or the space(121) filler.
                    if (lcCreditBF != "")
                    {
                        WritetoFile(lnSameLine, lcCreditBF);
                        lnPlineno = lnPlineno + 1;

                        if (lnPlineno >= lnPgbreak)
                        {
                            WritePageBreaks(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            GetHeadingNew(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                        }

                    }

                    // The tax sub-line follows the same write-then-check pattern as the one above.
                    if (lcdebitBF != "")
                    {
                        WritetoFile(lnSameLine, lcdebitBF);
                        lnPlineno++;

                        if (lnPlineno >= lnPgbreak)
                        {
                            WritePageBreaks(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            GetHeadingNew(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                        }

                    }

                    // The carry-forward sub-line comes last, followed by the same page-full check.
                    if (lcPreviuosMonthBF != "")
                    {
                        WritetoFile(lnSameLine, lcPreviuosMonthBF);
                        lnPlineno++;

                        if (lnPlineno >= lnPgbreak)
                        {

                            WritePageBreaks(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            GetHeadingNew(lo_dr["TR_NO"].ToString(), lo_dr["TR_DESC"].ToString(), "");
                        }

                    }

                    // All twelve current-side amounts of the row go into tnDr and all twelve
                    // brought-forward-side amounts go into tnCr. This happens whether or not the
                    // row's sub-lines were built, so negative amounts are counted too. Example: a
                    // row whose debit-side fields total 500 and credit-side fields total 120 adds
                    // 500 to tnDr and 120 to tnCr.
                    tnDr = tnDr + (Convert.ToDouble(lo_dr["TotBfAmt"]) + Convert.ToDouble(lo_dr["PrevMonthBFAmt"]) + Convert.ToDouble(lo_dr["ComAllocAmt"])
                                + Convert.ToDouble(lo_dr["ChargeAmt"]) + Convert.ToDouble(lo_dr["CommissionAmt"]) + Convert.ToDouble(lo_dr["ForfeitAmt"])
                                + Convert.ToDouble(lo_dr["WithTax"]) + Convert.ToDouble(lo_dr["ExcTax"]) + Convert.ToDouble(lo_dr["VatTax"])
                                + Convert.ToDouble(lo_dr["CarryforwAmt"]) + Convert.ToDouble(lo_dr["SquaringAmt"]) + Convert.ToDouble(lo_dr["ComRebAmt"]));
                    tnCr = tnCr + (Convert.ToDouble(lo_dr["CrBFAmt"]) + Convert.ToDouble(lo_dr["WithTaxCharge"]) + Convert.ToDouble(lo_dr["charge_wht_tax"])
                                + Convert.ToDouble(lo_dr["ChargeBFAmt"]) + Convert.ToDouble(lo_dr["CommissionBFAmt"]) + Convert.ToDouble(lo_dr["ForfeitBFAmt"])
                                + Convert.ToDouble(lo_dr["WithTaxBF"]) + Convert.ToDouble(lo_dr["ExcTaxBF"]) + Convert.ToDouble(lo_dr["VATTaxBF"])
                                + Convert.ToDouble(lo_dr["CarryForwardBF"]) + Convert.ToDouble(lo_dr["SquaringBF"]) + Convert.ToDouble(lo_dr["ComRebBF"]));
                }

                //detail summation

                lcPrintLine = "";
                // Copy footer: a rule, the running totals, then a closing rule. PadLeft(167) is
                // narrower than the 175 dashes, so it adds no padding. Because every heading
                // zeroes tnDr and tnCr, these totals only cover the rows printed since the last
                // heading.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 175).PadLeft(167));
                // tnDr is right-aligned in 147 characters after 11 spaces, and tnCr in the next
                // 13. WritePageBreaks builds the same line for page feet, so the two stay aligned.
                lcPrintLine = lcCpi12 + lcCondensemode + space(11) + tnDr.ToString("N2", CultureInfo.InvariantCulture).PadLeft(147) + tnCr.ToString("N2", CultureInfo.InvariantCulture).PadLeft(13);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 175).PadLeft(167) + lcCloseBoldTag);
            }

            // SW is flushed and closed once, after every copy has been written to it.
            SW.Flush();
            SW.Close();
        }



        /// <summary>
        /// Prints a page heading and restarts the line counter below it. It reads the inherited
        /// filter fields, tnOptionselect and the date range, not its own parameters, and it zeroes
        /// tnDr and tnCr on each call.
        /// </summary>
        private void GetHeadingNew(string tcClientcode, string tcClientName, string tcBrCode)
        {
            // Only an empty string becomes ALL; null and any other value are kept. These are
            // fields, so a code set to ALL stays ALL for every later heading.
            if (tcExchangecode == string.Empty) tcExchangecode = "ALL"; else tcExchangecode = tcExchangecode;
            if (tcBooktypecode == string.Empty) tcBooktypecode = "ALL"; else tcBooktypecode = tcBooktypecode;
            if (tcZonecode == string.Empty) tcZonecode = "ALL"; else tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty) tcRegioncode = "ALL"; else tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty) tcBranchcode = "ALL"; else tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty) tcProductcode = "ALL"; else tcProductcode = tcProductcode;

            // Maps tnOptionselect to a report number and title; for example, 14 gives Report#PD171
            // and EXCHANGE LEDGER. A value with no case leaves lcReportNo, lcReportnumber and
            // lcReportHeading as they were.
            switch (tnOptionselect)
            {
                case 79:
                    lcReportNo = "PD160";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "CLIENT LEDGER ";
                    break;
                case 14:
                    lcReportNo = "PD171";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "EXCHANGE LEDGER ";
                    break;
                case 24:
                    lcReportNo = "PD104";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "CASHIER LEDGER ";
                    break;
                case 20:
                    lcReportNo = "PD175";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "GLC GROUP LEDGER ";
                    break;
                case 29:
                    lcReportNo = "PD102";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "BOARD LEDGER ";
                    break;
                case 36:
                    lcReportNo = "PD174";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "BOOKTYPE LEDGER ";
                    break;
                case 37:
                    lcReportNo = "PD420";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "GLC PRODUCT LEDGER ";
                    break;
                case 4:
                    lcReportNo = "PD173";
                    lcReportnumber = "Report#" + lcReportNo;
                    lcReportHeading = "ACCOUNT LEDGER ";
                    break;
            }





            // The settlement range is added only when an exchange code was given, since an empty
            // code has just been turned into ALL.
            string lcaddl_fields1 = "";
            if (tcExchangecode != "ALL")
            {
                lcaddl_fields1 = " Settlement : FROM " + tnSettleFrom.ToString() + " TO " + tnSettleTo.ToString();
            }

            // No culture is passed to ToString, so the '/' in the date format becomes the current
            // culture's date separator.
            lcDateFrom = "FROM " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy")
                        + " Exchanges : " + tcExchangecode
                        + " Booktypes : " + tcBooktypecode
                        + " Zones : " + tcZonecode
                        + " Regions : " + tcRegioncode
                        + " Branches : " + tcBranchcode
                        + " Firm : " + tcFirmCode
                        + " Products : " + tcProductcode
                        + WriteSpool["Disable Italics"]
                        + lcaddl_fields1;

            // Band line over the column groups. The switch below appends the column header for the
            // report type, and an unlisted tnOptionselect adds no header.
            lcDataHeading = "                                                                                                 O P E N I N G     B A L A N C E            C R E D I T S           D E B I T S         C L O S I N G       B A L A N C E                                     ";
            // The cases differ only in the first two column titles and their spacing.
            switch (tnOptionselect)
            {
                case 4:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "Client Code     Client Name                                              Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 79:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "Client Code     Client Name                                      Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 14:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "Exchange Code   Exchange Name                                           Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 24:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "Cashier Code    Cashier Name                                             Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 20:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "GLC Group Code  GLC Group Name                                          Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 29:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "Board Code      Board Name                                               Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 36:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "BookType Code   BookType Name                                            Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
                case 37:
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "GLC Product Code GLC Product Name                                         Dr Unsettled O.B.    Dr SB   Total     Cr Unsettled O.B.   Cr SB   Total    Charge    Comm    Forfeit   COM ALK   Dr ALK     Cr ALK      Dr Unsettled C     Dr SB   Total     Cr Unsettled C     Cr SB   Total    VAT      Wht Tax       Stamp Duty      Withold   Unsettled Dr C     Dr SB      Total Dr    Unsettled Cr C     Cr SB    Total Cr   C.FWD    C.FWD    C.FWD      C.FWD   SQL PRFT     SQL Profit      COM Retention   COM RBT  CF      Comm RBT Retention    COM Retention      Total      %";
                    break;
            }

            // Zeroing here ties the running totals to the page, because every heading starts them
            // over.
            tnCr = 0;
            tnDr = 0;
            // 175 is the report width, which the footer rules and GetPageBreak also use.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, true, true, false, false);
            // The counter starts at 12 plus lnExtraline rather than 0, so a page holds lnPgbreak
            // minus that many body lines. For example, lnPgbreak 60 with lnExtraline 0 leaves 48.
            lnPlineno = 12 + lnExtraline;
        }


        /// <summary>
        /// Writes the foot of a full page: the running totals in the same positions as the copy
        /// footer, passed to GetPageBreak with width 175. It overwrites the shared lcPrintLine. In
        /// PrintBody, GetHeadingNew runs right after this call and zeroes the totals just printed.
        /// </summary>
        private void WritePageBreaks(string tcClientcode, string tcClientName, string tcBrCode)
        {
            lcPrintLine = lcCpi12 + lcCondensemode + space(11) + tnDr.ToString("N2", CultureInfo.InvariantCulture).PadLeft(147) + tnCr.ToString("N2", CultureInfo.InvariantCulture).PadLeft(13);

            GetPageBreak(lcPrintLine, 175, true);
        }
    }
}
