/*
 * Writes an unmatched-scrip brokerage report from a DataTable into the inherited writer SW, with
 * one full pass over the rows for each copy. PrintBody records the option type, prepares run
 * settings, then walks the rows. Consecutive rows that share a first-column value form a group,
 * which gets one scrip header line followed by one detail line per row. Heading and Footer are
 * called from PrintBody at the start and whenever the line counter reaches lnPgbreak. Heading
 * reads lcOptionType, so PrintBody must set it first, and the value "DownloadXL" changes both the
 * heading text and the detail column layout.
 */
using System;
using System.Data;
using Model;
using Microsoft.VisualBasic;
using BLL;

public class DosConsolidatedScripBrokerage
{
    public DosConsolidatedScripBrokerage()
    {
    }

    /// <summary>
    /// PrintBody, Heading and Footer share the inherited DosPrinting state: line counter, page
    /// number, copy count and the writer SW.
    /// </summary>
    public class Ledger : DosPrinting
    {
        private Model.modUser privateCurrUserObj;
        /// <summary>
        /// PrintBody assigns this and Heading reads it, so a heading printed outside PrintBody sees
        /// whatever value was last assigned.
        /// </summary>
        public string lcOptionType;

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Only PrintBody reads this, and only to pass it to GetRundate.
        /// </summary>
        Model.modUser CurrUserObj
        {
            get { return privateCurrUserObj; }
            set { privateCurrUserObj = value; }
        }

