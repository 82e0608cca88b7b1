/*
 * Prints a fixed-width bill summary report to the inherited writer SW, one full copy for each of
 * tnTotcopies. PrintBody groups the BillSummaryMod rows by exchange, book type, settlement, bill
 * date and pay-in date. For each group it writes a heading line, one detail line per bill and a
 * dashed totals block. The six mdbl fields hold the running sums of the current group and are
 * cleared after its totals are printed. Ledgerheading and the two break helpers wrap the inherited
 * GetHeading and GetPageBreak at 172 columns; a break inside a group carries that group's partial
 * totals, while a break at a group start carries none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using Model;

namespace BLL.DosReports
{
    class dosBillSum
    {
        public class BillSumDos : DosPrinting
        {
            /// <summary>
            /// Running sums for the group being printed. Each detail line adds to them, and they
            /// return to zero after the group's totals block, so no sum crosses a group or copy
            /// boundary.
            /// </summary>
            double mdblBILLDAMOUNT = 0;
            double mdblBILLCAMOUNT = 0;
            double mdblDRMARGIN = 0;
            double mdblCRMARGIN = 0;
            double mdblNFINVALUE = 0;
            double mdblNLEDBALANCE = 0;
            private Model.modUser CurrUserObj { get; set; }

            /// <summary>
            /// The user is kept only to pass to GetRundate at the start of PrintBody.
            /// </summary>
            public BillSumDos(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// TransactionDate and LedgerDate appear only in the page heading. With an empty
            /// DosBillSumm, each copy still gets a heading and the closing dashed line.
            /// </summary>
            public void PrintBody(List<Model.BillSummaryMod> DosBillSumm, string TransactionDate, string LedgerDate)
            {
                GetRundate(CurrUserObj);
                // Headings leave the counter at 17, so a break at 45 leaves 28 body lines per
                // page.
                lnPgbreak = 45;
                GetOptionSelect(false, "");
                string lcBRCODE = string.Empty;
                // Each pass prints the whole report again, starting from page 1.
                for (int lnLoop = 0; lnLoop <= tnTotcopies - 1; lnLoop++)
                {
                    lnPlineno = 0; lnPageno = 1;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0; lnPageno = 1;
                    }
                    Ledgerheading(TransactionDate, LedgerDate, tcBrCode);
                    // Counting restarts at 17 after every heading, both here and after each break
                    // below.
                    lnPlineno = 17;

                    // GroupBy keeps the order in which each key first appears, so groups print in
                    // input order; only the keys are kept here.
                    var DosObj = from p in DosBillSumm.GroupBy(p => new { p.CEXCHCODE, p.CBOOKTYPE, p.NSETTLEMENT, p.BILLDATE, p.DSETTLEPAYDATE }) select p.Key;

                    foreach (var _ExchBookSettle in DosObj)
                    {
                        // Picks the group's rows again by matching all five key fields, which
                        // keeps their original order within the group.
                        var dosObj = DosBillSumm.Where(p => p.CEXCHCODE.Equals(_ExchBookSettle.CEXCHCODE)
                                                           & p.CBOOKTYPE.Equals(_ExchBookSettle.CBOOKTYPE)
                                                           & p.NSETTLEMENT.Equals(_ExchBookSettle.NSETTLEMENT)
                                                           & p.BILLDATE.Equals(_ExchBookSettle.BILLDATE)
                                                           & p.DSETTLEPAYDATE.Equals(_ExchBookSettle.DSETTLEPAYDATE)).ToList();

                        // Dates are shown with ToShortDateString, so their form follows the
                        // current culture.
                        string lcHeading = string.Format("Exchange: {0}   BookType: {1}   Settlement: {2}   Bill Date: {3}   Payin Date: {4} \r\n", _ExchBookSettle.CEXCHCODE, _ExchBookSettle.CBOOKTYPE, _ExchBookSettle.NSETTLEMENT, _ExchBookSettle.BILLDATE.ToShortDateString(), _ExchBookSettle.DSETTLEPAYDATE.ToShortDateString(), TransactionDate, LedgerDate);
                        
                        // Checked once per group, before its heading line. A break here uses the
                        // helper with no total, since no row of the new group has been summed yet.
                        if (lnPlineno >= lnPgbreak)
                        {
                            LedPageBreakWithoutTotal();
                            lnPageno = lnPageno + 1;
                            Ledgerheading(TransactionDate, LedgerDate, tcBrCode);
                            lnPlineno = 17;
                        }
                        WritetoFile(lnSameLine, lcHeading);
                        WritetoFile(lnSameLine, Environment.NewLine);
                        lnPlineno = lnPlineno + 1;

                        foreach (Model.BillSummaryMod DosChildObj in dosObj)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                // A break inside a group passes lcPrintLine to the footer.
                                // lcPrintLine is first set to this group's running total so far.
                                lcPrintLine = mdblBILLDAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(75) + mdblBILLCAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + mdblDRMARGIN.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + mdblCRMARGIN.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + mdblNFINVALUE.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(18) + mdblNLEDBALANCE.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(18);
                                LedPageBreak();
                                lnPageno = lnPageno + 1;
                                Ledgerheading(TransactionDate, LedgerDate, tcBrCode);
                                lnPlineno = 17;
                            }

                            llBottomconfirmation = false;
                            string m_BILLDAMOUNT = string.Empty, m_BILLCAMOUNT = string.Empty, m_DRMARGIN = string.Empty, m_CRMARGIN = string.Empty;
                            
                            // Zero amounts print as blank cells, while group totals always show
                            // 0.00. For example, a bill with Dr. 150.5 and Cr. 0 shows 150.50 and
                            // an empty 12-wide Cr. cell.
                            if (DosChildObj.BILLDAMOUNT == 0)
                                m_BILLDAMOUNT = string.Empty;
                            else
                                m_BILLDAMOUNT = Convert.ToString(String.Format("{0:0.00}", DosChildObj.BILLDAMOUNT));

                            if (DosChildObj.BILLCAMOUNT == 0)
                                m_BILLCAMOUNT = string.Empty;
                            else
                                m_BILLCAMOUNT = Convert.ToString(String.Format("{0:0.00}", DosChildObj.BILLCAMOUNT));

                            if (DosChildObj.DRMARGIN == 0)
                                m_DRMARGIN = string.Empty;
                            else
                                m_DRMARGIN = Convert.ToString(String.Format("{0:0.00}", DosChildObj.DRMARGIN));

                            if (DosChildObj.CRMARGIN == 0)
                                m_CRMARGIN = string.Empty;
                            else
                                m_CRMARGIN = Convert.ToString(String.Format("{0:0.00}", DosChildObj.CRMARGIN));
                            
                            // The contact cell is filled only when the first non-blank of
                            // CTELEPHONE1, CTELEPHONE2 and CTELEPHONE3 exists and CMOBILE is
                            // non-blank. If CTELEPHONE1 is set but CMOBILE is blank, the cell
                            // stays empty and the later telephones are not tried.
                            string lcMobileNo = string.Empty;

                            if (!string.IsNullOrWhiteSpace(DosChildObj.CTELEPHONE1))
                            {
                                if (!string.IsNullOrWhiteSpace(DosChildObj.CMOBILE))
                                    lcMobileNo = DosChildObj.CTELEPHONE1.Trim() + " / " + DosChildObj.CMOBILE.Trim();
                            }
                            else if (!string.IsNullOrWhiteSpace(DosChildObj.CTELEPHONE2))
                            {
                                if (!string.IsNullOrWhiteSpace(DosChildObj.CMOBILE))
                                    lcMobileNo = DosChildObj.CTELEPHONE2.Trim() + " / " + DosChildObj.CMOBILE.Trim();
                            }
                            else if (!string.IsNullOrWhiteSpace(DosChildObj.CTELEPHONE3))
                            {
                                if (!string.IsNullOrWhiteSpace(DosChildObj.CMOBILE))
                                    lcMobileNo = DosChildObj.CTELEPHONE3.Trim() + " / " + DosChildObj.CMOBILE.Trim();
                            }
                            
                           
                            // Each text field is padded and then cut to an exact width, so a
                            // 40-character name prints as its first 30. Code 11 + name 30 + space
                            // + branch 4 + space + bill 15 + space gives 63 columns before the
                            // 12-wide Dr. amount, which ends at column 75.
                            string lcLine = lcCpi12 + lcCondensemode
                                + Convert.ToString(DosChildObj.CCLIENTCODE).Trim().PadRight(11).Substring(0, 11)
                                + Convert.ToString(DosChildObj.CCLIENTNAME).Trim().PadRight(30).Substring(0, 30)
                                + " "
                                + Convert.ToString(DosChildObj.BRCODE).Trim().PadRight(4).Substring(0, 4)
                                + " "
                                + Convert.ToString(DosChildObj.BILLNUMBER).Trim().PadRight(15).Substring(0, 15)
                                + " "
                                + m_BILLDAMOUNT.Trim().PadLeft(12).Substring(0, 12)
                                + m_BILLCAMOUNT.Trim().PadLeft(12).Substring(0, 12)
                                + m_DRMARGIN.Trim().PadLeft(12).Substring(0, 12)
                                + m_CRMARGIN.Trim().PadLeft(12).Substring(0, 12)
                                + Convert.ToString(String.Format("{0:0.00}", DosChildObj.NFINVALUE)).Trim().PadLeft(18).Substring(0, 18)
                                + Convert.ToString(String.Format("{0:0.00}", DosChildObj.NLEDBALANCE)).Trim().PadLeft(18).Substring(0, 18)
                                + " "
                                + lcMobileNo
                                + "\r\n";

                            // Sums use the raw values, so an amount printed as blank still adds 0.
                            mdblBILLDAMOUNT += Convert.ToDouble(DosChildObj.BILLDAMOUNT);
                            mdblBILLCAMOUNT += Convert.ToDouble(DosChildObj.BILLCAMOUNT);
                            mdblDRMARGIN += Convert.ToDouble(DosChildObj.DRMARGIN);
                            mdblCRMARGIN += Convert.ToDouble(DosChildObj.CRMARGIN);
                            mdblNFINVALUE += Convert.ToDouble(DosChildObj.NFINVALUE);
                            mdblNLEDBALANCE += Convert.ToDouble(DosChildObj.NLEDBALANCE);
                            
                            WritetoFile(lnSameLine, lcLine);
                            lnPlineno = lnPlineno + 1;
                        }
                        // PadLeft(75) puts the right edge of the Dr. total at column 75, the same
                        // as the Dr. cell of a detail line. The following widths 12, 12, 12, 18
                        // and 18 match the detail columns.
                        lcPrintLine = mdblBILLDAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(75) + mdblBILLCAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + mdblDRMARGIN.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + mdblCRMARGIN.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + mdblNFINVALUE.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(18) + mdblNLEDBALANCE.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(18);
                        // The three footer lines are counted but not checked against lnPgbreak;
                        // the next check runs before the following group's heading.
                        WritetoFile(1, new string('-', 172));
                        lnPlineno = lnPlineno + 1;
                        WritetoFile(1, lcPrintLine);
                        lnPlineno = lnPlineno + 1;
                        WritetoFile(1, new string('-', 172));
                        lnPlineno = lnPlineno + 1;
                      
                        // Cleared so the next group's totals, and any partial total carried into a
                        // mid-group page break, start from zero.
                        mdblBILLDAMOUNT = 0;
                        mdblBILLCAMOUNT = 0;
                        mdblDRMARGIN = 0;
                        mdblCRMARGIN = 0;
                        mdblNFINVALUE = 0;
                        mdblNLEDBALANCE = 0;
                    }
                    
                    // Char 12 is the ASCII form feed, so each copy ends with a new page.
                    WritetoFile(1, new string('-', 172) + Convert.ToChar(12));
                }
                // Flushed and closed only after all copies are written, so this is the last use of
                // SW in PrintBody.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// The first argument is printed after "Transaction Date :" and the second after
            /// "Ledger Date :", which is why PrintBody passes the two dates here.
            /// </summary>
            private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode)
            {
                lcReportNo = "394";
                lcReportnumber = "Report : " + lcReportNo;
                lcReportHeading = "BILL SUMMARY FOR F.Y.:";
                lcDataHeading =  lcCpi12 + lcCondensemode + 
                    "<Client>                                  Br.                  <----- Bill Figure-----> <--- Margin Figure---->  <-------- Financial Figure-------> \r\n" +
                    "<-Code->   <------Client Name------>      Cd.  <---Bill #--->  <-Dr. Amt.-> <-Cr.Amt.-> <Dr.Margin> <Cr.Margin>  <---Final Bal.--> <--Ledger Bal.-> <--Telephone / Mobile-->\r";
                    
                lcDateFrom = "\rTransaction Date :" + tcClientcode + "     Ledger Date :" + tcClientName;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 172, true, true, false, false);
            }

            /// <summary>
            /// Passes the current lcPrintLine to the footer of the page being closed; null becomes
            /// an empty string.
            /// </summary>
            private void LedPageBreak()
            {
                GetPageBreak(lcPrintLine ?? string.Empty, 172, true);
            }

            /// <summary>
            /// Same 172-column break, but with an empty footer text.
            /// </summary>
            private void LedPageBreakWithoutTotal()
            {
                GetPageBreak(string.Empty, 172, true);
            }
        }
    }
}
