/*
 * Prints a 77-column notional register from a list of POAToNBFCSC records, once for each
 * configured copy, with the records grouped by exchange code, book type and settlement number.
 * PrintBody writes the heading from NotionalRegisterHeader. Then, for each group, it writes a
 * four-line group header, the group's detail lines and a blank line, tracking the printed line in
 * the base-class counter lnPlineno. When that count reaches lnPgbreak before a detail row,
 * onBreakNotionalRegister closes the page and the heading is printed again. After all the copies,
 * the shared stream is flushed and closed.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace BLL
{
    public class NotionalRegisterDos : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }

        public NotionalRegisterDos(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }



        public void PrintBody(List<Model.POAToNBFCSC> FillNotional, string OptionType)
        {
            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);
            
            string folderPath = string.Empty;
            for (int totcopy = 0; totcopy <= tnTotcopies - 1; totcopy++)
            {
                lnPlineno = 0;
                tnPageskip = 0;

                NotionalRegisterHeader();

                lnPlineno = 20;

                // GroupBy keeps keys in order of first appearance, so groups print in the list's
                // own order. For example, records keyed A, B, A give two groups: A first, holding
                // both A records, then B.
                var FillPOACMST_Entry_Client = FillNotional.GroupBy(x => new { x.CEXCHCODE, x.CBOOKTYPE, x.NSETTLEMENT })
                                    .Select(x => x.Key)
                                    .ToList();

                foreach (var loRow in FillPOACMST_Entry_Client)
                {
                    // Filters the full list again for each key, collecting that group's records in
                    // their original order.
                    var pagebreak= FillNotional.Where(X => X.CEXCHCODE.Equals(loRow.CEXCHCODE) && X.CBOOKTYPE.Equals(loRow.CBOOKTYPE) && X.NSETTLEMENT.Equals(loRow.NSETTLEMENT)).ToList();
                        // Page breaks are checked only before detail rows, not before this header.
                        string groupHeader = lcHeaderstart + string.Format("SETTLEMENT NO-{2}" + CSTConstant.VbCr + " EXCHANGE CODE-{0}" + CSTConstant.VbCr + " BOOK TYPE-{1}" + CSTConstant.VbCr + "  " + CSTConstant.VbCr, loRow.CEXCHCODE, loRow.CBOOKTYPE, loRow.NSETTLEMENT);
                        WritetoFile(1, groupHeader);
                        // The group header spans four printed lines, and each is added to the
                        // line count.
                        lnPlineno = lnPlineno + 4;
                    foreach (var rows in pagebreak)
                    {
                        // On a break, the page number goes up first, then the page is closed and
                        // the heading is printed again.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPageno = lnPageno + 1;
                            onBreakNotionalRegister();
                            NotionalRegisterHeader();
                            lnPlineno = 20;
                        }

                        llBottomconfirmation = false;

                        // Each field is padded and cut to a fixed width, with quantity and serial
                        // right-aligned in 10 characters. With single-space separators the line is
                        // 1+10+1+10+1+20+1+10+1+10+1+10 = 76 characters, inside the 77-dash rule.
                        string detailRecord = " " + Convert.ToDateTime(rows.DDTOFTRAN).ToString(CSTConstant.VbFormatDateNSE).PadRight(10).Substring(0, 10) + " " + Convert.ToString(rows.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + " " + Convert.ToString(rows.CSCRIPNAME).Trim().PadRight(20).Substring(0, 20) + " " + Convert.ToString(rows.CISINCODE).Trim().Trim().PadRight(10).Substring(0, 10) + " " + Convert.ToDouble(rows.NGIVQTY).ToString(CSTConstant.UFormat, CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + " " + Convert.ToDouble(rows.NSERIAL).ToString(CSTConstant.UFormat, CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10);

                        detailRecord = detailRecord + CSTConstant.VbCr;

                        WritetoFile(1, detailRecord);

                        lnPlineno = lnPlineno + 1;
                    }

                        // Blank line after each group, counted in lnPlineno.
                        WritetoFile(lnSameLine, CSTConstant.VbCr);
                        lnPlineno = lnPlineno + 1;
                    
                }
                // Unlike the detail lines, this closing rule is written without a trailing VbCr.
                WritetoFile(1, new string('-', 77));

                

            }
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// The heading text is fixed and only the start date varies; PrintBody overwrites the line
        /// count set here with 20.
        /// </summary>
        private void NotionalRegisterHeader()
        {
            lcReportnumber = "Report No.: P.OA - 16.10B";

            lcReportHeading = "Report Title: SETTLEMENT WISE CLOSING STOCK REPORT";

            lcDataHeading = "DP-IN NOTIONAL REGISTER :  CLIENT WISE PO";

            lcDateFrom = "For the Date From : " + tdStartdate.ToString(CSTConstant.VbFormatDateNSE);


            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading,
                lcDateFrom, 77, true, true, false, false);

            lnPlineno = 12 + lnExtraline;
        }
        private void onBreakNotionalRegister()
        {
            // Closes the page at the same 77-column width as the heading.
            GetPageBreak(lcPrintLine, 77, true);
        }
    }
}
