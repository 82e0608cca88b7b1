/*
 * Writes the charge and total lines at the foot of a contract note into the print file, one
 * fixed-width text line per non-empty or non-zero amount. The layout depends on the user's firm
 * number, in three cases. Firm 1242 uses a 188-column line indented by totalWeight + 3. Firms
 * 1202, 1305, 1308 and 1333 mostly pass amounts to FormatReportLine or use 146, 240 or pageIndex
 * widths. All other firms right-align amounts to a 231-column line after marginTop spaces. Before
 * most lines it compares lnPlineno with linesPerPage and calls PrintContractPage to start a fresh
 * page. Amounts and the built text lines live in Ledger fields shared with the rest of the class.
 */
using System;

public partial class CommonContractDosBelrorelPrint {
    public partial class Ledger : DosPrinting {
        /// <summary>
        /// Prints the remisier, traded-value, fee and depository charge lines for one contract,
        /// reading amounts from Ledger fields rather than parameters. table, contract and dataSet
        /// are passed on to PrintContractPage whenever a page break is needed. contract is also
        /// read for its Exchange and NRICLIENT values. The method ends by appending a marker to a
        /// log file in the download folder.
        /// </summary>
        private void PrintContractDetails(System.Data.DataTable table, Model.MainReport.CpmmonContractEntity contract, System.Collections.Generic.List<Model.MainReport.CpmmonContractEntity> contracts, System.Data.DataSet dataSet) {
            // Page-break test used before each line: when tlOlereports is false and lnPlineno has
            // reached linesPerPage (say 60 of 60), PrintContractPage runs first so the next line
            // lands on a new page.
            if (!tlOlereports && !(lnPlineno < linesPerPage))
                PrintContractPage(table, contract, dataSet);
            int firmPadding, defaultPadding;
            // && binds tighter than ||, so this reads as: mobileText is non-blank, or contract
            // exists and its Exchange differs from "2006". For firm 1242 the remisier line is then
            // written even when mobileText is blank, leaving just the label.
            if (!string.IsNullOrWhiteSpace(mobileText) || contract != null && contract.Exchange != "2006") {
                // Firm 1242 indents by totalWeight + 3 columns, with Convert.ToInt32 rounding
                // totalWeight first; for example 12.4 gives 12 + 3 = 15 leading spaces.
                if (CurrUserObj.FirmNumber.ToString() == "1242")
                    WritetoFile(1, "".PadLeft(Convert.ToInt32(totalWeight) + 3) + "*** FOR REMISIERS *** Brokerage on " + mobileText);
                else if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333") {
                    firmPadding = charsPerLine - "*** FOR REMISIERS *** Brokerage on".Length - marginTop;
                    // The four-firm group indents the remisier line by selectedIndex instead of
                    // marginTop, and writes it only when there is brokerage text to show.
                    websiteText = "".PadLeft(selectedIndex) + "*** FOR REMISIERS *** Brokerage on " + mobileText;
                    if (!string.IsNullOrWhiteSpace(mobileText)) {
                        WritetoFile(1, websiteText);
                    }
                }
                else {
                    defaultPadding = charsPerLine - "*** FOR REMISIERS *** Brokerage on".Length - marginTop;
                    // Every other firm indents by marginTop. The PadLeft(marginTop) on the write
                    // leaves the text unchanged, since it already starts with marginTop spaces and
                    // so is at least that long.
                    websiteText = "".PadLeft(marginTop) + "*** FOR REMISIERS *** Brokerage on " + mobileText;
                    if (!string.IsNullOrWhiteSpace(mobileText)) {
                        WritetoFile(1, websiteText.PadLeft(marginTop));
                    }
                }
            }
            // The traded-value line appears only when scheduleText holds non-blank text.
            if (!string.IsNullOrWhiteSpace(scheduleText)) {
                if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333") {
                    remarkNoteText = "".PadLeft(marginTop) + "TOTAL VALUE TRADED:     " + revisionLabel + Convert.ToDouble(scheduleText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(146 - scheduleText.Length);
                    WritetoFile(1, remarkNoteText);
                }
                else {
                    // The gap makes the whole line end at column 188 for firm 1242, otherwise 231:
                    // marginTop + label + gap + text adds up to that width. For example, 231 - 20
                    // (label) - 9 (text) - 5 (marginTop) = 197 spaces. A negative gap makes
                    // PadLeft throw ArgumentOutOfRangeException.
                    int gap = (CurrUserObj.FirmNumber == "1242" ? 188 : 231) - revisionLabel.Length - scheduleText.Length - marginTop;
                    // This branch checks for a page break just before writing. The four-firm
                    // branch above writes without that check.
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    // Here scheduleText is printed exactly as stored, not reformatted as a number.
                    remarkNoteText = "".PadLeft(marginTop) + revisionLabel + "".PadLeft(gap) + scheduleText;
                    WritetoFile(1, remarkNoteText.PadLeft(marginTop));
                }
            }
            if (!string.IsNullOrWhiteSpace(projectText)) {
                if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333") {
                    // The STT add-back line follows the same rules as the traded-value line: the
                    // four-firm group parses projectText and right-aligns it in 146 minus its raw
                    // length.
                    siteText = "".PadLeft(marginTop) + "Add Back STT up to 4 trade:     " + Convert.ToDouble(projectText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(146 - projectText.Length);
                    WritetoFile(1, siteText);
                }
                else {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    // labelWidth removes the 27-character label from the 188 or 231 line width,
                    // and gap then removes the amount and margin. For example, with 231, a 6-char
                    // amount and marginTop 5: 204 - 6 - 5 = 193.
                    int labelWidth = (isNarrowFirm ? 188 : 231) - "Add Back STT up to 4 trade:".Length;
                    int gap = labelWidth - projectText.Length - marginTop;
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    // The leading marginTop spaces, label, gap and raw projectText together fill
                    // exactly the chosen line width.
                    siteText = "".PadLeft(marginTop) + "Add Back STT up to 4 trade:" + "".PadLeft(gap) + projectText;
                    WritetoFile(1, siteText.PadLeft(marginTop));
                }
            }
            // Clearance fees are printed only when departmentText is non-blank, with the same two
            // layouts as the lines above.
            if (!string.IsNullOrWhiteSpace(departmentText)) {
                if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333") {
                    // The label carries its own trailing spaces, and the amount is formatted with
                    // thousands separators and two decimals.
                    divisionText = "".PadLeft(marginTop) + "Clearance Fees:                " + Convert.ToDouble(departmentText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(146 - departmentText.Length);
                    WritetoFile(1, divisionText);
                }
                else {
                    // "Clearance Fees:" is 15 characters, so on a 231 line labelWidth is 216
                    // before the amount length and marginTop are taken off.
                    int labelWidth = (CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231) - "Clearance Fees:".Length;
                    int gap = labelWidth - departmentText.Length - marginTop;
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    divisionText = "".PadLeft(marginTop) + "Clearance Fees:" + "".PadLeft(gap) + departmentText;
                    WritetoFile(1, divisionText.PadLeft(marginTop));
                }
            }
            // The appendixText line uses signatureLabel as its caption. In the four-firm group it
            // is written at once, with no page-break check.
            if (!string.IsNullOrWhiteSpace(appendixText)) {
                if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333")
                    WritetoFile(1, "".PadLeft(marginTop) + signatureLabel + Convert.ToDouble(appendixText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(146 - appendixText.Length));
                else {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    // Same right-edge rule: signatureLabel, appendixText and marginTop are removed
                    // from the 188 or 231 width so the amount ends on the last column.
                    int gap = (isNarrowFirm ? 188 : 231) - signatureLabel.Length - appendixText.Length - marginTop;
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    cityText = "".PadLeft(marginTop) + signatureLabel + "".PadLeft(gap) + appendixText;
                    WritetoFile(1, cityText.PadLeft(marginTop));
                }
            }
            // The exhibitText line uses dateLabel as its caption, following the same
            // numeric-or-raw split by firm.
            if (!string.IsNullOrWhiteSpace(exhibitText)) {
                if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333")
                    WritetoFile(1, "".PadLeft(marginTop) + dateLabel + Convert.ToDouble(exhibitText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(146 - exhibitText.Length));
                else {
                    // lineWidth picks the narrower 188 layout only for firm 1242.
                    int lineWidth = CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231;
                    int gap = lineWidth - dateLabel.Length - exhibitText.Length - marginTop;
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    regionText = "".PadLeft(marginTop) + dateLabel + "".PadLeft(gap) + exhibitText;
                    WritetoFile(1, regionText.PadLeft(marginTop));
                }
            }
            // The annexText line uses numberLabel as its caption.
            if (!string.IsNullOrWhiteSpace(annexText)) {
                if (CurrUserObj.FirmNumber.ToString() == "1202" || CurrUserObj.FirmNumber.ToString() == "1305" || CurrUserObj.FirmNumber.ToString() == "1308" || CurrUserObj.FirmNumber.ToString() == "1333")
                    WritetoFile(1, "".PadLeft(marginTop) + numberLabel + Convert.ToDouble(annexText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(146 - annexText.Length));
                else {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    // labelWidth minus the amount length and marginTop gives the spaces between
                    // caption and amount, for example 231 - 10 - 8 - 5 = 208.
                    int labelWidth = (isNarrowFirm ? 188 : 231) - numberLabel.Length;
                    int gap = labelWidth - annexText.Length - marginTop;
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    postalCodeText = "".PadLeft(marginTop) + numberLabel + "".PadLeft(gap) + annexText;
                    WritetoFile(1, postalCodeText.PadLeft(marginTop));
                }
            }
            // The custody block runs only when vendorName is "DEPOSITORY", and then either
            // isInitialized is false or the contract's NRICLIENT flag is set.
            if (!isInitialized && vendorName == "DEPOSITORY" || contract.NRICLIENT && vendorName == "DEPOSITORY") {
                // Each of the three custody lines needs both its first amount and its last value
                // to be non-zero. The five columns go to FormatReportLine as label, an empty
                // second column, an amount, a rate and a value.
                if (scaleFactor != 0d && !(pageHeightMm == 0d)) {
                    string label = "CUSTODY CHARGES";
                    string blank = "";
                    string amountText = Convert.ToDouble(scaleFactor).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    // Rates use "#0.0000", with four decimals and no thousands separator: 0.05
                    // prints as "0.0500", while amounts such as 1234.5 print as "1,234.50".
                    string rateText = Convert.ToDouble(pageWidthMm).ToString("#0.0000", System.Globalization.CultureInfo.InvariantCulture);
                    FormatReportLine(label, blank, amountText, rateText, Convert.ToDouble(pageHeightMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture));
                }
                // The payout line follows the same pattern, with leftMarginMm as amount,
                // rightMarginMm as rate and topMarginMm as the final value.
                if (leftMarginMm != 0d && !(topMarginMm == 0d)) {
                    string label = "2% TO BE PAID OUT";
                    string blank = "";
                    string amountText = Convert.ToDouble(leftMarginMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    string rateText = Convert.ToDouble(rightMarginMm).ToString("#0.0000", System.Globalization.CultureInfo.InvariantCulture);
                    FormatReportLine(label, blank, amountText, rateText, Convert.ToDouble(topMarginMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture));
                }
                // netClearing is the custody line's final value less the payout line's final
                // value: 1000 - 20 = 980.
                double netClearing = pageHeightMm - topMarginMm;
                // The net line is skipped when its amount is zero or when the two final values
                // cancel out exactly.
                if (bottomMarginMm != 0d && !(netClearing == 0d)) {
                    string label = "NET CLEARING CHARGES";
                    string blank = "";
                    string amountText = Convert.ToDouble(bottomMarginMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    string rateText = Convert.ToDouble(columnWidthMm).ToString("#0.0000", System.Globalization.CultureInfo.InvariantCulture);
                    FormatReportLine(label, blank, amountText, rateText, Convert.ToDouble(netClearing).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            // All remaining lines, including the grand total, belong to the "DEPOSITORY" vendor
            // only. For any other vendor, only the lines above are printed.
            if (vendorName == "DEPOSITORY") {
                int depositoryWidth = CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231;
                // custodyPad allows four more columns than the plain right-edge rule. It is
                // computed from the raw referenceText length before the blank check.
                int custodyPad = depositoryWidth - "Custody Increment".Length - referenceText.Length - marginTop + 4;
                if (!string.IsNullOrWhiteSpace(referenceText)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    string firmNumber = CurrUserObj.FirmNumber.ToString();
                    bool isListedFirm;
                    // isListedFirm is true exactly for firms 1202, 1305, 1308 and 1333. The same
                    // test is repeated before each later line.
                    if (!(firmNumber == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        string custodyLabel = "Custody Increment";
                        // For the four-firm group the reparsed amount goes to FormatReportLine in
                        // the second column, with the other three columns empty.
                        FormatReportLine(custodyLabel, Convert.ToDouble(referenceText).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                    }
                    else {
                        // Other firms append referenceText unformatted, right-aligned in
                        // custodyPad columns after the caption.
                        countryText = "".PadLeft(marginTop) + "Custody Increment" + referenceText.PadLeft(custodyPad);
                        WritetoFile(1, countryText.PadLeft(marginTop));
                    }
                }
                // referencePad removes four columns, where custodyPad added four.
                int referencePad = (CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231) - referenceLabel.ToString().Length - marginTop - 4;
                // The reference line is printed for any non-zero rowHeightMm, positive or
                // negative.
                if (!(rowHeightMm == 0d)) {
                    // A new page is started here first when the line counter has reached linesPerPage.
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    {
                        bool isListedFirm;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                        if (isListedFirm) {
                            string label = referenceLabel;
                            FormatReportLine(label, Convert.ToDouble(rowHeightMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                        }
                        else {
                            // Both arms of the condition build the same text, so for any sign the
                            // line is marginTop spaces, referenceLabel, and the formatted amount
                            // right-aligned in referencePad columns.
                            reportHeader = rowHeightMm <= 0d ? "".PadLeft(marginTop) + referenceLabel + Convert.ToDouble(rowHeightMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(referencePad) : "".PadLeft(marginTop) + referenceLabel + Convert.ToDouble(rowHeightMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(referencePad);
                            WritetoFile(1, reportHeader);
                        }
                    }
                }
                // nsdlPad stays 0 unless a branch below sets it. Each branch takes the
                // 23-character turnover caption off the line width.
                int nsdlPad = 0;
                if (CurrUserObj.FirmNumber.ToString() == "1242") {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    // For firm 1242 the width left after the totalWeight + 3 indent is used, less
                    // 13 more. With totalWeight 12: 188 - 15 = 173, then 173 - 23 - 13 = 137.
                    int available = (isNarrowFirm ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                    nsdlPad = available - "TURNOVER OVER 8 CRORES:".Length - 13;
                }
                else {
                    bool isListedFirm;
                    if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        int lineWidth;
                        // Inside this branch the firm is always one of the four, so lineWidth
                        // always comes out as 240.
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) lineWidth = 231; else lineWidth = 240;
                        nsdlPad = lineWidth - "TURNOVER OVER 8 CRORES:".Length - marginTop - 4;
                    }
                    else {
                        bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                        // Within this branch isNarrowFirm is false, so the width is 231: with
                        // marginTop 5 that is 231 - 23 - 5 - 4 = 199.
                        nsdlPad = (isNarrowFirm ? 188 : 231) - "TURNOVER OVER 8 CRORES:".Length - marginTop - 4;
                    }
                }
                // The NSDL line prints for any non-zero lineWidthMm, after a page-break check.
                if (!(lineWidthMm == 0d)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    if (CurrUserObj.FirmNumber.ToString() == "1242") {
                        int lineCount = 1;
                        string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                        string label = "NSDL CHARGES:";
                        string amountText = Convert.ToDouble(lineWidthMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                        // Firm 1242 writes the indent, caption and amount right-aligned in nsdlPad
                        // columns, whatever the sign.
                        WritetoFile(lineCount, indent + label + amountText.PadLeft(nsdlPad));
                    }
                    else {
                        bool isListedFirm;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                        if (isListedFirm) {
                            // The four-firm group switches caption by sign: a positive amount is
                            // labelled "NSDL CHARGES:", zero or negative "NSDL REFUND:". The
                            // caption is padded right to pageIndex, and the amount sits in 11
                            // columns, so -250 prints as "    -250.00".
                            reportTitle = "".PadLeft(selectedIndex) + (lineWidthMm > 0d ? "NSDL CHARGES:" : "NSDL REFUND:").PadRight(pageIndex) + Convert.ToDouble(lineWidthMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                            WritetoFile(1, reportTitle);
                        }
                        else {
                            // Other firms always use "NSDL CHARGES:", with the same text for
                            // either sign, right-aligned in nsdlPad.
                            reportTitle = lineWidthMm <= 0d ? "".PadLeft(marginTop) + "NSDL CHARGES:" + Convert.ToDouble(lineWidthMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(nsdlPad) : "".PadLeft(marginTop) + "NSDL CHARGES:" + Convert.ToDouble(lineWidthMm).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(nsdlPad);
                            WritetoFile(1, reportTitle);
                        }
                    }
                }
                // chargesPad sizes the nameLabel line the same way, using the length of nameLabel
                // instead of a fixed caption.
                int chargesPad = 0;
                string chargesFirm = CurrUserObj.FirmNumber.ToString();
                if (chargesFirm == "1242") {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    int available = (isNarrowFirm ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                    chargesPad = available - nameLabel.Length - 13;
                }
                else {
                    bool isListedFirm;
                    if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        string firmNumber = CurrUserObj.FirmNumber.ToString();
                        int lineWidth;
                        if (!(firmNumber == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) lineWidth = 231; else lineWidth = 240;
                        // Unlike the other four-firm widths, this one also takes off the
                        // totalWeight + 3 indent and 13, rather than marginTop and 4. For example
                        // 240 - 15 - 10 - 13 = 202.
                        chargesPad = lineWidth - (Convert.ToInt32(totalWeight) + 3) - nameLabel.Length - 13;
                    }
                    else {
                        bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                        chargesPad = (isNarrowFirm ? 188 : 231) - nameLabel.Length - marginTop - 4;
                    }
                }
                // This line and the next three amounts feed the grand total later, so they are
                // printed whether they are positive or negative.
                if (!(amountTotal == 0d)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    // partyBText is refreshed for any non-zero amount before the non-listed write below.
                    if (!(amountTotal == 0d))
                        partyBText = "".PadLeft(marginTop) + nameLabel + Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(chargesPad);
                    // Firm 1242 writes its own indented text; partyBText is not used on this path.
                    if (CurrUserObj.FirmNumber.ToString() == "1242") {
                        int lineCount = 1;
                        string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                        string label = nameLabel;
                        string amountText = Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                        WritetoFile(lineCount, indent + label + amountText.PadLeft(chargesPad));
                    }
                    else {
                        string firmNumber = CurrUserObj.FirmNumber.ToString();
                        bool isListedFirm;
                        if (!(firmNumber == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                        if (isListedFirm) {
                            partyBText = amountTotal <= 0d ? "".PadLeft(marginTop) + nameLabel + Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(199 - (marginTop + nameLabel.Length) + Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Length) : "".PadLeft(marginTop) + nameLabel + Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(199 - (marginTop + nameLabel.Length) + Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).Length);
                            partyBText = "".PadLeft(selectedIndex) + nameLabel.PadRight(pageIndex) + Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                            // The four-firm group emits the line through FormatReportLine.
                            // partyBText ends up holding the selectedIndex/pageIndex form built
                            // just above, which is not written here.
                            FormatReportLine(nameLabel, Convert.ToDouble(amountTotal).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                        }
                        else WritetoFile(1, partyBText);
                    }
                }
                // taxesPad follows the same three-way width rule, using the 12-character "TOTAL
                // TAXES:" caption: 240 - 12 - 5 - 4 = 219 for the four-firm group with marginTop
                // 5.
                int taxesPad = 0;
                string taxesFirm = CurrUserObj.FirmNumber.ToString();
                if (taxesFirm == "1242") {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    int available = (isNarrowFirm ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                    taxesPad = available - "TOTAL TAXES:".Length - 13;
                }
                else {
                    bool isListedFirm;
                    if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        int lineWidth;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) lineWidth = 231; else lineWidth = 240;
                        taxesPad = lineWidth - "TOTAL TAXES:".Length - marginTop - 4;
                    }
                    else {
                        bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                        taxesPad = (isNarrowFirm ? 188 : 231) - "TOTAL TAXES:".Length - marginTop - 4;
                    }
                }
                // Any non-zero tax, positive or negative, is printed.
                if (!(taxRate == 0d)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    // As with the charges line, termsText is rebuilt for any non-zero tax.
                    if (!(taxRate == 0d))
                        termsText = "".PadLeft(marginTop) + "TOTAL TAXES:" + Convert.ToDouble(taxRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(taxesPad);
                    // user is only a shorter reference to CurrUserObj for the firm test that
                    // follows.
                    Model.modUser user = CurrUserObj;
                    if (user.FirmNumber.ToString() == "1242") {
                        int lineCount = 1;
                        string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                        string label = "TOTAL TAXES:";
                        string amountText = Convert.ToDouble(taxRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                        WritetoFile(lineCount, indent + label + amountText.PadLeft(taxesPad));
                    }
                    else {
                        bool isListedFirm;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                        if (isListedFirm) {
                            termsText = taxRate <= 0d ? "".PadLeft(marginTop) + "                                           TOTAL TAXES:" + Convert.ToDouble(taxRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(taxesPad - 30) : "".PadLeft(marginTop) + "                                           TOTAL TAXES:" + Convert.ToDouble(taxRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(taxesPad - 30);
                            partyBText = "".PadLeft(selectedIndex) + "TOTAL TAXES:".PadRight(21) + "".PadRight(92) + Convert.ToDouble(taxRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                            // The four-firm group sends the tax line through FormatReportLine.
                            // termsText and partyBText are reassigned here but not written on this
                            // path.
                            FormatReportLine(("TOTAL TAXES:"), Convert.ToDouble(taxRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                        }
                        else WritetoFile(1, termsText);
                    }
                }
                // turnoverPad uses the 25-character "Turnover Charges Payable:" caption. For firm
                // 1242 with totalWeight 12: 173 - 25 - 13 = 135.
                int turnoverPad = 0;
                if (CurrUserObj.FirmNumber.ToString() == "1242") {
                    int available = (CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3);
                    turnoverPad = available - "Turnover Charges Payable:".Length - 13;
                }
                else {
                    bool isListedFirm;
                    if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        int lineWidth;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) lineWidth = 231; else lineWidth = 240;
                        turnoverPad = lineWidth - "Turnover Charges Payable:".Length - marginTop - 4;
                    }
                    else {
                        string firmNumber = CurrUserObj.FirmNumber.ToString();
                        turnoverPad = (firmNumber == "1242" ? 188 : 231) - "Turnover Charges Payable:".Length - marginTop - 4;
                    }
                }
                // The page-break check runs for any non-zero discountRate. The turnover line
                // itself is built and written only when the amount is positive, so a negative
                // value prints nothing here but still counts in the total.
                if (!(discountRate == 0d)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    if (discountRate > 0d)
                        conditionsText = "".PadLeft(marginTop) + "Turnover Charges Payable:" + Convert.ToDouble(discountRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(turnoverPad);
                    // The first if guards the whole firm split, including the else branch, so no
                    // firm prints a zero or negative turnover charge.
                    if (discountRate > 0d) if (CurrUserObj.FirmNumber.ToString() == "1242") {
                            int lineCount = 1;
                            string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                            string label = "Turnover Charges Payable:";
                            WritetoFile(lineCount, indent + label + Convert.ToDouble(discountRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(turnoverPad));
                        }
                        else {
                            bool isListedFirm;
                            if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                            if (isListedFirm) {
                                conditionsText = discountRate <= 0d ? "".PadLeft(marginTop) + "                                           Turnover Charges Payable:" + Convert.ToDouble(discountRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(turnoverPad - 30) : "".PadLeft(marginTop) + "                                           Turnover Charges Payable:" + Convert.ToDouble(discountRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(turnoverPad - 30);
                                conditionsText = "".PadLeft(selectedIndex) + "Turnover Charges Payable:".PadRight(pageIndex) + Convert.ToDouble(discountRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                                // For the four-firm group the value goes through FormatReportLine;
                                // conditionsText keeps the pageIndex-padded form.
                                FormatReportLine(("Turnover Charges Payable:"), Convert.ToDouble(discountRate).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                            }
                            else WritetoFile(1, conditionsText);
                        }
                }
                // advanceCttPad uses the 23-character "Advance CTT On Savings:" caption under the
                // same width rules.
                int advanceCttPad = 0;
                if (CurrUserObj.FirmNumber.ToString() == "1242") {
                    int lineWidth = CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231;
                    advanceCttPad = lineWidth - (Convert.ToInt32(totalWeight) + 3) - "Advance CTT On Savings:".Length - 13;
                }
                else {
                    bool isListedFirm;
                    if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        int listedWidth;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) listedWidth = 231; else listedWidth = 240;
                        advanceCttPad = listedWidth - "Advance CTT On Savings:".Length - marginTop - 4;
                    }
                    else {
                        bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                        advanceCttPad = (isNarrowFirm ? 188 : 231) - "Advance CTT On Savings:".Length - marginTop - 4;
                    }
                }
                // Like the turnover line, the advance CTT line checks for a page break on any
                // non-zero value but prints only a positive unitPrice.
                if (!(unitPrice == 0d)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    if (unitPrice > 0d)
                        warrantyText = "".PadLeft(marginTop) + "Advance CTT On Savings:" + Convert.ToDouble(unitPrice).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(advanceCttPad);
                    // This sign test covers both the firm 1242 write and every other firm's write
                    // below.
                    if (unitPrice > 0d) if (CurrUserObj.FirmNumber.ToString() == "1242") {
                            int lineCount = 1;
                            string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                            string label = "Advance CTT On Savings:";
                            string amountText = Convert.ToDouble(unitPrice).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                            WritetoFile(lineCount, indent + label + amountText.PadLeft(advanceCttPad));
                        }
                        else {
                            bool isListedFirm;
                            if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                            if (isListedFirm) {
                                warrantyText = unitPrice <= 0d ? "".PadLeft(marginTop) + "                                           Advance CTT On Savings:" + Convert.ToDouble(unitPrice).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(advanceCttPad - 30) : "".PadLeft(marginTop) + "                                           Advance CTT On Savings:" + Convert.ToDouble(unitPrice).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(advanceCttPad - 30);
                                warrantyText = "".PadLeft(selectedIndex) + "Advance CTT On Savings:".PadRight(pageIndex) + Convert.ToDouble(unitPrice).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                                // The four-firm group prints through FormatReportLine, while
                                // warrantyText is overwritten with the pageIndex layout.
                                FormatReportLine(("Advance CTT On Savings:"), Convert.ToDouble(unitPrice).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                            }
                            else WritetoFile(1, warrantyText);
                        }
                }
                // cttPad uses the 25-character "CTT WITHHELD FROM SELLER:" caption. For firm 1242
                // with totalWeight 12: 173 - 25 - 13 = 135.
                int cttPad = 0;
                if (CurrUserObj.FirmNumber.ToString() == "1242") {
                    bool isNarrowFirm = CurrUserObj.FirmNumber.ToString() == "1242";
                    cttPad = (isNarrowFirm ? 188 : 231) - (Convert.ToInt32(totalWeight) + 3) - "CTT WITHHELD FROM SELLER:".Length - 13;
                }
                else {
                    string firmNumber = CurrUserObj.FirmNumber.ToString();
                    bool isListedFirm;
                    if (!(firmNumber == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                    if (isListedFirm) {
                        int lineWidth;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) lineWidth = 231; else lineWidth = 240;
                        cttPad = lineWidth - "CTT WITHHELD FROM SELLER:".Length - marginTop - 4;
                    }
                    else {
                        string userFirm = CurrUserObj.FirmNumber;
                        cttPad = (userFirm.ToString() == "1242" ? 188 : 231) - "CTT WITHHELD FROM SELLER:".Length - marginTop - 4;
                    }
                }
                // A non-zero balanceDue triggers the page-break check. Only a positive balanceDue
                // is printed, but the value is still summed into the total.
                if (!(balanceDue == 0d)) {
                    if (!tlOlereports && !(lnPlineno < linesPerPage))
                        PrintContractPage(table, contract, dataSet);
                    if (balanceDue > 0d)
                        disclaimerText = "".PadLeft(marginTop) + "CTT WITHHELD FROM SELLER:" + Convert.ToDouble(balanceDue).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(cttPad);
                    if (balanceDue > 0d) {
                        Model.modUser user = CurrUserObj;
                        if (user.FirmNumber.ToString() == "1242") {
                            int lineCount = 1;
                            string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                            string label = "CTT WITHHELD FROM SELLER:";
                            string amountText = Convert.ToDouble(balanceDue).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                            WritetoFile(lineCount, indent + label + amountText.PadLeft(cttPad));
                        }
                        else {
                            bool isListedFirm;
                            if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                            if (isListedFirm) {
                                disclaimerText = balanceDue <= 0d ? "".PadLeft(marginTop) + "                                           CTT WITHHELD FROM SELLER:" + Convert.ToDouble(balanceDue).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(cttPad - 30) : "".PadLeft(marginTop) + "                                           CTT WITHHELD FROM SELLER:" + Convert.ToDouble(balanceDue).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(cttPad - 30);
                                warrantyText = "".PadLeft(selectedIndex) + "CTT WITHHELD FROM SELLER:".PadRight(pageIndex) + Convert.ToDouble(balanceDue).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                                // The four-firm group emits the withheld CTT through
                                // FormatReportLine.
                                FormatReportLine(("CTT WITHHELD FROM SELLER:").ToString(), Convert.ToDouble(balanceDue).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                            }
                            else WritetoFile(1, disclaimerText);
                        }
                    }
                }
                // The non-short-circuit | on two bools gives the same result as ||. The total
                // prints when isInitialized is false or headingText is "DEPOSITORY".
                if (!isInitialized | headingText == "DEPOSITORY") {
                    int totalPad = 0;
                    // For firms outside 1242 and the four-firm group, totalPad is charsPerLine -
                    // 25 - marginTop + 6. With charsPerLine 231 and marginTop 5 that is 207.
                    if (CurrUserObj.FirmNumber.ToString() == "1242") {
                        int lineWidth = CurrUserObj.FirmNumber.ToString() == "1242" ? 188 : 231;
                        totalPad = lineWidth - (Convert.ToInt32(totalWeight) + 3) - "Total Payable/Receivable:".Length - 13;
                    }
                    else {
                        bool isListedFirm;
                        if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                        if (isListedFirm) {
                            Model.modUser user = CurrUserObj;
                            int listedWidth;
                            if (!(user.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308") && !(CurrUserObj.FirmNumber.ToString() == "1333")) listedWidth = 231; else listedWidth = 240;
                            totalPad = listedWidth - "Total Payable/Receivable:".Length - marginTop - 4;
                        }
                        else totalPad = charsPerLine - "Total Payable/Receivable:".Length - marginTop + 6;
                    }
                    // The total adds all five amounts with their signs, including ones not printed
                    // above: 100 + 18 + 2.5 + 0 + (-10) = 110.5, printed as "110.50".
                    double total = amountTotal + taxRate + discountRate + unitPrice + balanceDue;
                    // A total of exactly zero prints no line.
                    if (!(total == 0d)) {
                        if (!tlOlereports && !(lnPlineno < linesPerPage))
                            PrintContractPage(table, contract, dataSet);
                        // paymentText is built before the firm split because other firms write it
                        // as is in the final else.
                        paymentText = "".PadLeft(marginTop) + "Total Payable/Receivable:" + Convert.ToDouble(total).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(totalPad);
                        string firmNumber = CurrUserObj.FirmNumber.ToString();
                        if (firmNumber == "1242") {
                            int lineCount = 1;
                            string indent = "".PadLeft(Convert.ToInt32(totalWeight) + 3);
                            string label = "Total Payable/Receivable:";
                            WritetoFile(lineCount, indent + label + Convert.ToDouble(total).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(totalPad));
                        }
                        else {
                            bool isListedFirm;
                            if (!(CurrUserObj.FirmNumber.ToString() == "1202") && !(CurrUserObj.FirmNumber.ToString() == "1305") && !(CurrUserObj.FirmNumber.ToString() == "1308")) isListedFirm = CurrUserObj.FirmNumber.ToString() == "1333"; else isListedFirm = true;
                            if (isListedFirm) {
                                paymentText = total <= 0d ? "".PadLeft(marginTop) + "                                                    Total Payable/Receivable:" + Convert.ToDouble(total).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(totalPad - 30) : "".PadLeft(marginTop) + "                                                    Total Payable/Receivable:" + Convert.ToDouble(total).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(totalPad - 30);
                                paymentText = "".PadLeft(selectedIndex) + "Total Payable/Receivable:".PadRight(pageIndex) + Convert.ToDouble(total).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
                                // For the four-firm group the total is printed via
                                // FormatReportLine. paymentText is left holding the pageIndex
                                // layout.
                                FormatReportLine(("Total Payable/Receivable:"), Convert.ToDouble(total).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture), "", "", "");
                            }
                            else WritetoFile(1, paymentText);
                        }
                    }
                }
            }
            // Runs on every call, whatever was printed. It appends the fixed marker to
            // SCS_PROPERTY_LOG.txt in the download folder and creates the file if needed. No
            // newline is added, so markers from successive calls run together on one line.
            System.IO.File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "/SCS_PROPERTY_LOG.txt", "----0000----a");
        }
    }
}
