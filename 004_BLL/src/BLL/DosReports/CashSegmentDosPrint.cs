/*
 * Writes a fixed-width text ledger report for cash segment rows through the SW writer. PrintBody
 * stores the criteria, prepares the run date and option text, then for each copy prints a report
 * header and splits the rows into headed groups. Depending on the report option, the groups are by
 * client, by scrip, by client with exchange, book type and settlement, or by scrip with exchange,
 * book type and settlement. Before each group it fills matchingBills with that group's rows and
 * calls PrintSegmentReport, which shares the lnPlineno and lnPageno page counters. After all
 * copies it writes the footer, an optional end marker and a special message, then flushes and
 * closes SW.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
namespace BLL.DosReports
{
    public partial class CashSegmentDosPrint : BllDisposable
    {
        public CashSegmentDosPrint()
        {
        }
        public partial class Ledger : DosPrinting
        {
            private modUser currUser;
            /// <summary>
            /// Set at the start of PrintBody and searched by client code to fill the FIBS headings.
            /// </summary>
            private List<getClientlisttable> ClientList = null;
            /// <summary>
            /// Replaced before every PrintSegmentReport call with the rows for the heading just
            /// printed.
            /// </summary>
            private List<CashSegmentCumulativeSC> matchingBills = null;
            private double Subtotal1 = 0.00;
            private double Subtotal2 = 0.00;
            private double Subtotal3 = 0.00;
            private double Subtotal4 = 0.00;
            private double Subtotal5 = 0.00;
            private double Subtotal6 = 0.00;
            private double Subtotal7 = 0.00;
            private double Subtotal8 = 0.00;
            private double Subtotal9 = 0.00;
            private double Subtotal10 = 0.00;
            private double Subtotal11 = 0.00;
            private double Subtotal12 = 0.00;
            private double debitAmount = 0.00;
            private double creditAmount = 0.00;
            private double netAmount = 0.00;
            private double carriedForward = 0.00;
            private double dividendAmount = 0.00;
            private double interestAmount = 0.00;
            private double penaltyAmount = 0.00;
            private double rollOverAmount = 0.00;
            private double deliveryAmount = 0.00;
            private double marketValue = 0.00;
            private double pendingAmount = 0.00;
            private double adjustmentAmount = 0.00;
            private string SelectedExchange = string.Empty;
            private string SelectedBookType = string.Empty;
            private string SelectedSettlement = string.Empty;
            private string ownCodeFilter = string.Empty;
            private string fibsAccountFilter = string.Empty;
            /// <summary>
            /// Printed between the closing rule lines; the two SUMMARYALL options keep only its
            /// text from index 14 onward.
            /// </summary>
            private string footerText = string.Empty;
            private string PendingPrintLine = string.Empty;
            /// <summary>
            /// True once a client block has been closed with a continued-to-next-page marker, so
            /// the next client starts with a fresh report header.
            /// </summary>
            private bool LineWritten = false;
            private List<CashTransactionSegSC> FilteredBills = new List<CashTransactionSegSC>();
            /// <summary>
            /// The user object is kept for GetRundate, which PrintBody calls before printing.
            /// </summary>
            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }
            /// <summary>
            /// Wraps currUser; the constructor sets it and PrintBody reads it.
            /// </summary>
            private modUser CurrUserObj { get => currUser; set => currUser = value; }
            public void PrintBody(List<CashSegmentCumulativeSC> DosBillSumm, CashSegmentClientEntitySC objCashSegCriteria, string ClientCode, List<getClientlisttable> _ClientList, string tcSplMessage)
            {
                this.ClientList = _ClientList;
                // A null criterion leaves the field as it was; otherwise a blank value becomes
                // empty and a non-blank value is stored trimmed.
                if (objCashSegCriteria.OOWNCODE != null)
                    ownCodeFilter = !string.IsNullOrWhiteSpace(objCashSegCriteria.OOWNCODE.Trim()) ? objCashSegCriteria.OOWNCODE.Trim() : string.Empty;
                if (objCashSegCriteria.FIBSACCT != null)
                    fibsAccountFilter = !string.IsNullOrWhiteSpace(objCashSegCriteria.FIBSACCT.Trim()) ? objCashSegCriteria.FIBSACCT.Trim() : string.Empty;
                SelectedExchange = objCashSegCriteria.SelectedExchange;
                SelectedBookType = objCashSegCriteria.SelectedBookType;
                SelectedSettlement = objCashSegCriteria.SelectedSettlement;

                // GetOptionSelect and GetRundate run while lnPgbreak is 45; the body below is
                // printed with lnPgbreak at 62.
                lnPgbreak = 45;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                lnPgbreak = 62;
                // Runs tnTotcopies times; each copy restarts at page 1 with line count 0, while
                // the footer below is written only once after all copies.
                for (int lnCtr = 0; lnCtr <= tnTotcopies - 1; lnCtr++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;

                    tnPageskip = 0;
                    // A value of 1 turns on a page break and new header for each client in the
                    // ledger branch; only a value of 0 prints the End Of Report line.
                    tnPageskip = objCashSegCriteria.PageSkipPerClient;

                    // Each copy begins with a header built from the incoming ClientCode parameter.
                    PrintReportHeader(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);

                    // Ledger detail and summary options print one block per distinct client.
                    if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTDETAIL ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTBILLEDNOTSETTLED ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARY ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYSHARING ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYADVREC ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYALL ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYALLSHARING ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTDETAILALL ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTDETAILALLSHARING ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYADVRECLS ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYOBLIGATION
                        )
                    {


                        // Keeps one entry per distinct client code, name and branch, in the order
                        // each combination first appears in DosBillSumm.
                        var LstReport = DosBillSumm.GroupBy(p => new { p.CCLIENTCODE, p.CCLIENTNAME, p.CBRANCHCODE }).Select(group => new {
                            group.Key.CCLIENTCODE,
                            group.Key.CCLIENTNAME,
                            group.Key.CBRANCHCODE
                        });

                        foreach (var item in LstReport)
                        {
                            matchingBills = null;
                            ClientCode = string.Empty;
                            // Rows are picked by client code alone, so a code that appears with
                            // two names or branches prints the same rows under each heading.
                            matchingBills = DosBillSumm.Where(y => y.CCLIENTCODE == item.CCLIENTCODE).ToList();
                            if (matchingBills.Count > 0)
                            {
                                // Skipped for the first client, which already has the header from
                                // the start of the copy. Example with page skip 1: client A
                                // prints, LineWritten becomes true; client B then gets a new
                                // header and LineWritten resets to false.
                                if (LineWritten == true && tnPageskip == 1)
                                {
                                    PrintReportHeader(item.CCLIENTCODE, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                                    LineWritten = false;
                                }

                                // ClientCode is set only here, so the other branches pass the
                                // parameter value unchanged to PrintSegmentReport.
                                ClientCode = item.CCLIENTCODE;
                                // Bold_On and Bold_Off wrap the heading so only this line prints
                                // in bold.
                                string lcLineContent = Bold_On
                                    + string.Format("Client Code : {0}      Name : {1}   Branch Code : {2}"
                                        , item.CCLIENTCODE, item.CCLIENTNAME, item.CBRANCHCODE) + Bold_Off;
                                WritetoFile(lnSameLine, lcLineContent);
                                WritetoFile(lnSameLine, "");
                                lnPlineno = lnPlineno + 1;

                                PrintSegmentReport(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);

                                // Assigns LineWritten from tnPageskip == 1 and enters the block
                                // only when it is true; with any other page skip value LineWritten
                                // ends false and no page break is written.
                                if (LineWritten = (tnPageskip == 1))
                                {
                                    LineWritten = true;
                                    // The 181 spaces put the marker past the width of the
                                    // 181-character rule lines.
                                    WritetoFile(lnSameLine, (new String(' ', 181)) + "*** Continued to next page *** ");
                                    lnPageno = lnPageno + 1;
                                    lnPlineno = 0;
                                }
                            }
                        }
                    }
                    else if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTISIN ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTENTEREDONLY ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTISINFULL)
                    {
                        var LstReport = DosBillSumm.GroupBy(p => new { p.CSCRIPCODE, p.CSCRIPNAME }).Select(group => new {
                            group.Key.CSCRIPCODE,
                            group.Key.CSCRIPNAME
                        });
                        foreach (var item in LstReport)
                        {
                            // Rows are matched on scrip code only, so all clients' rows for that
                            // scrip fall under one heading.
                            matchingBills = DosBillSumm.Where(y => y.CSCRIPCODE == item.CSCRIPCODE).ToList(); ;
                            string lcLineContent = string.Format("ISIN : {0} - {1}"
                                , item.CSCRIPCODE, item.CSCRIPNAME);
                            WritetoFile(lnSameLine, lcLineContent);
                            WritetoFile(lnSameLine, "");
                            lnPlineno = lnPlineno + 1;

                            PrintSegmentReport(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                        }
                    }
                    else if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSMISS ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSMISSSHARING ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSMISSLEDGER ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSMISSLEDGER ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSENTERED ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSENTEREDSUMMARY ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTCOMMONCLIENT)
                    {
                        var LstReport = DosBillSumm.GroupBy(p => new { p.CCLIENTCODE, p.CCLIENTNAME, p.CEXCHCODE, p.CBOOKTYPE, p.NSETTLEMENT }).Select(group => new {
                            group.Key.CCLIENTCODE,
                            group.Key.CCLIENTNAME,
                            group.Key.CEXCHCODE,
                            group.Key.CBOOKTYPE,
                            group.Key.NSETTLEMENT
                        });
                        foreach (var item in LstReport)
                        {
                            // Groups here are split by exchange, book type and settlement, and
                            // rows are matched on every grouped field, so each settlement heading
                            // gets only its own rows.
                            matchingBills = DosBillSumm.Where(p => p.CCLIENTCODE == item.CCLIENTCODE && p.CCLIENTNAME == item.CCLIENTNAME
                                && p.CEXCHCODE == item.CEXCHCODE && p.CBOOKTYPE == item.CBOOKTYPE && p.NSETTLEMENT == item.NSETTLEMENT).ToList();
                            // These three options head each block with FIBS details from
                            // ClientList instead of the exchange, book type and settlement line.
                            if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSENTERED
                                || objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTFIBSENTEREDSUMMARY
                                || objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTCOMMONCLIENT)
                            {
                                // Takes the first ClientList entry with the group's client code;
                                // its FIBSACCT and OOWNCODE fill the heading.
                                var lcSegment = ClientList.Where(y => y.CCLIENTCODE == item.CCLIENTCODE).FirstOrDefault();

                                string lcLineContent = string.Format("FIBS Client : {0} Full Name : {1}"
                                , lcSegment.FIBSACCT, lcSegment.OOWNCODE);
                                WritetoFile(lnSameLine, lcLineContent);
                                WritetoFile(lnSameLine, "");
                                lnPlineno = lnPlineno + 1;

                                PrintSegmentReport(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                            }
                            else
                            {
                                // The heading shows the full grouping key, so the same client can
                                // appear several times, once per settlement.
                                string lcLineContent = string.Format(
                                    "Client : {0} - {1} Scrip Exchange : {2} BookType : {3} Settlement : {4} "
                               , item.CCLIENTCODE, item.CCLIENTNAME, item.CEXCHCODE, item.CBOOKTYPE, item.NSETTLEMENT);
                                WritetoFile(lnSameLine, lcLineContent);
                                WritetoFile(lnSameLine, "");
                                lnPlineno = lnPlineno + 1;

                                PrintSegmentReport(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                            }
                        }
                    }
                    else if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTNEGATIVE)
                    {
                        var LstReport = DosBillSumm.GroupBy(p => new { p.CSCRIPCODE, p.CSCRIPNAME, p.CEXCHCODE, p.CBOOKTYPE, p.NSETTLEMENT }).Select(group => new {
                            group.Key.CSCRIPCODE,
                            group.Key.CSCRIPNAME,
                            group.Key.CEXCHCODE,
                            group.Key.CBOOKTYPE,
                            group.Key.NSETTLEMENT
                        });

                        foreach (var item in LstReport)
                        {
                            // Rows are matched on every grouped field, so each exchange, book type
                            // and settlement heading for a scrip gets only its own rows.
                            matchingBills = DosBillSumm.Where(p => p.CSCRIPCODE == item.CSCRIPCODE && p.CSCRIPNAME == item.CSCRIPNAME
                                && p.CEXCHCODE == item.CEXCHCODE && p.CBOOKTYPE == item.CBOOKTYPE && p.NSETTLEMENT == item.NSETTLEMENT).ToList();
                            // The scrip code and name fill the first two labelled slots of this
                            // heading.
                            string lcLineContent = string.Format(
                                      "Clien : {0} Name : {1} Exchange : {2} Book Type : {3} Settlement : {4} "
                                 , item.CSCRIPCODE, item.CSCRIPNAME, item.CEXCHCODE, item.CBOOKTYPE, item.NSETTLEMENT);
                            WritetoFile(lnSameLine, lcLineContent);
                            WritetoFile(lnSameLine, "");
                            lnPlineno = lnPlineno + 1;

                            PrintSegmentReport(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                        }
                    }

                }

                // Every option except the obligation summary gets a footer framed by two
                // 181-character rule lines.
                if (objCashSegCriteria.OptionType != TransactionDosReportOptions.RPTLEDGEROPTSUMMARYOBLIGATION)
                {
                    WritetoFile(1, new string('=', 181));
                    // Both SUMMARYALL options print "Closing Balance" followed by footerText from
                    // index 14 onward.
                    if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYALL ||
                        objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYALLSHARING)
                        WritetoFile(1, "Closing Balance" + footerText.Substring(14));
                    else
                        WritetoFile(1, footerText);
                    WritetoFile(1, new string('=', 181));
                }

                // With page skip on, each client block already ends with a continued marker, so
                // the end line is written only when page skip is 0.
                if (tnPageskip == 0)
                    WritetoFile(1, new string(' ', 181) + "*** End Of Report ***");

                // Only these three options append tcSplMessage after the footer.
                if (objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYOBLIGATION
                    ||objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTBILLEDNOTSETTLED
                    ||objCashSegCriteria.OptionType == TransactionDosReportOptions.RPTLEDGEROPTSUMMARYADVRECLS)
                    WritetoFile(1, "" + tcSplMessage);

                // Flushing before Close pushes any buffered lines into the report output before
                // the writer is closed.
                SW.Flush();
                SW.Close();
            }

        }

    }
}