        public void PrintBody(DataTable loDataTable, string tcOptionType)
        {
            lcOptionType = tcOptionType;
           
            // The page number starts at zero once per call and carries on across copies, unless
            // Heading leaves tnPageskip at 1.
            lnPageno = 0;           

            GetOptionSelect(false,"");
            GetRundate(CurrUserObj);
         

            // Each iteration prints the whole table again, restarting the line counter and the
            // group tracking.
            for (int copies = 0; copies <= tnTotcopies - 1; copies++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                    Heading();
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }


                    string lccol2 = string.Empty;
                    string lcsub2 = string.Empty;
                    string lcrows2 = string.Empty;
                    string lcstarline = string.Empty;
                    string lcPlainLine = string.Empty;
                  

                    int partycol2count = 0;
                    int partyCount1 = 0;


                    foreach (DataRow dr in loDataTable.Rows)
                    {
                        llBottomconfirmation = false;
                    
                        // When the counter has reached lnPgbreak, the page is closed with a form
                        // feed, the page number goes up, a fresh heading is printed and the count
                        // restarts at zero.
                        if (lnPlineno >= lnPgbreak)
                        {


                            Footer();

                            lnPageno = lnPageno + 1;
                            Heading();

                            lnPlineno = 0;


                        }


                        // Grouping compares each row only with the previous row's first-column
                        // value, so rows must be ordered by that column. A value that reappears
                        // after another value starts a new group. partycol2count rises on every
                        // row, while partyCount1 restarts at 1 on each new group.
                        if (Convert.ToString(dr[0].ToString().Trim()) == lccol2)
                        {
                            partyCount1 = partyCount1 + 1;
                            partycol2count = partycol2count + 1;

                        }
                        else
                        {
                            lccol2 = Convert.ToString(dr[0].ToString().Trim());

                            partyCount1 = 1;
                            partycol2count = partycol2count + 1;
                        }


                        // After the step above the first comparison always holds, so this branch
                        // runs exactly once, on the first row of each group.
                        if (Convert.ToString(dr[0].ToString().Trim()) == lccol2 & partyCount1 == 1)
                        {

                            if (lnPlineno >= lnPgbreak)
                            {


                                Footer();

                                lnPageno = lnPageno + 1;
                                Heading();

                                lnPlineno = 0;
                            }

                            lcrows2 = Convert.ToString(dr["RecScripName"]).Trim();
                            lcsub2 = Convert.ToString(dr["SubGrp"]).Trim();

                       

                            // partycol2count is 1 only on the table's first row. Every later group
                            // is therefore preceded by a separator line of 64 spaces and a
                            // newline.
                            if (partycol2count == 1)
                            {
                                lcstarline = string.Empty;
                            }

                            else
                            {
                                lcstarline = new string('*', 64).Replace("*", " ") + "\n";

                            }

                            lcPlainLine = string.Empty;
                            // A row with a blank ScripQty leaves the header empty, yet the write
                            // still happens and four lines are still counted.
                            if (dr["ScripQty"].ToString().Trim() != string.Empty)
                            {
                                // The settlement number column appears only for DownloadXL, padded
                                // or cut to 10 characters. The format "#########" rounds to a
                                // whole number and prints nothing for zero. For example, 1500.6
                                // becomes "1501" and is padded to "    1501", while a nine-digit
                                // value is cut by Substring to its first eight digits.
                                lcPlainLine = lcCpi12 + lcCondensemode + "\t" + lcstarline + "\t" + "" + lcrows2.Trim().PadRight(30) + "\t" + lcsub2 + "\t" +
                                (lcOptionType == "DownloadXL" ? "\t" + dr["SettNo"].ToString().Trim().PadRight(10).Substring(0, 10) + "\t" : "") + Convert.ToDouble(dr["ScripQty"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "\t" +
                                (dr["DpId"].ToString().Trim()) + "\n";
                            }

                            WritetoFile(lnSameLine, lcPlainLine);
                            // The header counts as four printed lines toward lnPgbreak.
                            lnPlineno = lnPlineno + 4;
                        }

                        // The Excel layout prints whole-number quantities 10 characters wide, a
                        // 27-character CdslBoid and 6-character folios. The other layout keeps up
                        // to three decimals on NotMatchQty and two on rates and match quantities,
                        // and cuts folio and settlement-type fields to 3 characters.
                        if (lcOptionType == "DownloadXL" || lcOptionType == "DownloadXL")
                        {
                            lcPlainLine = lcCpi12 + lcCondensemode + "\t" + Convert.ToString(dr["NsdlBenAccNo"]).Trim().PadLeft(12).Substring(0, 12) + "\t" + Convert.ToString(dr["CdslBoid"]).Trim().PadLeft(27).Substring(0, 27) + "\t" + Convert.ToDouble(dr["NotMatchQty"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + Convert.ToString(dr["NotMatchFolio"]).Trim().PadRight(6).Substring(0, 6) + "\t" + Convert.ToDouble(dr["NotMatchQty"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + Convert.ToDouble(dr["Qtytomatch1"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + Convert.ToString(dr["NegotiateFolio"]).Trim().PadRight(6).Substring(0, 6) + "\t" + Convert.ToDouble(dr["Qtytomatch2"]).ToString("#########", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\n";
                        }
                        else
                        {
                            // For example, NotMatchFolio "ABCDE" prints as "ABC", and a Purrate of
                            // 12.5 prints as "12.5" left-padded to 10 characters.
                            lcPlainLine = lcCpi12 + lcCondensemode + "\t" + Convert.ToString(dr["NsdlBenAccNo"]).Trim().PadLeft(12).Substring(0, 12) + "\t" + Convert.ToString(dr["CdslBoid"]).Trim().PadLeft(12).Substring(0, 12) + "\t" + Convert.ToDouble(dr["NotMatchQty"]).ToString("#########.###", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + Convert.ToString(dr["NotMatchFolio"]).Trim().PadRight(3).Substring(0, 3) + "\t" + "" + Convert.ToDouble(dr["Purrate"]).ToString("#########.##", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + Convert.ToString(dr["NotMatchSetttype"]).Trim().PadRight(3).Substring(0, 3) + "\t" + Convert.ToDouble(dr["Qtytomatch1"]).ToString("#########.##", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + Convert.ToString(dr["NegotiateFolio"]).Trim().PadRight(3).Substring(0, 3) + "\t" + Convert.ToDouble(dr["Rate2"]).ToString("#########.##", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "\t" + "\t" + Convert.ToString(dr["Negofolioset2"]).Trim().PadRight(3).Substring(0, 3) + "\t" + "\t" + "\n";
                        }
                            WritetoFile(lnSameLine, lcPlainLine);
                            // Every row, including the first row of a group, adds one detail line
                            // after any header.
                            lnPlineno = lnPlineno + 1;

                        


                    }
                    // Each copy closes with a 131-dash rule, the same width Footer passes to
                    // GetPageBreak.
                    WritetoFile(1, new String('-', 131) + "\n");
                }
            // The writer is flushed and closed once, after all copies have been written.
            SW.Flush();
            SW.Close();
            return;
        }


        private void Heading()
        {
            // Both branches pass the same report number, width 128 and flags to GetHeading. Only
            // the title suffix and the spacing of the data heading differ.
            if (lcOptionType == "DownloadXL" || lcOptionType == "DownloadXL")
            {
                lcReportnumber = "HOSEC066";
                lcReportHeading = "UNMATCHED SCRIP DETAILS REPORT FOR CLIENT WISE BROKERAGE" + (lcOptionType == "DownloadXL" ? " -EXCEL DOWNLOAD" : "");
                lcDataHeading = lcCpi12 + lcCondensemode + "Purchase";
                lcDateFrom = null;
              GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128,true , true , false, false );

                
            }

            else
            {
                lcReportnumber = "HOSEC066";
                lcReportHeading = "UNMATCHED SCRIP DETAILS REPORT FOR CLIENT WISE BROKERAGE";
                lcDataHeading = lcCpi12 + lcCondensemode + "P U R C H A S E";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128, true, true, false, false);

            }

        }

        /// <summary>
        /// A page ends with a form feed, preceded by the lcCpi12 and lcCondensemode prefixes.
        /// </summary>
        private void Footer()
        {
            lcPrintLine = lcCpi12 + lcCondensemode + "\f";
            GetPageBreak(lcPrintLine, 131,true);


        }
    }
   
}
