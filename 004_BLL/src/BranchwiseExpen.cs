/*
 * Prints a branch-wise expenditure abstract as fixed-width text lines through the DosPrinting base
 * class. The Ledger constructor keeps the current user, and PrintBody is the only entry point. For
 * each requested copy, PrintBody resets the page and line counters and prints a heading. It then
 * turns every DataTable row into one padded line of fifteen amount columns, starting a new page
 * with a fresh heading whenever the line counter reaches the page-break limit. Printheading and
 * Printpagebreak share the inherited counters and report strings with PrintBody. The shared writer
 * SW is flushed and closed only once, after all copies.
 */
using System;
using System.Data;
using Model;

/// <summary>
/// Outer container with an empty constructor; the report logic lives in the nested Ledger class.
/// </summary>
public class BranchwiseExpen
{
    public BranchwiseExpen()
    {
        
    }
    /// <summary>
    /// Report writer whose page counters, output writer and layout helpers come from DosPrinting,
    /// so all three methods below change that shared base state.
    /// </summary>
    public class Ledger : DosPrinting
    {
        modUser CurrUserObj;
        
        /// <summary>
        /// Of these running totals, only dTotalNodays and dTotalLiability are touched in the code
        /// shown; PrintBody sets both to zero at the start of each copy.
        /// </summary>
        double dTotalNodays = 0.0;
        double dTotalLiability = 0.0;

        double dTotalPLiabilityOpening = 0.0;
        double dTotalPLiabilityReceipt=0.0;
        double dTotalPLiabilitypaid = 0.0;

        double dTotalILiabilityOpening = 0.0;
        double dTotalILiabilityReceipt = 0.0;
        double dTotalILiabilitypaid = 0.0;

        double dTotalSpecialLiabilityOpening = 0.0;
        double dTotalSpecialLiabilityReceipt = 0.0;
        double dTotalSpecialLiabilitypaid = 0.0;

        double dTotalSecurityOpening = 0.0;
        double dTotalSecurityReceipt = 0.0;
        double dTotalSecuritypaid = 0.0;

        double dTotalPensionOpening = 0.0;
        double dTotalPensionReceipt = 0.0;
        double dTotalPensionpaid = 0.0;

        double dTotalGratuitysOpening = 0.0;
        double dTotalGratuitysReceipt = 0.0;
        double dTotalGratuitypaid = 0.0;

        double dTotalCommituationOpening = 0.0;
        double dTotalCommituationReceipt = 0.0;
        double dTotalCommituationpaid = 0.0;

        double dTotalInterestOnPenOpening = 0.0;
        double dTotalInterestOnPenReceipt = 0.0;
        double dTotalInterestOnPenpaid = 0.0;

        double dTotalInterestOnGratOpening = 0.0;
        double dTotalInterestOnGratReceipt = 0.0;
        double dTotalInterestOnGratpaid = 0.0;

        double dTotalInterestOnCommOpening = 0.0;


        public int lcNewLine = 0;

        public string lcPrintLine1 = string.Empty;
        
        #region Constrcutor

        /// <summary>
        /// Stores the user so that PrintBody can hand it to GetRundate before printing.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }
        #endregion
        #region Body Of Report

