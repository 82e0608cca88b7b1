/*
 * Turns the rows of an account-balance DataTable into fixed-width text lines for a character-mode
 * printer report, using members inherited from DosPrinting. The nested Ledger class's PrintBody
 * stores the option and year strings, loads the option settings and run date, and then prints each
 * copy. For each copy it prints a heading, writes one line per row and prints a page break plus a
 * new heading whenever the line counter reaches lnPgbreak. Each copy ends with a dashed rule and
 * lcPrintLine, and the writer is flushed and closed after the last copy. PrintPageHeading picks
 * the report number, title and year labels from the option string.
 */
using System;
using System.Data;
using System.Globalization;
using Model;
// ReSharper disable TooManyArguments
// ReSharper disable IdentifierTypo
// ReSharper disable FunctionComplexityOverflow
// ReSharper disable GrammarMistakeInComment
// ReSharper disable UnusedMember.Local

public class PLPeriodicalBalanceDosPrint
{
  
    public PLPeriodicalBalanceDosPrint() { }

    #region PLPeriodicalBalanceDosPrint

    public class Ledger : DosPrinting
    {
        
        private Model.modUser _currUserObj;

      
        private string tcOptionselect;

        private string tcPreviousFinancialYear;

        /// <summary>
        /// Only the user object is kept here; the option string that drives formatting reaches the
        /// class later, through PrintBody.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj, string lcOptionType)
        {
            
            _currUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        // ReSharper disable once FunctionComplexityOverflow
        public void PrintBody(System.Data.DataTable loDataTable, string PreFinancialYear = "", string lcoptname="")
        {
            // PrintPageHeading reads both of these fields, so they are set before the first
            // heading is printed.
            tcOptionselect = lcoptname;
            tcPreviousFinancialYear = PreFinancialYear;
            GetOptionSelect();

            GetRundate(CurrUserObj);

            // Runs tnTotcopies times, and each copy restarts at page 1.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                PrintPageHeading();

                string lcLinetext= "";
                foreach (DataRow dtRow in loDataTable.Rows)
                {
                    // When tnPageskip is 1, page and line numbering reset on every row, so no
                    // break is ever reached.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    llBottomconfirmation = false;

                    // A full page gets a break, a higher page number and a fresh heading; the
                    // heading resets lnPlineno.
                    if (!(lnPlineno < lnPgbreak))
                        if (!(lnPlineno < lnPgbreak))
                        {
                            PrintPageBreak();
                            lnPageno = lnPageno + 1;
                            PrintPageHeading();
                        }

                    // Pads to 12 and then keeps 10 characters, so "AB12" becomes "AB12" plus six
                    // spaces, and longer codes are cut to their first 10 characters.
                    string taAccode = Convert.ToString(dtRow["accode"]).Trim().PadRight(12).Substring(0,10);
                    // TRIALBAL reads the tname column and every other option reads name; both are
                    // fixed at 25 characters plus a carriage return.
                    string taName = tcOptionselect == "TRIALBAL"
                        ? Convert.ToString(dtRow["tname"]).Trim().PadRight(25).Substring(0,25) + Convert.ToChar(13)
                        : Convert.ToString(dtRow["name"]).Trim().PadRight(25).Substring(0,25) + Convert.ToChar(13);
                    string taOpmobalance;
                    // An empty value becomes 13 spaces and a carriage return, which keeps the
                    // 14-character column width.
                    if (Convert.ToString(dtRow["opmobalance"]) == string.Empty)
                             taOpmobalance = Convert.ToString(Convert.ToChar(13)).PadLeft(14);                    
                    else
                    {
                        // For example, 1234567.5 formats as "1,234,567.50" (12 characters) and is
                        // left-padded to 14; values longer than 14 keep only their leftmost
                        // characters.
                        taOpmobalance = Convert.ToDouble(dtRow["opmobalance"]).ToString("##,###,##0.00", CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0,14);
                        
                    }
                  

                    string taDrbalance;
                    if (Convert.ToString(dtRow["drbalance"]) == string.Empty)
                        taDrbalance = Convert.ToString(Convert.ToChar(13)).PadLeft(15);
                    else
                    {
                        // Same pattern as the opening balance, but with a 15-character debit
                        // column.
                        taDrbalance = Convert.ToDouble(dtRow["drbalance"]).ToString("##,###,##0.00", CultureInfo.InvariantCulture).Trim().PadLeft(15).Substring(0,15);
                        
                    }
                   

                    string taCrbalance;
                    if (Convert.ToString(dtRow["crbalance"]) == string.Empty)
                        taCrbalance = Convert.ToString(Convert.ToChar(13)).PadLeft(13);
                    else
                    {
                        // Credit and credit-closing columns are 13 characters wide; closing
                        // balance is 14.
                        taCrbalance = Convert.ToDouble(dtRow["crbalance"]).ToString("##,###,##0.00", CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13);
                       
                    }

                 
                    string taCrcloseing;
                    if (Convert.ToString(dtRow["crclosingbal"]) == string.Empty)
                        taCrcloseing = Convert.ToString(Convert.ToChar(13)).PadLeft(13);
                    else
                    {
                        taCrcloseing = Convert.ToDouble(dtRow["crclosingbal"]).ToString("##,###,##0.00", CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13);
                        
                    }
                    

                    string taClbalance;
                    if (Convert.ToString(dtRow["closingbal"]) == string.Empty)
                        taClbalance = Convert.ToString(Convert.ToChar(13)).PadLeft(14);
                    else
                    {
                        taClbalance = Convert.ToDouble(dtRow["closingbal"]).ToString("##,###,##0.00", CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14);
                       
                    }
                

                    // Fields are separated by carriage returns and the line ends with a line feed.
                    lcLinetext = taAccode 
                        + Convert.ToChar(13) 
                        + taName + taOpmobalance + Convert.ToChar(13) + taDrbalance + Convert.ToChar(13) + taCrbalance + Convert.ToChar(13) + taCrcloseing + Convert.ToChar(13) + taClbalance + Convert.ToChar(10);
                    WritetoFile(lnSameLine, lcLinetext);
                    lcLinetext = "";
                    lnPlineno = lnPlineno + 1;
                }
                // The 109-dash rule matches the 109 width given to GetHeading and GetPageBreak.
                WritetoFile(1, new string('-', 109) + Convert.ToChar(13));
                WritetoFile(1, lcPrintLine);
            }

            // Flushing and closing happen only after all copies, so every copy goes to the same SW
            // stream.
            SW.Flush();
            SW.Close();
        }

