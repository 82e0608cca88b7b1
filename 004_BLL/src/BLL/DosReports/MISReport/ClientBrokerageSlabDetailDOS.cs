/*
 * Prints a fixed-width report of client turnover and brokerage slab rows, once per requested copy.
 * PrintBody sorts and groups the rows by client name or client code. For each group it writes a
 * three-line caption, then one 173-character line per row, adding each row's turnover and
 * brokerage to two running totals. Whenever the line counter reaches lnPgbreak, LedPageBreak
 * prints those totals as a footer through TotalRecords, and Ledgerheading starts the next page.
 * Page counters and totals restart at the top of every copy, and one final footer closes each
 * copy.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Model;
namespace BLL.DosReports.MISReport
{
    internal class ClientBrokerageSlabDetailDOS : DosPrinting
    {
        /// <summary>
        /// User handed to GetRundate before the copy loop starts.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Running totals. Each printed row's amounts are added to them; they restart for each copy.
        /// </summary>
        System.Nullable<double> mturnoverTotal = 0;
        System.Nullable<double> mBrokTotal = 0;

        public ClientBrokerageSlabDetailDOS(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Options and run date are read once, then tnTotcopies drives the copy loop; with 0 copies
        /// the body never runs, no heading is written and the method goes straight to the Flush and
        /// Close calls.
        /// </summary>
        public void PrintBody(List<Model.ClientBrokerageSlabDetailSC> listClientBrokerageSlabDetailSC,
            Model.ClientBrokerageSlabDetailParamSC vClientBrokerageSlabDetailParamSC)
        {
            string lcstr = "";
            int records = 1;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                // Each copy starts on page 1 with an empty line count and zero totals, so a second
                // copy's footers do not include the first copy's amounts.
                lcstr = string.Empty;
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                mBrokTotal = 0;
                mturnoverTotal = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                // Ledgerheading sets lnPlineno to 12 + lnExtraline, so row counting on the first
                // page starts below the heading.
                Ledgerheading(vClientBrokerageSlabDetailParamSC);
                // When CREPORTTYPE is exactly "Alphabetical", both the sort and the group key are
                // CCLIENTNAME; any other value, null included, uses CCLIENTCODE. Sorting first
                // makes the groups come out in key order, because GroupBy keeps the order in which
                // keys first appear. Within a group, rows keep their input order because OrderBy
                // is stable. For example, with "Alphabetical", rows named B, A, B give group A,
                // then group B with its two rows.
                var groupList = from w in listClientBrokerageSlabDetailSC
                                     .OrderBy(w => vClientBrokerageSlabDetailParamSC.CREPORTTYPE == "Alphabetical" ? w.CCLIENTNAME : w.CCLIENTCODE)
                                    .GroupBy(w => vClientBrokerageSlabDetailParamSC.CREPORTTYPE == "Alphabetical" ? w.CCLIENTNAME : w.CCLIENTCODE)
                                select new
                                {
                                    w,
                                    Key = w.Key
                                };
                int mrecordcount;
                string mCharacter;
                foreach (var sortbyRptType in groupList)
                {
                    mrecordcount = 0;
                    mCharacter = string.Empty;
                    // The caption is a 180-space blank line, the client line and another blank
                    // line, which is why the counter rises by three.
                    lcstr = new string(' ', 180) + "\r\n";
                    // The label says "Name" or "Code" by the same CREPORTTYPE test as the
                    // grouping, so it always matches the key shown after it.
                    lcstr += "Client " + (vClientBrokerageSlabDetailParamSC.CREPORTTYPE == "Alphabetical" ? "Name" : "Code") + ":  " + sortbyRptType.Key;
                    lcstr += "\r\n";
                    lcstr += new string(' ', 180) + "\r\n";
                    WritetoFile(lnSameLine, lcstr);
                    lnPlineno += 3;
                    records += 1;
                    foreach (var item in sortbyRptType.w)
                    {
                        // After a page break the line counter is reset to 0, and the heading then
                        // sets it so that the heading lines are counted.
                        if (lnPlineno >= lnPgbreak)
                        {
                            LedPageBreak();
                            lnPageno += 1;
                            lnPlineno = 0;
                            Ledgerheading(vClientBrokerageSlabDetailParamSC);
                        }
                        // Each field is trimmed, padded to its column width and cut to that width,
                        // so an overlong value is truncated instead of shifting later columns.
                        // Text pads on the right and amounts on the left. CBROKCODE is padded to
                        // 17 but cut to 15, and two spaces follow the date, giving 173 characters
                        // in all. For example, a turnover of 1500.25 becomes 10 spaces followed by
                        // "1500.25".
                        lcstr = Convert.ToString(item.CCLIENTCODE).Trim().PadRight(12).Substring(0, 12) +
                        Convert.ToString(item.CCLIENTNAME).Trim().PadRight(30).Substring(0, 30) +
                        Convert.ToString(item.NJOBBTURN).Trim().PadLeft(17).Substring(0, 17) +
                        Convert.ToString(item.NJOBBBROK).Trim().PadLeft(17).Substring(0, 17) +
                        Convert.ToDateTime(item.DVALIDUPTO).ToString("dd/MM/yyyy").Trim().PadLeft(12).Substring(0, 12) + "  " +
                        Convert.ToString(item.CBROKCODE).Trim().PadRight(17).Substring(0, 15) +
                        Convert.ToString(item.NAVGTO).Trim().PadLeft(17).Substring(0, 17) +
                        Convert.ToString(item.NAVGBRKG).Trim().PadLeft(17).Substring(0, 17) +
                        Convert.ToString(item.NINCDCRTO).Trim().PadLeft(17).Substring(0, 17) +
                        Convert.ToString(item.NINCDCRBRKG).Trim().PadLeft(17).Substring(0, 17);
                        mrecordcount += 1;
                        lcstr += "\r\n";
                        WritetoFile(lnSameLine, lcstr);
                        lnPlineno += 1;
                        records += 1;
                        // A null amount adds nothing, so every footer shows the sums of the rows
                        // printed before it.
                        mBrokTotal += item.NJOBBBROK ?? 0;
                        mturnoverTotal += item.NJOBBTURN ?? 0;
                    }
                }
                // The footer after the last group of a copy carries the copy's full sums.
                LedPageBreak();
            }
            this.SW.Flush();
            this.SW.Close();
        }
        /// <summary>
        /// Turnover total is right-aligned in 47 columns and brokerage in 17, after an 11-column
        /// label. A value longer than its width is cut from the right.
        /// </summary>
        private void TotalRecords(System.Nullable<double> mBrokTotal, System.Nullable<double> mturnoverTotal)
        {
            // Both totals start at 0 and only ever have non-null values added, so ToString never
            // gets null here. For example, totals of 2500 and 37.5 give "Total:" and 5 spaces,
            // then 43 spaces and "2500", then 13 spaces and "37.5".
            string lcstr = string.Empty;
            lcstr += string.Format("Total:  ".PadRight(11).Substring(0, 11) +
                        mturnoverTotal.ToString().PadLeft(47).Substring(0, 47) + mBrokTotal.ToString().PadLeft(17).Substring(0, 17)) + "\r\n";
            lcstr += new string('-', 180) + "\r\n";
            // Within this class the counter is overwritten right after every call: PrintBody sets
            // it to 0 at a page break and at the start of each copy, and Ledgerheading resets it
            // again.
            lnPlineno += 3;
            GetPageBreak(lcstr, 180, true);
        }
        private void Ledgerheading(Model.ClientBrokerageSlabDetailParamSC vClientBrokerageSlabDetailParamSC)
        {
            System.Text.StringBuilder headersb = new System.Text.StringBuilder();
            // Three header lines label the ten columns PrintBody writes, in the same order.
            headersb = headersb.AppendLine("<-Client-> <----------Client Name------->  <-----Turn---->  <--Brokerage-->  <--Date-->  <-----Slab---->  <---Turnover-->  <---Brokerage->  <---Turnover-->  <---Brokerage->");
            headersb = headersb.AppendLine("<--Code-->                                  <-----Over---->                   <--UpTo-->  <--Applicable->  <----Daily---->  <----Daily---->  <--Increment/->  <--Increment/->");
            headersb = headersb.AppendLine("                                                                                                           <---Average--->  <---Average--->  <--Decrement-->  <--Decrement-->");
            lcReportnumber = "";
            lcReportHeading = "CLIENT TURNOVER BROKERAGE SLAB DETAILS FOR F.Y.:";
            lcDataHeading = headersb.ToString();
            // Each of the exchange, book type and product filters prints "All ..." when its entire
            // flag is 1. Otherwise the comma list is printed whole when it has at most three
            // entries, or as its first three entries plus "..." when it has more. For example,
            // "A,B,C,D" gives "A,B,C..." followed by 7 spaces, because only the "..." is padded to
            // 10.
            lcDateFrom = "Exchange :" + (vClientBrokerageSlabDetailParamSC.NENTIREEXCHANGE == 1 ? "All Exchange " :
                         (vClientBrokerageSlabDetailParamSC.CEXCHANGECODE.Split(',').Count() <= 3 ? vClientBrokerageSlabDetailParamSC.CEXCHANGECODE.PadRight(10) :
                         vClientBrokerageSlabDetailParamSC.CEXCHANGECODE.Split(',')[0] + "," + vClientBrokerageSlabDetailParamSC.CEXCHANGECODE.Split(',')[1] + "," + vClientBrokerageSlabDetailParamSC.CEXCHANGECODE.Split(',')[2] + "...".PadRight(10))) +
                         "Booktype :" + (vClientBrokerageSlabDetailParamSC.NENTIREBOOKTYPE == 1 ? "All Booktype " :
                         (vClientBrokerageSlabDetailParamSC.CBOOKNAME.Split(',').Count() <= 3 ? vClientBrokerageSlabDetailParamSC.CBOOKNAME.PadRight(21) :
                         vClientBrokerageSlabDetailParamSC.CBOOKNAME.Split(',')[0] + "," + vClientBrokerageSlabDetailParamSC.CBOOKNAME.Split(',')[1] + "," + vClientBrokerageSlabDetailParamSC.CBOOKNAME.Split(',')[2] + "...".PadRight(21))) +
                         "Product :" + (vClientBrokerageSlabDetailParamSC.NENTIREPRODUCT == 1 ? "All Product " :
                         (vClientBrokerageSlabDetailParamSC.CPRODUCTNAME.Split(',').Count() <= 3 ? vClientBrokerageSlabDetailParamSC.CPRODUCTNAME.PadRight(21) :
                         vClientBrokerageSlabDetailParamSC.CPRODUCTNAME.Split(',')[0] + "," + vClientBrokerageSlabDetailParamSC.CPRODUCTNAME.Split(',')[1] + "," + vClientBrokerageSlabDetailParamSC.CPRODUCTNAME.Split(',')[2] + "...".PadRight(21))) +
                         "Type :" + vClientBrokerageSlabDetailParamSC.CTYPE.PadRight(11) +
                         "From Date :" + tdStartdate.ToString("dd/MM/yyyy").PadRight(15) + " To Date :" + tdEnddate.ToString("dd/MM/yyyy") + "";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            // The counter is set to the heading height of 12 lines plus the inherited lnExtraline,
            // overriding whatever the caller left in it.
            lnPlineno = 12 + lnExtraline;
        }

        private void LedPageBreak()
        {
            // Every page break prints the running totals, so a footer is a cumulative figure for
            // the copy rather than a subtotal of its own page.
            TotalRecords(mBrokTotal, mturnoverTotal);
        }
    }
}