        public void PrintBody(DataTable loDataTable)
        {
             string lcPrintLine = string.Empty;

            // This local has the same name as the public field lcPrintLine1, so the row lines
            // built below go into the local and the field is not changed.
            string lcPrintLine1 = string.Empty;
            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);

           
            // Runs once per copy, tnTotcopies times. When tnTotcopies is 0 or less no body is
            // written, but SW is still flushed and closed.
            for (int lnX = 0; lnX <= (tnTotcopies - 1); lnX++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                dTotalNodays = 0.0;
                dTotalLiability = 0.0;
                // Cleared before the heading, so a value of 1 after Printheading can only come
                // from the heading step itself; in that case the line and page counters are set
                // back to their starting values.
                tnPageskip = 0;
                Printheading(tcClientcode, tcClientName, tcBrCode);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
               

                foreach (DataRow dr in loDataTable.Rows)
                {
                    llBottomconfirmation = false;

                    // The break check runs before each row is written, so a page never gets more
                    // rows than lnPgbreak allows. The page number is raised between the break and
                    // the new heading, so the heading shows the new page number and leaves out the
                    // firm-code line that page 1 has.
                    if (lnPlineno >= lnPgbreak)
                    {
                        Printpagebreak(tcClientcode, "", "");
                        lnPageno = lnPageno + 1;
                        Printheading(tcClientcode, "", "");

                    }

                    // Each PadRight followed by Substring gives a field of exact width: "12"
                    // becomes "12" plus five spaces, and a name longer than 26 characters is cut
                    // to 26.
                    lcPrintLine = dr["REF_SLNO"].ToString().Trim().PadRight(7).Substring(0, 7) + dr["REF_PARTY_GROUP_NAME"].ToString().Trim().PadRight(26).Substring(0, 26);
                    string lcPrnOp = string.Empty;
                    if (Convert.ToDouble(dr["REF_PN_OPENING_BAL"]) == 0)
                        lcPrnOp = "";
                    else
                        lcPrnOp = (Convert.ToDouble(dr["REF_PN_OPENING_BAL"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnrecp = string.Empty;
                    if (Convert.ToDouble(dr["REF_PN_RECEIPT_AMOUNT"]) == 0)
                        lcPrnrecp = "";
                    else
                        lcPrnrecp = (Convert.ToDouble(dr["REF_PN_RECEIPT_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnPaid = string.Empty;
                    if (Convert.ToDouble(dr["REF_PN_PAID_AMOUNT"]) == 0)
                        lcPrnPaid = "";
                    else
                        lcPrnPaid = (Convert.ToDouble(dr["REF_PN_PAID_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnILop = string.Empty;
                    if (Convert.ToDouble(dr["REF_PNI_OPENING_BAL"]) == 0)
                        lcPrnILop = "";
                    else
                        lcPrnILop = (Convert.ToDouble(dr["REF_PNI_OPENING_BAL"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnILrecp = string.Empty;
                    if (Convert.ToDouble(dr["REF_PNI_RECEIPT_AMOUNT"]) == 0)
                        lcPrnILrecp = "";
                    else
                        lcPrnILrecp = (Convert.ToDouble(dr["REF_PNI_RECEIPT_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnILPaid = string.Empty;
                    if (Convert.ToDouble(dr["REF_PNI_PAID_AMOUNT"]) == 0)
                        lcPrnILPaid = "";
                    else
                        lcPrnILPaid = (Convert.ToDouble(dr["REF_PNI_PAID_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnPLop = string.Empty;
                    if (Convert.ToDouble(dr["REF_PND_OPENING_BAL"]) == 0)
                        lcPrnPLop = "";
                    else
                        lcPrnPLop = (Convert.ToDouble(dr["REF_PND_OPENING_BAL"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnPLrecp = string.Empty;
                    if (Convert.ToDouble(dr["REF_PND_RECEIPT_AMOUNT"]) == 0)
                        lcPrnPLrecp = "";
                    else
                        lcPrnPLrecp = (Convert.ToDouble(dr["REF_PND_RECEIPT_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnPLPaid = string.Empty;
                    if (Convert.ToDouble(dr["REF_PND_PAID_AMOUNT"]) == 0)
                        lcPrnPLPaid = "";
                    else
                        lcPrnPLPaid = (Convert.ToDouble(dr["REF_PND_PAID_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
   
                    string lcPrnGRop = string.Empty;
                    if (Convert.ToDouble(dr["REF_GRUITY_OPENING_BAL"]) == 0)
                        lcPrnGRop = "";
                    else
                        lcPrnGRop = (Convert.ToDouble(dr["REF_GRUITY_OPENING_BAL"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnGRrecp = string.Empty;
                    if (Convert.ToDouble(dr["REF_GRUITY_RECEIPT_AMOUNT"]) == 0)
                        lcPrnGRrecp = "";
                    else
                        lcPrnGRrecp = (Convert.ToDouble(dr["REF_GRUITY_RECEIPT_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnGRPaid = string.Empty;
                    if (Convert.ToDouble(dr["REF_GRUITY_PAID_AMOUNT"]) == 0)
                        lcPrnGRPaid = "";
                    else
                        lcPrnGRPaid = (Convert.ToDouble(dr["REF_GRUITY_PAID_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnCmop = string.Empty;
                    if (Convert.ToDouble(dr["REF_CM_OPENING_BAL"]) == 0)
                        lcPrnCmop = "";
                    else
                        lcPrnCmop = (Convert.ToDouble(dr["REF_CM_OPENING_BAL"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnCmrecp = string.Empty;
                    if (Convert.ToDouble(dr["REF_CM_RECEIPT_AMOUNT"]) == 0)
                        lcPrnCmrecp = "";
                    else
                        lcPrnCmrecp = (Convert.ToDouble(dr["REF_CM_RECEIPT_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);

                    string lcPrnCMPaid = string.Empty;
                    if (Convert.ToDouble(dr["REF_CM_PAID_AMOUNT"]) == 0)
                        lcPrnCMPaid = "";
                    else
                        lcPrnCMPaid =  (Convert.ToDouble(dr["REF_CM_PAID_AMOUNT"])).ToString("##,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);


                    // The first amount gets 8 characters, the next thirteen get 11 each and the
                    // last gets 12. PadLeft only pads and never cuts, so "12,345.00", which has 9
                    // characters, makes the line one character wider than the layout.
                    lcPrintLine1 = lcPrintLine + lcPrnOp.PadLeft(8) + lcPrnrecp.PadLeft(11) + lcPrnPaid.PadLeft(11) + lcPrnILop.PadLeft(11) + lcPrnILrecp.PadLeft(11) + lcPrnILPaid.PadLeft(11) + lcPrnPLop.PadLeft(11) + lcPrnPLrecp.PadLeft(11) + lcPrnPLPaid.PadLeft(11) + lcPrnGRop.PadLeft(11) + lcPrnGRrecp.PadLeft(11) + lcPrnGRPaid.PadLeft(11) + lcPrnCmop.PadLeft(11) + lcPrnCmrecp.PadLeft(11) + lcPrnCMPaid.PadLeft(12)
                     + Environment.NewLine;
                    // Rows are written with lnSameLine, while the closing rule and lcInitstring1
                    // use 1. The meaning of that first argument belongs to WritetoFile in the base
                    // class.
                    WritetoFile(lnSameLine, lcPrintLine1);

                    lnPlineno = lnPlineno + 1;
                }
                // The dashed closing rule is 210 characters wide, the same width given to
                // GetHeading and GetPageBreak.
                WritetoFile(1, new String('-', 210));
                WritetoFile(1, lcInitstring1);

            }
            // SW is closed here, so any later write through this instance's SW, including a second
            // call to PrintBody, would have no open writer.
            SW.Flush();
            SW.Close();
        }

        #endregion
        #region Print Heading

        /// <summary>
        /// Fills the inherited report-number, title, column-heading and date strings, then passes
        /// them to GetHeading. Only tcClientcode-free base fields are read; the three parameters
        /// are not used in this body.
        /// </summary>
        private void Printheading(string tcClientcode, string tcClientName, string tcBrCode)
        {
            lcReportNo = "EX01B";

            lcReportHeading = "ABSTRACT OF EXPENDITURE - BRANCH WISE";


            lcReportnumber = "Report No :: " + lcReportNo;

            lcDataHeading = "BR.SL     BRANCH NAME         PENSION       IN.LIEU.PEN     D.L.R         GRATUITY         COMMUTATION       INTE.ON.PENSION     INTR.ON.GRA     INTERE ON DLR    REITRED      SECURITY ";
            lcDataHeading = lcDataHeading + "          OPE    PAID    OPE   PAID     OPE    PAID     OPE    PAID    OPE    PAID    OPE    PAID    OPE    PAID    OPE    PAID    OPE    PAID    OPE    PAID    OPE    PAID   OPE    PAID";

            // The dates come from the inherited tdStartdate and tdEnddate fields in day/month/year
            // form. The firm code is added only when lnPageno is 1, so later pages show just the
            // date range.
            lcDateFrom = " DATE FROM " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy") + Environment.NewLine;
            if (lnPageno == 1)
            {
                lcDateFrom = lcDateFrom + "                         FIRM CODE : " + tcFirmCode;
            }


            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 210, true, true, false, false);
            // Sets the line counter to the height taken by the heading, 12 lines plus lnExtraline.
            // This is why the page-break check in PrintBody counts body rows on top of the
            // heading.
            lnPlineno = 12 + lnExtraline;
        }
        #endregion
        #region Print Page Break

        /// <summary>
        /// Resets the inherited lcPrintLine field, not the local of the same name in PrintBody, and
        /// passes it to GetPageBreak with the report's 210-character width. The three parameters
        /// are not read here.
        /// </summary>
        private void Printpagebreak(string tcClientcode, string tcClientName, string tcBrCode)
        {
            lcPrintLine = string.Empty;
            GetPageBreak(lcPrintLine, 210, true);
        }
        #endregion

    }
}
