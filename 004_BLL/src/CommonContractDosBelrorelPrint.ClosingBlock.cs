/*
 * Writes the closing block of a contract note as fixed-width text lines through WritetoFile: an
 * underline, page total, note total, round-off, grand total, unit total, double underline, amount
 * in words, signature, address and an authorised-signatory line. The current user's firm number
 * picks one of three layouts. Firm 46 pads to a 188-column width. Firms 654, 664, 43 and 651 build
 * three columns from selectedIndex, pageIndex and an 11-character amount. Any other firm uses
 * lines prebuilt from marginTop and charsPerLine. Amounts are held as text in instance fields and
 * converted at each use. Between blocks, when tlOlereports is set and lnPlineno has reached
 * linesPerPage, PrintContractPage is called with scratchEntity before writing continues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model.MainReport;
using BLL;

public partial class CommonContractDosBelrorelPrint
{

    public partial class Ledger : DosPrinting
    {



        /// <summary>
        /// Uses the instance's text and layout fields together with the first print-instruction row
        /// and the first list entry, and changes partyAText, offsetY, unitText and, for firms 654
        /// and 43, lnPlineno and lcPageno.
        /// </summary>
        private void PrintContractReport(DataTable dtPrintInstr, CpmmonContractEntity objcommonContractEntity, List<CpmmonContractEntity> lstcommonContractEntity, DataSet dsMain)
        {
            // The width is chosen so that marginTop spaces, the message and introText
            // right-aligned in this width end at charsPerLine + 7, the same column as the
            // underline. For example, charsPerLine 80, a 10-character message and marginTop 5 give
            // a width of 72, and 5 + 10 + 72 = 87.
            int lncurrentpagebrkrow = this.charsPerLine - this.lcpagetotmsg.Length - this.marginTop + 7;

            this.penaltyText = "".PadLeft(this.marginTop) + this.lcpagetotmsg + this.introText.PadLeft(lncurrentpagebrkrow);

            // PAge breaking row
            int lnbrkrow = this.charsPerLine + 7;
            // Print the Underline
            if (CurrUserObj.FirmNumber.ToString() == "46")
            {
                // Inside this branch the ternary always yields 188, so the 12 dashes end at column
                // 188.
                this.WritetoFile(1, new string('-', 12).PadLeft((CurrUserObj.FirmNumber.ToString() == "46" ? 188 : 231) - 12));
            }
            else
            {
                if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "43" || CurrUserObj.FirmNumber.ToString() == "651")
                {
                    // The column firms end the dashes at lineIndex rather than at the computed
                    // break row.
                    this.WritetoFile(1, new string('-', 12).PadLeft(this.lineIndex));
                }
                else
                {
                    this.WritetoFile(1, new string('-', 12).PadLeft(lnbrkrow));
                }
            }



            if (CurrUserObj.FirmNumber.ToString() == "46")
            {
                // The line's length is 166 plus the message length, so a 22-character message puts
                // the amount's last digit at column 188, under the dashes. If the computed padding
                // comes out negative, PadLeft throws.
                this.WritetoFile(1, "".PadLeft(Convert.ToInt32(this.totalWeight) + 3) + this.lcpagetotmsg + "".PadLeft((CurrUserObj.FirmNumber.ToString() == "46" ? 188 : 231) - (Convert.ToInt32(this.totalWeight) + 3) - 22 - Convert.ToString(this.introText).Length) + Convert.ToString(this.introText));
            }
            else
            {
                if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "43" || CurrUserObj.FirmNumber.ToString() == "651")
                {
                    // The three columns are: selectedIndex spaces, the label left-aligned in
                    // pageIndex characters, and the amount with two decimals right-aligned in 11
                    // characters. For example, 1234.5 becomes "    1234.50".
                    string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                    string DOS_CC_COL2 = this.lcpagetotmsg.PadRight(this.pageIndex);

                    string DOS_CC_COL3 = Convert.ToDouble(this.introText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);

                    string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;

                    this.WritetoFile(1, lcDospagetotaldata);
                }
                else
                {
                    this.WritetoFile(1, this.penaltyText);
                }

            }



            // This same check follows later groups of lines as well, so PrintContractPage is
            // called only when tlOlereports is set and the page line count has reached
            // linesPerPage.
            if (this.tlOlereports && this.lnPlineno >= this.linesPerPage)
            {
                this.PrintContractPage(dtPrintInstr, this.scratchEntity, dsMain);
            }

            // Uses the same width rule as the page-total line, so closingText lines up under
            // introText.
            int lnrenewalrow = this.charsPerLine - this.lcNotetotmsg.Length - this.marginTop + 7;

            this.renewalText = "".PadLeft(this.marginTop) + this.lcNotetotmsg + this.closingText.PadLeft(lnrenewalrow);

            if (CurrUserObj.FirmNumber.ToString() == "46")
            {
                this.WritetoFile(1, "".PadLeft(Convert.ToInt32(this.totalWeight) + 3) + this.lcNotetotmsg + "".PadLeft((CurrUserObj.FirmNumber.ToString() == "46" ? 188 : 231) - (Convert.ToInt32(this.totalWeight) + 3) - 22 - Convert.ToString(this.closingText).Length) + Convert.ToString(this.closingText));
            }
            else
            {
                if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                {
                    // A blank closingText counts as zero, and for these firms a zero note total
                    // prints no line at all.
                    if (Convert.ToDouble(string.IsNullOrWhiteSpace(this.closingText) ? "0" : this.closingText) != 0)
                    {
                        string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                        string DOS_CC_COL2 = this.lcNotetotmsg.PadRight(this.pageIndex);

                        string DOS_CC_COL3 = Convert.ToDouble(this.closingText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);

                        string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;

                        this.WritetoFile(1, lcDospagetotaldata);
                    }
                }
                else
                {
                    this.WritetoFile(1, this.renewalText);
                }
            }


            if (CurrUserObj.FirmNumber.ToString() == "46")
            {
                this.WritetoFile(1, new string('-', 12).PadLeft((CurrUserObj.FirmNumber.ToString() == "46" ? 188 : 231) - 12));
            }
            else
            {
                if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "43" || CurrUserObj.FirmNumber.ToString() == "651")
                {
                    this.WritetoFile(1, new string('-', 12).PadLeft(this.lineIndex));
                }
                else
                {
                    // Only the default layout appends lcDoubstrikestart here; its partner
                    // lcDoubstrikeend is appended to the unit-total line further down.
                    this.WritetoFile(1, new string('-', 12).PadLeft(lnbrkrow) + lcDoubstrikestart);
                }
            }



            if (this.tlOlereports && this.lnPlineno >= this.linesPerPage)
            {
                this.PrintContractPage(dtPrintInstr, this.scratchEntity, dsMain);
            }

            string lcComment;

            // Reads the first row of the print-instruction table, so that table must contain at
            // least one row.
            lcComment = Convert.ToString(dsMain.Tables[BranchContants.PRINT_INSTRUCTION].Rows[0]["PINS_CHQ_NO"]);


            // Round-off is skipped and offsetY reset to 0 when the instruction text is "N/C", when
            // the first entry's rounded net amount is blank or "N/C", or when that entry is
            // flagged INSTITUTE, WAREHOUSING or FII.
            if (lcComment == "N/C" || string.IsNullOrWhiteSpace(Convert.ToString(lstcommonContractEntity[0].CROUNDOFFNETAMOUNT)) || Convert.ToString(lstcommonContractEntity[0].CROUNDOFFNETAMOUNT) == "N/C" || lstcommonContractEntity[0].INSTITUTE || lstcommonContractEntity[0].WAREHOUSING || lstcommonContractEntity[0].FII)
            {
                this.offsetY = 0;
            }
            else
            {
                double m_round = 0;
                // partyAText is parsed as it stands; text that does not parse leaves m_round at 0,
                // which makes the round-off 0.
                double.TryParse(string.Format("{0:0.00}", this.partyAText), out m_round);

                // The round-off is the step to the nearest whole number, with halves rounded away
                // from zero. For example, 1234.56 gives 0.44, 1234.40 gives -0.40 and 2.50 gives
                // 0.50.
                double lcdRoundoff = Math.Round(m_round, MidpointRounding.AwayFromZero) - m_round;

                string strOldBalAmt = lcdRoundoff.ToString("0.00", CultureInfo.InvariantCulture);

                // partyAText is replaced by offsetX plus the round-off, formatted with two
                // decimals and a dot. The later Total and amount-in-words lines read this new
                // value.
                this.partyAText = (this.offsetX + lcdRoundoff).ToString("0.00", CultureInfo.InvariantCulture);

                // offsetY accumulates the round-off on top of whatever it already held.
                this.offsetY = this.offsetY + lcdRoundoff;

                if (lcdRoundoff != 0)
                {
                    // The round-off line is printed only by the column firms, and only when the
                    // round-off and introText are both nonzero. Its amount is the formatted
                    // round-off, for example "0.44" or "-0.40".
                    if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                    {
                        if (Convert.ToDouble(this.introText) != 0)
                        {
                            string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                            string DOS_CC_COL2 = this.m_round_off.PadRight(this.pageIndex);

                            string DOS_CC_COL3 = Convert.ToDouble(strOldBalAmt).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);
                            string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;
                            this.WritetoFile(1, lcDospagetotaldata);
                        }
                    }
                }
            }
            // For the column firms, each path below writes the same Total line showing partyAText,
            // provided introText is nonzero. The sign test on partyAText and the comparison of
            // introText with closingText only choose the branch.
            if (this.isInitialized)
            {
                // The sign is tested on the text itself by looking for a minus character.
                if (!this.partyAText.Contains("-"))
                {
                    if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                    {
                        if (Convert.ToDouble(this.introText) != 0)
                        {
                            string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                            string DOS_CC_COL2 = "Total".PadRight(this.pageIndex);

                            string DOS_CC_COL3 = Convert.ToDouble(this.partyAText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);
                            string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;
                            this.WritetoFile(1, lcDospagetotaldata);

                        }
                    }
                }
                else
                {
                    if (this.partyAText.Contains("-"))
                    {
                        if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                        {
                            if (Convert.ToDouble(this.introText) != 0)
                            {
                                string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                                string DOS_CC_COL2 = "Total".PadRight(this.pageIndex);

                                string DOS_CC_COL3 = Convert.ToDouble(this.partyAText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);
                                string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;
                                this.WritetoFile(1, lcDospagetotaldata);
                            }
                        }
                    }
                }
            }
            else
            {
                // Either value that does not parse counts as 0 in the comparison.
                double lcAbsamt = 0;
                double lcBalance = 0;
                double.TryParse(this.introText, out lcAbsamt);
                double.TryParse(this.closingText, out lcBalance);

                if (lcAbsamt > lcBalance)
                {
                    if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                    {
                        if (Convert.ToDouble(this.introText) != 0)
                        {
                            string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                            string DOS_CC_COL2 = "Total".PadRight(this.pageIndex);

                            string DOS_CC_COL3 = Convert.ToDouble(this.partyAText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);
                            string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;
                            this.WritetoFile(1, lcDospagetotaldata);
                        }
                    }
                }
                else
                {
                    if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                    {
                        if (Convert.ToDouble(this.introText) != 0)
                        {
                            string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);

                            string DOS_CC_COL2 = "Total".PadRight(this.pageIndex);

                            string DOS_CC_COL3 = Convert.ToDouble(this.partyAText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);
                            string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;
                            this.WritetoFile(1, lcDospagetotaldata);
                        }
                    }
                }
            }
            int lcArticlelength = this.charsPerLine - this.lcpagetotmsg.Length - this.marginTop + 7;
            if (CurrUserObj.FirmNumber.ToString() == "46")
            { this.locationText = this.lcpagetotmsg + this.unitText.PadLeft(lcArticlelength) + this.lcDoubstrikeend; }
            else
            {
                this.locationText = "".PadLeft(this.marginTop) + this.lcpagetotmsg + this.unitText.PadLeft(lcArticlelength) + this.lcDoubstrikeend;
            }

            if (CurrUserObj.FirmNumber.ToString() == "46")
            {
                // For firm 46 the amount is formatted with the current culture's decimal
                // separator, unlike the invariant formatting used in the column layout.
                string lcUnitamt = string.Format("{0:0.00}", Convert.ToDouble(this.unitText));
                // This line's padding is 8 columns shorter than the page-total line's, so the
                // amount ends 8 columns earlier, and lcDoubstrikeend follows it.
                this.WritetoFile(1, "".PadLeft(Convert.ToInt32(this.totalWeight) + 3) + this.lcpagetotmsg + "".PadLeft((CurrUserObj.FirmNumber.ToString() == "46" ? 188 : 231) - (Convert.ToInt32(this.totalWeight) + 3) - 22 - lcUnitamt.Length - 8) + lcUnitamt + this.lcDoubstrikeend);
            }
            else
            {
                if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "651" || CurrUserObj.FirmNumber.ToString() == "43")
                {
                    // A blank unitText is stored back into the field as "0", so any later read of
                    // the field also sees "0".
                    this.unitText = string.IsNullOrWhiteSpace(this.unitText) ? "0" : this.unitText;
                    string DOS_CC_COL1 = "".PadLeft(this.selectedIndex);
                    string DOS_CC_COL2 = this.lcpagetotmsg.PadRight(this.pageIndex);
                    string DOS_CC_COL3 = Convert.ToDouble(this.unitText).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(11);
                    string lcDospagetotaldata = DOS_CC_COL1 + DOS_CC_COL2 + DOS_CC_COL3;
                    this.WritetoFile(1, lcDospagetotaldata);
                }
                else
                {
                    // PadLeft adds spaces only when marginTop exceeds the line's length, and the
                    // line already starts with marginTop spaces.
                    this.WritetoFile(1, this.locationText.PadLeft(this.marginTop));
                }
            }


            // Only firms 654 and 43, and only when tlOlereports is off, reset the line count and
            // advance the page number before calling PrintContractPage. A non-numeric lcPageno
            // makes Convert.ToInt32 throw.
            if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "43")
                if (!this.tlOlereports && this.lnPlineno >= this.linesPerPage)
                {
                    this.lnPlineno = 0;
                    // The page number is incremented numerically, so "2" becomes "3" and an
                    // empty one "1".
                    this.lcPageno = ((string.IsNullOrEmpty(this.lcPageno) ? 0 : Convert.ToInt32(this.lcPageno)) + 1).ToString();
                    this.PrintContractPage(dtPrintInstr, this.scratchEntity, dsMain);
                }


            if (CurrUserObj.FirmNumber.ToString() == "46")
            {
                // The double underline uses the same end column for each layout as the single
                // underline above.
                this.WritetoFile(1, new string('=', 12).PadLeft((CurrUserObj.FirmNumber.ToString() == "46" ? 188 : 231) - 12));
            }
            else
            {
                if (CurrUserObj.FirmNumber.ToString() == "654" || CurrUserObj.FirmNumber.ToString() == "664" || CurrUserObj.FirmNumber.ToString() == "43" || CurrUserObj.FirmNumber.ToString() == "651")
                {
                    this.WritetoFile(1, new string('=', 12).PadLeft(this.lineIndex));
                }
                else
                {
                    this.WritetoFile(1, new string('=', 12).PadLeft(lnbrkrow));
                }
            }



            if (this.tlOlereports && this.lnPlineno >= this.linesPerPage)
            {
                this.PrintContractPage(dtPrintInstr, this.scratchEntity, dsMain);
            }

            if (!string.IsNullOrWhiteSpace(this.partyAText) && this.partyAText != "0")
            // Print the Amount in Words.
            {
                // The words for the amount come from GetNoInWords and follow 24 spaces and
                // i46Accountingmsg.
                this.faxNumberText = new string(' ', 24) + this.i46Accountingmsg + GetNoInWords(Convert.ToDouble(this.partyAText));

                this.WritetoFile(1, this.faxNumberText.PadLeft(this.marginTop));
                if (this.tlOlereports && this.lnPlineno >= this.linesPerPage)
                {
                    this.PrintContractPage(dtPrintInstr, this.scratchEntity, dsMain);
                }
            }
            string path;

            // The file name is joined to the download path with a backslash separator.
            path = BLL.bllBase.getDownloadPath("", false) + @"\inspector.pdf";

            // AppendAllText creates the file if it is missing; the literal "{Text}" is written
            // here, and a newline is appended after the address tags are collected.
            File.AppendAllText(path, "{Text}");

            if (this.isInitialized)
            {
                // The literal "{SignatureText}" is written as the signature line, indented 24
                // spaces only for firm 46.
                string lcSignature = "{SignatureText}";
                if (((CurrUserObj.FirmNumber.ToString() == "46")))
                {
                    this.WritetoFile(1, "".PadLeft(24) + lcSignature);

                }
                else
                {
                    this.WritetoFile(1, lcSignature);

                }
                // Three settingKey lines (iCount 0 to 2) follow the signature unless the line
                // count equals exactly linesPerPage.
                if (!(this.lnPlineno == this.linesPerPage))
                {
                    for (int iCount = 0; iCount <= 2; iCount++)
                    {
                        this.WritetoFile(1, this.settingKey);
                    }
                }
            }
            string lines;
            // The address label is printed after 35 spaces, whatever the firm.
            lines = new string(' ', 35) + this.addressLabel;
            this.WritetoFile(1, lines);
            string line_AfterAdress;
            line_AfterAdress = string.Empty;
            string[] lcarr_firmname;
            // Each colon-separated part adds at most one tag, tested in the order (T), (E), (M),
            // GST. For example, "Ph (T): 12 (E): a" splits into "Ph (T)", " 12 (E)" and " a",
            // which gives "(T)(E)".
            lcarr_firmname = this.addressLabel.Split(':');
            for (int i = 0; i < lcarr_firmname.Count(); i++)
            {
                if (lcarr_firmname[i].Contains("(T)")) { line_AfterAdress = line_AfterAdress + "(T)"; }
                else if (lcarr_firmname[i].Contains("(E)")) { line_AfterAdress = line_AfterAdress + "(E)"; }
                else if (lcarr_firmname[i].Contains("(M)")) { line_AfterAdress = line_AfterAdress + "(M)"; }
                else if (lcarr_firmname[i].Contains("(GST No")) { line_AfterAdress = line_AfterAdress + "(GST)"; }
            }

            File.AppendAllText(path, Environment.NewLine);

            // The authorised-signatory line is written only when the address label is not blank.
            if (!string.IsNullOrWhiteSpace(this.addressLabel))
            {
                // Firms 664 and 651 indent the line by selectedIndex. Without isInitialized, the
                // address tags and lcOGLBranch follow the text.
                if (((CurrUserObj.FirmNumber.ToString() == "664")) || ((CurrUserObj.FirmNumber.ToString() == "651")))
                {
                    if (!this.isInitialized)
                    {
                        lines = "".PadLeft(this.selectedIndex) + "Authorized Signatory" + line_AfterAdress + lcOGLBranch + "";
                    }
                    else
                    {
                        lines = "".PadLeft(this.selectedIndex) + "Authorized Signatory";
                    }
                    this.WritetoFile(1, lines);
                }
                else if (((CurrUserObj.FirmNumber.ToString() == "654")) || ((CurrUserObj.FirmNumber.ToString() == "43")))
                {
                    // Firms 654 and 43 print the same text as 664 and 651 but with no indent.
                    if (!this.isInitialized)
                    {
                        lines = "Authorized Signatory" + line_AfterAdress + lcOGLBranch + "";
                    }
                    else
                    {
                        lines = "Authorized Signatory";
                    }
                    this.WritetoFile(1, lines);
                }
                else
                {
                    if (!this.isInitialized)
                    {
                        // Every other firm also prints a "Date" caption, placed after the tags and
                        // branch text when isInitialized is false.
                        lines = "Authorized Signatory" + line_AfterAdress + lcOGLBranch + "                  Date";
                    }
                    else
                    {
                        lines = "Authorized Signatory                        Date";
                    }
                    this.WritetoFile(1, lines);

                }

            }
        }








    }
}
