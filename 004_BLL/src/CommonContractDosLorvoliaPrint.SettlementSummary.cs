/*
 * Prints a plain-text settlement summary from a list of contract records, writing every line
 * through WritetoFile with the argument 1. Records are grouped by exchange, book type, settlement
 * number and brokerage rate. For each group the code sums brokerage, net due and several charge
 * buckets chosen by ScripCode, writes a dashed section header and one fixed-width line per amount,
 * and adds each bucket into running totals. After all groups it writes the totals for all
 * settlements, a grand total that includes amountValue21, the same amount in words, an optional
 * note and a closing line. After most lines it checks lnPlineno against countValue21 and, when
 * that is reached, calls WriteContractDetail with currentEntity, which the record loop sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model.MainReport;

public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Amounts come from totalRecords alone; totalAddimpCas and dstotaladdupcas are only passed
        /// on to WriteContractDetail. totalRecords must not be null when flagValue01 is false,
        /// because GroupBy is called on it.
        /// </summary>
        private void PrintContractReport(DataTable totalAddimpCas, List<CpmmonContractEntity> totalRecords, DataSet dstotaladdupcas)
        {
            // When flagValue01 is true, nothing is printed and no state changes.
            if (!flagValue01)
            {
                // Group records by exchange, book type, settlement number and brokerage rate
                var groupedRecords = totalRecords.GroupBy(x => new
                {
                    x.Exchange,
                    x.BookType,
                    x.SettlementNumber,
                    x.BrokerageRate
                }).Select(g => g.Key);

                // Initialize counters
                double TotalCharges = 0.0;
                // Sum of each group's net due. It feeds both the Grand-Total line and the amount
                // in words.
                double TotalWoCharges = 0.0;
                double TotalContractServiceTax = 0.0;
                double TotalSebiTurnoverCharges = 0.0;
                double TotalOtherCharges = 0.0;
                double TotalMiscCharges = 0.0;
                // Each width is the distance between two column positions held in the countValue
                // fields, except the first, which starts from amountWidth. For example,
                // countValue10 = 60 and countValue09 = 48 give lcnValLenNoDec = 12. A negative
                // width makes PadLeft throw, so each pair must be in increasing order.
                int lcnValLenDec = amountWidth - countValue15;
                int lcnValLenNoDec = countValue10 - countValue09;
                int lcnFilleflen = countValue11 - countValue10;
                int lcnLenVchdt = countValue13 - countValue11;
                int lcnLenDrcr = countValue14 - countValue13;
                // Worked case: countValue15 = 40 and countValue08 = 5 give 40 - 30 - 5 = 5. With
                // countValue15 = 30 the first form is -5, so the fallback 30 - 5 = 25 is used
                // instead.
                int lcnVchdt = countValue15 - 30 - countValue08 < 0 ? countValue15 - countValue08 : countValue15 - 30 - countValue08;
                // With countValue14 = 150, each amount is right-aligned in a 47-character field
                // that ends the line.
                int lcnLenNarr = 197 - countValue14;
                string lcstring;
                string lcsettno;

                // GroupBy keeps keys in order of first appearance, so sections print in that
                // order. An empty totalRecords skips this loop, and only the totals block runs,
                // with every sum at zero.
                foreach (var key in groupedRecords)
                {
                    // Each pass rescans the whole list. The key came from these same records, so
                    // this list always has at least one entry and currentEntity is always set for
                    // the group.
                    List<CpmmonContractEntity> records = totalRecords.Where(x => x.Exchange == key.Exchange && x.BookType == key.BookType && x.SettlementNumber == key.SettlementNumber && x.BrokerageRate == key.BrokerageRate).ToList();
                    // This filter leaves out brokerage rate, so the GST percentages read below
                    // come from the first record of the whole settlement. That record may carry a
                    // different brokerage rate than this group.
                    List<CpmmonContractEntity> taxRecords = totalRecords.Where(x => x.Exchange == key.Exchange && x.BookType == key.BookType && x.SettlementNumber == key.SettlementNumber).ToList();
                    double lcBrokerage = 0.0;
                    double lcNetDue = 0.0;
                    double lcServTax = 0.0;
                    double lcSebTnchg = 0.0;
                    double lcOtherCharges = 0.0;
                    double lcMiscCharges = 0.0;
                    double lcCGst = 0.0;
                    double lcSGst = 0.0;
                    double lcIGst = 0.0;
                    double lcUGst = 0.0;

                    // Each record adds to lcNetDue and to at most one other bucket.
                    foreach (var entity in records)
                    {
                        // Shared with the WriteContractDetail calls. After the loop it holds the
                        // group's last record, and the final totals block passes the last record
                        // of the last group.
                        currentEntity = entity;
                        // Net due takes every record, charge rows included, while the buckets
                        // below split rows by type.
                        lcNetDue += Convert.ToDouble(entity.NetTotslDueTo);
                        // Rows with TranType CODE_T are charge rows sorted by ScripCode. A CODE_T
                        // row whose code is in none of the lists reaches only lcNetDue. Every
                        // other row counts as brokerage.
                        if (entity.TranType == "CODE_T")
                        {
                            if (new[] { "CODE_A1", "CODE_A2", "CODE_A3", "CODE_A4", "CODE_A5", "CODE_A6", "CODE_A7" }.Any(code => entity.ScripCode == code))
                            {
                                lcServTax += Convert.ToDouble(entity.NPRINTNETVALUE);
                            }
                            else if (new[] { "CODE_B1", "CODE_B2" }.Any(code => entity.ScripCode == code))
                            {
                                lcCGst += entity.NetTotsl;
                            }
                            else if (new[] { "CODE_C1", "CODE_C2" }.Any(code => entity.ScripCode == code))
                            {
                                lcSGst += entity.NetTotsl;
                            }
                            else if (new[] { "CODE_D1", "CODE_D2" }.Any(code => entity.ScripCode == code))
                            {
                                lcIGst += entity.NetTotsl;
                            }
                            else if (new[] { "CODE_E1", "CODE_E2" }.Any(code => entity.ScripCode == code))
                            {
                                lcUGst += entity.NetTotsl;
                            }
                            else if (new[] { "CODE_F1", "CODE_F2", "CODE_F3", "CODE_F4" }.Any(code => entity.ScripCode == code))
                            {
                                lcSebTnchg += Convert.ToDouble(entity.NPRINTNETVALUE);
                            }
                            else if (new[] { "CODE_G1", "CODE_G2", "CODE_G3", "CODE_G4", "CODE_G5", "CODE_G6", "CODE_G7", "CODE_G8", "CODE_G9", "CODE_G10", "CODE_G11", "CODE_G12" }.Any(code => entity.ScripCode == code))
                            {
                                lcOtherCharges += Convert.ToDouble(entity.NPRINTNETVALUE);
                            }
                            else if (new[] { "CODE_H1", "CODE_H2", "CODE_H3", "CODE_H4", "CODE_H5" }.Any(code => entity.ScripCode == code))
                            {
                                lcMiscCharges += Convert.ToDouble(entity.NPRINTNETVALUE);
                            }
                        }
                        else
                        {
                            // Brokerage is the sum of NetTotsl over all non-CODE_T rows in the
                            // group.
                            lcBrokerage += Convert.ToDouble(entity.NetTotsl);
                        }
                    }

                    // Exchange and BookType are trimmed, so a null value in either throws here.
                    // The settlement number is printed as it is.
                    string lcsharp1 = string.Format("---------------------------------------------{0}-{1}-{2}------------------------------", key.Exchange.Trim(), key.BookType.Trim(), key.SettlementNumber);
                    // countValue01 sets the left margin used by every summary line of the report.
                    string writeToFileString2 = string.Concat(" ".PadLeft(countValue01), lcsharp1);
                    WritetoFile(1, writeToFileString2);
                    // Only this first check also needs tlOlereports; every later check tests
                    // lnPlineno alone. The method never assigns lnPlineno, so each check reads the
                    // value left by the calls before it.
                    if (tlOlereports && lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }

                    // A zero brokerage writes no line and adds nothing to TotalCharges. Positive
                    // and negative sums produce the same line through the two branches.
                    if (lcBrokerage > 0)
                    {
                        TotalCharges += lcBrokerage;
                        // Every amount row has this layout: the margin, a label forced to exactly
                        // 30 characters by PadRight then Substring, blank fields of the computed
                        // widths with itemText in the lcnValLenNoDec field, then the amount in
                        // invariant N2 format right-aligned in lcnLenNarr. For example, 1234.5
                        // prints as 1,234.50.
                        lcsettno = " ".PadLeft(countValue01) + "  TotalBrokerage".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcBrokerage.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                        WritetoFile(1, lcsettno);
                        if (lnPlineno >= countValue21)
                        {
                            WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                        }
                    }

                    if (lcBrokerage < 0)
                    {
                        TotalCharges += lcBrokerage;
                        lcsettno = " ".PadLeft(countValue01) + "  TotalBrokerage".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcBrokerage.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                        WritetoFile(1, lcsettno);
                        if (lnPlineno >= countValue21)
                        {
                            WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                        }
                    }

                    TotalContractServiceTax += lcServTax;
                    // The service-tax line is written for every group, even when its sum is zero.
                    // The 18.00% in the label is fixed text and takes no part in any calculation.
                    string lcsettno01 = " ".PadLeft(countValue01) + "  NChkNServTax  @ 18.00%".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcServTax.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcsettno01);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }

                    // The SEBI line needs chktnGSTContract to be 0, while the GST lines further
                    // down need it to be 1. Any other value prints neither.
                    if (chktnGSTContract == 0)
                    {
                        TotalSebiTurnoverCharges += lcSebTnchg;
                        string lcsettno011 = " ".PadLeft(countValue01) + "  NChkSebTnchg @ 0.0006022%".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcSebTnchg.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                        WritetoFile(1, lcsettno011);
                        if (lnPlineno >= countValue21)
                        {
                            WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                        }
                    }

                    TotalOtherCharges += lcOtherCharges;
                    // Like service tax, the other-charges and misc-charges lines print for every
                    // group, even when their sums are zero.
                    string lcsettno02 = " ".PadLeft(countValue01) + "  OtherCharges".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcOtherCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcsettno02);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }

                    TotalMiscCharges += lcMiscCharges;
                    string lcsettno03 = " ".PadLeft(countValue01) + "  MiscCharges".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcMiscCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcsettno03);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }

                    // taxRecords contains the group's own records, so it is non-empty here. Each
                    // GST line prints only when the first record's matching percent is non-zero,
                    // and the amount shown is the bucket summed from records.
                    if (chktnGSTContract == 1 && taxRecords != null && taxRecords.Count > 0)
                    {
                        if (!(taxRecords[0].CGSTPERCENT == 0))
                        {
                            // The label here is a 20-character prefix plus a 30-character piece.
                            // For example, CGSTPERCENT 9 gives "9.00 on Original Amount", padded
                            // to 30. That makes the label part 50 characters, so the amount field
                            // starts 20 characters further right than on the other rows.
                            lcsettno = " ".PadLeft(countValue01) + "  C.GST-NContract @ " + (taxRecords[0].CGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + " on Original Amount").PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcCGst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                            WritetoFile(1, lcsettno);
                            if (lnPlineno >= countValue21)
                            {
                                WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                            }
                        }

                        if (!(taxRecords[0].SGSTPERCENT == 0))
                        {
                            lcsettno = " ".PadLeft(countValue01) + "  S.GST-NContract @ " + (taxRecords[0].SGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + " on Original Amount").PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcSGst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                            WritetoFile(1, lcsettno);
                            if (lnPlineno >= countValue21)
                            {
                                WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                            }
                        }

                        if (!(taxRecords[0].IGSTPERCENT == 0))
                        {
                            // This row subtracts that overhang: the prefix of 20 plus 30 is 50,
                            // minus 30 gives 20. The amount field is therefore lcnLenNarr - 20,
                            // and its right edge lines up with the non-GST rows, unlike the C, S
                            // and U GST rows.
                            lcsettno = " ".PadLeft(countValue01) + "  I.GST-NContract @ " + (taxRecords[0].IGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + " on Original Amount").PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcIGst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr - (("  I.GST-NContract @ " + (taxRecords[0].IGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + " on Original Amount").PadRight(30, ' ').Substring(0, 30)).Length - 30));

                            WritetoFile(1, lcsettno);
                            if (lnPlineno >= countValue21)
                            {
                                WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                            }
                        }

                        if (!(taxRecords[0].UGSTPERCENT == 0))
                        {
                            lcsettno = " ".PadLeft(countValue01) + "  U.GST-NContract @ " + (taxRecords[0].UGSTPERCENT.ToString("N2", CultureInfo.InvariantCulture) + " on Original Amount").PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcUGst.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                            WritetoFile(1, lcsettno);
                            if (lnPlineno >= countValue21)
                            {
                                WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                            }
                        }
                    }

                    // A zero net due prints nothing and leaves TotalWoCharges unchanged. Negative
                    // and positive values print the same line.
                    if (lcNetDue < 0)
                    {
                        TotalWoCharges += lcNetDue;
                        lcsettno = " ".PadLeft(countValue01) + "  TotalBrokgNet-WOCharges".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcNetDue.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                        WritetoFile(1, lcsettno);
                        if (lnPlineno >= countValue21)
                        {
                            WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                        }
                    }
                    else if (lcNetDue > 0)
                    {
                        TotalWoCharges += lcNetDue;
                        lcsettno = " ".PadLeft(countValue01) + "  TotalBrokgNet-WOCharges".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + lcNetDue.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                        WritetoFile(1, lcsettno);
                        if (lnPlineno >= countValue21)
                        {
                            WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                        }
                    }
                    // One more check after the group's last amount line, before headerText closes
                    // the section.
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }

                    // headerText is written after every group, including the last one.
                    WritetoFile(1, headerText);
                }

                // Totals of all settlements
                if (TotalCharges > 0)
                {
                    // TotalCharges holds only brokerage sums, and no line is written when it is
                    // zero. The label is 32 characters, so the 30-character cut prints "
                    // TotalCharges-OfAll-Settlemen".
                    lcstring = " ".PadLeft(countValue01) + "  TotalCharges-OfAll-Settlements".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + TotalCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcstring);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }
                }
                else if (TotalCharges < 0)
                {
                    lcstring = " ".PadLeft(countValue01) + "  TotalCharges-OfAll-Settlements".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + TotalCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcstring);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }
                }

                // Written on every run with the sum of the per-group service tax, even when no
                // group had any.
                string lccr = " ".PadLeft(countValue01) + "  ServiceTax".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + TotalContractServiceTax.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                WritetoFile(1, lccr);
                if (lnPlineno >= countValue21)
                {
                    WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                }

                // As in each group, the SEBI total appears only when chktnGSTContract is 0. No GST
                // totals are printed in this block.
                if (chktnGSTContract == 0)
                {
                    lcsettno = " ".PadLeft(countValue01) + "  SebTnchg-OnAllContracts".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + TotalSebiTurnoverCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcsettno);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }
                }

                // The other-charges and misc-charges totals are written unconditionally, whatever
                // their values.
                string lcsettno0 = " ".PadLeft(countValue01) + "  OtherCharges-OnAllContracts".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + TotalOtherCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                WritetoFile(1, lcsettno0);
                if (lnPlineno >= countValue21)
                {
                    WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                }

                string lcsettno77 = " ".PadLeft(countValue01) + "  MiscCharges-OnAllContracts".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + TotalMiscCharges.ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                WritetoFile(1, lcsettno77);
                if (lnPlineno >= countValue21)
                {
                    WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                }

                if (TotalWoCharges < 0)
                {
                    // The grand total adds amountValue21 to the summed net due. For example,
                    // TotalWoCharges -1500.25 with amountValue21 200 prints -1,300.25. No line is
                    // written when TotalWoCharges is exactly zero, even if amountValue21 is not.
                    string lcbr = " ".PadLeft(countValue01) + "  Grand-Total".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + (TotalWoCharges + amountValue21).ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcbr);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }
                }
                else if (TotalWoCharges > 0)
                {
                    string lcbr = " ".PadLeft(countValue01) + "  Grand-Total".PadRight(30, ' ').Substring(0, 30) + " ".PadRight(lcnVchdt) + (" " == string.Empty ? " " : " ") + " " + " ".ToString().PadLeft(lcnValLenDec) + itemText.PadLeft(lcnValLenNoDec) + " ".PadLeft(lcnFilleflen) + " ".PadLeft(lcnLenVchdt) + " ".PadLeft(lcnLenDrcr) + (TotalWoCharges + amountValue21).ToString("N2", CultureInfo.InvariantCulture).PadLeft(lcnLenNarr);

                    WritetoFile(1, lcbr);
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }
                }

                // Final check after the grand total, before the amount-in-words line.
                if (lnPlineno >= countValue21)
                {
                    WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                }
                // A double's ToString is never blank, so this branch runs for every total,
                // including zero, where the words line still uses amountValue21.
                if (!string.IsNullOrWhiteSpace(TotalWoCharges.ToString()))
                {
                    // The amount in words is built from TotalWoCharges plus amountValue21, after 24 spaces of
                    // indent and the word "Rupees".
                    amountInWordsLine = string.Concat(" ".PadLeft(24), "Rupees", GetNoInWords(Convert.ToDouble(TotalWoCharges + amountValue21)));
                    // PadLeft adds spaces only when countValue01 exceeds the line's length, which
                    // already starts with 24 spaces and Rupees; otherwise the line is written
                    // unchanged. amountInWordsLine is a field, so the text stays set after this
                    // method returns.
                    WritetoFile(1, amountInWordsLine.PadLeft(countValue01));
                    if (lnPlineno >= countValue21)
                    {
                        WriteContractDetail(totalAddimpCas, currentEntity, dstotaladdupcas);
                    }
                }
                // The tax note is written only when chktnGSTContract is 0, matching the SEBI lines
                // above.
                if (chktnGSTContract == 0)
                {
                    String _dosline = "++{I}29,[I]Note-1 : By levy of securities transaction tax, provisions of the Income-tax Act 1961 stand modified to provide that the securities in respect of which STT is paid, the income from the transactions in such securities will be taxable as business income, whether or not the income is chargeable to taxunder the said provision shall not apply for the purpose of levy STT.  [/I]  ++{B}";
                    WritetoFile(1, _dosline);
                }

                string lcfinal = "  Report";
                WritetoFile(1, lcfinal);
                // The three trailing headerText lines are skipped only when lnPlineno equals
                // countValue21 exactly; a value above it still gets them.
                if (lnPlineno != countValue21)
                {
                    for (int i = 0; i <= 2; i++)
                    {
                        WritetoFile(1, headerText);
                    }
                }
            }
        }
    }

}
