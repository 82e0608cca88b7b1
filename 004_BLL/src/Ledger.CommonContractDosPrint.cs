/*
 * Writes the closing lines of a contract print-out through WritetoFile, one fixed-width line per
 * filled label/value pair read from the class's shared fields. Each line's gap is the line width
 * minus the label, value and indent lengths, so values end at one right-hand column. The width is
 * 188 for firm number 2003 and 173 for other firms. Before each conditional write it compares
 * lnPlineno with PageLineLimit and, unless tlOlereports is set, calls WriteContractBlock first.
 * Extra numeric and amount sections run only when CustomerAddress is "NRI", and the call always
 * ends by appending a StringTable string to a "_tradegrd.txt" file under the download path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using BLL;
using Model;
using Model.MainReport;
using Reports;

public partial class CommonContractDosPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Builds each line in a shared ItemNName or Header/Footer field before writing it, so
        /// those fields keep the last line built after the call returns; entity is not read here.
        /// </summary>
        void PrintContractReport(DataTable dt, CpmmonContractEntity cpmmoncontractview, List<CpmmonContractEntity> entity, DataSet objGetAddress)
        {
            // Runs the same check that precedes each later write, so a limit already reached on
            // entry is handled before anything is added; with tlOlereports set, lines are written
            // past the limit.
            if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);

            // Each of these holds the count of spaces between a label and its value on one line.
            int invId;
            int lenUcc;
            int baLen;
            int reportCnt;
            int counter2;
            int cnt;

            // For firm 2003 this line is written even with a blank Item26Name, as long as the view
            // exists and its Exchange is not "IC"; other firms write only when Item26Name has
            // text.
            if (!string.IsNullOrWhiteSpace(Item26Name) || (cpmmoncontractview != null && cpmmoncontractview.Exchange != "IC"))
            {
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                {
                    // Firm 2003 indents by BaseAmount plus 3, converted to int, instead of
                    // TotalItems.
                    WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + " :".PadLeft(3) + Item26Name);
                }
                else
                {
                    int sameval = FontSize - "Client Name     :  ".Length - TotalItems;
                    // Item27Name is assigned whenever this branch runs, even if it is not written
                    // below.
                    Item27Name = "".PadLeft(TotalItems) + " :".PadLeft(3) + Item26Name;

                    if (!string.IsNullOrWhiteSpace(Item26Name))
                    {
                        // PadLeft(TotalItems) leaves the string unchanged here, because the built
                        // line is already longer than TotalItems.
                        WritetoFile(1, Item27Name.PadLeft(TotalItems));
                    }
                }
            }

            // Example for another firm: 173 - ClauseTwo length 10 - Item17Name length 8 -
            // TotalItems 5 gives 150, so the line is 5 + 10 + 150 + 8 = 173 characters and the
            // value ends at the width. If the lengths add up to more than the width, the count
            // goes negative and PadLeft throws ArgumentOutOfRangeException.
            invId = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - ClauseTwo.Length - Item17Name.Length - TotalItems;

            if (!string.IsNullOrWhiteSpace(Item17Name))
            {
                if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                Item20Name = "".PadLeft(TotalItems) + ClauseTwo + "".PadLeft(invId) + Item17Name;
                WritetoFile(1, Item20Name.PadLeft(TotalItems));
            }

            // Same gap rule as above, with the literal "Product UCC     :" label length
            // subtracted.
            lenUcc = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - "Product UCC     :".Length - Item28Name.Length - TotalItems;

            if (!string.IsNullOrWhiteSpace(Item28Name))
            {
                if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                Item29Name = "".PadLeft(TotalItems) + "Product UCC     :" + "".PadLeft(lenUcc) + Item28Name;
                WritetoFile(1, Item29Name.PadLeft(TotalItems));
            }

            // Same rule for the "Dealt By" line; only the label and value fields differ.
            baLen = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - "Dealt By".Length - Item30Name.Length - TotalItems;

            if (!string.IsNullOrWhiteSpace(Item30Name))
            {
                if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                Item31Name = "".PadLeft(TotalItems) + "Dealt By" + "".PadLeft(baLen) + Item30Name;
                WritetoFile(1, Item31Name.PadLeft(TotalItems));
            }

            // ClauseThree pairs with Item15Name, and the line is kept in Item22Name.
            reportCnt = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - ClauseThree.Length - Item15Name.Length - TotalItems;

            if (!string.IsNullOrWhiteSpace(Item15Name))
            {
                if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                Item22Name = "".PadLeft(TotalItems) + ClauseThree + "".PadLeft(reportCnt) + Item15Name;
                WritetoFile(1, Item22Name.PadLeft(TotalItems));
            }

            // ClauseFour pairs with Item16Name, and the line is kept in Item21Name.
            counter2 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - ClauseFour.Length - Item16Name.Length - TotalItems;

            if (!string.IsNullOrWhiteSpace(Item16Name))
            {
                if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                Item21Name = "".PadLeft(TotalItems) + ClauseFour + "".PadLeft(counter2) + Item16Name;
                WritetoFile(1, Item21Name.PadLeft(TotalItems));
            }

            // ClauseFive pairs with Item18Name, and the line is kept in Item23Name.
            cnt = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - ClauseFive.Length - Item18Name.Length - TotalItems;

            if (!string.IsNullOrWhiteSpace(Item18Name))
            {
                if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                Item23Name = "".PadLeft(TotalItems) + ClauseFive + "".PadLeft(cnt) + Item18Name;
                WritetoFile(1, Item23Name.PadLeft(TotalItems));
            }

            // Runs for CustomerAddress "NRI" when IsLoaded is false or the view's NRICLIENT flag
            // is set. This test dereferences cpmmoncontractview whenever IsLoaded is true.
            if ((!IsLoaded && CustomerAddress == "NRI") || (cpmmoncontractview.NRICLIENT && CustomerAddress == "NRI"))
            {
                // The first field's width comes from PrintedPages minus label and indent. The
                // second and third fields get fixed widths of width minus SectionIndex, plus 9 for
                // the second, so those two columns line up across all three lines.
                int tempdigit = PrintedPages - "Trade Details".Length - TotalItems + 2;
                int bnttype1 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - SectionIndex + 9;
                int segmentbrklen = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - SectionIndex;
                // The first figure is printed as an absolute value and the other two keep their
                // sign. All three use StringTable format strings with the invariant culture, so
                // the decimal separator does not follow the machine locale.
                string set = Math.Abs(Convert.ToDouble(ItemPrice)).ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(tempdigit) + Convert.ToDouble(ItemTotal).ToString(StringTable.Get(214878), CultureInfo.InvariantCulture).PadLeft(bnttype1) + Convert.ToDouble(TaxAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(segmentbrklen);

                // The whitespace test never fails because the padded numbers are never blank. The
                // line is really gated by ItemPrice and TaxAmount both being nonzero; ItemTotal
                // alone never triggers it.
                if (!string.IsNullOrWhiteSpace(set) && ItemPrice != 0 && !(TaxAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    // "En1" is written between the indent and the three columns.
                    HeaderLeft = "".PadLeft(TotalItems) + "En1" + set;
                    if (set != string.Empty | set != "") WritetoFile(1, HeaderLeft);
                }

                // The second line reuses the column layout with DiscountAmount, SubTotal and
                // GrandTotal; only the label used for the first width differs.
                int tempdigit1 = PrintedPages - StringTable.Get(934882).Length - TotalItems + 2;
                int bnttype2 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - SectionIndex + 9;
                int segmentbrklen1 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - SectionIndex;
                string set1 = Math.Abs(Convert.ToDouble(DiscountAmount)).ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(tempdigit1) + Convert.ToDouble(SubTotal).ToString(StringTable.Get(214878), CultureInfo.InvariantCulture).PadLeft(bnttype2) + Convert.ToDouble(GrandTotal).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(segmentbrklen1);

                // Written only when DiscountAmount and GrandTotal are both nonzero.
                if (!string.IsNullOrWhiteSpace(set1) && DiscountAmount != 0 && !(GrandTotal == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    HeaderRight = "".PadLeft(TotalItems) + StringTable.Get(929947) + set1;
                    WritetoFile(1, HeaderRight);
                }

                int tempdigit2 = PrintedPages - StringTable.Get(934907).Length - TotalItems + 2;
                int bnttype3 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - SectionIndex + 9;
                int segmentbrklen2 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - SectionIndex;
                // Example: TaxAmount 500 and GrandTotal 480 give 20, which is printed signed in
                // the third column; equal values give 0 and suppress the line.
                double total = TaxAmount - GrandTotal;
                // DepositAmount is printed as an absolute value, like the first figure on the
                // other two lines.
                string set2 = Math.Abs(Convert.ToDouble(DepositAmount)).ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(tempdigit2) + Convert.ToDouble(BalanceAmount).ToString(StringTable.Get(214878), CultureInfo.InvariantCulture).PadLeft(bnttype3) + Convert.ToDouble(total).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(segmentbrklen2);

                // Unlike the first two lines, only the computed difference decides whether this
                // line is written; a zero DepositAmount or BalanceAmount does not stop it.
                if (!string.IsNullOrWhiteSpace(set2) && !(total == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    HeaderCenter = "".PadLeft(TotalItems) + "En2" + set2;
                    WritetoFile(1, HeaderCenter);
                }
            }

            // Tested on CustomerAddress alone, so IsLoaded and NRICLIENT do not affect this block.
            if (CustomerAddress == "NRI")
            {
                // The +4 lets the value sit four columns further right than the label-value lines
                // above. Item19Name is then padded to this width as a whole instead of being
                // preceded by a separate gap.
                int tempdigit = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - StringTable.Get(929999).Length - Item19Name.Length - TotalItems + 4;

                if (!string.IsNullOrWhiteSpace(Item19Name))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    // If tempdigit is smaller than Item19Name's length, PadLeft returns the value
                    // unchanged; a negative tempdigit throws.
                    Item24Name = "".PadLeft(TotalItems) + StringTable.Get(929999) + Item19Name.PadLeft(tempdigit);
                    WritetoFile(1, Item24Name.PadLeft(TotalItems));
                }

                // ClauseOne.ToString() supplies the label length. The -4 sets where this amount's
                // padded field ends.
                int tempdigit2 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - ClauseOne.ToString().Length - TotalItems - 4;

                // Any nonzero FreightAmount, positive or negative, produces the line, and the sign
                // comes from the format string.
                if (!(FreightAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    if (FreightAmount > 0)
                        FooterLeft = "".PadLeft(TotalItems).PadLeft(TotalItems) + ClauseOne + Convert.ToDouble(FreightAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit2);
                    else
                        FooterLeft = "".PadLeft(TotalItems).PadLeft(TotalItems) + ClauseOne + Convert.ToDouble(FreightAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit2);

                    WritetoFile(1, FooterLeft);
                }

                // For firm 2003, the gap subtracts the BaseAmount+3 indent and 13; other firms
                // subtract TotalItems and 4. Each amount line below follows this same pattern with
                // its own label.
                int tempdigit3 = 0;
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                    tempdigit3 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - StringTable.Get(930026).Length - 13;
                else
                    tempdigit3 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - StringTable.Get(930063).Length - TotalItems - 4;

                // Firm 2003 writes one line with its own indent and leaves FooterRight untouched.
                // Other firms pick the label by sign and store the line in FooterRight.
                if (!(InsuranceAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    if (CurrUserObj.FirmNumber.ToString() == "2003")
                    {
                        WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + StringTable.Get(930026) + Convert.ToDouble(InsuranceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit3));
                    }
                    else
                    {
                        // Both labels are padded with tempdigit3, which is based on the positive
                        // label's length.
                        if (InsuranceAmount > 0)
                            FooterRight = "".PadLeft(TotalItems) + StringTable.Get(930063) + Convert.ToDouble(InsuranceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit3);
                        else
                            FooterRight = "".PadLeft(TotalItems) + StringTable.Get(934930) + Convert.ToDouble(InsuranceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit3);

                        WritetoFile(1, FooterRight);
                    }
                }

                // ClauseSix is the label for the ServiceAmount line, and its length feeds both
                // firm-specific widths.
                int tempdigit4 = 0;
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                    tempdigit4 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ClauseSix.Length - 13;
                else
                    tempdigit4 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - ClauseSix.Length - TotalItems - 4;

                if (!(ServiceAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    // For other firms, Item4Name is rebuilt for any nonzero amount. The write
                    // below happens for any nonzero amount.
                    if (ServiceAmount > 0)
                        Item4Name = "".PadLeft(TotalItems) + ClauseSix + Convert.ToDouble(ServiceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit4);
                    else
                        Item4Name = "".PadLeft(TotalItems) + ClauseSix + Convert.ToDouble(ServiceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit4);

                    if (CurrUserObj.FirmNumber.ToString() == "2003")
                    {
                        // Firm 2003 writes its own indented line, so Item4Name's spacing is not
                        // what gets printed for that firm.
                        WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + ClauseSix + Convert.ToDouble(ServiceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit4));
                    }
                    else
                    {
                        WritetoFile(1, Item4Name);
                    }
                }

                // The InstallmentAmount line follows the same pattern as the service line, and
                // either sign is written.
                int tempdigit5 = 0;
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                    tempdigit5 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - StringTable.Get(930139).Length - 13;
                else
                    tempdigit5 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - StringTable.Get(930139).Length - TotalItems - 4;

                if (!(InstallmentAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    if (InstallmentAmount > 0)
                        Item5Name = "".PadLeft(TotalItems) + StringTable.Get(930139) + Convert.ToDouble(InstallmentAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit5);
                    else
                        Item5Name = "".PadLeft(TotalItems) + StringTable.Get(930139) + Convert.ToDouble(InstallmentAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit5);

                    if (CurrUserObj.FirmNumber.ToString() == "2003")
                    {
                        // As with ServiceAmount, firm 2003 writes its own string and Item5Name is
                        // used only by other firms.
                        WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + StringTable.Get(930139) + Convert.ToDouble(InstallmentAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit5));
                    }
                    else
                    {
                        WritetoFile(1, Item5Name);
                    }
                }

                int tempdigit6 = 0;
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                    tempdigit6 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - StringTable.Get(930229).Length - 13;
                else
                    tempdigit6 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - StringTable.Get(930229).Length - TotalItems - 4;

                // A nonzero negative AdvanceAmount passes this test, but the inner checks write
                // nothing, so only positive advances are printed.
                if (!(AdvanceAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    // Item6Name is set only for positive amounts; otherwise it keeps whatever
                    // value it had before this call.
                    if (AdvanceAmount > 0)
                        Item6Name = "".PadLeft(TotalItems) + StringTable.Get(930229) + Convert.ToDouble(AdvanceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit6);

                    if (AdvanceAmount > 0)
                        if (CurrUserObj.FirmNumber.ToString() == "2003")
                        {
                            WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + StringTable.Get(930229) + Convert.ToDouble(AdvanceAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit6));
                        }
                        else
                        {
                            WritetoFile(1, Item6Name);
                        }
                }

                int tempdigit7 = 0;
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                    tempdigit7 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - StringTable.Get(930295).Length - 13;
                else
                    tempdigit7 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - StringTable.Get(930295).Length - TotalItems - 4;

                // RetentionAmount follows the advance rule: only positive values produce a line.
                if (!(RetentionAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    if (RetentionAmount > 0)
                        Item7Name = "".PadLeft(TotalItems) + StringTable.Get(930295) + Convert.ToDouble(RetentionAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit7);

                    if (RetentionAmount > 0)
                        if (CurrUserObj.FirmNumber.ToString() == "2003")
                        {
                            WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + StringTable.Get(930295) + Convert.ToDouble(RetentionAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit7));
                        }
                        else
                        {
                            WritetoFile(1, Item7Name);
                        }
                }

                int tempdigit8 = 0;
                if (CurrUserObj.FirmNumber.ToString() == "2003")
                    tempdigit8 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - StringTable.Get(930361).Length - 13;
                else
                    tempdigit8 = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - StringTable.Get(930361).Length - TotalItems - 4;

                // RoundingAmount follows the same positive-only rule, so a negative rounding is
                // silently left off the print.
                if (!(RoundingAmount == 0))
                {
                    if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                    if (RoundingAmount > 0)
                        Item8Name = "".PadLeft(TotalItems) + StringTable.Get(930361) + Convert.ToDouble(RoundingAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit8);

                    if (RoundingAmount > 0)
                        if (CurrUserObj.FirmNumber.ToString() == "2003")
                        {
                            WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + StringTable.Get(930361) + Convert.ToDouble(RoundingAmount).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(tempdigit8));
                        }
                        else
                        {
                            WritetoFile(1, Item8Name);
                        }
                }

                // The non-short-circuit | gives the same result as || here; the block runs when
                // IsLoaded is false or SignDate equals "NRI".
                if (!IsLoaded | SignDate == "NRI")
                {
                    int lentotal = 0;

                    if (CurrUserObj.FirmNumber.ToString() == "2003")
                    {
                        lentotal = (CurrUserObj.FirmNumber.ToString() == "2003" ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - "Total".Length - 13;
                    }
                    else
                    {
                        // For other firms the total's width comes from FontSize instead of the 173
                        // width used by the amount lines above.
                        lentotal = FontSize - "Total".Length - TotalItems + 6;
                    }

                    // Example: Service 100, Installment 0, Advance -20, Retention 0, Rounding 0.5
                    // gives 80.5. The -20 is included even though no advance line was printed.
                    double total = ServiceAmount + InstallmentAmount + AdvanceAmount + RetentionAmount + RoundingAmount;

                    // A sum of zero, including positive and negative amounts that cancel out,
                    // suppresses the Total line.
                    if (!(total == 0))
                    {
                        if (!tlOlereports && lnPlineno >= PageLineLimit) WriteContractBlock(dt, cpmmoncontractview, objGetAddress);
                        Item10Name = "".PadLeft(TotalItems) + "Total" + Convert.ToDouble(total).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(lentotal);
                        // Item10Name is built with the TotalItems indent for every firm, but firm
                        // 2003 prints its own BaseAmount-indented string instead.
                        if (CurrUserObj.FirmNumber.ToString() == "2003")
                            WritetoFile(1, "".PadLeft(Convert.ToInt32(BaseAmount) + 3) + "Total" + Convert.ToDouble(total).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(lentotal));
                        else
                        {
                            WritetoFile(1, Item10Name);
                        }
                    }
                }
            }

            // Runs on every call whatever the branches above did. File.AppendAllText creates the
            // file if it is missing and otherwise adds to its end, so repeated calls keep adding
            // the same text.
            File.AppendAllText(string.Concat(BLL.bllBase.getDownloadPath("", false), "_tradegrd.txt"), StringTable.Get(930493));
        }
    }
}
