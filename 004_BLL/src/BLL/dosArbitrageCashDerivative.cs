/*
 * Renders three fixed-width text reports from compressed files in the download folder: a cash
 * versus derivative arbitrage summary, a cash versus equity summary and a pledge settlement
 * listing. Each public print method reads its file into a typed list and calls GetOptionSelect.
 * Then, for each copy, it resets the page counters, fills the DosPrinting heading fields through
 * its private setup method and GetHeading, writes one row per record through WritetoFile, and ends
 * the copy with a dashed rule. Text columns are padded or cut to fixed widths, and numbers are
 * right-aligned with two decimals. The shared writer SW is flushed and closed at the end of each
 * print method.
 */
using System;
using Model;
using System.Collections.Generic;

namespace BLL
{
    /// <summary>
    /// The print methods work through members of DosPrinting: the page and line counters, the
    /// heading fields, the copy count and the writer SW.
    /// </summary>
    public class dosArbitrageCashDerivative: DosPrinting
    {
        modUser dmodUserEntity = new modUser();

        public dosArbitrageCashDerivative()
        {
        }

        //For CASHFNOARB
        public void PrintBody(string FileName, string CompanyName, string FinancialYear,
            DateTime UpdateDate, DateTime MarketDate, int NoOfCopies, string RunDate, string RunTime)
        {

            // Builds the CASHFNOARB cash versus F&O report. The file name is appended directly to
            // the path from bllBase.getDownloadPath, with no separator added here.
            string lcFileName = System.Convert.ToString(FileName);
            Byte[] dcData = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + lcFileName);
            // The bytes are decompressed into a list of ArbitrageSummEntity. An empty list still
            // runs the heading setup and writes the closing rule for each copy.
            var dcData1 = Compressor.DecompExecute<List<ArbitrageSummEntity>>(dcData, "");

            GetOptionSelect(false, "");

