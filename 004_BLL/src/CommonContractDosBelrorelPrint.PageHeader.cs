/*
 * Writes the header block of one contract-note page as fixed-width text through repeated
 * WritetoFile calls. Content comes from the contract entity, the current user and the first row of
 * the "CommonContractData" table. Layout is steered by flag fields compared against lcTrue. The
 * running line counter lnPlineno is shared: padding loops and address lines advance it as the
 * header is built. The steps run in a fixed order: per-firm prefix and condense mode, leading
 * skip, address block, client line, client-address lines with page number, then GST, PAN, SEBI,
 * participant and trailing padding.
 */
using System;
using System.Linq;
using Model.MainReport;
using System.Data;
using System.ComponentModel.Design;
using Microsoft.VisualBasic.Devices;
using Model;

public partial class CommonContractDosBelrorelPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Requires ds to contain tables named "CommonContractData" and "SettlementDetails",
        /// because a missing name makes the indexer return null and the Rows access throws. Several
        /// branches read rows[0], so those branches also need at least one row.
        /// </summary>
        private void WriteContractReport(DataTable SampleData, CpmmonContractEntity _ConEntity, DataSet ds)
        {
            // For two specific firm numbers, every page after the first opens with settingKey.
            if((CurrUserObj.FirmNumber.ToString()=="17061" || CurrUserObj.FirmNumber.ToString() == "18556") && lnPageno > 1) WritetoFile(1, settingKey);
            if(CurrUserObj.FirmNumber.ToString() == "17061" && lnPageno==1) WritetoFile(1, @"                                ");
            var rows = ds.Tables["CommonContractData"].Rows.Cast<DataRow>().ToArray();
            var rows1 = ds.Tables["SettlementDetails"].Rows.Cast<DataRow>().ToArray();
            // The condense-mode sequence goes out before any header text.
            WritetoFile(0, lcCondensemode);
            if (totalPages != 0)
            {
                lnLinestoskip = totalPages;
                // The loop only adds totalPages to lnPlineno and leaves lnLinestoskip at 0; for
                // example totalPages 3 moves the counter from 5 to 8.
                while (lnLinestoskip != 0) { lnLinestoskip--; lnPlineno++; }
            }
            if (taxNumber == lcTrue)
            {
                if (!string.IsNullOrWhiteSpace(_ConEntity.BranchAdress))
                {
                    // Each embedded "\r" is followed by the same termMonths padding so
                    // continuation lines stay aligned; with termMonths 2, "A\rB" becomes "  A\r
                    // B".
                    string lcstring2 = ("").PadLeft(termMonths) + _ConEntity.BranchAdress.Replace("\r", "\r" + "".PadLeft(termMonths));
                    for (int i = 0; i < totalPages; i++) WritetoFile(i, settingKey);
                    WritetoFile(lnPlineno, lcstring2);
                    // The address takes the current line plus one spacer, so the counter moves by
                    // two.
                    lnPlineno += 2;
                }
                else
                {
                    // When OrderNumber contains "KUCL", no company address is printed and
                    // lnPlineno is not advanced.
                    if (!_ConEntity.OrderNumber.Contains("KUCL") )
                    {
                        // Both company address parts are trimmed and joined with no separator,
                        // because the inner ("") adds nothing.
                        string lcstring2 = ("").PadLeft(termMonths) + CurrUserObj.CompanyAddress1.Trim() + ("") + CurrUserObj.CompanyAddress2.Trim();
                        for (int i = 0; i < totalPages; i++) WritetoFile(i, settingKey);
                        WritetoFile(lnPlineno, lcstring2);
                        lnPlineno = lnPlineno + 2;
                    }

                }
                if (!_ConEntity.INSTITUTE)
                {
                    // BANKOREXCHNAGENO in the first row must be non-null, because Trim is called
                    // on it directly.
                    string lcstring1 = ("").PadLeft(termMonths) + lcpageno + ": " + (rows[0].Field<string>("BANKOREXCHNAGENO")).Trim() + "";
                    if (!string.IsNullOrWhiteSpace(lcstring1)) { WritetoFile(lnPlineno, lcstring1); }
                }
            }
            else
            {
                // Without the taxNumber flag, no address is written; only the settingKey lines are
                // emitted.
                for (int i = 0; i < totalPages; i++) WritetoFile(i, settingKey);
            }
            if (indentLevel != 0)
            {
                lnLinestoskip = indentLevel;
                // Writes indentLevel empty lines and advances lnPlineno once for each.
                while (lnLinestoskip != 0)
                {
                    WritetoFile(lnSameLine, string.Empty);
                    lnLinestoskip--;
                    lnPlineno++;
                }
            }
            // Contract number and formatted settlement date are stored at the slots named by
            // minLines and headerRows. Those values must lie in 0–3. Slots that are never assigned
            // stay null and add nothing when concatenated later.
            var lcString = new string[4]; lcString[minLines] = _ConEntity.ContractNumber; lcString[headerRows] = _ConEntity.SettlementDate.ToString("dd-MM-yyyy");
            if (subheadingText == lcTrue && phoneText == lcTrue)
            {
                WritetoFile(lnPlineno, lcDoubstrikestart);

            }
            // Advances lnPlineno by indentLevel again, so indentLevel 2 moves it by 4 in total
            // across both loops.
            for (int i = 0; i < indentLevel; i++)
            {
                WritetoFile(i, settingKey);
                lnPlineno++;
            }
            var lcsString = string.Empty;
            // In this branch the inner noteText test is always true, so the UCC code with its
            // lcpg1 label is always included.
            if (noteText == lcTrue) { lcsString = "".PadLeft(lineCount) + ": " + _ConEntity.ClientName + "".PadLeft(lineCount) + " : " + (_ConEntity.TradingCode) + "" + (noteText == lcTrue ? "".PadLeft(lineCount) + lcpg1 + _ConEntity.UccCode : "".PadLeft(lineCount)) + "" + "".PadLeft(lineCount) + _ConEntity.BranchCode; WritetoFile(lnPlineno, lcsString); }
            else
            {
                // Appends lcString[1] after a fixed 38-space gap. It is the date or the contract
                // number, depending on which slot minLines and headerRows filled.
                string lcstdcode = "".PadLeft(38) + Convert.ToString(lcString[1]) + " ";
                lcsString = "".PadLeft(lineCount) + ": " + _ConEntity.ClientName + "".PadLeft(lineCount) + " : " + (_ConEntity.TradingCode) + "" + (noteText == lcTrue ? "".PadLeft(lineCount) + lcpg1 + _ConEntity.UccCode : "".PadLeft(lineCount)) + "" + "".PadLeft(lineCount) + _ConEntity.BranchCode + lcstdcode;
                WritetoFile(lnPlineno, lcsString); 
            }
            var lcsString1 = string.Empty;
            var lcsString2 = string.Empty;
            // lcsString2 becomes the text at the end of the first client-address line, unless
            // amountText is set.
            if (amountText != lcTrue) { lcsString2 = Convert.ToString(lcString[2]); }
            if (_ConEntity.INSTITUTE)
            {
                if (!string.IsNullOrWhiteSpace(_ConEntity.ClientAddress))
                {
                    string[] lcAry_Client = _ConEntity.ClientAddress.Split('\r');
                    string lccString = string.Empty;
                    string lccString1 = string.Empty;
                    for (int i = 0; i < (lcAry_Client.Count()); i++)
                    {
                        // The counter is advanced before each write, so the first address piece
                        // lands one line below the client line.
                        lnPlineno = lnPlineno + 1;
                        if (i == 0)
                        {
                            // For BSE rows, lcsString1 is set only when a participant exists.
                            // Otherwise it keeps its earlier empty value.
                            if (rows[0].Field<string>("BANKORExchange").Trim() == "BSE")
                            {
                                if (!string.IsNullOrWhiteSpace(_ConEntity.CPARTICIPANT))
                                {
                                    lccString1 = lcParticipant + _ConEntity.CPARTICIPANT;
                                    lcsString1 = (tlOlereports != true ? lccString1 + lcpageno + lnPageno.ToString() : "".PadLeft(wrapWidth + 60) + lccString1 + lcpageno + lcPageno.ToString()) + lcpageno;
                                }
                            }
                            else { lcsString1 = (tlOlereports != true ? lcpageno + lnPageno.ToString() : lcpageno + lcPageno.ToString()) + lcpageno; }
                            var lcAry_Client1 = (lcAry_Client[i].Trim() != ""
                                ? lcAry_Client[i].Replace("\r", "\r" + "".PadLeft(wrapWidth))
                                : "".PadLeft(wrapWidth));
                            // The gap before the page text is 20. It becomes wrapWidth+60 only
                            // when the first piece resolves to "", which happens when it is blank
                            // and wrapWidth is 0.
                            var lniLength = lcAry_Client1 == "" ? wrapWidth + 60 : 20;
                            // The remaining width up to sectionIndex positions lcsString2. For
                            // example, 120−30−15−5−20 leaves 50 spaces. Math.Abs on the next line
                            // turns an overrun of −10 into 10 spaces.
                            var lnNeword = sectionIndex - lcAry_Client[i].Length - lcsString1.Length - wrapWidth - lniLength;
                            lccString = "".PadLeft(wrapWidth) + lcAry_Client1 + "".PadLeft(lniLength) + lcsString1 + "".PadLeft(Math.Abs(lnNeword)) + lcsString2;
                            WritetoFile(lnPlineno, lccString);
                        }
                        else if (i == 1)
                        {
                            var lcstring2 = string.Empty;
                            if (!string.IsNullOrWhiteSpace(_ConEntity.DeliveryMode))
                            {
                                if (startDateText != lcTrue)
                                {
                                    // This block runs only when ClientAddress is non-blank, so the
                                    // non-physical case always takes the lcprDp prefix.
                                    if (_ConEntity.DeliveryMode == "PHYSICAL") { lcstring2 = lcDelivery; }
                                    else { lcstring2 = _ConEntity.ClientAddress.Trim() == "" | String.IsNullOrWhiteSpace(_ConEntity.ClientAddress) ? lcDel + _ConEntity.DeliveryMode : lcprDp + _ConEntity.DeliveryMode; }
                                }
                            }
                            var lcAry_Client1 = (lcAry_Client[i].Trim() != ""
                                ? lcAry_Client[i].Replace("\r", "\r" + "".PadLeft(wrapWidth))
                                : "".PadLeft(wrapWidth));
                            // The gap equals the piece length minus wrapWidth, made positive
                            // below; a 25-character piece with wrapWidth 5 gives 20 spaces before
                            // the delivery text.
                            var lniLength = lcAry_Client1 == "" ? wrapWidth + 60 : lcAry_Client[i].Length - wrapWidth;
                            lccString = "".PadLeft(wrapWidth) + lcAry_Client1 + "".PadLeft(Math.Abs(lniLength)) + lcstring2;
                            WritetoFile(lnPlineno, lccString);
                        }
                        else
                        {
                            lccString = "".PadLeft(wrapWidth) + (lcAry_Client[i].Replace("\r", "\r" + "".PadLeft(wrapWidth)));
                            WritetoFile(lnPlineno, lccString);
                        }
                    }
                }
                else
                {
                    // With no client address, the page number and lcsString2 go on a single line.
                    // Both ternary arms build the same text.
                    lcsString1 = (tlOlereports != true ? "".PadLeft(wrapWidth + 60) + lcpageno + lnPageno.ToString() : "".PadLeft(wrapWidth + 60) + lcpageno + lnPageno.ToString()) + lcpageno + lcsString2;
                    WritetoFile(lnPlineno, lcsString1);
                    lcsString2 = string.Empty;
                }
            }
            if (!_ConEntity.INSTITUTE)
            {
                lcsString1 = (tlOlereports != true ? lcpageno + lnPageno.ToString() : lcpageno + lnPageno.ToString()) + lcpageno;
                if (!string.IsNullOrWhiteSpace(_ConEntity.ClientAddress))
                {
                    var lccString = string.Empty;
                    var lcAry_Client = _ConEntity.ClientAddress.Split('\r');
                    for (int i = 0; i < (lcAry_Client.Count()); i++)
                    {
                        lnPlineno = lnPlineno + 1;
                        if (i == 0)
                        {
                            var lcAry_Client1 = (lcAry_Client[i].Trim() != ""
                                ? lcAry_Client[i].Replace("\r", "\r" + "".PadLeft(wrapWidth))
                                : "".PadLeft(wrapWidth));
                            // A blank first piece is padded to 60 − its length, so a 2-character
                            // blank piece gives 58. A non-blank piece is padded by wrapWidth.
                            var lniLength = string.IsNullOrWhiteSpace(lcAry_Client1) ? wrapWidth + 60 - (lcAry_Client[i].Length + wrapWidth) : wrapWidth;
                            var lnNeword = sectionIndex - lcAry_Client[i].Length - lcsString1.Length - wrapWidth - wrapWidth;
                            if (String.IsNullOrWhiteSpace(lcAry_Client1)) lnNeword = sectionIndex - (wrapWidth + 60) - lcAry_Client[i].Length;
                            // A negative width falls back to the full sectionIndex rather than a
                            // small gap.
                            if (lnNeword < 0) lnNeword = sectionIndex;
                            lccString = "".PadLeft(wrapWidth) + lcAry_Client1 + "".PadLeft(lniLength) + lcsString1 + "".PadLeft(Math.Abs(lnNeword)) + lcsString2;
                            WritetoFile(lnPlineno, lccString);
                        }
                        else
                        {
                            lccString = "".PadLeft(wrapWidth) + (lcAry_Client[i].Replace("\r", "\r" + "".PadLeft(wrapWidth)));
                            WritetoFile(lnPlineno, lccString);
                        }
                    }
                }
                if(startDateText==lcTrue && contractType==lcTrue)
                {
                    // The charge value from the "ddcharge" column is written at a fixed offset of
                    // wrapWidth+55.
                    var lcstring = "".PadLeft(wrapWidth + 10 + 45) + lcderacharge + rows[0].Field<string>("ddcharge");
                    WritetoFile(lnSameLine, lcstring); 
                }
            }
            WritetoFile(lnPlineno, new string(' ', 0));

            var lcleftmgn = wrapWidth;
            var lcGstNumber = string.Empty;
            // The GST details start with "\r" and the left margin, so they begin on a fresh,
            // indented line.
            if (chktnGSTContract == 1)
            {
                lcGstNumber = "\r" + "".PadLeft(wrapWidth) + lcinvno + _ConEntity.CINVOICENUMBER + lcgstno + _ConEntity.CGSTNO.Trim() + lcgststate + _ConEntity.CGSTSTATE + " StateCode:" + _ConEntity.NGSTSTATECODE;
                WritetoFile(wrapWidth, lcGstNumber);
            }
            var lcPanno = string.Empty;
            if (!string.IsNullOrWhiteSpace(_ConEntity.ClientPAN))
            {
                // Without leftColumnText, only the PAN is printed. With it, phone and PAN are
                // combined, trimmed and indented by wrapWidth.
                if (leftColumnText != lcTrue)
                {
                    lcPanno = lcpanno + _ConEntity.ClientPAN;
                    WritetoFile(wrapWidth, lcPanno);
                }
                else
                {
                    lcPanno = lcphoneno + _ConEntity.ClientTelephone + lcpanno1 + _ConEntity.ClientPAN;
                    WritetoFile(wrapWidth, "".PadLeft(wrapWidth) + lcPanno.Trim());
                }
            }
            else
            {
                // With no PAN, only the first page gets a settingKey line in its place.
                if (lnPageno == 1)
                    WritetoFile(lnPlineno, settingKey);
            }
            if (startDateText == lcTrue && contractType == lcTrue && _ConEntity.INSTITUTE)
            {
                // Needs a readable UCCBROCODE column in the first row.
                var lcphoneno = "".PadLeft(wrapWidth + 10 + 45) + lcBroCode + rows[0].Field<string>("UCCBROCODE");
                WritetoFile(lnPlineno, lcphoneno);
            }
            if (!string.IsNullOrWhiteSpace(_ConEntity.ClientSebiRegNo) && _ConEntity.INSTITUTE)
            {
                string lcSebiRegNo = ("".PadLeft(lcleftmgn) + lcSEBIREG + _ConEntity.ClientSebiRegNo);
                WritetoFile(lcleftmgn, lcSebiRegNo);
            }
            if (_ConEntity.INSTITUTE)
            {
                if (rows[0].Field<string>("BANKORExchange") == "BSE")
                {
                    if (!string.IsNullOrWhiteSpace(_ConEntity.CPARTICIPANT))
                    {
                        // An empty write comes before the participant line, whose trailing "\r"
                        // ends the header.
                        WritetoFile(lnPlineno, new string(' ', 0));
                        var lccString = "".PadLeft(wrapWidth) + lcParticipant + _ConEntity.CPARTICIPANT + "\r";
                        WritetoFile(lnPlineno, lccString);
                    }
                }
            }
            if (currentPage != 0)
            {
                tnPageskip = currentPage;
                // Writes settingKey currentPage times. Unlike the earlier loops, this one does not
                // advance lnPlineno.
                while (tnPageskip != 0)
                {
                    WritetoFile(lnSameLine, settingKey);
                    tnPageskip -= 1;
                }
            }
        }
    }
}