        private void PrintPageHeading()
        {
            string lcPreviousfinancialyear = string.Empty;

            // Expects "start-end" and subtracts one from each part, for example "2023-2024" gives
            // "2022-2023"; a string without a dash makes Substring throw. The four listed options
            // take the year passed in, and the others take the user's FinancialYear.
            if (tcOptionselect == "CROPBAL" || tcOptionselect == "CROPBALREV" || tcOptionselect == "REGPLBAL" || tcOptionselect == "TRIALBAL")
                lcPreviousfinancialyear = (Convert.ToDouble(tcPreviousFinancialYear.Substring(0, tcPreviousFinancialYear.IndexOf("-"))) - 1).ToString() + "-" + (Convert.ToDouble(tcPreviousFinancialYear.Substring(tcPreviousFinancialYear.IndexOf("-") + 1)) - 1).ToString();
            else
                lcPreviousfinancialyear = (Convert.ToDouble(CurrUserObj.FinancialYear.Substring(0, CurrUserObj.FinancialYear.IndexOf("-"))) - 1).ToString() + "-" + (Convert.ToDouble(CurrUserObj.FinancialYear.Substring(CurrUserObj.FinancialYear.IndexOf("-") + 1)) - 1).ToString();

            // Only TRIALBAL gets F1030; every other option is printed as F1022.
            lcReportnumber = tcOptionselect == "CROPBAL" ? "F1022" : tcOptionselect == "TRIALBAL" ? "F1030" :  "F1022";

            string taReporttitle = string.Empty;


            // An option outside the four named values falls through to the heading-wise title.
            if (tcOptionselect == "CROPBALREV")
                taReporttitle = "CROP BALANCE - REVERSE (NEW)";
            else if (tcOptionselect == "CROPBAL")
                taReporttitle = "CHECK FOR PROPER CARRY OVER OF BALANCES (NEW)";
            else if (tcOptionselect == "TRIALBAL")
                taReporttitle = "TRIAL BALANCE - TALLY W/O SUMMARY";
            else if (tcOptionselect == "REGPLBAL")
                taReporttitle = "PERIODICAL BALANCE - REGULAR (NEW)";
            else
                taReporttitle = "HEADING WISE PERIODICAL BALANCE (NEW)";

            lcReportHeading = taReporttitle;


            // The chosen year appears twice as "X  to  X", followed by the derived previous year
            // shown the same way.
            if (tcOptionselect == "CROPBAL" || tcOptionselect == "CROPBALREV" || tcOptionselect == "REGPLBAL" || tcOptionselect == "TRIALBAL")
                lcDataHeading = "FINANCIAL YEAR " + tcPreviousFinancialYear + "  to  " + tcPreviousFinancialYear + "   " + lcPreviousfinancialyear +"  to  " + lcPreviousfinancialyear + "      " ;
            else
                lcDataHeading = "FINANCIAL YEAR " + CurrUserObj.FinancialYear + "  to  " + CurrUserObj.FinancialYear + "   " + lcPreviousfinancialyear +"  to  " + lcPreviousfinancialyear + " " ;

            // The two branches differ only in the spacing before tcSpecialmessage.
            if (tcOptionselect == "TRIALBAL")
            {
                lcDateFrom = lcCondensemode + "from " + tdStartdate.ToString("yyyyMMdd") + "  to " + tdEnddate.ToString("yyyyMMdd") + "  " + tcSpecialmessage+"    " + Convert.ToChar(13) + tcTransactioncode;
            }
            else
            {
                lcDateFrom = lcCondensemode + "from " + tdStartdate.ToString("yyyyMMdd") + "  to " + tdEnddate.ToString("yyyyMMdd") + "    " + tcSpecialmessage + Convert.ToChar(13)+ tcTransactioncode;
            }
                

            // Uses the 109-character report width, with a true flag first followed by three false
            // flags.
            GetHeading(lcReportnumber,
                lcReportHeading,
                lcDataHeading,
                lcDateFrom,
                109
                , true,
                false,
                false,
                false);
            // Counting starts after the heading's 12 lines plus lnExtraline, so the lnPgbreak
            // check in PrintBody includes heading lines.
            lnPlineno = 12 + lnExtraline;
        }

        private void PrintPageBreak()
        {
            // Prints lcPrintLine at the same 109 width as the body rule.
            GetPageBreak(lcPrintLine, 109, true);
        }

    }

    #endregion PLPeriodicalBalanceDosPrint
}