            // Runs tnTotcopies times, a base field this class never sets. With zero or less, no
            // copy is written, but SW is still flushed and closed.
            for(var i = 0; i <= tnTotcopies -1; i++)
            {
                // The counters restart for each copy, so every copy numbers its pages from 1.
                lnPlineno = 0;
                lnPageno = 1;

                tnPageskip = 0;

                SetupRunDateTime(CompanyName, FinancialYear, UpdateDate, MarketDate, RunDate, RunTime);

                // tnPageskip was set to 0 just above, so this branch only runs if the heading
                // setup call changes it.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (var CashFnoEntity in dcData1)
                {

                    llBottomconfirmation = false;

                    string poData = "";


                    // Text columns are forced to an exact width by Trim, PadRight and Substring:
                    // 12 characters for the code and 23 for the name, so a 30-character name is
                    // cut to its first 23.
                    poData = poData + "|" + Convert.ToString(CashFnoEntity.CCLIENTCODE).Trim().PadRight(12).Substring(0, 12) + "|";
                    poData = poData + Convert.ToString(CashFnoEntity.CCLIENTNAME).Trim().PadRight(23).Substring(0, 23) + "|";
                    //NCASHNETQTY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NCASHNETQTY)) ? "|" :
                        ((double)(CashFnoEntity.NCASHNETQTY)).ToString("#0.00")).Trim().PadLeft(11) + "|";

                    // Numeric cells use the format #0.00 and are right-aligned. For example,
                    // 1234.5 becomes 1234.50, padded to 13 characters, and -5 becomes -5.00. When
                    // Convert.ToString gives an empty string, a single bar is padded to the width
                    // instead of a number.
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NCASHNETVALUE)) ? "|" :
                        ((double)(CashFnoEntity.NCASHNETVALUE)).ToString("#0.00")).Trim().PadLeft(13) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NCASHNETAVG)) ? "|" :
                        ((double)(CashFnoEntity.NCASHNETAVG)).ToString("#0.00")).Trim().PadLeft(11) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NCASHPROLOSS)) ? "|" :
                        ((double)(CashFnoEntity.NCASHPROLOSS)).ToString("#0.00")).Trim().PadLeft(15) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFONETQTY)) ? "|" :
                        ((double)(CashFnoEntity.NFONETQTY)).ToString("#0.00")).Trim().PadLeft(11) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFONETVALUE)) ? "|" :
                        ((double)(CashFnoEntity.NFONETVALUE)).ToString("#0.00")).Trim().PadLeft(13) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFONETAVG)) ? "|" :
                        ((double)(CashFnoEntity.NFONETAVG)).ToString("#0.00")).Trim().PadLeft(11) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFOPROLOSS)) ? "|" :
                        ((double)(CashFnoEntity.NFOPROLOSS)).ToString("#0.00")).Trim().PadLeft(15) + "|";

                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFINALNETQTY)) ? "|" :
                        ((double)(CashFnoEntity.NFINALNETQTY)).ToString("#0.00")).Trim().PadLeft(13) + "|";
                    //OtherCharges
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NOTHERCHARGES)) ? "|" :
                        ((double)(CashFnoEntity.NOTHERCHARGES)).ToString("#0.00")).Trim().PadLeft(13) + "|";

                    // The last cell ends with ∑ instead of a bar. With the widths above, a row
                    // comes to 190 characters: 38 for code and name, 54 for each side and 44 for
                    // the final three cells.
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFINALPROLOSS)) ? "|" :
                        ((double)(CashFnoEntity.NFINALPROLOSS)).ToString("#0.00")).Trim().PadLeft(15) + "∑";

                    // Rows are written with lnSameLine while the closing rule uses 1; both values
                    // are interpreted by WritetoFile in the base.
                    WritetoFile(lnSameLine, poData);

                    // Counts the rows written in the current copy; it restarts at 0 with the next
                    // copy.
                    lnPlineno = lnPlineno + 1;
                }

                // After each copy, a rule of 191 dashes (the width given to GetHeading for this
                // report) is written, followed by the newline from code point 10.
                WritetoFile(1, new string('-', 191) + Convert.ToString(char.ConvertFromUtf32(10)));
            }


            // Flushed and closed only after every copy, so all copies go to the same output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Repeats Char count times by concatenation: ("-", 3) gives "---", and a count of zero or
        /// less returns an empty string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string line = string.Empty;
            for (var i = 0; i < count; i++)
            {
                line = line + Char;
            }
            return line;
        }

        /// <summary>
        /// Sets the run-date and run-time flags and the heading fields for CASHFNOARB, then passes
        /// them to GetHeading. PrintBody passes UpdateDate as FromDate and MarketDate as ToDate.
        /// </summary>
        private void SetupRunDateTime(string Companyname, string Financialyear, DateTime FromDate, DateTime ToDate,
             string RunDate, string RunTime)
        {

            // Only the exact, case-sensitive text Yes turns a flag on; yes or Y leave it off.
            if (RunDate.Equals("Yes"))
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime.Equals("Yes"))
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;


            lcReportnumber = "CASHFNOARB";

            // The heading joins the company name, the title, the financial year and the two dates
            // in dd/MM/yyyy, with the spaced word To between the dates.
            lcReportHeading = "|" + Companyname + "";
            lcReportHeading = lcReportHeading + "|ARBITRAGE - CASH vs DERIVATIVE For the Period: " + Financialyear + "";
            lcReportHeading = lcReportHeading + "" + FromDate.ToString("dd/MM/yyyy") + "" + "     To   " + "";
            lcReportHeading = lcReportHeading + "" + ToDate.ToString("dd/MM/yyyy") + "";

            lcDataHeading = "|Cash Client|                        |NetQty| Cash Sqr.O|   Avg|Cash Pft/Loss|";
            lcDataHeading = lcDataHeading + "NetQty| F&O Sqr.O| Avg|F&O Pft/Loss|  Net Qty| Other Chgs|  Final Pft/Loss|";

            lcDateFrom = null;
            // The width of 191 matches the closing rule written by PrintBody after each copy.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 191, true, true, false, false);

        }


        /// <summary>
        /// Follows the same flow as PrintBody. The heading comes from SetupRunDateTimeFunds, and
        /// each row holds client and scrip columns plus purchase, sales and total amounts.
        /// </summary>
        public void PrintBodyFunds(string FileName, string CompanyName, string FinancialYear,
            DateTime UpdateDate, DateTime MarketDate, int NoOfCopies, string RunDate, string RunTime)
        {
            string lcFileName = System.Convert.ToString(FileName);
            Byte[] dcData = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + lcFileName);
            // The file is read as the same ArbitrageSummEntity list type as the arbitrage report,
            // using its scrip, purchase and sales fields.
            var dcData1 = Compressor.DecompExecute<List<ArbitrageSummEntity>>(dcData, "");

            GetOptionSelect(false, "");

            for(var i = 0; i <= tnTotcopies-1;i++)
            {
                lnPlineno = 0;
                lnPageno = 1;

                tnPageskip = 0;

                SetupRunDateTimeFunds(CompanyName, FinancialYear, UpdateDate, MarketDate, RunDate, RunTime);

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (var CashFnoEntity in dcData1)
                {

                    llBottomconfirmation = false;

                    string poData = "";


                    // Widths run 12, 23, 12 and 23 for client code, client name, scrip code and
                    // scrip name; longer text is cut at those lengths.
                    poData = poData + "|" + Convert.ToString(CashFnoEntity.CCLIENTCODE).Trim().PadRight(12).Substring(0, 12) + "|";
                    poData = poData + Convert.ToString(CashFnoEntity.CCLIENTNAME).Trim().PadRight(23).Substring(0, 23) + "|";
                    //Scrip Code
                    poData = poData + Convert.ToString(CashFnoEntity.CSCRIPCODE).Trim().PadRight(12).Substring(0, 12) + "|";
                    //Scrip Name
                    poData = poData + Convert.ToString(CashFnoEntity.CSCRIPNAME).Trim().PadRight(23).Substring(0, 23) + "|";

                    //NPURCHNETQTY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NPURCHNETQTY)) ? "|" :
                        ((double)(CashFnoEntity.NPURCHNETQTY)).ToString("#0.00")).Trim().PadLeft(11) + "|";
                    //NPURCHNETVALUE
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NPURCHNETVALUE)) ? "|" :
                        ((double)(CashFnoEntity.NPURCHNETVALUE)).ToString("#0.00")).Trim().PadLeft(13) + "|";
                    //NSALESNETQTY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NSALESNETQTY)) ? "|" :
                        ((double)(CashFnoEntity.NSALESNETQTY)).ToString("#0.00")).Trim().PadLeft(11) + "|";
                    //NSALESNETVALUE
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NSALESNETVALUE)) ? "|" :
                        ((double)(CashFnoEntity.NSALESNETVALUE)).ToString("#0.00")).Trim().PadLeft(14) + "|";

                    // The null check and the printed value both use NTOTALAMOUNT.
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NTOTALAMOUNT)) ? "|" :
                        ((double)(CashFnoEntity.NTOTALAMOUNT)).ToString("#0.00")).Trim().PadLeft(15) + "∑";

                    // Adding the cells gives rows of 144 characters: 75 for the four text columns
                    // and 69 for the five amounts, the last ending with ∑.
                    WritetoFile(lnSameLine, poData);

                    lnPlineno = lnPlineno + 1;
                }

                // A rule of 185 dashes, the width given to GetHeading for this report, closes each
                // copy.
                WritetoFile(1, new string('-', 185) + Convert.ToString(char.ConvertFromUtf32(10)));
            }


            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Fills the heading for the cash versus equity report. It keeps the CASHFNOARB report
        /// number and puts FromDate in dd/MM/yyyy straight after the financial year.
        /// </summary>
        private void SetupRunDateTimeFunds(string Companyname, string Financialyear, DateTime FromDate, DateTime ToDate,
            string RunDate, string RunTime)
        {

            if (RunDate.Equals("Yes"))
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime.Equals("Yes"))
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;


            lcReportnumber = "CASHFNOARB";

            lcReportHeading = "|" + Companyname + "";
            lcReportHeading = lcReportHeading + "Cash vs EQ Arbitrage For the Period: " + Financialyear + "";
            lcReportHeading = lcReportHeading + "" + FromDate.ToString("dd/MM/yyyy") + "|";

            lcDataHeading = "|Client Code|           |   Scrip| Script Name|   Purc Qty|  Avg Val|   Sal Qty|  Avg Val|Net Qty|";

            lcDateFrom = null;
            // The width of 185 here is also the length of the rule PrintBodyFunds writes after
            // each copy.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 185, true, true, false, false);

        }


        /// <summary>
        /// Prints the pledge settlement report from a list of modSecuritiesFirm. Unlike the other
        /// two reports, the dates arrive as ready-made text and are placed in the heading as given.
        /// </summary>
        public void PrintBodySecurities(string FileName, string CompanyName, string FinancialYear,
            string TransactionText, string ExpectedText, int NoOfCopies, string RunDate, string RunTime)
        {
            string lcFileName = System.Convert.ToString(FileName);
            Byte[] dcData = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + lcFileName);
            var dcData1 = Compressor.DecompExecute<List<modSecuritiesFirm>>(dcData, "");

            GetOptionSelect(false, "");

            for (var i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;

                tnPageskip = 0;

                SetupRunDateTimeSecurities(CompanyName, FinancialYear, TransactionText, ExpectedText, RunDate, RunTime);

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (var CashFnoEntity in dcData1)
                {

                    llBottomconfirmation = false;

                    string poData = "";


                    // Widths follow the same 12, 23, 12, 23 pattern, here for DP code, scrip code,
                    // scrip name and ISIN code, so a scrip name longer than 12 characters is cut.
                    poData = poData + "|" + Convert.ToString(CashFnoEntity.CDPCODE).Trim().PadRight(12).Substring(0, 12) + "|";
                    //Scrip CODE
                    poData = poData + Convert.ToString(CashFnoEntity.CSCRIPCODE).Trim().PadRight(23).Substring(0, 23) + "|";
                    //Scrip Name
                    poData = poData + Convert.ToString(CashFnoEntity.CSCRIPNAME).Trim().PadRight(12).Substring(0, 12) + "|";
                    //ISIN Code
                    poData = poData + Convert.ToString(CashFnoEntity.CISINCODE).Trim().PadRight(23).Substring(0, 23) + "|";

                    //NFREEQUANTITY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NFREEQUANTITY)) ? "|" :
                        ((double)(CashFnoEntity.NFREEQUANTITY)).ToString("#0.00")).Trim().PadLeft(11) + "|";
                    //NPLEDGEQUANTITY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NPLEDGEQUANTITY)) ? "|" :
                        ((double)(CashFnoEntity.NPLEDGEQUANTITY)).ToString("#0.00")).Trim().PadLeft(13) + "|";
                    //NTRFQUANTITY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NTRFQUANTITY)) ? "|" :
                        ((double)(CashFnoEntity.NTRFQUANTITY)).ToString("#0.00")).Trim().PadLeft(11) + "|";
                    //NUNPLEDGEQTY
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NUNPLEDGEQTY)) ? "|" :
                        ((double)(CashFnoEntity.NUNPLEDGEQTY)).ToString("#0.00")).Trim().PadLeft(14) + "|";

                    // Shortfall closes the row with ∑. The rows come to 144 characters, against
                    // the 185-dash rule written after each copy.
                    poData = poData + Convert.ToString(string.IsNullOrEmpty(Convert.ToString(CashFnoEntity.NSHORTFALL)) ? "|" :
                        ((double)(CashFnoEntity.NSHORTFALL)).ToString("#0.00")).Trim().PadLeft(15) + "∑";

                    WritetoFile(lnSameLine, poData);

                    lnPlineno = lnPlineno + 1;
                }

                WritetoFile(1, new string('-', 185) + Convert.ToString(char.ConvertFromUtf32(10)));
            }


            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Uses report number NSECASHSEG. The heading joins the company name, financial year,
        /// transaction text and expected text, with no separator between the name and the year.
        /// </summary>
        private void SetupRunDateTimeSecurities(string Companyname, string Financialyear, string TransactionText, string ExpectedText,
            string RunDate, string RunTime)
        {

            if (RunDate.Equals("Yes"))
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime.Equals("Yes"))
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            lcReportnumber = "NSECASHSEG";

            lcReportHeading = "|" + Companyname + "";
            lcReportHeading = lcReportHeading + "" + Financialyear + "";
            lcReportHeading = lcReportHeading + "Pledge Settlement Report For Transaction Date " + "" + TransactionText + "";
            lcReportHeading = lcReportHeading + "  Expected Date " + "" + ExpectedText + "";

            lcDataHeading = "|DP Code|             |Scrip Code| Scrip Name|   Free|   Pledge| To Rece|  Unp| Shortfall";

            lcDateFrom = null;
            // Width 185 matches the dashed rule PrintBodySecurities writes after each copy.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 185, true, true, false, false);

        }
    }
}
