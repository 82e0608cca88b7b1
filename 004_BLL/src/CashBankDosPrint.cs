/*
 * Prints a client ledger as fixed-width text, one pass per requested copy, using the page, heading
 * and file-writing helpers of DosPrinting. PrintBody first writes any nonzero opening balances,
 * then one 180-column row per transaction, and keeps running debit and credit totals. When the
 * line count reaches lnPgbreak, PrintClosing writes the balance so far and PrintHeading starts the
 * next page with a "Balance c/f" line. Both helpers read the shared loDrCrTotal string that
 * PrintBody updates after each row. The stream SW is flushed and closed once, after the last copy.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using Model;
using Microsoft.VisualBasic;
using System.Security.Policy;
using System.CodeDom.Compiler;

public class CashBankDosPrint
{

    public class Ledger : DosPrinting
    {
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public int tnEntirebranch { get; set; } = 0;
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Running balance text, such as "500.00CR", read by PrintHeading and PrintClosing; it is
        /// only updated after a row is written.
        /// </summary>
        public string  loDrCrTotal;
        /// <summary>
        /// Running debit total for the current copy; opening debit balances and every DAMOUNT are
        /// added to it.
        /// </summary>
        double lnTotalDR  = 0;
        /// <summary>
        /// Running credit total for the current copy; the magnitude of a negative opening balance
        /// and every CAMOUNT are added to it.
        /// </summary>
        double lnTotalCR  = 0;
        double lnTotalBalAmt  = 0;
        private double lnBalAmt  = 0;
        string laAmount = "";

        public void PrintBody(DataTable loDataTable, DataTable loDataTabel1)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each copy resets the page, line and total counters, so every copy is a full,
            // independent ledger.
            for (int i = 0; i <= (tnTotcopies - 1); i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                lnTotalBalAmt = 0;
                lnTotalDR = 0;
                lnTotalCR = 0;
                lnBalAmt = 0;
                tnPageskip = 0;

                // The header values are captured once per copy and passed to every page heading,
                // while the first three heading arguments change per row.
                string tcClientCodeH = tcClientcode;
                string tcClientNameH = tcClientName;
                string tcBrCodeH = tcBrCode;


                PrintHeading(tcClientcode, tcClientName, tcBrCode, tcClientCodeH, tcClientNameH, tcBrCodeH);
                

                if (lnPageno == 1)
                {
                    if (loDataTabel1.Rows.Count > 0)
                    {
                        foreach (DataRow s in loDataTabel1.Rows)
                        {
                            // A negative opening balance counts as a credit: NBALANCE -500 prints
                            // "500.00" and adds 500 to lnTotalCR. The widths 10, 50 and 119 end
                            // the amount at column 179.
                            if (Convert.ToDouble(s["NBALANCE"]) < 0)
                            {
                                lcPrintLine = lcCpi12 + Convert.ToDateTime(tdStartdate).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) +
                                    " Opening Balance".PadLeft(50) +
                                    Math.Abs(Convert.ToDouble(s["NBALANCE"]) * -1).ToString("F2", CultureInfo.InvariantCulture).Trim().PadLeft(119);
                                lnTotalCR += Convert.ToDouble(s["NBALANCE"]) * -1;

                            }
                            else if (Convert.ToDouble(s["NBALANCE"]) > 0)
                            {
                                lcPrintLine = lcCpi12 + Convert.ToDateTime(tdStartdate).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) +
                                    " Opening Balance".PadLeft(50) +
                                    Convert.ToDouble(s["NBALANCE"]).ToString("F2", CultureInfo.InvariantCulture).Trim().PadLeft(119);
                                lnTotalDR += Convert.ToDouble(s["NBALANCE"]);

                            }
                            // A zero opening balance produces no line.
                            if (Convert.ToDouble(s["NBALANCE"]) != 0) WritetoFile(1, lcPrintLine);
                        }
                    }
                }




                    foreach (DataRow s in loDataTable.Rows)
                    {
                if (tnPageskip == 1)
                {
                            lnPageno = 1;
                            lnPlineno = 0;
                }
                          if (Convert.ToDouble(s["DAMOUNT"]) > 0)
                        {
                           
                            // The DR or CR amount is left blank when the default-culture text of
                            // the value is 12 characters or longer; for example, 1234.5 gives
                            // "1234.50DR".
                            laAmount = Convert.ToDouble(s["DAMOUNT"]).ToString().Length < 12 ? Convert.ToDouble(s["DAMOUNT"]).ToString("F2", CultureInfo.InvariantCulture) + "DR" : " ";
                        }
                        else if (Convert.ToDouble(s["CAMOUNT"]) > 0)
                        {
                            
                            laAmount = Convert.ToDouble(s["CAMOUNT"]).ToString().Length < 12 ? Convert.ToDouble(s["CAMOUNT"]).ToString("F2", CultureInfo.InvariantCulture) + "CR" : " ";
                        }
                        if ((Convert.ToDouble(s["DAMOUNT"]) == 0) && (Convert.ToDouble(s["CAMOUNT"]) == 0))
                        {
                            laAmount = "0.00";
                        }
                          // The totals are updated before the page-break check, but loDrCrTotal is
                          // not. The closing line and c/f line on a page break therefore show the
                          // balance through the previous row.
                          lnTotalDR += Convert.ToDouble(s["DAMOUNT"]);
                        lnTotalCR += Convert.ToDouble(s["CAMOUNT"]);
                     

                        llBottomconfirmation = false;

                        // PrintHeading sets lnPlineno to 12 plus lnExtraline, and each row adds
                        // one. The break therefore comes after lnPgbreak minus that many rows.
                        if (lnPlineno >= (lnPgbreak))
                        {
                            //this is an ordinary page break condition.  Number of lines printed is more than the condition specified page brake
                            PrintClosing(s["UserColumn1"].ToString(), s["UserColumn5"].ToString(), "");

                            lnPageno += 1;
                            PrintHeading(s["UserColumn1"].ToString(), s["UserColumn5"].ToString(), "", tcClientCodeH, tcClientNameH, tcBrCodeH);
                           
                        }





                        //***************** Print the transaction line **************************//
                        string lcDatedr = Convert.ToString(s["DATE"]);
                        // A blank DATE prints as an empty 10-character column instead of failing
                        // the date conversion.
                        if (string.IsNullOrWhiteSpace(lcDatedr))
                        {
                            lcDatedr = string.Empty;
                        }
                        else {
                            lcDatedr = Convert.ToDateTime(s["DATE"]).ToString("dd/MM/yyyy");
                        }


                        string lcBringamount;
                        // Amounts are printed unsigned. Any amount whose text is longer than 11
                        // characters is shown as "-": 12345678.90 fits, but 123456789.00 does not.
                        if (Math.Abs(Convert.ToDouble(s["DAMOUNT"])).ToString("F2", CultureInfo.InvariantCulture).Length > 11)
                            lcBringamount = "-";
                        else lcBringamount = Math.Abs(Convert.ToDouble(s["DAMOUNT"])).ToString("F2", CultureInfo.InvariantCulture);

                    string lcCarryamount;
                        if (Math.Abs(Convert.ToDouble(s["CAMOUNT"])).ToString("F2", CultureInfo.InvariantCulture).Length > 11) 
                        lcCarryamount = "-";
                        else lcCarryamount = Math.Abs(Convert.ToDouble(s["CAMOUNT"])).ToString("F2", CultureInfo.InvariantCulture);

                    string lcBalanceamount;
                        // The balance keeps its sign, so it allows 12 characters before falling
                        // back to "-".
                        if (Convert.ToDouble(s["NBALANCE"]).ToString("F2", CultureInfo.InvariantCulture).Length > 12) lcBalanceamount = "-";
                         else lcBalanceamount =Convert.ToDouble(s["NBALANCE"]).ToString("F2", CultureInfo.InvariantCulture);


                    // UserColumn4 and UserColumn5 are upper-cased using the current thread
                    // culture's casing rules.
                    CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
                    System.Globalization.TextInfo textInfo = cultureInfo.TextInfo;
                    // The fixed widths add up to 180 (10+2+15+1+11+25+2+11+45+13+13+17+14+1),
                    // which matches the width passed to GetHeading.
                    string lcPrint = 
                        
                        lcCpi12 + lcDatedr.Trim().PadRight(10).Substring(0, 10) + "  "+  s["UserColumn1"].ToString().Trim().PadLeft(15).Substring(0,15) + " "+
                            textInfo.ToUpper(s["UserColumn4"].ToString().Trim().PadRight(11).Substring(0, 11)) +
                                            textInfo.ToUpper(s["UserColumn5"].ToString().Trim().PadRight(25).Substring(0, 25)) + "  "+
                                                s["UserColumn2"].ToString().Trim().PadRight(11).Substring(0, 11) +
                            s["UserColumn3"].ToString().Trim().PadRight(45).Substring(0, 45) +
                            lcBringamount.Trim().PadLeft(13) +
                            lcCarryamount.Trim().PadLeft(13) +
                            laAmount.Trim().PadLeft(17) +
                            lcBalanceamount.Trim().PadLeft(14)+" ";

                    WritetoFile(lnSameLine, lcPrint);
                    // Balance is debit minus credit. With DR 1500 and CR 2000 it is -500, which
                    // gives "500.00CR"; zero prints as "0.00".
                    lnBalAmt = lnTotalDR - lnTotalCR;
                        if (lnBalAmt > 0) loDrCrTotal = Math.Abs(Convert.ToDouble(lnBalAmt)).ToString("F2", CultureInfo.InvariantCulture) + "DR";
                        else if (lnBalAmt < 0) loDrCrTotal = Math.Abs(Convert.ToDouble((lnBalAmt)*(-1))).ToString("F2", CultureInfo.InvariantCulture) + "CR";
                        else loDrCrTotal =  "0.00";
                        lnPlineno += 1;


                    }
                

               
                // ****************  Writing Closing Part ***************** //

                WritetoFile(1, lcCpi12 +  new String('-', 180));
               // The balance is recomputed here so that it is correct even if loDataTable has no
               // rows.
               lnBalAmt = lnTotalDR - lnTotalCR;
               if (lnBalAmt > 0) loDrCrTotal = Math.Abs(Convert.ToDouble(lnBalAmt)).ToString("F2", CultureInfo.InvariantCulture) + "DR";
               else if (lnBalAmt < 0) loDrCrTotal = Math.Abs(Convert.ToDouble((lnBalAmt)*(-1))).ToString("F2", CultureInfo.InvariantCulture) + "CR";
               else loDrCrTotal =  "0.00";
               lcPrintLine = lcCpi12 + ("Closing Balance") +loDrCrTotal.PadLeft(157);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, lcCpi12+ new String('-', 180)+ "\n");
            }

            // SW is closed here, so all copies must be written in this single call.
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Builds the report title, the date range and client line, and the column captions, then
        /// hands them to GetHeading with width 180.
        /// </summary>
        private void PrintHeading(string tcBillNo, string tcDate, string tcype, string tcClientCodeH, string tcClientNameH, string tcBrCodeH)
        {
           
            if (tnEntireexchange == 0  || tnEntirebranch == 0) lcReportnumber = "P-BRKLEM.REP";
            else lcReportnumber = "P-BRKLEM.REP";
            lcReportHeading = lcCpi12 + "Client  Ledger";
            lcDateFrom = lcCpi12 + "FROM "+ tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy")+ " " + tcClientCodeH +
                 " " + tcClientNameH + " " + tcZonecode + " " + tcRegioncode + " " + tcBrCodeH + " " + tcExchangecode + " " + tcProductcode;
            lcDataHeading = " " + lcCpi12 + "VOUCHER NO."+"  "+"DATE"+ "    " + "COUPON NO."+ "   "+"REF DETAIL"+ "                                "+"PARTICULAR " +"                                       "+
                "LEDGER NAME  "+"           "+"BURNAMT." +"    "+"BILLAMT."  +"     "+"AMOUNT"+"     "+"BALANCE";

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true , true , false , false );
            

            // On a continuation page, the balance carried from the previous page is printed before
            // any rows.
            if (lnPageno >= 2)
                {
                    lcPrintLine = lcCpi12 +  "Balance c/f" + loDrCrTotal.PadLeft(134);
                    WritetoFile(1, lcPrintLine);
                    lnTotalBalAmt = 0;
                }
            
            // The line counter restarts at 12 plus lnExtraline, so later page-break checks start
            // from the heading's size.
            lnPlineno = 12 + lnExtraline;   //user defined fields
    }

        /// <summary>
        /// Writes the running balance as the page footer. GetPageBreak receives the line with width
        /// 180.
        /// </summary>
        private void PrintClosing(string tcBillNo, string tcType, string TcRentType)
          {
            lcPrintLine = lcCpi12 +  "Closing Balance" + loDrCrTotal.PadLeft(157);
            GetPageBreak(lcPrintLine, 180, true);
            

        }

    }

}
