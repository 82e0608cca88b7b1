/*
 * Prints a contract ledger as fixed-width text through the shared writer SW. PrintBody first loads
 * 72 layout settings from the sixth column of the settings table. It then walks the contract rows,
 * grouped by exchange, book type, settlement, trading code, contract number and client. For each
 * group it writes a settlement line, page and contract headers, one detail line per trade and a
 * summary, with page breaks between. Running amounts, line and page counters and the current
 * entity are fields shared with the other Ledger methods, so their call order matters. After all
 * copies it writes an EOF marker and closes SW.
 */
using Model.MainReport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;


public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        public void PrintBody(DataTable loDataTable, List<CpmmonContractEntity> listContractClientMaster, DataSet dataSet, int tnGSTContract)
        {
            try
            {
                this.chktnGSTContract = tnGSTContract;
                GetRundate(CurrUserObj);
                // Settings are read by position: row N, column 5. The table must have at least 72
                // rows in exactly this order, or an index error sends control to the catch block.
                // Int16 fields need numeric cells in Int16 range, and DBNull in those cells fails
                // conversion. String fields turn DBNull into an empty string.
                countValue02 = Convert.ToInt16(loDataTable.Rows[0][5]);
                // The page length is set from row 0 before GetOptionSelect runs; the other
                // settings are loaded only after that call.
                tnPagelength = countValue02;
                GetOptionSelect(true, "");
                countValue03 = Convert.ToInt16(loDataTable.Rows[1][5]);
                countValue04 = Convert.ToInt16(loDataTable.Rows[2][5]);
                countValue05 = Convert.ToInt16(loDataTable.Rows[3][5]);
                countValue06 = Convert.ToInt16(loDataTable.Rows[4][5]);
                amountWidth = Convert.ToInt16(loDataTable.Rows[5][5]);
                countValue08 = Convert.ToInt16(loDataTable.Rows[6][5]);
                countValue09 = Convert.ToInt16(loDataTable.Rows[7][5]);
                countValue10 = Convert.ToInt16(loDataTable.Rows[8][5]);
                countValue11 = Convert.ToInt16(loDataTable.Rows[9][5]);
                countValue12 = Convert.ToInt16(loDataTable.Rows[10][5]);
                countValue13 = Convert.ToInt16(loDataTable.Rows[11][5]);
                countValue14 = Convert.ToInt16(loDataTable.Rows[12][5]);
                countValue15 = Convert.ToInt16(loDataTable.Rows[13][5]);
                countValue16 = Convert.ToInt16(loDataTable.Rows[14][5]);
                countValue17 = Convert.ToInt16(loDataTable.Rows[15][5]);
                countValue18 = Convert.ToInt16(loDataTable.Rows[16][5]);
                countValue19 = Convert.ToInt16(loDataTable.Rows[17][5]);
                countValue20 = Convert.ToInt16(loDataTable.Rows[18][5]);
                countValue21 = Convert.ToInt16(loDataTable.Rows[19][5]);
                countValue22 = Convert.ToInt16(loDataTable.Rows[20][5]);
                countValue23 = Convert.ToInt16(loDataTable.Rows[21][5]);
                countValue24 = Convert.ToInt16(loDataTable.Rows[22][5]);
                countValue25 = Convert.ToInt16(loDataTable.Rows[23][5]);
                countValue26 = Convert.ToInt16(loDataTable.Rows[24][5]);
                countValue27 = Convert.ToInt16(loDataTable.Rows[25][5]);
                countValue28 = Convert.ToInt16(loDataTable.Rows[26][5]);
                countValue29 = Convert.ToInt16(loDataTable.Rows[27][5]);
                countValue30 = Convert.ToInt16(loDataTable.Rows[28][5]);
                countValue31 = Convert.ToInt16(loDataTable.Rows[29][5]);
                headerCode = Convert.ToString(loDataTable.Rows[30][5]);
                countValue32 = Convert.ToInt16(loDataTable.Rows[31][5]);
                countValue33 = Convert.ToInt16(loDataTable.Rows[32][5]);
                countValue34 = Convert.ToInt16(loDataTable.Rows[33][5]);
                textValue02 = Convert.ToString(loDataTable.Rows[34][5]);
                textValue03 = Convert.ToString(loDataTable.Rows[35][5]);
                textValue04 = Convert.ToString(loDataTable.Rows[36][5]);
                textValue05 = Convert.ToString(loDataTable.Rows[37][5]);
                textValue06 = Convert.ToString(loDataTable.Rows[38][5]);
                textValue07 = Convert.ToString(loDataTable.Rows[39][5]);
                textValue08 = Convert.ToString(loDataTable.Rows[40][5]);
                textValue09 = Convert.ToString(loDataTable.Rows[41][5]);
                bodyCode = Convert.ToString(loDataTable.Rows[42][5]);
                textValue11 = Convert.ToString(loDataTable.Rows[43][5]);
                textValue12 = Convert.ToString(loDataTable.Rows[44][5]);
                footerCode = Convert.ToString(loDataTable.Rows[45][5]);
                textValue14 = Convert.ToString(loDataTable.Rows[46][5]);
                textValue15 = Convert.ToString(loDataTable.Rows[47][5]);
                textValue16 = Convert.ToString(loDataTable.Rows[48][5]);
                countValue35 = Convert.ToInt16(loDataTable.Rows[49][5]);
                textValue17 = Convert.ToString(loDataTable.Rows[50][5]);
                textValue18 = Convert.ToString(loDataTable.Rows[51][5]);
                textValue19 = Convert.ToString(loDataTable.Rows[52][5]);
                textValue20 = Convert.ToString(loDataTable.Rows[53][5]);
                textValue21 = Convert.ToString(loDataTable.Rows[54][5]);
                textValue22 = Convert.ToString(loDataTable.Rows[55][5]);
                countValue36 = Convert.ToInt16(loDataTable.Rows[56][5]);
                countValue37 = Convert.ToInt16(loDataTable.Rows[57][5]);
                countValue38 = Convert.ToInt16(loDataTable.Rows[58][5]);
                textValue23 = Convert.ToString(loDataTable.Rows[59][5]);
                textValue24 = Convert.ToString(loDataTable.Rows[60][5]);
                textValue25 = Convert.ToString(loDataTable.Rows[61][5]);
                textValue26 = Convert.ToString(loDataTable.Rows[62][5]);
                countValue39 = Convert.ToInt16(loDataTable.Rows[63][5]);
                countValue40 = Convert.ToInt16(loDataTable.Rows[64][5]);
                textValue27 = Convert.ToString(loDataTable.Rows[65][5]);
                textValue28 = Convert.ToString(loDataTable.Rows[66][5]);
                textValue29 = Convert.ToString(loDataTable.Rows[67][5]);
                textValue30 = Convert.ToString(loDataTable.Rows[68][5]);
                countValue41 = Convert.ToInt16(loDataTable.Rows[69][5]);
                countValue42 = Convert.ToInt16(loDataTable.Rows[70][5]);
                textValue31 = Convert.ToString(loDataTable.Rows[71][5]);
                // Appending an empty string creates the download text file if it is missing and
                // leaves any existing content unchanged.
                File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + ".txt", "");
                // Each pass prints one full copy. Line, page and text state is reset at the start
                // of every pass so that every copy starts from page 1.
                for (int a = 0; a <= (tnTotcopies - 1); a++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    textValue70 = string.Empty;
                    textValue71 = string.Empty;
                    textValue72 = string.Empty;
                    itemText = string.Empty;
                    textValue74 = string.Empty;
                    textValue75 = string.Empty;
                    textValue76 = string.Empty;
                    textValue77 = string.Empty;
                    targetContractNumber = string.Empty;
                    textValue79 = string.Empty;
                    flagValue02 = false;
                    // Rows are sorted by trading code, so groups come out in trading-code order.
                    // An empty list fails at listHeads[0], which is caught below.
                    var orderedHeads = listContractClientMaster.OrderBy(x => x.TradingCode);
                    var listHeads = orderedHeads.ToList();
                    // The head key joins five trimmed fields with no separator; for example
                    // exchange "NSE", book "N", settlement 123, code "T1" and contract "C9" give
                    // "NSEN123T1C9". Client code is not part of it, so several client groups can
                    // share one head.
                    string currentHead = $"{listHeads[0].Exchange.Trim()}{listHeads[0].BookType.Trim()}{listHeads[0].SettlementNumber.ToString()}{listHeads[0].TradingCode.Trim()}{listHeads[0].ContractNumber.Trim()}";
                    // GroupBy keeps the order of first appearance. Selecting only the keys gives
                    // the distinct six-field combinations in trading-code order.
                    var groupedContracts = listHeads.GroupBy(c => new
                    {
                        c.Exchange,
                        c.BookType,
                        c.SettlementNumber,
                        c.TradingCode,
                        c.ContractNumber,
                        c.ClientCode
                    }).Select(g => g.Key);
                    foreach (var srdpr in groupedContracts)
                    {
                        // A blank contract number never counts as a head change, so such groups
                        // print under the previous head without a flush.
                        if (srdpr.ContractNumber.Trim() != "")
                        {
                            if ($"{srdpr.Exchange.Trim()}{srdpr.BookType.Trim()}{srdpr.SettlementNumber.ToString()}{srdpr.TradingCode.Trim()}{srdpr.ContractNumber.Trim()}" != currentHead)
                            {
                                // On a head change the previous head's report is written before
                                // the four running amounts are reset. Resetting first would print
                                // zero totals.
                                PrintContractReport(loDataTable, null, listHeads, dataSet); amountValue19 = 0; amountValue18 = 0; amountValue20 = 0; amountValue21 = 0;
                                currentHead = $"{srdpr.Exchange.Trim()}{srdpr.BookType.Trim()}{srdpr.SettlementNumber.ToString()}{srdpr.TradingCode.Trim()}{srdpr.ContractNumber.Trim()}";
                                flagValue02 = true;
                            }
                        }

                        // The rows of this exact group, ordered by trade time so detail lines
                        // print in time sequence.
                        entityList01 = listHeads.Where(c => c.Exchange == srdpr.Exchange && c.BookType == srdpr.BookType && c.SettlementNumber == srdpr.SettlementNumber
                                && c.TradingCode == srdpr.TradingCode && c.ContractNumber == srdpr.ContractNumber && c.ClientCode == srdpr.ClientCode)
                            .OrderBy(x => x.TradeTime).ToList();

                        entityList03 = listHeads.Where(MatchesContractNumber).ToList();


                        // If no row in Tables[0] matches the trading code, extraAmountText keeps
                        // the value from an earlier group. If several rows match, the last one
                        // wins. The value uses invariant two-decimal format, so 1234.5 becomes
                        // "1234.50".
                        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            string ss = dataSet.Tables[0].Rows[i][0].ToString();

                            if (ss.Trim() == srdpr.TradingCode.Trim())
                            {
                                extraAmountText = Convert.ToDouble(dataSet.Tables[0].Rows[i][1]).ToString("f2", CultureInfo.InvariantCulture);
                            }
                        }

                        foreach (CpmmonContractEntity dpr in entityList01)
                        {
                            CpmmonContractEntity dprV = new CpmmonContractEntity();
                            dprV = dpr;
                            // currentEntity is shared state. After the loop it holds the last row
                            // of the group, which is what the group summary uses.
                            currentEntity = dprV;
                            // An institutional row is flagged by a trailing "*" on its settlement
                            // line; other rows get a space.
                            textValue70 = dprV.INSTITUTE ? "*" : " ";
                            // This marker row ends the whole method at once. No later rows,
                            // footers or EOF marker are written; SW is flushed and closed first.
                            if (dprV.ContractNumber.Trim() == "*** Contract MisMatch Report - Start ***")
                            {
                                SW.Flush();
                                SW.Close();
                                return;
                            }
                            // A page break happens when the line count reaches countValue21, or
                            // when the contract number differs from a non-empty
                            // targetContractNumber. Because targetContractNumber is cleared for
                            // each copy, the first row of a copy cannot trigger a contract-change
                            // break.
                            if (lnPlineno >= countValue21 || (dprV.ContractNumber != targetContractNumber && !string.IsNullOrWhiteSpace(targetContractNumber)))
                            {
                                if (dprV.ContractNumber != targetContractNumber)
                                {
                                    // A contract change first writes the report for entityList03.
                                    // The page number is then set to 0, which stops the first-page
                                    // header block below from printing for the new contract.
                                    PrintContractReport(loDataTable, entityList03, dataSet);
                                    lnPageno = 0;
                                }

                                // Page skip
                                lnPlineno = 0;
                                WriteContractDetail(loDataTable, dprV, dataSet);
                                // lcPageno is kept as a string: empty counts as 0, so the first
                                // break makes it "1". A non-numeric value would make int.Parse
                                // throw.
                                lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
                            }

                            // The settlement line is written once after each head change, and the
                            // flag is cleared so later rows of the same head skip it. With
                            // countValue03 = 4, the line starts "   *|" and is followed by
                            // exchange, book type and settlement joined by ":", then a space and
                            // the settle date as dd/MM/yyyy.
                            if (flagValue02)
                            {

                                string line21 = "*".PadLeft(countValue03) + "|" + (dprV.Exchange.ToString().Trim()) + "" + ":" + (dprV.BookType.ToString().Trim()) + "" + ":" +
                                        (dprV.SettlementNumber.ToString().Trim()) + " " + (dprV.SettleDate.ToString("dd/MM/yyyy")) + textValue70;

                                WritetoFile(1, line21);
                                flagValue02 = false;
                            }

                            // Only the first line of page 1 gets the contract header, the header
                            // text, the settlement line and the full list of rows for this
                            // contract number.
                            if (lnPageno == 1 && lnPlineno == 0)
                            {
                                PrintContract(loDataTable, dprV, dataSet);
                                WritetoFile(lnSameLine, headerText);
                                string line2 = "*".PadLeft(countValue03) + "|" + (dprV.Exchange.ToString().Trim()) + "" + ":" + (dprV.BookType.ToString().Trim()) + "" + ":" +
                                        (dprV.SettlementNumber.ToString().Trim()) + " " + (dprV.SettleDate.ToString("dd/MM/yyyy")) + textValue70;

                                WritetoFile(1, line2);
                                // These are all rows in listHeads with the same contract number,
                                // across every client and trading code, not just the current
                                // group.
                                PrintEntities(listHeads.Where(x => x.ContractNumber == dprV.ContractNumber).ToList(), loDataTable, dataSet);
                            }

                            // Runs for every row, including the row whose header block was just
                            // written.
                            WriteContractReportLine(dprV, loDataTable, dataSet);
                        }
                        // A group with no rows writes no summary, because currentEntity would
                        // still hold the previous group's row.
                        if (entityList01.Count > 0)
                            WriteContractReport(loDataTable, currentEntity, listContractClientMaster, dataSet);
                    }
                    // After the last group of a copy, the final head's report is flushed with the
                    // full input list, followed by the report for the last entityList03.
                    PrintContractReport(loDataTable, null, listContractClientMaster, dataSet);
                    PrintContractReport(loDataTable, entityList03, dataSet);
                }


                // The EOF marker is written only once, after all copies. SW is not opened in this
                // method, so it must already be open when PrintBody is called.
                WritetoFile(lnSameLine, new string(' ', 0) + "*EOF*");
                SW.Flush();
                SW.Close();
            }
            catch (Exception ex)
            {

                int PN = 0;
                // PN is taken from the stack trace only when the trace ends with "Ln <number>.";
                // otherwise it stays 0.
                if (Regex.IsMatch(ex.StackTrace, @"Ln (\d+)\.$"))
                {
                    if (Regex.Match(ex.StackTrace, @"Ln (\d+)\.$").Index > 0)
                    {
                        PN = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(" Ln ", 0) + 6));

                    }
                }
                string message = "------------- ERROR ON PAGE ------------------" + ex.Message + Environment.NewLine +
                                "------- ProcName : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Style PageNo:" + PN;
                // The exception is handled here and the method returns normally, so the caller
                // sees no error.
                return;
            }
        }
        /// <summary>
        /// Writes one report line per entity in list order. It does no paging or header logic of
        /// its own; that is left to the caller and to WriteContractReportLine.
        /// </summary>
        private void PrintEntities(List<CpmmonContractEntity> listContracts, DataTable loDataTable, DataSet dataSet)
        {
            foreach (var cdr in listContracts)
            {
                WriteContractReportLine(cdr, loDataTable, dataSet);
            }
        }
    }
}
