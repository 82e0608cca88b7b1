/*
 * Prints a fixed-width text summary of contract detail rows. Rows are grouped by exchange, book
 * type, settlement number and account name. Each group's amounts are sorted into buckets by
 * transaction type and sales-type text, and a block of labelled amount lines is written for the
 * group; grand-total lines over all groups follow. Every line goes through WritetoFile. After most
 * writes, the shared counter lnPlineno is compared with linesPerPage so PrintContractPage can
 * start a new page, receiving the last row read through the field scratchEntity.
 * CurrUserObj.FirmNumber picks one of three line layouts, and chktnGSTContract decides which
 * optional lines appear.
 */
using Model;
using Model.MainReport;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

public partial class CommonContractDosBelrorelPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Does nothing when isInitialized is true. Otherwise it writes one block per group, then
        /// grand totals, an amount-in-words line and rule lines. dataTable and dataSetSharecontract
        /// are only passed on to PrintContractPage at page breaks. An empty Details list gives no
        /// group blocks and leaves every total at zero. The sign-selected total lines are then
        /// skipped, while the unconditional total lines still print 0.00 in the HOGST and default
        /// layouts.
        /// </summary>
        private void WriteContractReport(System.Data.DataTable dataTable, List<CpmmonContractEntity> Details, DataSet dataSetSharecontract)
        {
            // The whole report sits inside this test, so a caller that has already set
            // isInitialized gets no output from this method.
            if (!this.isInitialized)
            {
                // Grand-total accumulators fed by the group loop. n1023 nets OtherAmt of both
                // signs, n1024 sums ReverseCharge, n1025 sums AssetIgst only when chktnGSTContract
                // is 0, n1026 sums AssetCgst, n1027 sums AssetUgst, and n1016 sums the nonzero
                // TotalAmt values. cgst, sgst, igst and ugst have no grand total.
                double n1023 = 0;
                double n1024 = 0;
                double n1025 = 0;
                double n1026 = 0;
                double n1016 = 0;
                double n1027 = 0;
                // GroupBy on an anonymous-type key compares the four fields by value and yields
                // keys in the order each first appears in Details. Group blocks therefore print in
                // input order. Only the keys are kept; each group's rows are fetched again below.
                var result = Details.GroupBy(x => new { x.Exchange, x.BookType, x.SettlementNumber, x.ACNAME }).Select(x => x.Key).ToList();
                var Output = result;
                foreach (var res in Output)
                {
                    // Refilters the full Details list for every key, so the work grows with the
                    // number of groups times the number of rows. Both lists get the same rows in
                    // the same order. DetailsNew drives the sums, and DetailsNewByTranType
                    // supplies the percentage rows further down.
                    List<CpmmonContractEntity> DetailsNew = Details.Where(x => x.Exchange == res.Exchange && x.BookType == res.BookType && x.SettlementNumber == res.SettlementNumber && x.ACNAME == res.ACNAME).ToList();
                    List<CpmmonContractEntity> DetailsNewByTranType = Details.Where(x => x.Exchange == res.Exchange && x.BookType == res.BookType && x.SettlementNumber == res.SettlementNumber && x.ACNAME == res.ACNAME).ToList();

                    // Per-group buckets, reset for every key. TotalAmt takes every row's
                    // NetTotslDueTo whatever its type. For example, rows with NetTotslDueTo 100
                    // and -40 give TotalAmt 60. The other buckets split the rows by TranType and
                    // EquSalesType.
                    double OtherAmt = 0.0;
                    double TotalAmt = 0.0;
                    double ReverseCharge = 0.0;
                    double AssetIgst = 0.0;
                    double AssetCgst = 0.0;
                    double AssetUgst = 0.0;
                    double cgst = 0.0;
                    double sgst = 0.0;
                    double igst = 0.0;
                    double ugst = 0.0;
                    // Rows are visited in Details order, so the last row of the group is the one
                    // left in scratchEntity when the group's lines start printing.
                    foreach (var Data in DetailsNew)
                    {
                        // This field is what every PrintContractPage call in this method receives.
                        // After the loop it still holds the last row of the last group, so page
                        // breaks during the grand totals pass that row along.
                        scratchEntity = Data;
                        TotalAmt += Convert.ToDouble(Data.NetTotslDueTo);
                        // Rows whose TranType equals this StringTable string exactly (ordinal,
                        // case-sensitive) are classified by EquSalesType. Every other row adds
                        // NetTotsl to OtherAmt instead.
                        if (Data.TranType == StringTable.GetString(372739))
                        {
                            // The else-if chain stops at the first array that has a string
                            // contained in EquSalesType. A row lands in one bucket at most, even
                            // when its text contains strings from several arrays, so the order of
                            // the tests decides overlaps. string.Contains is ordinal and
                            // case-sensitive. A row matching no array counts only toward TotalAmt.
                            // EquSalesType is bound as a method group, so it must be non-null for
                            // these rows.
                            if (new[] { StringTable.GetString(932779), StringTable.GetString(932798), StringTable.GetString(932817), StringTable.GetString(932836), StringTable.GetString(932855), StringTable.GetString(932874), StringTable.GetString(932893) }.Any(Data.EquSalesType.Contains))
                            {
                                // ReverseCharge and the three Asset buckets sum NPRINTNETVALUE,
                                // while cgst, sgst, igst and ugst sum NetTotsl. Keep this split in
                                // mind when moving a string between arrays.
                                ReverseCharge += Convert.ToDouble(Data.NPRINTNETVALUE);
                            }
                            else if (new[] { StringTable.GetString(932912), StringTable.GetString(932927) }.Any(Data.EquSalesType.Contains))
                            { cgst += Data.NetTotsl; }
                            else if (new[] { StringTable.GetString(932942), StringTable.GetString(932957) }.Any(Data.EquSalesType.Contains))
                            { sgst += Data.NetTotsl; }
                            else if (new[] { StringTable.GetString(932972), StringTable.GetString(932987) }.Any(Data.EquSalesType.Contains))
                            { igst += Data.NetTotsl; }
                            else if (new[] { StringTable.GetString(933002), StringTable.GetString(933017) }.Any(Data.EquSalesType.Contains))
                            { ugst += Data.NetTotsl; }
                            else if (new[] { StringTable.GetString(734555), StringTable.GetString(933032), StringTable.GetString(933049), StringTable.GetString(933066) }.Any(Data.EquSalesType.Contains))
                            {
                                // AssetIgst feeds the per-group and grand lines that are printed
                                // only when chktnGSTContract is 0.
                                AssetIgst += Convert.ToDouble(Data.NPRINTNETVALUE);
                            }
                            else if (new[] { StringTable.GetString(484786), StringTable.GetString(933087), StringTable.GetString(933108), StringTable.GetString(933129), StringTable.GetString(933150), StringTable.GetString(933171), StringTable.GetString(933188), StringTable.GetString(933207), StringTable.GetString(933228), StringTable.GetString(933249), StringTable.GetString(933268), StringTable.GetString(933289) }.Any(Data.EquSalesType.Contains))
                            {
                                // AssetCgst has the longest list of matching strings. A row
                                // reaches it only if none of the earlier arrays matched.
                                AssetCgst += Convert.ToDouble(Data.NPRINTNETVALUE);
                            }
                            else if (new[] { StringTable.GetString(734666), StringTable.GetString(933310), StringTable.GetString(933325), StringTable.GetString(933342), StringTable.GetString(933361) }.Any(Data.EquSalesType.Contains))
                            {
                                // Last test in the chain. EquSalesType text matching nothing up to
                                // here leaves the row out of every bucket except TotalAmt.
                                AssetUgst += Convert.ToDouble(Data.NPRINTNETVALUE);
                            }
                        }
                        else
                        {
                            // OtherAmt can go negative. Its sign later chooses between two labels,
                            // and a zero sum prints no line at all.
                            OtherAmt += Convert.ToDouble(Data.NetTotsl);
                        }
                    }
                    // Builds the group heading, trimming Exchange and BookType but not
                    // SettlementNumber. For Exchange " A ", BookType "B" and SettlementNumber 12,
                    // the text is "A,B 12". Both trimmed fields must be non-null.
                    string TrnNameAndNumber = string.Format("{0},{1} {2}", res.Exchange.Trim(), res.BookType.Trim(), res.SettlementNumber);
                    // The heading is indented by selectedIndex spaces, the same indent that the
                    // SALE-family layout uses for amount lines.
                    string trimmedheading = new string(' ', selectedIndex) + TrnNameAndNumber;
                    WritetoFile(1, trimmedheading);
                    // The page check after the heading runs only when tlOlereports is true. Every
                    // later check in this method is unconditional.
                    if (tlOlereports)
                    {
                        // The test is >=, so a count that has already passed linesPerPage still
                        // triggers a break.
                        if (lnPlineno >= linesPerPage)
                        {
                            PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                        }
                    }
                    // Positive and negative OtherAmt use different StringTable labels, in this
                    // branch and the next. A zero OtherAmt prints nothing and adds nothing to
                    // n1023.
                    if (OtherAmt > 0)
                    {
                        string otherLabel = StringTable.GetString(933407);
                        // Default-layout pad width is charsPerLine - label length - marginTop + 7.
                        // With it, marginTop spaces plus the label plus the padded amount span
                        // charsPerLine + 7 columns, unless the amount is wider than the pad. For
                        // example, charsPerLine 80, marginTop 5 and a 20-character label give a
                        // pad of 62 and an 87-column line.
                        int v1023 = charsPerLine - otherLabel.Length - marginTop + 7;
                        string v1023_1 = new string(' ', marginTop);
                        string v1023_2 = v1023_1 + otherLabel + OtherAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(v1023);
                        string Document;
                        Document = v1023_2;
                        n1023 += OtherAmt;
                        // SALE, SALEERP, HO and HOERP share one layout: selectedIndex spaces, the
                        // label padded right to pageIndex, then the amount padded left to 11. Zero
                        // amounts are not printed. For example, selectedIndex 4, pageIndex 30 and
                        // 1234.5 give "1,234.50" right-aligned in 11 columns, a 45-column line
                        // when the label fits in 30.
                        if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                        {
                            if (Convert.ToDouble(OtherAmt) != 0)
                            {
                                string v1023_3 = new string(' ', selectedIndex);
                                string n1020_2 = otherLabel.PadRight(pageIndex);
                                double number = Convert.ToDouble(OtherAmt);
                                // N2 with the invariant culture always uses comma group separators
                                // and a dot with two decimals, so column widths do not depend on
                                // the machine's culture.
                                string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                                WritetoFile(1, line);
                            }
                        }
                        else
                        {
                            // HOGST layout: indent of Convert.ToInt32(totalWeight) + 3 spaces.
                            // Inside this branch FirmNumber is HOGST, so the ternary always yields
                            // 188.
                            if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                            {
                                int n1020_1 = 1;
                                string v1023_3 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                // For this line the gap is 188 - (totalWeight + 3) - 22 - amount
                                // length - 7, with no label term. The line length therefore comes
                                // to 159 plus the label length, whatever totalWeight is. For
                                // example, a 20-character label gives 179 columns.
                                int n1020_3 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3) - 22;

                                // If the gap works out negative, new string throws
                                // ArgumentOutOfRangeException. That can happen with a large
                                // totalWeight or a long amount.
                                WritetoFile(n1020_1, v1023_3 + otherLabel + new string(' ', n1020_3 - OtherAmt.ToString("N2", CultureInfo.InvariantCulture).Length - 7) + OtherAmt.ToString("N2", CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                // Firm values outside the SALE family and HOGST get the
                                // default-layout line built above, which already includes the
                                // marginTop indent.
                                WritetoFile(1, Document);
                            }
                        }
                        // The same test follows each line that may have been written, so a full
                        // page is closed before the next group line.
                        if (lnPlineno >= linesPerPage)
                        {
                            PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                        }
                    }

                    // A negative OtherAmt prints a line only in the SALE-family layout. For HOGST
                    // and other firm values it is only added to n1023.
                    if (OtherAmt < 0)
                    {
                        string otherLabel = StringTable.GetString(933440);
                        if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                        {
                            if (Convert.ToDouble(OtherAmt) != 0)
                            {
                                string v1023_3 = new string(' ', selectedIndex);
                                string n1020_2 = otherLabel.PadRight(pageIndex);
                                double number = Convert.ToDouble(OtherAmt);
                                string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                                WritetoFile(1, line);
                            }
                        }
                        // n1023 nets positive and negative group amounts. For example, groups with
                        // 500 and -200 give 300, and the grand line after the loop picks its label
                        // by that net sign.
                        n1023 += OtherAmt;
                        if (lnPlineno >= linesPerPage)
                        {
                            PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                        }
                    }

                    // The ReverseCharge line is not gated by sign. HOGST and default layouts print
                    // it even at 0.00, while the SALE family skips zero.
                    string reverseLabel = StringTable.GetString(933475);
                    int n1028_1 = charsPerLine - reverseLabel.Length - marginTop + 7;
                    string n1028_2 = new string(' ', marginTop);
                    // n1028_3 holds only the label and the padded amount. The margin n1028_2 is
                    // put in front of it at the default-layout write below.
                    string n1028_3 = reverseLabel + ReverseCharge.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1028_1);
                    n1024 += ReverseCharge;
                    // n1024 has already been updated above this test, so the grand total includes
                    // ReverseCharge whether or not a line was printed.
                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(ReverseCharge) != 0)
                        {
                            string v1023_3 = new string(' ', selectedIndex);
                            string n1020_2 = reverseLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(ReverseCharge);
                            string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string v1023_3 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            // Standard HOGST right alignment: gap = 188 - (totalWeight + 3) -
                            // label length - amount length - 13. The line always ends at column
                            // 175, whatever the indent. For example, totalWeight 10, a
                            // 20-character label and "1,234.50" give indent 13 and gap 134, and 13
                            // + 20 + 134 + 8 = 175.
                            int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            string n1020_6 = new string(' ', n1020_5 - reverseLabel.Length - ReverseCharge.ToString("N2", CultureInfo.InvariantCulture).Length - 13);

                            WritetoFile(n1020_1, v1023_3 + reverseLabel + n1020_6 + ReverseCharge.ToString("N2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // Default layout: margin plus label plus amount, padded to
                            // charsPerLine + 7 columns in total.
                            WritetoFile(1, n1028_2 + n1028_3);
                        }
                    }
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }

                    // These lines appear only when chktnGSTContract is 0. AssetIgst is still
                    // summed in the loop, but it reaches n1025 only here.
                    if (chktnGSTContract == 0)
                    {
                        string tdsLabel = StringTable.GetString(933528);
                        string tdsText = StringTable.GetString(933603);
                        int n1007_1 = charsPerLine - tdsLabel.Length - marginTop + 7;
                        string n1007_2 = new string(' ', marginTop);
                        // The pad width is computed from tdsLabel's length, while tdsText is what
                        // the default and HOGST layouts print. The SALE-family layout prints
                        // tdsLabel instead. Changing either string moves the default line's right
                        // edge by their length difference.
                        string n1007_3 = n1007_2 + tdsText + AssetIgst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1007_1);
                        n1025 += AssetIgst;

                        // Only the SALE-family layout prints tdsLabel. The two layouts below print
                        // tdsText.
                        if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                        {
                            if (Convert.ToDouble(AssetIgst) != 0)
                            {
                                string v1023_3 = new string(' ', selectedIndex);
                                string n1020_2 = tdsLabel.PadRight(pageIndex);
                                double number = Convert.ToDouble(AssetIgst);
                                string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                                WritetoFile(1, line);
                            }
                        }
                        else
                        {
                            if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                            {
                                int n1020_1 = 1;
                                string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                                // The gap here subtracts tdsText's length, so this HOGST line
                                // still ends at column 175.
                                string n1020_6 = new string(' ', n1020_5 - tdsText.Length - AssetIgst.ToString("N2", CultureInfo.InvariantCulture).Length - 13);

                                WritetoFile(n1020_1, n1020_2 + tdsText + n1020_6 + AssetIgst.ToString("N2", CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                WritetoFile(1, n1007_3);
                            }
                        }
                        if (lnPlineno >= linesPerPage)
                        {
                            PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                        }
                    }

                    // The AssetCgst line prints for every group in either chktnGSTContract mode.
                    // Outside the SALE family, a zero value shows as 0.00.
                    string tcsLabel = StringTable.GetString(933680);
                    int n1005_1 = charsPerLine - tcsLabel.Length - marginTop + 7;
                    string n1005_2 = new string(' ', marginTop);
                    // This default-layout string is built before the layout choice, even though
                    // only one of the three branches uses it.
                    string n1005_3 = n1005_2 + tcsLabel + AssetCgst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1005_1);
                    n1026 += AssetCgst;

                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(AssetCgst) != 0)
                        {
                            string v1023_3 = new string(' ', selectedIndex);
                            string n1020_2 = tcsLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(AssetCgst);
                            string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            // Same 175-column right edge as the other HOGST lines. With
                            // totalWeight 0 the indent is 3 and the gap is 172 - label length -
                            // amount length - 13.
                            string n1020_6 = new string(' ', n1020_5 - tcsLabel.Length - AssetCgst.ToString("N2", CultureInfo.InvariantCulture).Length - 13);

                            WritetoFile(n1020_1, n1020_2 + tcsLabel + n1020_6 + AssetCgst.ToString("N2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            WritetoFile(1, n1005_3);
                        }
                    }
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }

                    // Same pattern for AssetUgst, which feeds n1027. It prints unconditionally
                    // except for zero values in the SALE family.
                    string transitLabel = StringTable.GetString(933737);
                    int n1010_1 = charsPerLine - transitLabel.Length - marginTop + 7;
                    string n1010_2 = new string(' ', marginTop);
                    string n1010_3 = n1010_2 + transitLabel + AssetUgst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1010_1);
                    n1027 += AssetUgst;
                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(AssetUgst) != 0)
                        {
                            string v1023_3 = new string(' ', selectedIndex);
                            string n1020_2 = transitLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(AssetUgst);
                            string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            string n1020_6 = new string(' ', n1020_5 - transitLabel.Length - AssetUgst.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                            WritetoFile(n1020_1, n1020_2 + transitLabel + n1020_6 + AssetUgst.ToString("N2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            WritetoFile(1, n1010_3);
                        }
                    }
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }

                    // Rate lines appear only when chktnGSTContract is 1. DetailsNewByTranType
                    // comes from ToList and each grouped key matched at least one row, so index 0
                    // is always present here.
                    if (chktnGSTContract == 1 && DetailsNewByTranType != null && DetailsNewByTranType.Count > 0)
                    {
                        // Each of the four rate lines is printed only when the group's first row
                        // has a nonzero percentage. The rate comes from that row alone, while the
                        // amount is the bucket sum over the whole group. A zero percentage hides
                        // the line even when the sum is not zero.
                        if (DetailsNewByTranType[0].CGSTPERCENT != 0)
                        {
                            // The label is a StringTable prefix, the rate in N2 and a suffix
                            // shared by all four rate lines. For CGSTPERCENT 9, the middle text is
                            // "9.00". The pad width follows the label length, so it changes with
                            // the number of digits in the rate.
                            string n1020_label = StringTable.GetString(933758) + DetailsNewByTranType[0].CGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + StringTable.GetString(933781);
                            int v1020 = charsPerLine - n1020_label.Length - marginTop + 7;
                            string n1020_1 = new string(' ', marginTop);
                            string n1020_6 = cgst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(v1020);
                            string ZeroCGST = n1020_1 + n1020_label + n1020_6;

                            // SALE-family layout again. Here the cgst sum decides whether the line
                            // prints, independently of the percentage test above.
                            if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                            {
                                if (Convert.ToDouble(cgst) != 0)
                                {
                                    string v1023_3 = new string(' ', selectedIndex);
                                    string n1020_2_1 = n1020_label.PadRight(pageIndex);
                                    double number = Convert.ToDouble(cgst);
                                    string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                    string line = v1023_3 + n1020_2_1 + v1023_4.PadLeft(11);
                                    WritetoFile(1, line);
                                }
                            }
                            else
                            {
                                if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                                {
                                    int n1020_11 = 1;
                                    string n1020_21 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                    int n1020_35 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                                    string n1020_36 = cgst.ToString("N2", CultureInfo.InvariantCulture);

                                    // HOGST end column is again 175. For example, a 25-character
                                    // label, amount "90.00" and totalWeight 7 give indent 10 and
                                    // gap 185 - 10 - 25 - 5 - 13 = 132, so 10 + 25 + 132 + 5 =
                                    // 172... ends at column 175 only because the 188 - 13 rule
                                    // holds: 188 - 10 - 25 - 5 - 13 = 135, and 10 + 25 + 135 + 5 =
                                    // 175.
                                    WritetoFile(n1020_11, n1020_21 + n1020_label + new string(' ', n1020_35 - n1020_label.Length - n1020_36.Length - 13) + n1020_36);
                                }
                                else
                                {
                                    // Default layout prints the bucket even when it is 0.00, as
                                    // long as the percentage is nonzero.
                                    WritetoFile(1, ZeroCGST);
                                }
                            }
                            if (lnPlineno >= linesPerPage)
                            {
                                PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                            }
                        }
                        // SGSTPERCENT controls the sgst line the same way.
                        if (DetailsNewByTranType[0].SGSTPERCENT != 0)
                        {
                            // Reuses the suffix string 933781, so all four rate labels end the
                            // same way.
                            string n1021_label = StringTable.GetString(933814) + DetailsNewByTranType[0].SGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + StringTable.GetString(933781);
                            int v1021 = charsPerLine - n1021_label.Length - marginTop + 7;
                            string n1021_1 = new string(' ', marginTop);
                            string n1021_6 = sgst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(v1021);
                            string ZeroSGST = n1021_1 + n1021_label + n1021_6;

                            if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                            {
                                if (Convert.ToDouble(sgst) != 0)
                                {
                                    string v1023_3 = new string(' ', selectedIndex);
                                    string n1020_2 = n1021_label.PadRight(pageIndex);
                                    double number = Convert.ToDouble(sgst);
                                    string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                    string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                                    WritetoFile(1, line);
                                }
                            }
                            else
                            {
                                if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                                {
                                    int n1020_1 = 1;
                                    string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                    int n1020_7 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                                    string n1020_8 = sgst.ToString("N2", CultureInfo.InvariantCulture);

                                    WritetoFile(n1020_1, n1020_2 + n1021_label + new string(' ', n1020_7 - n1021_label.Length - n1020_8.Length - 13) + n1020_8);
                                }
                                else
                                {
                                    WritetoFile(1, ZeroSGST);
                                }
                            }
                            if (lnPlineno >= linesPerPage)
                            {
                                PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                            }
                        }
                        // IGSTPERCENT controls the igst line. Any combination of the four rate
                        // lines can appear, depending on which first-row percentages are nonzero.
                        if (DetailsNewByTranType[0].IGSTPERCENT != 0)
                        {
                            string n1022_label = StringTable.GetString(933837) + DetailsNewByTranType[0].IGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + StringTable.GetString(933781);
                            int v1022 = charsPerLine - n1022_label.Length - marginTop + 7;
                            string n1022_1 = new string(' ', marginTop);
                            string n1022_6 = igst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(v1022);
                            string ZeroIGST = n1022_1 + n1022_label + n1022_6;

                            if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                            {
                                if (Convert.ToDouble(igst) != 0)
                                {
                                    string v1023_3 = new string(' ', selectedIndex);
                                    string n1020_2 = n1022_label.PadRight(pageIndex);
                                    double number = Convert.ToDouble(igst);
                                    string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                    string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                                    WritetoFile(1, line);
                                }
                            }
                            else
                            {
                                if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                                {
                                    int n1020_1 = 1;
                                    var n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                    var n1020_7 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                                    string n1020_8 = igst.ToString("N2", CultureInfo.InvariantCulture);

                                    WritetoFile(n1020_1, n1020_2 + n1022_label + new string(' ', n1020_7 - n1022_label.Length - n1020_8.Length - 13) + n1020_8);
                                }
                                else
                                {
                                    WritetoFile(1, ZeroIGST);
                                }
                            }
                            if (lnPlineno >= linesPerPage)
                            {
                                PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                            }
                        }
                        // UGSTPERCENT controls the ugst line. The locals reuse names from the IGST
                        // block, but each is scoped to its own if block.
                        if (DetailsNewByTranType[0].UGSTPERCENT != 0)
                        {
                            string n1023_label = StringTable.GetString(933860) + DetailsNewByTranType[0].UGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + StringTable.GetString(933781);
                            int v1023 = charsPerLine - n1023_label.Length - marginTop + 7;
                            string n1022_1 = new string(' ', marginTop);
                            string n1022_6 = ugst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(v1023);
                            string ZeroUGST = n1022_1 + n1023_label + n1022_6;

                            if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                            {
                                if (Convert.ToDouble(ugst) != 0)
                                {
                                    string v1023_3 = new string(' ', selectedIndex);
                                    string n1020_2 = n1023_label.PadRight(pageIndex);
                                    double number = Convert.ToDouble(ugst);
                                    string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                    string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                                    WritetoFile(1, line);
                                }
                            }
                            else
                            {
                                if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                                {
                                    int n1020_1 = 1;
                                    string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                    int n1020_7 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                                    string n1020_8 = ugst.ToString("N2", CultureInfo.InvariantCulture);

                                    WritetoFile(n1020_1, n1020_2 + n1023_label + new string(' ', n1020_7 - n1023_label.Length - n1020_8.Length - 13) + n1020_8);
                                }
                                else
                                {
                                    WritetoFile(1, ZeroUGST);
                                }
                            }

                            // This check sits inside the UGSTPERCENT block, so it runs only when
                            // that line was considered.
                            if (lnPlineno >= linesPerPage)
                            {
                                PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                            }
                        }
                    }

                    // The sign of TotalAmt picks the label. A zero total prints nothing and adds
                    // nothing to n1016. TotalAmt sums NetTotslDueTo, a different field from those
                    // summed into the buckets above, so it need not equal their sum.
                    if (TotalAmt < 0)
                    {
                        string totalLabel = StringTable.GetString(933883);
                        int n1999_1 = charsPerLine - totalLabel.Length - marginTop + 7;
                        string n1999_2 = new string(' ', marginTop);
                        string n1999_3 = n1999_2 + totalLabel + TotalAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1999_1);
                        // Only nonzero group totals reach n1016, but adding zero would not change
                        // it either.
                        n1016 += TotalAmt;

                        if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                        {
                            if (Convert.ToDouble(TotalAmt) != 0)
                            {
                                string v1023_3_1 = new string(' ', selectedIndex);
                                string n1020_2 = totalLabel.PadRight(pageIndex);
                                double number = Convert.ToDouble(TotalAmt);
                                string v1023_4_1 = number.ToString("N2", CultureInfo.InvariantCulture);
                                string line = v1023_3_1 + n1020_2 + v1023_4_1.PadLeft(11);
                                WritetoFile(1, line);
                            }
                        }
                        else
                        {
                            if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                            {
                                int n1020_1 = 1;
                                string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                                string n1020_310 = TotalAmt.ToString("N2", CultureInfo.InvariantCulture);
                                int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                                // HOGST gap for the total line, using the same 188 - 13 rule, so
                                // the amount ends at column 175.
                                string n1020_6 = new string(' ', n1020_5 - totalLabel.Length - n1020_310.Length - 13);
                                WritetoFile(n1020_1, n1020_2 + totalLabel + n1020_6 + n1020_310);
                            }
                            else
                            {
                                WritetoFile(1, n1999_3);
                            }
                        }
                    }
                    else if (TotalAmt > 0)
                    {
                        // Positive totals use a separate StringTable label in the default and
                        // SALE-family layouts.
                        string totalLabel = StringTable.GetString(933961);
                        int nposTotalAmt_1 = charsPerLine - totalLabel.Length - marginTop + 7;
                        string nposTotalAmt_2 = new string(' ', marginTop);
                        string nposTotalAmt_3 = nposTotalAmt_2 + totalLabel + TotalAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(nposTotalAmt_1);
                        n1016 += TotalAmt;
                        if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                        {
                            if (Convert.ToDouble(TotalAmt) != 0)
                            {
                                string Special_1 = new string(' ', selectedIndex);
                                string Special_2 = totalLabel.PadRight(pageIndex);
                                double number = Convert.ToDouble(TotalAmt);
                                string Special_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                                string line = Special_1 + Special_2 + Special_4.PadLeft(11);
                                WritetoFile(1, line);
                            }
                        }
                        else
                        {
                            if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                            {
                                // For a positive total, the HOGST layout prints string 933883, the
                                // label that the negative-total branch uses. The other two layouts
                                // print 933961.
                                string hogstLabel = StringTable.GetString(933883);
                                // In this branch FirmNumber is HOGST, so v1023_3_1 is 188 and
                                // v1023_4_1 is the indent. The gap formula then matches the other
                                // HOGST lines and ends at column 175.
                                var v1023_3_1 = CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231;
                                var v1023_4_1 = (Convert.ToInt32(totalWeight) + 3);
                                int HOGST_1 = 1;
                                string HOGSTT_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);

                                string HOGSTT_5 = new string(' ', (v1023_3_1 - v1023_4_1) - hogstLabel.Length - TotalAmt.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                                WritetoFile(HOGST_1, HOGSTT_2 + hogstLabel + HOGSTT_5 + TotalAmt.ToString("N2", CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                WritetoFile(1, nposTotalAmt_3);
                            }
                        }
                    }
                    // A single page check covers whichever total line was written. When TotalAmt
                    // is zero it checks a count that this block did not change.
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }
                    // The settingKey text is written once after each group's block. It comes after
                    // the page check, so it may be the first line of a new page.
                    WritetoFile(1, settingKey);
                }

                // The grand line for n1023 comes after all groups. The label is chosen by sign,
                // and a net of zero prints nothing, even when individual groups printed OtherAmt
                // lines.
                if (n1023 > 0)
                {
                    string grandLabel = StringTable.GetString(934051);
                    int n1015_1 = charsPerLine - grandLabel.Length - marginTop + 7;
                    string n1015_2 = new string(' ', marginTop);
                    string n1015_3 = n1015_2 + grandLabel + n1023.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1015_1);

                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        // n1023 is already known to be positive in this branch, so the SALE-family
                        // line always prints.
                        if (Convert.ToDouble(n1023) != 0)
                        {
                            string v1023_3 = new string(' ', selectedIndex);
                            string n1020_2 = grandLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(n1023);
                            string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            // HOGST alignment again. An amount of "300.00" (6 characters) with
                            // totalWeight 10 and a 15-character label gives a gap of 175 - 13 - 15
                            // - 6 = 141.
                            string n1020_6 = new string(' ', n1020_5 - grandLabel.Length - n1023.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                            WritetoFile(n1020_1, n1020_2 + grandLabel + n1020_6 + n1023.ToString("N2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            WritetoFile(1, n1015_3);
                        }
                    }
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }
                }
                else if (n1023 < 0)
                {
                    // Negative net uses its own label. The amount keeps its minus sign, for
                    // example "-1,250.00".
                    string grandLabel = StringTable.GetString(934145);
                    int n1015_1 = charsPerLine - grandLabel.Length - marginTop + 7;
                    string n1015_2 = new string(' ', marginTop);
                    string n1015_3 = n1015_2 + grandLabel + n1023.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1015_1);

                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(n1023) != 0)
                        {
                            string v1023_3 = new string(' ', selectedIndex);
                            string n1020_2 = grandLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(n1023);
                            string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            string n1020_6 = new string(' ', n1020_5 - grandLabel.Length - n1023.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                            WritetoFile(n1020_1, n1020_2 + grandLabel + n1020_6 + n1023.ToString("N2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            WritetoFile(1, n1015_3);
                        }
                    }
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }
                }

                // The n1024 grand line has no sign test. It prints even at zero in the HOGST and
                // default layouts, but not in the SALE family.
                string n1024Label = StringTable.GetString(934192);
                int n1030_1 = charsPerLine - n1024Label.Length - marginTop + 7;
                string n1030_2 = new string(' ', marginTop);
                // n1024 can be negative if NPRINTNETVALUE values are negative; the format then
                // shows a leading minus inside the padded field.
                string n1030_3 = n1030_2 + n1024Label + n1024.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1030_1);
                if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                {
                    if (Convert.ToDouble(n1024) != 0)
                    {
                        string v1023_3 = new string(' ', selectedIndex);
                        string n1020_2 = n1024Label.PadRight(pageIndex);
                        double number = Convert.ToDouble(n1024);
                        string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                        string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                        WritetoFile(1, line);
                    }
                }
                else
                {
                    if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                    {
                        int n1020_1 = 1;
                        string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                        int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                        string n1020_6 = new string(' ', n1020_5 - n1024Label.Length - n1024.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                        WritetoFile(n1020_1, n1020_2 + n1024Label + n1020_6 + n1024.ToString("N2", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        WritetoFile(1, n1030_3);
                    }
                }
                if (lnPlineno >= linesPerPage)
                {
                    PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                }

                // The n1025 grand line shares the chktnGSTContract == 0 gate with the per-group
                // AssetIgst lines, so n1025 is zero whenever this is skipped.
                if (chktnGSTContract == 0)
                {
                    string n1025Label = StringTable.GetString(934241);
                    int n1007_1 = charsPerLine - n1025Label.Length - marginTop + 7;
                    string n1007_2 = new string(' ', marginTop);
                    string n1007_3 = n1007_2 + n1025Label + n1025.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1007_1);
                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(n1025) != 0)
                        {
                            string v1023_3 = new string(' ', selectedIndex);
                            string n1020_2 = n1025Label.PadRight(pageIndex);
                            double number = Convert.ToDouble(n1025);
                            string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            string n1020_6 = new string(' ', n1020_5 - n1025Label.Length - n1025.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                            WritetoFile(n1020_1, n1020_2 + n1025Label + n1020_6 + n1025.ToString("N2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            WritetoFile(1, n1007_3);
                        }
                    }
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }
                }

                // Grand AssetCgst line, unconditional apart from the SALE family's zero skip.
                string n1026Label = StringTable.GetString(934280);
                int n1031_1 = charsPerLine - n1026Label.Length - marginTop + 7;
                string n1031_2 = new string(' ', marginTop);
                string n1031_3 = n1031_2 + n1026Label + n1026.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1031_1);
                if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                {
                    if (Convert.ToDouble(n1026) != 0)
                    {
                        string v1023_3 = new string(' ', selectedIndex);
                        string n1020_2 = n1026Label.PadRight(pageIndex);
                        double number = Convert.ToDouble(n1026);
                        string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                        string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                        WritetoFile(1, line);
                    }
                }
                else
                {
                    if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                    {
                        int n1020_1 = 1;
                        string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                        int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                        string n1020_6 = new string(' ', n1020_5 - n1026Label.Length - n1026.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                        WritetoFile(n1020_1, n1020_2 + n1026Label + n1020_6 + n1026.ToString("N2", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        WritetoFile(1, n1031_3);
                    }
                }
                if (lnPlineno >= linesPerPage)
                {
                    PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                }

                // Grand AssetUgst line, built like the n1026 one.
                string n1027Label = StringTable.GetString(934349);
                int n1032_1 = charsPerLine - n1027Label.Length - marginTop + 7;
                string n1032_2 = new string(' ', marginTop);
                string n1032_3 = n1032_2 + n1027Label + n1027.ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1032_1);
                if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                {
                    if (Convert.ToDouble(n1027) != 0)
                    {
                        string v1023_3 = new string(' ', selectedIndex);
                        string n1020_2 = n1027Label.PadRight(pageIndex);
                        double number = Convert.ToDouble(n1027);
                        string v1023_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                        string line = v1023_3 + n1020_2 + v1023_4.PadLeft(11);
                        WritetoFile(1, line);
                    }
                }
                else
                {
                    if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                    {
                        int n1020_1 = 1;
                        string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                        // Here the label length is subtracted from the width before the gap is
                        // taken. The result is the same 175-column end as lines that subtract it
                        // inside the gap.
                        int n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3) - n1027Label.Length;
                        string n1020_6 = new string(' ', n1020_5 - n1027.ToString("N2", CultureInfo.InvariantCulture).Length - 13);
                        WritetoFile(n1020_1, n1020_2 + n1027Label + n1020_6 + n1027.ToString("N2", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        WritetoFile(1, n1032_3);
                    }
                }
                if (lnPlineno >= linesPerPage)
                {
                    PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                }

                // Grand total of the group TotalAmt values. The label is chosen by sign, and zero
                // prints nothing.
                if (n1016 < 0)
                {
                    string grandTotalLabel = StringTable.GetString(934382);
                    int n1015_1 = charsPerLine - grandTotalLabel.Length - marginTop + 7;
                    string n1015_2 = new string(' ', marginTop);
                    // The default layout adds offsetY to n1016 before printing, while the
                    // SALE-family and HOGST lines print n1016 alone. For example, n1016 -300 with
                    // offsetY 0.5 shows -299.50 only in the default layout.
                    string n1015_3 = n1015_2 + grandTotalLabel + (n1016 + offsetY).ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1015_1);

                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(n1016) != 0)
                        {
                            string Special_1 = new string(' ', selectedIndex);
                            string Special_2 = grandTotalLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(n1016);
                            string Special_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = Special_1 + Special_2 + Special_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            string n1020_31010 = n1016.ToString("N2", CultureInfo.InvariantCulture);
                            // The label length is taken off up front, as in the n1027 HOGST line,
                            // keeping the 175 end column.
                            var n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3) - grandTotalLabel.Length;
                            string n1020_6 = new string(' ', n1020_5 - n1020_31010.Length - 13);
                            WritetoFile(n1020_1, n1020_2 + grandTotalLabel + n1020_6 + n1020_31010);
                        }
                        else
                        {
                            WritetoFile(1, n1015_3);
                        }
                    }
                }
                else if (n1016 > 0)
                {
                    string grandTotalLabel = StringTable.GetString(934431);
                    int n1015_1 = charsPerLine - grandTotalLabel.Length - marginTop + 7;
                    string n1015_2 = new string(' ', marginTop);
                    // The positive branch also adds offsetY in the default layout only.
                    string n1015_3 = n1015_2 + grandTotalLabel + (n1016 + offsetY).ToString("N2", CultureInfo.InvariantCulture).PadLeft(n1015_1);

                    if (CurrUserObj.FirmNumber.ToString() == "SALE" || CurrUserObj.FirmNumber.ToString() == "SALEERP" || CurrUserObj.FirmNumber.ToString() == "HO" || CurrUserObj.FirmNumber.ToString() == "HOERP")
                    {
                        if (Convert.ToDouble(n1016) != 0)
                        {
                            string Special_1 = new string(' ', selectedIndex);
                            string Special_2 = grandTotalLabel.PadRight(pageIndex);
                            double number = Convert.ToDouble(n1016);
                            string Special_4 = number.ToString("N2", CultureInfo.InvariantCulture);
                            string line = Special_1 + Special_2 + Special_4.PadLeft(11);
                            WritetoFile(1, line);
                        }
                    }
                    else
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "HOGST")
                        {
                            int n1020_1 = 1;
                            string n1020_2 = new string(' ', Convert.ToInt32(totalWeight) + 3);
                            string n1020_31010 = n1016.ToString("N2", CultureInfo.InvariantCulture);
                            var n1020_5 = (CurrUserObj.FirmNumber.ToString() == "HOGST" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                            string n1020_6 = new string(' ', n1020_5 - grandTotalLabel.Length - n1020_31010.Length - 13);
                            WritetoFile(n1020_1, n1020_2 + grandTotalLabel + n1020_6 + n1020_31010);
                        }
                        else
                        {
                            WritetoFile(1, n1015_3);
                        }
                    }
                }
                // One page check after the grand-total line, whichever sign was printed.
                if (lnPlineno >= linesPerPage)
                {
                    PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                }

                // Writes the grand total n1016 in words through GetNoInWords and stores the text
                // in the field faxNumberText. offsetY is not included in the amount converted to
                // words.
                if (!string.IsNullOrWhiteSpace(n1016.ToString()))
                {
                    faxNumberText = new string(' ', 24) + "In Words " + GetNoInWords(Convert.ToDouble(n1016));
                    // PadLeft(marginTop) adds spaces only when marginTop is larger than the text
                    // length. The text is already at least 33 characters: 24 spaces plus the
                    // nine-character "In Words " prefix.
                    WritetoFile(1, faxNumberText.PadLeft(marginTop));
                    if (lnPlineno >= linesPerPage)
                    {
                        PrintContractPage(dataTable, scratchEntity, dataSetSharecontract);
                    }
                }
                // The shorter dash line is written only when chktnGSTContract is 0. The 80-dash
                // line below is always written.
                if (chktnGSTContract == 0)
                {
                    string n1017_1 = "--------------------------------------------------------";
                    WritetoFile(1, n1017_1);
                }

                string n1019_1 = "--------------------------------------------------------------------------------";
                WritetoFile(1, n1019_1);
                // Unless lnPlineno equals linesPerPage exactly, settingKey is written three times
                // (i = 0, 1, 2). A count already past linesPerPage still gets the three lines, and
                // no page check follows them.
                if (!(lnPlineno == linesPerPage))
                {
                    for (int i = 0; i <= 2; i++)
                    {
                        WritetoFile(1, settingKey);
                    }
                }
            }
        }
    }
}
