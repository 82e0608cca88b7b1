/*
 * Writes the totals footer of a contract note as fixed-width text lines: two labelled amounts
 * between rules, an optional round-off row, the Item3Name row, the common grand total under an
 * equals rule, the amount in words, a signature block and a clause line with its signature list.
 * Each row is laid out one of two ways, chosen by comparing the user's firm number with
 * ConstFirmId_Diamond: a wide layout padded from BaseAmount toward 188 columns, or a narrow one
 * sized from FontSize and TotalItems. After the rules and the words line, a full page (when
 * tlOlereports is set) triggers WriteContractBlock. Item3Name and OverdueAmount are rewritten here
 * and stay on the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
using Model;
using Model.MainReport;
using System.Windows.Forms;

public partial class CommonContractDosPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Relies on Item1Name, Item2Name, Item3Name and Item32Name already being set. It reads the
        /// first row of Namedt's "notracts" table and the first entry of pDs1, so both must be
        /// non-empty. lObj is not read.
        /// </summary>
        private void WriteContractSection(DataTable printDt, CpmmonContractEntity lObj, List<CpmmonContractEntity> pDs1, DataSet Namedt)
        {
            //for REGI.No+REGI.No
            int lnmargin = FontSize - MyResource.lcRegistered.Length - TotalItems + 7;
            Item11Name = string.Empty.PadLeft(TotalItems) + MyResource.lcRegistered + Item1Name.PadLeft(lnmargin);
            // This is the same FontSize + 7 right edge as the amount rows, so the 12-character
            // rules end where the amounts end.
            int lnWidth = FontSize + 7;

            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                WritetoFile(1, new string('-', 12).PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - 12));
            else
                WritetoFile(1, new string('-', 12).PadLeft(lnWidth));
            // In the wide layout the pad works out to 188 - (BaseAmount + 3) - 22 - value length.
            // The finished line is therefore always 166 plus the label length long, whatever
            // BaseAmount is.
            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                WritetoFile(1, (string.Empty.PadLeft(Convert.ToInt32(BaseAmount) + 3) + MyResource.lcRegistered + string.Empty.PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - 22 - Convert.ToString(Item1Name).Length) + Convert.ToString(Item1Name)));
            else
                WritetoFile(1, Item11Name);

            // Page break check: with tlOlereports set, reaching PageLineLimit hands off to
            // WriteContractBlock with a null contract entity before more lines are written.
            if (tlOlereports)
                if (lnPlineno >= PageLineLimit)
                    WriteContractBlock(printDt, null, Namedt);

            //for REGI.No+budesno.
            int lnmargin1 = FontSize - MyResource.lcRegistered.Length - TotalItems + 7;
            Item12Name = string.Empty.PadLeft(TotalItems) + MyResource.lcRegistered + Item2Name.PadLeft(lnmargin1);
            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                WritetoFile(1, (string.Empty.PadLeft(Convert.ToInt32(BaseAmount) + 3) + MyResource.lcRegistered + string.Empty.PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - 22 - Convert.ToString(Item2Name).Length) + Convert.ToString(Item2Name)));
            else
                WritetoFile(1, Item12Name);
            // In the narrow layout the closing rule carries lcDoubstrikestart. The matching
            // lcDoubstrikeend is appended to the rows that follow.
            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                WritetoFile(1, new string('-', 12).PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - 12));
            else
                WritetoFile(1, new string('-', 12).PadLeft(lnWidth) + lcDoubstrikestart);

            if (tlOlereports)
                if (lnPlineno >= PageLineLimit)
                    WriteContractBlock(printDt, null, Namedt);

            // A non-empty amendment type is one of the conditions for the round-off row. pDs1[0]
            // must also carry a round-off net amount and have INSTITUTE, WAREHOUSING and FII all
            // unset.
            string lcIsAmendTrn = Convert.ToString(Namedt.Tables["notracts"].Rows[0]["AMENDMENTTRNTYPE"]);
            if (lcIsAmendTrn != "" && !string.IsNullOrWhiteSpace(Convert.ToString(pDs1[0].CROUNDOFFNETAMOUNT)) && Convert.ToString(pDs1[0].CROUNDOFFNETAMOUNT) != "" && !pDs1[0].INSTITUTE && !pDs1[0].WAREHOUSING && pDs1[0].FII != true)
            {
                double pamt = 0;
                // If the text does not parse, TryParse leaves pamt at 0, so Diff is 0 and no
                // round-off row is printed.
                bool ltry = double.TryParse(string.Format("{0:0.00}", Item3Name), out pamt);
                // Diff is the adjustment to the nearest whole unit, with halves rounded away from
                // zero. For example, 1234.56 rounds to 1235, giving a Diff of 0.44; 1234.40 gives
                // -0.40.
                double Diff = Math.Round(pamt, MidpointRounding.AwayFromZero) - pamt;

                string pamtRnd = Diff.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // Item3Name is rebuilt from UnpaidAmount, not from the parsed pamt, using the
                // invariant culture so the decimal point is always '.'.
                Item3Name = (UnpaidAmount + Diff).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                OverdueAmount = OverdueAmount + Diff;
                // The round-off row is printed only for a non-zero adjustment. OverdueAmount has
                // already been shifted by Diff either way.
                if (Diff != 0)
                {
                    int lnleng = 0;
                    lnleng = FontSize - MyResource.lcGrandtotal.Length - TotalItems + 7;
                    Item14Name = (string.Empty.PadLeft(TotalItems) + MyResource.lcGrandtotal + pamtRnd.PadLeft(lnleng) + lcDoubstrikeend);

                    if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                        WritetoFile(1, (string.Empty.PadLeft(Convert.ToInt32(BaseAmount) + 3) + MyResource.lcGrandtotal + string.Empty.PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - 22 - pamtRnd.Length - 8) + pamtRnd + lcDoubstrikeend));
                    else
                        WritetoFile(1, Item14Name.PadLeft(TotalItems));
                }
            }
            else
            {
                // Without the amendment conditions, any earlier OverdueAmount is discarded.
                OverdueAmount = 0;
            }

            int lnPadd = 0;
            // Every branch below pads Item3Name to the same width. They differ only in leading
            // indentation: the wide layout gets BaseAmount + 3 spaces only when Item3Name contains
            // '-'.
            if (IsLoaded)
            {
                if (!Item3Name.Contains("-"))
                {
                    lnPadd = FontSize - clsDynamicConstants.ConstStampduty.Length - TotalItems + 7;
                    if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                        Item14Name = string.Concat(clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                    else
                        Item14Name = string.Concat(string.Empty.PadLeft(TotalItems) + clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                }
                else if (Item3Name.Contains("-"))
                {
                    lnPadd = FontSize - clsDynamicConstants.ConstStampduty.Length - TotalItems + 7;
                    if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                        Item14Name = string.Concat(string.Empty.PadLeft(Convert.ToInt32(BaseAmount) + 3) + clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                    else
                        Item14Name = string.Concat(string.Empty.PadLeft(TotalItems) + clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                }
            }
            else
            {
                // The two parses feed only the comparison below. A failed parse counts as 0.
                Double lcPaymts = 0, lcgrstot = 0;
                bool ltp = Double.TryParse(Item1Name, out lcPaymts);
                bool ltpy = Double.TryParse(Item2Name, out lcgrstot);
                // Both branches build the same text, so which of Item1Name or Item2Name is larger
                // does not change the output.
                if (lcPaymts > lcgrstot)
                {
                    lnPadd = FontSize - clsDynamicConstants.ConstStampduty.Length - TotalItems + 7;
                    if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                        Item14Name = string.Concat(clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                    else
                        Item14Name = string.Concat(string.Empty.PadLeft(TotalItems) + clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                }
                else
                {
                    lnPadd = FontSize - clsDynamicConstants.ConstStampduty.Length - TotalItems + 7;
                    if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                        Item14Name = string.Concat(clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                    else
                        Item14Name = string.Concat(string.Empty.PadLeft(TotalItems) + clsDynamicConstants.ConstStampduty + Item3Name.PadLeft(lnPadd) + lcDoubstrikeend);
                }
            }

            // The wide layout ignores Item14Name and rebuilds the row straight from Item3Name.
            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                WritetoFile(1, (string.Empty.PadLeft(Convert.ToInt32(BaseAmount) + 3) + clsDynamicConstants.ConstStampduty + string.Empty.PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - 22 - Item3Name.ToString().Length) + Item3Name.ToString() + lcDoubstrikeend));
            else
                WritetoFile(1, Item14Name.PadLeft(TotalItems));

            lnmargin = FontSize - MyResource.lcGrandtotalcommon.Length - TotalItems + 7;
            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                Item33Name = MyResource.lcGrandtotalcommon + Item32Name.PadLeft(lnmargin) + lcDoubstrikeend;
            else
                Item33Name = string.Empty.PadLeft(TotalItems) + MyResource.lcGrandtotalcommon + Item32Name.PadLeft(lnmargin) + lcDoubstrikeend;

            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
            {
                string lcGrandTotal = string.Format(Reports.StringTable.GetString(930745), Convert.ToDouble(Item32Name));
                // The extra 8 columns subtracted here, as in the round-off row, shift the value
                // left of the plain amount rows.
                WritetoFile(1, (string.Empty.PadLeft(Convert.ToInt32(BaseAmount) + 3) + MyResource.lcGrandtotalcommon + string.Empty.PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - (Convert.ToInt32(BaseAmount) + 3) - 22 - lcGrandTotal.Length - 8) + lcGrandTotal + lcDoubstrikeend));
            }
            else
                WritetoFile(1, Item33Name.PadLeft(TotalItems));

            // An equals rule under the grand total closes the amount column.
            if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                WritetoFile(1, new string('=', 12).PadLeft((CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond ? 188 : 173) - 12));
            else
                WritetoFile(1, new string('=', 12).PadLeft(lnWidth));
            if (tlOlereports)
                if (lnPlineno >= PageLineLimit)
                    WriteContractBlock(printDt, null, Namedt);

            //inwords and Sign
            if (!string.IsNullOrWhiteSpace(Item3Name))
            {
                // Converting Item3Name to a double throws on non-numeric text. Only null, empty or
                // whitespace values are skipped by the check above.
                Item25Name = string.Empty.PadLeft(24) + MyResource.lcInwords + GetNoInWords(Convert.ToDouble(Item3Name));
                WritetoFile(1, (Item25Name).PadLeft(TotalItems));
                if (tlOlereports)
                    if (lnPlineno >= PageLineLimit)
                        WriteContractBlock(printDt, null, Namedt);
            }
            // Appends a "-- 7" marker line to a file under the download path whose name comes from
            // the string table. This is separate from the WritetoFile output.
            File.AppendAllText((BLL.bllBase.getDownloadPath("", false) + Reports.StringTable.GetString(929437)),
                  "\n" + "-- 7"
                                        );
            if (IsLoaded)
            {
                if (CurrUserObj.FirmNumber.ToString() == clsDynamicConstants.ConstFirmId_Diamond)
                    WritetoFile(1, (string.Empty.PadLeft(24) + clsDynamicConstants.ConstFSignature));
                else
                    WritetoFile(1, (clsDynamicConstants.ConstFSignature));


                // Three Title lines follow the signature unless the page sits exactly at
                // PageLineLimit. Past the limit they are still written.
                if (lnPlineno != PageLineLimit)
                { //Write 3 empty lines
                    for (int i = 0; i <= 2; i++)
                    {
                        WritetoFile(1, Title);
                    }
                }

            }

            string lcClauseTxt = string.Empty.PadLeft(35) + ClauseSeven;
            WritetoFile(1, lcClauseTxt);

            string lcsignTxt = string.Empty;
            // Each colon-separated part of ClauseSeven adds at most one label, and only the first
            // keyword it contains counts, matched case-sensitively. Labels are joined with no
            // separator, so "buyer:Member" yields "BUYER SIGNMEMBER SIGN".
            var lcdocfiles = ClauseSeven.Split(':');
            for (int i = 0; i < lcdocfiles.Count(); i++)
            {
                if (lcdocfiles[i].Contains("buyer"))
                    lcsignTxt += "BUYER SIGN";
                else if (lcdocfiles[i].Contains("Sellsr"))
                    lcsignTxt += "SELLER SIGN";
                else if (lcdocfiles[i].Contains("Member"))
                    lcsignTxt += "MEMBER SIGN";
                else if (lcdocfiles[i].Contains("issuer"))
                    lcsignTxt += "ISSUER SIGN";
            }
            File.AppendAllText((BLL.bllBase.getDownloadPath("", false) + Reports.StringTable.GetString(929437)),
            "\n" + "-- 12"
                                                );
            // The document line is written only when the clause has visible text, even though the
            // clause line itself was written unconditionally above.
            if (!string.IsNullOrWhiteSpace(ClauseSeven))
            {
                string lcDoc = string.Empty;
                // When not loaded, the collected signature labels are listed. When loaded, a fixed
                // string-table text is used instead.
                if (!IsLoaded)
                    lcDoc = string.Concat("DOC LIST: ", lcsignTxt, "");
                else
                    lcDoc = Reports.StringTable.GetString(931828);
                WritetoFile(1, lcDoc);
            }
        }
    }
}
