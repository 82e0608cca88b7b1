/*
 * Prints the closing summary of a contract ledger as fixed-width text lines. Entries are grouped
 * by Exchange, BookType and SettlementNumber, and each group's amounts are summed into buckets
 * chosen by TranType and by substring matches on ScripType or ReceiptCategory. Each group writes a
 * header and its bucket lines and adds into running totals, then the grand totals, an amount in
 * words and closing lines follow. Every line goes through WritetoFile, and most lines are followed
 * by a check of lnPlineno against PageLineLimit that calls WriteContractBlock, so paging relies on
 * that shared counter. Layout switches on the CurrUserObj.FirmNumber comparison.
 */
using Model;
using Model.MainReport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

public partial class CommonContractDosPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Writes the whole summary in one pass and returns nothing. The three parameters are only
        /// passed on to WriteContractBlock when a page fills. On an empty _ContractEntity no group
        /// lines are written, CurrentEntry keeps whatever it held before, and only the
        /// unconditional grand-total lines (printed as zero), the words line and the closing lines
        /// appear.
        /// </summary>
        private void PrintContractSummary(DataTable _REPORTING_PARAMS, List<CpmmonContractEntity> _ContractEntity, DataSet ds)
        {

            // The whole summary is written only when IsLoaded is false; otherwise the method does
            // nothing.
            if (!IsLoaded)
            {
                // The grouping key is an anonymous type, so keys compare by the values of all
                // three fields. The query is deferred and runs when the foreach below enumerates
                // it. Groups come out in the order their first member appears in _ContractEntity.
                var tradeGroup = from s in _ContractEntity
                                 group s by new { s.Exchange, s.BookType, s.SettlementNumber } into grp
                                 select grp;
                // Grand totals carried across all groups. This one sums each group's dRNetSum, the
                // entries whose TranType does not match.
                Double dGSTNetSumTotal = 0d;
                // Sums each group's dGSTNetSum, but only for groups where it is nonzero, because
                // zero takes neither sign branch below.
                Double dGSTNetSumSum = 0d;
                // Despite its name, this sums each group's dGSTNetSumGST, not dCAmount.
                Double dCAmountSum = 0d;
                // Sums dCGSTAmt, and only while chktnGSTContract is 0, since that addition sits
                // inside the same check as the per-group CGST line.
                Double dCGSTAmtSum = 0d;
                Double dSGSTAmtSum = 0d;
                Double dIGSTAmtSum = 0d;

                foreach (var Item in tradeGroup)
                {
                    // Re-filters the full list with the group's key, so this holds the same
                    // entries as the group, in their original order.
                    List<CpmmonContractEntity> _EntityGroup = _ContractEntity.Where(m => m.Exchange == Item.Key.Exchange && m.BookType == Item.Key.BookType && m.SettlementNumber == Item.Key.SettlementNumber).ToList();
                    // A second list built by the same filter. Below, only the percent fields of
                    // its first element are read.
                    List<CpmmonContractEntity> _EntityGroupAmt = _ContractEntity.Where(m => m.Exchange == Item.Key.Exchange && m.BookType == Item.Key.BookType && m.SettlementNumber == Item.Key.SettlementNumber).ToList();
                    // Per-group bucket sums. They are declared inside the loop, so every group
                    // starts from zero.
                    Double dCAmount = 0d, dGSTNetSum = 0d, dGSTNetSumGST = 0d;
                    Double dRNetSum = 0d;
                    Double dSGSTNetSum = 0d, dIGSTNetSum = 0d, dUGSTNetSum = 0d;
                    Double dCGSTAmt = 0d;
                    Double dSGSTAmt = 0d;
                    Double dIGSTAmt = 0d;
                    foreach (CpmmonContractEntity _EntityData in _EntityGroup)
                    {
                        // After the inner loop this holds the group's last entry. That entry is
                        // what WriteContractBlock receives on any page break for the rest of the
                        // group and, after the last group, for the grand totals.
                        CurrentEntry = _EntityData;
                        // Every entry adds its NetTotslDueTo here, whatever its TranType or
                        // category, so this sum is independent of the bucket chain below.
                        dGSTNetSum = dGSTNetSum + Convert.ToDouble(_EntityData.NetTotslDueTo);
                        // Only entries whose TranType equals string 372739 are sorted into
                        // buckets. All others add NetTotsl to dRNetSum.
                        if (_EntityData.TranType == (Reports.StringTable.GetString(372739)))
                        {
                            // The else-if chain stops at the first match, so an entry lands in at
                            // most one bucket and the order of the tests decides ties.
                            // Any(...Contains) is a substring test: a ScripType that contains one
                            // string of this array and one of a later array counts only here.
                            // Forming the Contains delegate on a null ScripType or ReceiptCategory
                            // throws NullReferenceException, so entries that reach a test need
                            // that field set. This bucket and the three amount buckets below read
                            // NPRINTNETVALUE. The four NetTotsl buckets use ReceiptCategory for
                            // the second and third tests. An entry that matches nothing adds to no
                            // bucket.
                            if (new string[] { (Reports.StringTable.GetString(932779)), (Reports.StringTable.GetString(932798)), (Reports.StringTable.GetString(932817)), (Reports.StringTable.GetString(932836)), (Reports.StringTable.GetString(932855)), (Reports.StringTable.GetString(932874)), (Reports.StringTable.GetString(932893)) }.Any(_EntityData.ScripType.Contains))
                                dGSTNetSumGST += Convert.ToDouble(_EntityData.NPRINTNETVALUE);
                            else if (new string[] { (Reports.StringTable.GetString(932912)), (Reports.StringTable.GetString(932927)) }.Any(_EntityData.ReceiptCategory.Contains))
                                dCAmount += _EntityData.NetTotsl;
                            else if (new string[] { (Reports.StringTable.GetString(932942)), (Reports.StringTable.GetString(932957)) }.Any(_EntityData.ReceiptCategory.Contains))
                                dSGSTNetSum += _EntityData.NetTotsl;
                            else if (new string[] { (Reports.StringTable.GetString(932972)), (Reports.StringTable.GetString(932987)) }.Any(_EntityData.ScripType.Contains))
                                dIGSTNetSum += _EntityData.NetTotsl;
                            else if (new string[] { (Reports.StringTable.GetString(933002)), (Reports.StringTable.GetString(933017)) }.Any(_EntityData.ScripType.Contains))
                                dUGSTNetSum += _EntityData.NetTotsl;
                            else if (new string[] { (Reports.StringTable.GetString(734555)), (Reports.StringTable.GetString(933032)), (Reports.StringTable.GetString(933049)), (Reports.StringTable.GetString(933066)) }.Any(_EntityData.ScripType.Contains))
                                dCGSTAmt += Convert.ToDouble(_EntityData.NPRINTNETVALUE);
                            else if (new string[] { (Reports.StringTable.GetString(484786)), (Reports.StringTable.GetString(933087)), (Reports.StringTable.GetString(933108)), (Reports.StringTable.GetString(933129)), (Reports.StringTable.GetString(933150)), (Reports.StringTable.GetString(933171)), (Reports.StringTable.GetString(933188)), (Reports.StringTable.GetString(933207)), (Reports.StringTable.GetString(933228)), (Reports.StringTable.GetString(933249)), (Reports.StringTable.GetString(933268)), (Reports.StringTable.GetString(933289)) }.Any(_EntityData.ScripType.Contains))
                                dSGSTAmt += Convert.ToDouble(_EntityData.NPRINTNETVALUE);
                            else if (new string[] { (Reports.StringTable.GetString(734666)), (Reports.StringTable.GetString(933310)), (Reports.StringTable.GetString(933325)), (Reports.StringTable.GetString(933342)), (Reports.StringTable.GetString(933361)) }.Any(_EntityData.ScripType.Contains))
                                dIGSTAmt += Convert.ToDouble(_EntityData.NPRINTNETVALUE);
                        }
                        else
                            dRNetSum += Convert.ToDouble(_EntityData.NetTotsl);
                    }
                    // Builds the group header from format string 933382. Exchange and BookType are
                    // trimmed and throw if null; SettlementNumber is passed as it is.
                    string strExchange = string.Format((Reports.StringTable.GetString(933382)), Item.Key.Exchange.Trim(), Item.Key.BookType.Trim(), Item.Key.SettlementNumber);
                    // PadLeft(TotalItems) right-aligns string 8730 in a field of TotalItems
                    // characters and leaves it unchanged if it is already that long, so the header
                    // starts at a fixed column.
                    string strExchange1 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + strExchange);
                    WritetoFile(1, strExchange1);
                    // For the header, the page check also needs tlOlereports to be set. Every
                    // later check tests only the line counter.
                    if (tlOlereports && lnPlineno >= PageLineLimit)
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                    // A positive dRNetSum prints under label 933407 and a negative one under
                    // 933440. When it is zero no line is printed and nothing is added to
                    // dGSTNetSumTotal.
                    if ((dRNetSum) > 0)
                    {
                        // The amount's field width makes the line end at column FontSize + 7 when
                        // string 8730 is no longer than TotalItems. For example, FontSize 80,
                        // TotalItems 10 and a 20-character label give 80 - 20 - 10 + 7 = 57, and
                        // 10 + 20 + 57 = 87.
                        int lnLength = FontSize - (Reports.StringTable.GetString(933407)).Length - TotalItems + 7;
                        // Format 110904 is applied with InvariantCulture, so the number's
                        // separators do not depend on the thread culture.
                        string strExchange2 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933407)) + (dRNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLength));
                        dGSTNetSumTotal = dGSTNetSumTotal + dRNetSum;
                        // The matching firm uses its own layout: a BaseAmount + 3 prefix, the
                        // label, a gap made by padding string 8730, then the amount. The ternary
                        // inside always yields 188 here because it repeats the enclosing
                        // condition. If the computed gap width is negative, for example with a
                        // large BaseAmount, PadLeft throws ArgumentOutOfRangeException.
                        if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                            WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933407)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - 22 - dRNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 7) + dRNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                        else
                            WritetoFile(1, strExchange2);
                        // Called after the line is written, so a full page gets a new contract
                        // block before the next line.
                        if (!(lnPlineno < PageLineLimit))
                            WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                    }
                    if ((dRNetSum) < 0)
                    {
                        // The negative case uses label 933440. For the matching firm only the
                        // prefix changes to BaseAmount + 3, and the amount keeps the
                        // FontSize-based width from lnLength.
                        int lnLength = FontSize - (Reports.StringTable.GetString(933440)).Length - TotalItems + 7;
                        string strExchange2 = "";
                        if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        {
                            strExchange2 = ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3) + (Reports.StringTable.GetString(933440)) + (dRNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLength));
                        }
                        else
                        {
                            strExchange2 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933440)) + (dRNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLength));
                        }
                        dGSTNetSumTotal = dGSTNetSumTotal + dRNetSum;
                        WritetoFile(1, strExchange2);
                        if (!(lnPlineno < PageLineLimit))
                            WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                    }

                    // The dGSTNetSumGST line is printed for every group, including zero.
                    int lnLengthNGST = FontSize - (Reports.StringTable.GetString(933475)).Length - TotalItems + 7;
                    string strExchangeNGST = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933475)) + (dGSTNetSumGST.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLengthNGST));
                    dCAmountSum = dCAmountSum + dGSTNetSumGST;
                    // In this firm layout the gap is 188 - (BaseAmount + 3) - label - amount - 13,
                    // so the line ends at column 175. For example, BaseAmount 40, a 25-character
                    // label and "0.00" give a gap of 188 - 43 - 25 - 4 - 13 = 103, and 43 + 25 +
                    // 103 + 4 = 175. The same arithmetic applies to every later line that
                    // subtracts 13.
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933475)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933475)).Length) - dGSTNetSumGST.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSumGST.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeNGST);
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                    // When chktnGSTContract is 0, the group shows its summed dCGSTAmt. When it is
                    // 1, the rate-labelled lines further down are shown instead. Any other value
                    // shows neither.
                    if (chktnGSTContract == 0)
                    {
                        int lnLengthGST = FontSize - (Reports.StringTable.GetString(933528)).Length - TotalItems + 7;
                        string strExchangeGST = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933603)) + (dCGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLengthGST));
                        // This addition is inside the check, so dCGSTAmtSum stays zero unless
                        // chktnGSTContract is 0, which matches the guard on its grand-total line.
                        dCGSTAmtSum = dCGSTAmtSum + dCGSTAmt;
                        if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                            WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933603)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933603)).Length) - dCGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dCGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                        else
                            WritetoFile(1, strExchangeGST);
                        if (!(lnPlineno < PageLineLimit))
                            WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);

                    }

                    // The dSGSTAmt line is printed for every group, whatever chktnGSTContract
                    // holds.
                    int lnLengthSGST = FontSize - (Reports.StringTable.GetString(933680)).Length - TotalItems + 7;
                    string strExchangeSGST = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933680)) + (dSGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLengthSGST));
                    dSGSTAmtSum = dSGSTAmtSum + dSGSTAmt;
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933680)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933680)).Length) - dSGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dSGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeSGST);
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);

                    // The dIGSTAmt line is likewise printed for every group and adds into
                    // dIGSTAmtSum.
                    int lnLengthIGST = FontSize - (Reports.StringTable.GetString(933737)).Length - TotalItems + 7;
                    string strExchangeIGST = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933737)) + (dIGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture)).PadLeft(lnLengthIGST));
                    dIGSTAmtSum = dIGSTAmtSum + dIGSTAmt;
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933737)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933737)).Length) - dIGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dIGSTAmt.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeIGST);
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);

                    // Rate-labelled lines. Each one is printed only when the matching percent on
                    // the group's first entry is nonzero, so a group whose entries carry different
                    // rates shows the first entry's rate.
                    if (chktnGSTContract == 1)
                    {
                        // A group from GroupBy always has at least one entry, so in practice this
                        // check holds and index 0 is valid.
                        if ((_EntityGroupAmt != null) && (_EntityGroupAmt.Count > 0))
                        {
                            // A nonzero CGSTPERCENT prints dCAmount, the sum of entries that
                            // matched the first ReceiptCategory test, and not dCGSTAmt.
                            if((_EntityGroupAmt[0].CGSTPERCENT != 0))
                            {
                                // The label here is string 933758 plus the formatted rate plus
                                // string 933781, so the whole combined text is subtracted when
                                // sizing the amount's field.
                                int lnLengthCGST = FontSize - ((Reports.StringTable.GetString(933758)) + _EntityGroupAmt[0].CGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - TotalItems + 7;
                                string strExchangeCGST = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933758)) + _EntityGroupAmt[0].CGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + dCAmount.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthCGST));
                                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933758)) + _EntityGroupAmt[0].CGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933758)) + _EntityGroupAmt[0].CGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - dCAmount.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dCAmount.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                                else
                                    WritetoFile(1, strExchangeCGST);
                                if (!(lnPlineno < PageLineLimit))
                                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                            }
                            // A nonzero SGSTPERCENT prints dSGSTNetSum, the sum of entries that
                            // matched the second ReceiptCategory test.
                            if (_EntityGroupAmt[0].SGSTPERCENT != 0)
                            {
                                int lnLengthSGST1 = FontSize - ((Reports.StringTable.GetString(933814)) + _EntityGroupAmt[0].SGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - TotalItems + 7;
                                string strExchangeSGST1 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933814)) + _EntityGroupAmt[0].SGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + dSGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthSGST1));
                                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933814)) + _EntityGroupAmt[0].SGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933814)) + _EntityGroupAmt[0].SGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - dSGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dSGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                                else
                                    WritetoFile(1, strExchangeSGST1);
                                if (!(lnPlineno < PageLineLimit))
                                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                            }
                            // A nonzero IGSTPERCENT prints dIGSTNetSum, the sum collected by the
                            // first of the NetTotsl ScripType tests.
                            if (_EntityGroupAmt[0].IGSTPERCENT != 0)
                            {
                                int lnLengthIGST1 = FontSize - ((Reports.StringTable.GetString(933837)) + _EntityGroupAmt[0].IGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - TotalItems + 7;
                                string strExchangeIGST1 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933837)) + _EntityGroupAmt[0].IGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + dIGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthIGST1));
                                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933837)) + _EntityGroupAmt[0].IGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933837)) + _EntityGroupAmt[0].IGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - dIGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dIGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                                else
                                    WritetoFile(1, strExchangeIGST1);
                                if (!(lnPlineno < PageLineLimit))
                                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                            }
                            // A nonzero UGSTPERCENT prints dUGSTNetSum. None of these four rate
                            // amounts feeds any grand total.
                            if (_EntityGroupAmt[0].UGSTPERCENT != 0)
                            {
                                int lnLengthUGST1 = FontSize - ((Reports.StringTable.GetString(933860)) + _EntityGroupAmt[0].UGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - TotalItems + 7;
                                string strExchangeUGST1 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933860)) + _EntityGroupAmt[0].UGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + dUGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthUGST1));
                                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933860)) + _EntityGroupAmt[0].UGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933860)) + _EntityGroupAmt[0].UGSTPERCENT.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture) + (Reports.StringTable.GetString(933781))).Length - dUGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dUGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                                else
                                    WritetoFile(1, strExchangeUGST1);
                                if (!(lnPlineno < PageLineLimit))
                                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                            }
                        }
                    }
                    // The sign of the group's NetTotslDueTo sum chooses label 933883 or 933961.
                    // When the sum is zero no line is printed and nothing is added to
                    // dGSTNetSumSum.
                    if (dGSTNetSum < 0)
                    {
                        int lnLength1 = FontSize - (Reports.StringTable.GetString(933883)).Length - TotalItems + 7;
                        string strExchange3 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933883)) + dGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLength1));
                        // Both sign branches add into the same running sum, so dGSTNetSumSum is
                        // the signed total over all groups with a nonzero dGSTNetSum.
                        dGSTNetSumSum = dGSTNetSumSum + dGSTNetSum;

                        if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                            WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933883)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933883)).Length) - dGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                        else
                            WritetoFile(1, strExchange3);
                    }
                    else if (dGSTNetSum > 0)
                    {
                        int lnLength2 = FontSize - (Reports.StringTable.GetString(933961)).Length - TotalItems + 7;
                        string strExchange4 = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(933961)) + dGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLength2));
                        dGSTNetSumSum = dGSTNetSumSum + dGSTNetSum;
                        if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                            WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(933883)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(933883)).Length) - dGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                        else
                            WritetoFile(1, strExchange4);
                    }
                    // A single page check covers both sign branches, since neither branch checks
                    // on its own.
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                    // Title is written as the last line of every group.
                    WritetoFile(1, Title);
                }
                // The grand total of dRNetSum follows the same rule as the per-group line: the
                // sign picks label 934051 or 934145, and zero prints nothing.
                if (dGSTNetSumTotal > 0)
                {
                    int lnLengthT = FontSize - (Reports.StringTable.GetString(934051)).Length - TotalItems + 7;
                    string strExchangeT = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934051)) + dGSTNetSumTotal.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthT));
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934051)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934051)).Length) - dGSTNetSumTotal.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSumTotal.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeT);
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                }
                else if (dGSTNetSumTotal < 0)
                {
                    int lnLengthT = FontSize - (Reports.StringTable.GetString(934145)).Length - TotalItems + 7;
                    string strExchangeT = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934145)) + dGSTNetSumTotal.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthT));
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934145)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934145)).Length) - dGSTNetSumTotal.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSumTotal.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeT);
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                }
                // The dCAmountSum total, the sum of every group's dGSTNetSumGST, is always
                // printed, even when there are no groups.
                int lnLengthN = FontSize - (Reports.StringTable.GetString(934192)).Length - TotalItems + 7;
                string strExchangeN = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934192)) + dCAmountSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthN));
                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934192)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934192)).Length) - dCAmountSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dCAmountSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                else
                    WritetoFile(1, strExchangeN);
                if (!(lnPlineno < PageLineLimit))
                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);

                // Guarded the same way as the per-group CGST lines, so the CGST total appears only
                // in the same mode.
                if (chktnGSTContract == 0)
                {
                    int lnLengthCGSTAmt= FontSize - (Reports.StringTable.GetString(934241)).Length - TotalItems + 7;
                    string strExchangeCGSTAmt = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934241)) + dCGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthCGSTAmt));
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934241)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - (Reports.StringTable.GetString(934241)).Length - dCGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dCGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeCGSTAmt);
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                }

                // The SGST and IGST grand totals are printed unconditionally, matching their
                // per-group lines.
                int lnLengthSGSTAmt = FontSize - (Reports.StringTable.GetString(934280)).Length - TotalItems + 7;
                string strExchangeSGSTAmt = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934280)) + dSGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthSGSTAmt));
                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934280)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934280)).Length) - dSGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dSGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                else
                    WritetoFile(1, strExchangeSGSTAmt);
                if (!(lnPlineno < PageLineLimit))
                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);

                int lnLengthIGSTAmt = FontSize - (Reports.StringTable.GetString(934349)).Length - TotalItems + 7;
                string strExchangeIGSTAmt = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934349)) + dIGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthIGSTAmt));
                if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                    WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934349)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934349)).Length) - dIGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dIGSTAmtSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                else
                    WritetoFile(1, strExchangeIGSTAmt);

                if (!(lnPlineno < PageLineLimit))
                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                // The label is chosen by the sign of dGSTNetSumSum alone, while the non-firm line
                // prints dGSTNetSumSum + OverdueAmount. For example, -100 with an OverdueAmount of
                // 150 takes the first label and prints 50 in format 110904. A dGSTNetSumSum of
                // exactly zero prints no line even when OverdueAmount is nonzero.
                if ((dGSTNetSumSum) < 0)
                {
                    int lnLengthR = FontSize - ((Reports.StringTable.GetString(934382))).Length - TotalItems + 7;
                    string strExchangeR = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934382)) + (dGSTNetSumSum + OverdueAmount).ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthR));
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934382)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934382))).Length - dGSTNetSumSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSumSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeR);
                }
                else if ((dGSTNetSumSum) > 0)
                {
                    int lnLengthR = FontSize - ((Reports.StringTable.GetString(934431))).Length - TotalItems + 7;
                    string strExchangeR = ((Reports.StringTable.GetString(8730)).PadLeft(TotalItems) + (Reports.StringTable.GetString(934431)) + (dGSTNetSumSum + OverdueAmount).ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).PadLeft(lnLengthR));
                    if (CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678)))
                        WritetoFile(1, ((Reports.StringTable.GetString(8730)).PadLeft(Convert.ToInt32(BaseAmount) + 3)) + (Reports.StringTable.GetString(934431)) + (Reports.StringTable.GetString(8730)).PadLeft(((CurrUserObj.FirmNumber.ToString() == (Reports.StringTable.GetString(929678))) ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - ((Reports.StringTable.GetString(934431))).Length - dGSTNetSumSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture).Length - 13) + dGSTNetSumSum.ToString((Reports.StringTable.GetString(110904)), CultureInfo.InvariantCulture));
                    else
                        WritetoFile(1, strExchangeR);
                }
                if (!(lnPlineno < PageLineLimit))
                    WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                // A double's ToString is never empty or whitespace, so the amount in words is
                // always printed, including for zero. The words come from dGSTNetSumSum plus
                // OverdueAmount, as the due or receivable line above.
                if (!string.IsNullOrWhiteSpace(dGSTNetSumSum.ToString()))
                {
                    Item25Name = ((Reports.StringTable.GetString(8730)).PadLeft(24) + (Reports.StringTable.GetString(930825)) + GetNoInWords(Convert.ToDouble(dGSTNetSumSum + OverdueAmount)));
                    // The stored text already starts with the 24-wide prefix plus the label and
                    // words, so this pads only when all of that is shorter than TotalItems.
                    WritetoFile(1, (Item25Name.PadLeft(TotalItems)));
                    if (!(lnPlineno < PageLineLimit))
                        WriteContractBlock(_REPORTING_PARAMS, CurrentEntry, ds);
                }

                // One extra line, string 934545, is written only when chktnGSTContract is 0, and
                // no page check follows it.
                if (chktnGSTContract == 0)
                {
                    string strExchangeBlank = ((Reports.StringTable.GetString(934545))).ToString();
                    WritetoFile(1, strExchangeBlank);
                }
                // String.Concat of a single string returns that string, or an empty string if it
                // is null.
                string R = (String.Concat((Reports.StringTable.GetString(930877))));
                WritetoFile(1, R);
                // Title is written three more times (i = 0, 1, 2) unless the line counter sits
                // exactly at PageLineLimit. A counter already past the limit still gets the three
                // lines.
                if (!(lnPlineno == PageLineLimit))
                {
                    for (int i = 0; (i <= 2); i++)
                    {
                        WritetoFile(1, Title);
                    }
                }
            }
        }
    }
}
