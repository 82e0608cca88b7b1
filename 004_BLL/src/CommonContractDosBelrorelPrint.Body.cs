/*
 * Writes contract notes as fixed-width text through the shared writer SW. PrintBody first copies
 * layout and text settings from column 5 of the settings table into fields, reading rows 0 to 71
 * in a fixed order. For each copy, it sorts the trade list by trading code and groups it by
 * exchange, book type, settlement number, trading code and contract number. It then emits headers,
 * trade rows, page breaks and footers through helper methods that share the counters lnPlineno,
 * lnPageno and lcPageno. SW is closed at the end, so it cannot be written to after PrintBody
 * returns normally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using System.Data;

using BLL;

public partial class CommonContractDosBelrorelPrint
{
    #region Reporting 06-May-2016

    public partial class Ledger : DosPrinting
    {

        /// <summary>
        /// tnGSTContract is only stored in chktnGSTContract here, so the helpers called later can
        /// read it.
        /// </summary>
        public void PrintBody(DataTable loDataTable, List<Model.MainReport.CpmmonContractEntity> listContractClientMaster, DataSet dataSet, int tnGSTContract)
        {
            try
            {
                chktnGSTContract = tnGSTContract;

                GetRundate(CurrUserObj);


                // The three listed firm numbers get lineIndex 177, and every other firm gets 172;
                // the comparison uses the firm number's string form.
                if ((CurrUserObj.FirmNumber.ToString() != "13306" &&
                      CurrUserObj.FirmNumber.ToString() != "13311"
                      && CurrUserObj.FirmNumber.ToString() != "16399")
                    )
                    lineIndex = 172;
                else
                    lineIndex = 177;

                // Paper type "Legal" gives pageIndex 104 for every firm; other paper types split
                // on the same firm numbers as lineIndex.
                if (lcPaperType == "Legal")
                    pageIndex = 104;
                else
                {
                    if (CurrUserObj.FirmNumber.ToString() != "13306" && CurrUserObj.FirmNumber.ToString() != "13311" && CurrUserObj.FirmNumber.ToString() != "16399")
                        pageIndex = 110;
                    else
                        pageIndex = 113;
                }

                // Each setting comes from column 5 of a row whose position is fixed. The table
                // needs at least 72 rows, and numeric rows must convert to Int16, or the catch
                // below ends the method.
                columnIndex = Convert.ToInt16(loDataTable.Rows[0][5]);
                // The page length reuses the row 0 value that was just read, so both fields always
                // start out equal.
                tnPagelength = columnIndex;

                GetOptionSelect(false, "");



                rowCount = Convert.ToInt16(loDataTable.Rows[1][5]);
                startOffset = Convert.ToInt16(loDataTable.Rows[2][5]);
                endOffset = Convert.ToInt16(loDataTable.Rows[3][5]);
                marginLeft = Convert.ToInt16(loDataTable.Rows[4][5]);
                marginRight = Convert.ToInt16(loDataTable.Rows[5][5]);
                marginTop = Convert.ToInt16(loDataTable.Rows[6][5]);
                marginBottom = Convert.ToInt16(loDataTable.Rows[7][5]);

                copyCount = Convert.ToInt16(loDataTable.Rows[8][5]);
                printerIndex = Convert.ToInt16(loDataTable.Rows[9][5]);
                fontSize = Convert.ToInt16(loDataTable.Rows[10][5]);
                lineHeight = Convert.ToInt16(loDataTable.Rows[11][5]);
                charsPerLine = Convert.ToInt16(loDataTable.Rows[12][5]);

                tabWidth = Convert.ToInt16(loDataTable.Rows[13][5]);
                indentLevel = Convert.ToInt16(loDataTable.Rows[14][5]);
                blockCount = Convert.ToInt16(loDataTable.Rows[15][5]);


                itemCount = Convert.ToInt16(loDataTable.Rows[16][5]);

                totalPages = Convert.ToInt16(loDataTable.Rows[17][5]);
                currentPage = Convert.ToInt16(loDataTable.Rows[18][5]);
                linesPerPage = Convert.ToInt16(loDataTable.Rows[19][5]);



                minLines = Convert.ToInt16(loDataTable.Rows[20][5]);
                headerRows = Convert.ToInt16(loDataTable.Rows[21][5]);
                footerRows = Convert.ToInt16(loDataTable.Rows[22][5]);

                groupIndex = Convert.ToInt16(loDataTable.Rows[23][5]);
                detailCount = Convert.ToInt16(loDataTable.Rows[24][5]);
                sectionIndex = Convert.ToInt16(loDataTable.Rows[25][5]);
                fieldCount = Convert.ToInt16(loDataTable.Rows[26][5]);
                rowHeight = Convert.ToInt16(loDataTable.Rows[27][5]);
                columnCount = Convert.ToInt16(loDataTable.Rows[28][5]);

                pageBreakCount = Convert.ToInt16(loDataTable.Rows[29][5]);
                headerText = Convert.ToString(loDataTable.Rows[30][5]);
                linesToSkipDefault = Convert.ToInt16(loDataTable.Rows[31][5]);
                lineCount = Convert.ToInt16(loDataTable.Rows[32][5]);
                wrapWidth = Convert.ToInt16(loDataTable.Rows[33][5]);

                titleText = Convert.ToString(loDataTable.Rows[34][5]);
                customerName = Convert.ToString(loDataTable.Rows[35][5]);
                vendorName = Convert.ToString(loDataTable.Rows[36][5]);
                contractNumber = Convert.ToString(loDataTable.Rows[37][5]);


                contractType = Convert.ToString(loDataTable.Rows[38][5]);
                addressLine = Convert.ToString(loDataTable.Rows[39][5]);
                phoneText = Convert.ToString(loDataTable.Rows[40][5]);
                faxText = Convert.ToString(loDataTable.Rows[41][5]);
                emailText = Convert.ToString(loDataTable.Rows[42][5]);
                taxNumber = Convert.ToString(loDataTable.Rows[43][5]);

                bankName = Convert.ToString(loDataTable.Rows[44][5]);
                accountNumber = Convert.ToString(loDataTable.Rows[45][5]);
                startDateText = Convert.ToString(loDataTable.Rows[46][5]);
                endDateText = Convert.ToString(loDataTable.Rows[47][5]);

                amountText = Convert.ToString(loDataTable.Rows[48][5]);
                termMonths = Convert.ToInt16(loDataTable.Rows[49][5]);
                noteText = Convert.ToString(loDataTable.Rows[50][5]);
                clauseText = Convert.ToString(loDataTable.Rows[51][5]);
                signerName = Convert.ToString(loDataTable.Rows[52][5]);
                witnessName = Convert.ToString(loDataTable.Rows[53][5]);
                approverName = Convert.ToString(loDataTable.Rows[54][5]);
                remarkText = Convert.ToString(loDataTable.Rows[55][5]);

                priorityLevel = Convert.ToInt16(loDataTable.Rows[56][5]);
                versionNumber = Convert.ToInt16(loDataTable.Rows[57][5]);
                revisionCount = Convert.ToInt16(loDataTable.Rows[58][5]);
                footerText = Convert.ToString(loDataTable.Rows[59][5]);

                headingText = Convert.ToString(loDataTable.Rows[60][5]);
                subheadingText = Convert.ToString(loDataTable.Rows[61][5]);
                captionText = Convert.ToString(loDataTable.Rows[62][5]);
                bodyFontSize = Convert.ToInt16(loDataTable.Rows[63][5]);

                titleFontSize = Convert.ToInt16(loDataTable.Rows[64][5]);
                leftColumnText = Convert.ToString(loDataTable.Rows[65][5]);

                rightColumnText = Convert.ToString(loDataTable.Rows[66][5]);
                summaryText = Convert.ToString(loDataTable.Rows[67][5]);
                detailText = Convert.ToString(loDataTable.Rows[68][5]);
                lineSpacing = Convert.ToInt16(loDataTable.Rows[69][5]);


                pageSpacing = Convert.ToInt16(loDataTable.Rows[70][5]);
                stampText = Convert.ToString(loDataTable.Rows[71][5]);



                // Appends the text abc to Test_Ledger8.txt in the download folder on every call,
                // before any copy is printed, so that file grows with each run.
                File.AppendAllText(bllBase.getDownloadPath("", false) + "Test_Ledger8.txt", "abc");
                for (int li = 0; li <= tnTotcopies - 1; li++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;

                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // The per-copy text fields are cleared so that values from the previous copy
                    // do not leak into the next one.
                    zoneText = string.Empty;
                    groupText = string.Empty;
                    classText = string.Empty;
                    categoryText = string.Empty;
                    subcategoryText = string.Empty;
                    orderText = string.Empty;
                    invoiceText = string.Empty;
                    receiptText = string.Empty;
                    quoteText = string.Empty;
                    TargetContractNumber = string.Empty;
                    poText = string.Empty;
                    isPrinted = false;


                    // An empty trade list makes org[0] throw, which the catch handles. The
                    // starting key comes from the first row in trading-code order, so the first
                    // group never matches as a change.
                    var org = listContractClientMaster.OrderBy(x => x.TradingCode).ToList();
                    string lcEx_BookType_SnTc_ctor = $"{org[0].Exchange.Trim()}{org[0].BookType.Trim()}{org[0].SettlementNumber}{org[0].TradingCode.Trim()}{org[0].ContractNumber.Trim()}";

                    // GroupBy keeps the order in which keys first appear, so groups run in
                    // trading-code order using trimmed fields.
                    var data = org.GroupBy(x => new { Exchange = x.Exchange.Trim(), BookType = x.BookType.Trim(), x.SettlementNumber, TradingCode = x.TradingCode.Trim(), ContractNumber = x.ContractNumber.Trim() })
                                  .Select(g => g.Key);

                    foreach (var item in data)
                    {

                        // A contract number of "===" skips the change check, so that group never
                        // triggers the report or sets isPrinted.
                        if (item.ContractNumber.Trim().ToString() != "===")
                        {
                            // When the key changes, for example from group A to group B,
                            // PrintContractReport runs with the whole sorted list, the four
                            // adjustments reset to 0, the key becomes B, and isPrinted arms a
                            // one-time buy/sell line.
                            if (lcEx_BookType_SnTc_ctor != $"{item.Exchange.Trim()}{item.BookType.Trim()}{item.SettlementNumber}{item.TradingCode.Trim()}{item.ContractNumber.Trim()}")
                            {
                                PrintContractReport(loDataTable, null, org, dataSet);

                                spacingAdjust = 0;
                                marginAdjust = 0;
                                offsetX = 0;
                                offsetY = 0;

                                lcEx_BookType_SnTc_ctor = $"{item.Exchange.Trim()}{item.BookType.Trim()}{item.SettlementNumber}{item.TradingCode.Trim()}{item.ContractNumber.Trim()}";
                                isPrinted = true;
                            }
                        }



                        // The entity fields are trimmed before they are compared with the group
                        // key, which is already trimmed. Rows are ordered by TradeTime, so the
                        // last one is the latest trade.
                        headerEntities = org.Where(x => x.Exchange.Trim() == item.Exchange
                                                     && x.BookType.Trim() == item.BookType
                                                     && x.SettlementNumber == item.SettlementNumber
                                                     && x.TradingCode.Trim() == item.TradingCode
                                                     && x.ContractNumber.Trim() == item.ContractNumber)
                                            .OrderBy(x => x.TradeTime).ToList();
                        footerEntities = org.Where(MatchesContractNumber).ToList();

                        // Every matching row in table 0 overwrites unitText, so the last match
                        // wins. If no row matches, unitText keeps its earlier value. For example,
                        // the value 12.5 becomes "12.50" in invariant culture.
                        for (int bb = 0; bb < dataSet.Tables[0].Rows.Count; bb++)
                        {
                            string tcTradNo = dataSet.Tables[0].Rows[bb][0].ToString();
                            if (tcTradNo.Trim() == item.TradingCode.Trim())
                            {
                                unitText = Convert.ToDouble(dataSet.Tables[0].Rows[bb][1]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                        foreach (var headerEntity in headerEntities)
                        {

                            // scratchEntity keeps the last entity of the group after this loop
                            // ends, and PrintContractDetails uses it below.
                            scratchEntity = headerEntity;

                            zoneText = headerEntity.INSTITUTE ? "Y" : "N";

                            // A contract number of "=" ends the whole method at once. It skips
                            // later rows, later copies and the final closing writes. SW is still
                            // flushed and closed first.
                            if (headerEntity.ContractNumber.Trim().ToString() == "=")
                            {
                                SW.Flush();
                                SW.Close();
                                return;
                            }
                            // A break happens when the page is full, or when the untrimmed
                            // contract number differs from a non-blank TargetContractNumber. The
                            // single | and & operators evaluate both sides every time.
                            if (lnPlineno >= linesPerPage | (headerEntity.ContractNumber != TargetContractNumber & !String.IsNullOrWhiteSpace(TargetContractNumber)))
                            {
                                if (headerEntity.ContractNumber != TargetContractNumber)
                                {

                                    // On a contract change, the footer is written with the current
                                    // footerEntities. lnPageno is then set to 0, which keeps the
                                    // first-page block below from running again in this method.
                                    WriteContractReport(loDataTable, footerEntities, dataSet);
                                    lnPageno = 0;
                                }
                                lnPlineno = 0;
                                PrintContractPage(loDataTable, headerEntity, dataSet);
                                // An empty lcPageno counts as 0, so "" becomes "1" and "4" becomes
                                // "5". A non-numeric value would throw.
                                lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : Convert.ToInt32(lcPageno)) + 1).ToString();
                            }

                            // "Y" is left-padded to rowCount characters, so rowCount 3 gives "
                            // Y"; a negative rowCount throws. zoneText is appended straight after
                            // the dd/MM/yyyy date with no space.
                            string tc_buysell = string.Concat(new string[]
                            {
                                "Y".PadLeft(rowCount),
                                "",
                                headerEntity.Exchange.ToString().Trim(),
                                " ",
                                headerEntity.BookType.ToString().Trim(),
                                " ",
                                headerEntity.SettlementNumber.ToString().Trim(),
                                " ",
                                headerEntity.SettleDate.ToString("dd/MM/yyyy"),
                                zoneText
                            });

                            // The buy/sell line is written only once after a key change, because
                            // the flag is cleared straight away.
                            if (isPrinted == true)
                            {
                                WritetoFile(1, tc_buysell);
                                isPrinted = false;
                            }

                            // Only on the first page, before any line is counted, this writes the
                            // header, the settingKey line, the buy/sell line and every row with
                            // the same trimmed contract number.
                            if (lnPageno == 1 && lnPlineno == 0)
                            {
                                WriteContractReport(loDataTable, headerEntity, dataSet);
                                WritetoFile(lnSameLine, settingKey);
                                WritetoFile(1, tc_buysell);
                                WriteContractEntities(org.Where(x => x.ContractNumber.Trim() == headerEntity.ContractNumber.Trim()).ToList(), loDataTable, dataSet);
                            }
                            // Each entity in the group gets its own row, whether or not the header
                            // block ran.
                            WriteContractRow(headerEntity, loDataTable, dataSet);

                        }

                        // Groups with no matching rows skip the details, so scratchEntity never
                        // passes a stale entity for an empty group.
                        if (headerEntities.Count > 0)
                        {
                            PrintContractDetails(loDataTable, scratchEntity, listContractClientMaster, dataSet);
                        }

                    }
                    // After the last group of a copy, the close-out uses the full unsorted list
                    // and the footerEntities of the last group.
                    PrintContractReport(loDataTable, null, listContractClientMaster, dataSet);
                    WriteContractReport(loDataTable, footerEntities, dataSet);
                }

                // new string(' ', 0) is empty, so this writes an empty string through WritetoFile.
                WritetoFile(lnSameLine, new string(' ', 0) + "");

                // SW is flushed and closed once, after all copies, so every copy goes to the same
                // writer.
                SW.Flush();
                SW.Close();

            }

            catch (Exception ex)
            {
                int lnLineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }

                // The message combines the exception text, the current method name found by
                // reflection, and the parsed line number. The exception is not rethrown, so
                // PrintBody returns normally.
                string Message = "MAIN SRC " + ex.Message + Environment.NewLine + "Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line " + lnLineno.ToString();

            }
        }

    }


    #endregion
}
