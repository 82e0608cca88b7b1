/*
 * Prints a fixed-width report of per-client collateral, margin and finance amounts, one line per
 * DataTable row, with totals lines. PrintBody formats each row and adds nine of its amounts to the
 * mdbl accumulator fields. It calls LedPageBreak when the line counter reaches 62 and again after
 * the last row of each copy. LedPageBreak prints the accumulators between two rules, then zeroes
 * them and the line counter, so each totals line covers only the rows since the previous one.
 * Ledgerheading puts the transaction date, ledger date and exchange passed to PrintBody into the
 * heading's date line.
 */
using System;
using System.Data;

namespace BLL.DosReports
{
    class dosFirmIntialMarginExposureCalc
    {
        public class FONOPLDOS : DosPrinting 
        {
            Model.modUser CurrUserObj; 
            /// <summary>
            /// Running sums shared by PrintBody, which adds each row's amounts, and LedPageBreak,
            /// which prints and then clears them.
            /// </summary>
            double mdblNTOTCASH = 0;
            double mdblNCOLLAT1 = 0;
            double mdblNCOLLAT2 = 0;
            double mdblNTOTALMAR = 0;
            double mdblNSPANMAR = 0;
            double mdblNMARVIOLAT = 0;
            double mdblNMTMLOSS = 0;
            double mdblNFCOLLCASH = 0;
            double mdblNFNETRECPAY = 0;
            /// <summary>
            /// Passed to GetPageBreak as its numeric argument. This class never changes it from 0.
            /// </summary>
            int lcNewLine = 0;
            public FONOPLDOS(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            public void PrintBody(DataTable loDataTable, string TransactionDate, string LedgerDate, string Exchange)
            {
                GetRundate(CurrUserObj);
                GetOptionSelect(false, "");
                string tcRecordCode = string.Empty; ;
                for (int loopvar = 0; loopvar<= tnTotcopies - 1; loopvar++)
                {                   
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    if (tnPageskip == 1 )
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    // Printed before the first row of each copy. The three arguments carry the two
                    // dates and the exchange, which fill the heading's date line.
                    Ledgerheading(TransactionDate, LedgerDate, Exchange);                    
                    string lcLine;
                    foreach (DataRow row in loDataTable.Rows)
                    {
                        // The break limit is fixed at 62 here rather than read from lnPgbreak.
                        if (lnPlineno >= 62)
                        {

                            LedPageBreak();
                            lnPageno++;
                            Ledgerheading(TransactionDate, LedgerDate, Exchange);
                        }
                        tcClientcode = tcRecordCode;
                        // An amount column is blank only when the value's text is exactly "0".
                        // Otherwise it shows two decimals right-aligned, e.g. 1234.5 becomes
                        // "1234.50" padded left to 12. Substring keeps the leading characters, so
                        // a value wider than its column loses its rightmost digits.
                        lcLine = lcCpi12 + lcCondensemode +
                                   Convert.ToString(row["CCLIENTCODE"]).Trim().PadRight(10).Substring(0, 10) +
                                   Convert.ToString(row["CCLIENTNAME"]).Trim().PadRight(20).Substring(0, 20) +
                                   Convert.ToString(row["NTOTCASH"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NTOTCASH"]))).Trim().PadLeft(12).Substring(0, 12) +
                                   Convert.ToString(row["NCOLLAT1"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NCOLLAT1"]))).Trim().PadLeft(12).Substring(0, 12) +
                                   Convert.ToString(row["NCOLLAT2"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NCOLLAT2"]))).Trim().PadLeft(12).Substring(0, 12) +
                                   Convert.ToString(row["NTOTALMAR"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NTOTALMAR"]))).Trim().PadLeft(13).Substring(0, 13) +
                                   Convert.ToString(row["NSPANMAR"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NSPANMAR"]))).Trim().PadLeft(12).Substring(0, 12) +
                                   Convert.ToString(row["NMARVIOLAT"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NMARVIOLAT"]))).Trim().PadLeft(12).Substring(0, 12) +
                                   Convert.ToString(row["NMTMLOSS"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NMTMLOSS"]))).Trim().PadLeft(14).Substring(0, 14) +
                                   Convert.ToString(row["NFINPOSDR"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NFINPOSDR"]))).Trim().PadLeft(14).Substring(0, 14) +
                                   Convert.ToString(row["NFINPOSCR"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NFINPOSCR"]))).Trim().PadLeft(14).Substring(0, 14) +
                                   Convert.ToString(row["NFCOLLCASH"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NFCOLLCASH"]))).Trim().PadLeft(14).Substring(0, 14) +
                                   Convert.ToString(row["NFNETRECPAY"].ToString().Equals("0") ? "" : Convert.ToString(string.Format("{0:0.00}", row["NFNETRECPAY"]))).Trim().PadLeft(14).Substring(0, 14);
                       lcLine += "\r\n";
                        // DBNull.ToString gives an empty string, so a missing value adds 0; any
                        // other value must convert to double. NFINPOSDR and NFINPOSCR are printed
                        // but have no accumulators.
                        mdblNTOTCASH += !string.IsNullOrEmpty(row["NTOTCASH"].ToString()) ? Convert.ToDouble(row["NTOTCASH"]) : 0;
                        mdblNCOLLAT1 += !string.IsNullOrEmpty(row["NCOLLAT1"].ToString()) ? Convert.ToDouble(row["NCOLLAT1"]) : 0;
                        mdblNCOLLAT2 += !string.IsNullOrEmpty(row["NCOLLAT2"].ToString()) ? Convert.ToDouble(row["NCOLLAT2"]) : 0;
                        mdblNTOTALMAR += !string.IsNullOrEmpty(row["NTOTALMAR"].ToString()) ? Convert.ToDouble(row["NTOTALMAR"]) : 0;
                        mdblNSPANMAR += !string.IsNullOrEmpty(row["NSPANMAR"].ToString()) ? Convert.ToDouble(row["NSPANMAR"]) : 0;
                        mdblNMARVIOLAT += !string.IsNullOrEmpty(row["NMARVIOLAT"].ToString()) ? Convert.ToDouble(row["NMARVIOLAT"]) : 0;
                        mdblNMTMLOSS += !string.IsNullOrEmpty(row["NMTMLOSS"].ToString()) ? Convert.ToDouble(row["NMTMLOSS"]) : 0;
                        mdblNFCOLLCASH += !string.IsNullOrEmpty(row["NFCOLLCASH"].ToString()) ? Convert.ToDouble(row["NFCOLLCASH"]) : 0;
                        mdblNFNETRECPAY += !string.IsNullOrEmpty(row["NFNETRECPAY"].ToString()) ? Convert.ToDouble(row["NFNETRECPAY"]) : 0;
                        WritetoFile(lnSameLine, lcLine);
                        lnPlineno++;
                    }
                    // Closes each copy with the totals for its last page.
                    LedPageBreak();
                }
                // Only one closing rule and form feed follow all copies.
                WritetoFile(1, new string('-', 175) + '\f');
                SW.Flush();
                SW.Close();
            }            
            private void Ledgerheading( string tcClientcode, string tcClientName, string tcBrCode)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                lcReportNo = "193";
                // The 12-CPI and condense codes follow the report number, so the heading sets the
                // print mode.
                lcReportnumber = "Report : " + lcReportNo + lcCpi12 + lcCondensemode;
                lcReportHeading = "Firm Intial Margin & Exposure PRINTOUT FOR F.Y.:";
                lcDataHeading = "                                                <------------ Collaterals ----------> <---------- Margin Details --------->                           Free Collateral       \r\nC. Code     <-- Client Name -->      Cash Dep.  Coll. (I)   Coll.(II) Total Colls.   <-Span->  Violation     -Mtm Value- -Finance Dr- -Finance Cr-      + Cash      To Rec-Pay";
                // Uses the three arguments in order: transaction date, ledger date, exchange.
                lcDateFrom = "Transaction Date :" + tcClientcode + "     Ledger Date :" + tcClientName + "     Exchange :" + tcBrCode;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, true, true, false,false);
            }
            private void LedPageBreak()
            {
                // Each total is left-padded to a fixed width, starting at 45 for cash. The wider
                // 42-character pad before the free-collateral cash total spans the finance debit
                // and credit columns, which have no totals.
                lcPrintLine = string.Format("{0:0.00}", mdblNTOTCASH).PadLeft(45);
                lcPrintLine += string.Format("{0:0.00}", mdblNCOLLAT1).PadLeft(12);
                lcPrintLine += string.Format("{0:0.00}", mdblNCOLLAT2).PadLeft(12);
                lcPrintLine += string.Format("{0:0.00}", mdblNTOTALMAR).PadLeft(13);
                lcPrintLine += string.Format("{0:0.00}", mdblNSPANMAR).PadLeft(12);
                lcPrintLine += string.Format("{0:0.00}", mdblNMARVIOLAT).PadLeft(13);
                lcPrintLine += string.Format("{0:0.00}", mdblNMTMLOSS).PadLeft(13);
                lcPrintLine += string.Format("{0:0.00}", mdblNFCOLLCASH).PadLeft(42);
                lcPrintLine += string.Format("{0:0.00}", mdblNFNETRECPAY).PadLeft(13);
                // Rule, totals and rule make three lines, each counted before the counter is reset
                // below.
                WritetoFile(1, new string('-', 175));
                lnPlineno += 1;
                WritetoFile(1, lcPrintLine );
                lnPlineno += 1;
                WritetoFile(1, new string('-', 175));
                lnPlineno += 1;
                // Zeroing here makes the next totals line a per-page figure rather than a
                // report-wide total.
                mdblNTOTCASH = 0;
                mdblNCOLLAT1 = 0;
                mdblNCOLLAT2 = 0;
                mdblNTOTALMAR = 0;
                mdblNSPANMAR = 0;
                mdblNMARVIOLAT = 0;            
                mdblNMTMLOSS = 0;
                mdblNFCOLLCASH = 0;
                mdblNFNETRECPAY = 0;
                lcPrintLine = string.Empty;
                // Reset before GetPageBreak so the next page counts its rows from 0.
                lnPlineno = 0;
                GetPageBreak(lcPrintLine, lcNewLine, true);
            }
        }
    }
}
