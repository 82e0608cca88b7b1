/*
 * Formats master-data tables into fixed-width text reports through the DosPrinting base, one class
 * per report: RTGS bank master, AML profile master, floor details and holiday master. Each
 * PrintBody reads option settings with GetOptionSelect. Then, for every requested copy, it prints
 * a heading through GetHeading, writes one padded line per DataRow through WritetoFile, and ends
 * the copy with a dash rule. Page breaks are driven by the shared line counter lnPlineno: when it
 * has reached lnPgbreak before a row, the page number advances, a footer goes out through
 * GetPageBreak and the heading is printed again. After the last copy the inherited writer SW is
 * flushed and closed.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Windows;

namespace BLL
{
    /// <summary>
    /// Adds nothing to BllDisposable in the code here; the printing is done by the nested Ledger
    /// class.
    /// </summary>
    public class dosRTGSBankMaster : BllDisposable
    {
        #region Constructor
        public dosRTGSBankMaster()
        {
        }
        #endregion

        #region Print
        public class Ledger : DosPrinting
        {
            #region Print Ledger
            public Ledger()
            {
            }
            /// <summary>
            /// The table must have the columns lcIFSC, lcStatus, lcBankName, lcCity,
            /// lcBankTransType and lcUserName, or the DataRow indexer throws. RunDate and RunTime
            /// are only tested for being empty, in PrintHeader.
            /// </summary>
            public void PrintBody(System.Data.DataTable loDataTable, string RunDate, string RunTime)
            {
                // The page number is reset once here and not inside the copy loop, so numbering
                // carries on from one copy into the next.
                lnPageno = 0;
                GetOptionSelect(false, "");

                // With tnTotcopies at 0 or below the loop never runs and only the flush and close
                // below take place.
                for (int tnCopy = 0; tnCopy <= tnTotcopies - 1; tnCopy++)
                {
                    lnPlineno = 0;          //die internal line counter
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    // The heading goes out before any row, so an empty table still yields a
                    // heading and the closing rule.
                    PrintHeader(RunDate, RunTime);
                    foreach (System.Data.DataRow drRow in loDataTable.Rows)
                    {
                        // The test runs before the row is written, so the row that would overflow
                        // the page is the first one on the new page.
                        if ((lnPlineno >= lnPgbreak))
                        {
                            if ((lnPlineno >= lnPgbreak))
                            {
                                // The page number rises before the footer and heading, so
                                // GetHeading runs with the new value. lnPlineno is zeroed
                                // afterwards, so only body rows count toward lnPgbreak.
                                lnPageno = lnPageno + 1;
                                PrintFooter();
                                PrintHeader(RunDate, RunTime);
                                lnPlineno = 0;
                            }
                        }

                        llBottomconfirmation = false;
                        string hcPrintLine;
                        // Each field is trimmed, padded right and cut with Substring to exactly
                        // its width. For example, an 11-character IFSC gets 19 trailing spaces,
                        // and a 40-character bank name keeps its first 30. PadLeft(0) changes
                        // nothing, and Convert.ToString turns DBNull into an empty field. Status
                        // runs straight into bank name with no separator. The line is 143
                        // characters plus the closing character 7.
                        hcPrintLine = new string((char)20, 2) +
                                      Convert.ToString(drRow["lcIFSC"]).Trim().PadRight(30).PadLeft(0).Substring(0, 30) +
                                      new string((char)20, 1) +
                                      Convert.ToString(drRow["lcStatus"]).Trim().PadRight(15).Substring(0, 15) +
                                      Convert.ToString(drRow["lcBankName"]).Trim().PadLeft(0).PadRight(30).Substring(0, 30) +
                                      new string((char)20, 1) +
                                      Convert.ToString(drRow["lcCity"]).Trim().PadLeft(0).PadRight(15).Substring(0, 15) +
                                      new string((char)20, 1) +
                                      Convert.ToString(drRow["lcBankTransType"]).Trim().PadLeft(0).PadRight(15).Substring(0, 15) +
                                      new string((char)20, 1) +
                                      Convert.ToString(drRow["lcUserName"]).Trim().PadLeft(0).PadRight(32).Substring(0, 32) +
                                      new string((char)07, 1);
                        WritetoFile(lnSameLine, hcPrintLine);
                        lnPlineno = lnPlineno + 1;
                    }
                    // The closing rule is 155 dashes, the same width passed to GetHeading.
                    WritetoFile(1, new string('-', 155) + Environment.NewLine);
                }
                SW.Flush();
                SW.Close();
            }
            /// <summary>
            /// An empty runDate or runTime sets the matching gcSetUp flag to true. Any other text,
            /// and also null (which is not equal to ""), sets it to false. The strings themselves
            /// are not passed on from here.
            /// </summary>
            private void PrintHeader(string runDate, string runTime)
            {
                if (runDate == "")
                    gcSetUpRunDate = true;
                else
                    gcSetUpRunDate = false;

                if (runTime == "")
                    gcSetUpRunTime = true;
                else
                    gcSetUpRunTime = false;

                lcReportHeading = "RTGS Bank Master Maintenance";
                lcDataHeading = "IFSC                            Status            " +
                                "Bank Name                     City             " +
                                "Bank Trans Type     Updated By";

                lcDateFrom = null;
                lcReportnumber = "Bank Master";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false, false);
            }
            private void PrintFooter()
            {
                // The footer text is the base's lcCpi12 and lcCondensemode strings followed by
                // ASCII 12, the form feed. It is sent to GetPageBreak with width 150.
                lcPrintLine = lcCpi12 + lcCondensemode + new string((char)12, 1);
                GetPageBreak(lcPrintLine, 150, true);
            }
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Derives directly from DosPrinting, so callers create it without a nested Ledger class.
    /// </summary>
    public class dosAMLProfileMaster : DosPrinting
    {
        #region Constructor
        public dosAMLProfileMaster()
        {
        }
        #endregion
        #region Print
        public void PrintBody(System.Data.DataTable loDataTable, string RunDate, string RunTime)
        {
            lnPageno = 0;
            GetOptionSelect(false, "");

            for (int tnCopy = 0; tnCopy <= tnTotcopies - 1; tnCopy++)
            {
                lnPlineno = 0;        //die internal line counter
                tnPageskip = 0;

                // The tnPageskip test comes after the heading, so it sees whatever the heading
                // step left in the field that was just cleared to 0.
                PrintHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                foreach (System.Data.DataRow drRow in loDataTable.Rows)
                {
                    if ((lnPlineno >= lnPgbreak))
                    {
                        lnPageno = lnPageno + 1;
                        PrintFooter();
                        PrintHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);
                        lnPlineno = 0;
                    }

                    
                    // Averages are formatted to two decimals before padding; 12.5 becomes "12.50"
                    // and 3 becomes "3.00". The decimal separator follows the current culture.
                    string lcZAVGDTCTRVL = Convert.ToDouble(drRow["lnZAVGDTCTRVL"]).ToString("0.00");
                    string lcZAVGDTIPTTRVL = Convert.ToDouble(drRow["lnZAVGDTIPTTRVL"]).ToString("0.00");
                    string lcAVGMTHCTRVL = Convert.ToDouble(drRow["lnAVGMTHCTRVL"]).ToString("0.00");
                    string lcAVGMTHIPTTRVL = Convert.ToDouble(drRow["lnAVGMTHIPTTRVL"]).ToString("0.00");

                    llBottomconfirmation = false;
                    string hcPrintLine;
                    // Every AML field is right-aligned: PadRight(0) leaves the text unchanged and
                    // PadLeft adds leading spaces, so "12.50" in the 18-wide column gets 13 spaces
                    // in front. An over-long value keeps only its leading characters; a
                    // 14-character family code loses its last 3. The two leading characters plus
                    // the column widths total 158, the rule and heading width.
                    hcPrintLine = new string((char)20, 2) +
                                Convert.ToString(drRow["lcZFAMCODE"]).Trim().PadRight(0).PadLeft(11).Substring(0, 11) +
                                Convert.ToString(drRow["lcZINITAMT"]).Trim().PadRight(0).PadLeft(12).Substring(0, 12) +
                                Convert.ToString(drRow["lcZREGEN"]).Trim().PadRight(0).PadLeft(12).Substring(0, 12) +
                                Convert.ToString(drRow["lcZLOUT"]).Trim().PadRight(0).PadLeft(12).Substring(0, 12) +
                                Convert.ToString(drRow["lcLCD"]).Trim().PadRight(0).PadLeft(12).Substring(0, 12) +
                                Convert.ToString(drRow["lcZOCC"]).Trim().PadRight(0).PadLeft(13).Substring(0, 13) +
                                Convert.ToString(drRow["lcZTFEQ"]).Trim().PadRight(0).PadLeft(13).Substring(0, 13) +
                                lcZAVGDTCTRVL.Trim().PadRight(0).PadLeft(18).Substring(0, 18) +
                                lcZAVGDTIPTTRVL.Trim().PadRight(0).PadLeft(17).Substring(0, 17) +
                                lcAVGMTHCTRVL.Trim().PadRight(0).PadLeft(19).Substring(0, 19) +
                                lcAVGMTHIPTTRVL.Trim().PadRight(0).PadLeft(17).Substring(0, 17) +
                                new string((char)07, 1);
                    WritetoFile(lnSameLine, hcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }
                // The rule is 158 dashes, matching the row width.
                WritetoFile(1, new string('-', 158) + Environment.NewLine);
            }
            SW.Flush();
            SW.Close();
        }
        private void PrintHeader(string clientCode, string clientName, string branchCode, string runDate, string runTime)
        {
            // Same flag rule as the other reports: only an exact empty string sets the flag to
            // true.
            if (runDate == "")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (runTime == "")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            lcReportHeading = "AML Profile Master Maintenance";
            lcDataHeading = "ZFAMCODE    ZITTRVL     ZREGREVTTRVL ZLOUTRVL  ZLDRVL       "+
                              "ZOUTCRVL    ZOTFEEQRVL  ZAVGDTCTRVL  ZAVGDTIPTTRVL ZAVGMTHCTRVL   ZAVGMTHIPTTRVL";
            lcDateFrom = null;
            lcReportnumber = "ZAML";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 158, true, true, false, false);
        }
        private void PrintFooter()
        {
            // The same form-feed footer, sent with width 158.
            lcPrintLine = lcCpi12 + lcCondensemode + new string((char)12, 1);
            GetPageBreak(lcPrintLine, 158, true);
        }
        #endregion
    }

    /// <summary>
    /// The user passed to the constructor is used only for the GetRundate call in PrintBody.
    /// </summary>
    public class dosFamilyMaster : DosPrinting
    {
        #region Constructor
        public dosFamilyMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion
        #region Variable
        private Model.modUser currUserObj;
        private Model.modUser CurrUserObj
        {
            get
            {
                return currUserObj;
            }
            set
            {
                currUserObj = value;
            }
        }
        private string lcText = string.Empty;
        #endregion
        /// <summary>
        /// Every column is optional here. A missing column prints as character 20 padded with
        /// spaces to that column's width, so the table can hold any subset of the named columns.
        /// Run date and time come from GetRundate with the stored user, not from parameters.
        /// </summary>
        public void PrintBody(System.Data.DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(this.CurrUserObj);

            for (int tnCopy = 0; tnCopy <= tnTotcopies - 1; tnCopy++)
            {
                // Both counters restart for each copy, with the page at 1, so every copy numbers
                // its pages from 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintHeader(tcClientcode, tcClientName, tcBrCode);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                foreach (System.Data.DataRow drRow in loDataTable.Rows)
                {
                    // lnPlineno is not zeroed here, because PrintHeader sets it. One row can add
                    // up to three lines, so the counter may pass lnPgbreak, and the >= test then
                    // breaks before the next row. For example, with lnPgbreak 60 and the counter
                    // at 59, a row with both extra lines reaches 62.
                    if (lnPlineno >= lnPgbreak)
                    {
                        // The footer is printed before the page number rises and the heading after
                        // it, so PrintHeader's test for page 2 or later sees the new number.
                        PrintFooter(drRow["bFlrCode"].ToString(),(drRow["Flrname"].ToString()),"");
                        lnPageno += 1;
                        PrintHeader(drRow["bFlrCode"].ToString(), (drRow["Flrname"].ToString()), "");
                    }
                    string hcPrintLine;
                    // Each value is trimmed and fixed to its width, or replaced by the placeholder
                    // when its column is absent. Character 20 follows each field, except after
                    // bOrder and eBomCodeMst, where char.MinValue, the NUL character, is used.
                    hcPrintLine = (drRow.Table.Columns.Contains("bFlrCode") ? drRow["bFlrCode"].ToString().Trim().PadRight(10).Substring(0, 10) : new string((char)20, 1).PadRight(10).Substring(0, 10))
                      + new string((char)20, 1);
                    // The location placeholder is padded to 8 and then cut to 4, leaving character
                    // 20 and three spaces.
                    hcPrintLine += (drRow.Table.Columns.Contains("bLocCode") ? drRow["bLocCode"].ToString().Trim().PadRight(4).Substring(0, 4) : new string((char)20, 1).PadRight(8).Substring(0, 4))
                     + new string((char)20, 1);
                    hcPrintLine += (drRow.Table.Columns.Contains("Flrname") ? drRow["Flrname"].ToString().Trim().PadRight(25).Substring(0, 25) : new string((char)20, 1).PadRight(25).Substring(0, 25))
                     + new string((char)20, 1);
                    hcPrintLine += (drRow.Table.Columns.Contains("bTenCode") ? drRow["bTenCode"].ToString().Trim().PadRight(10).Substring(0, 10) : new string((char)20, 1).PadRight(10).Substring(0, 10))
                     + new string((char)20, 1);
                    hcPrintLine += (drRow.Table.Columns.Contains("bTenShortName") ? drRow["bTenShortName"].ToString().Trim().PadRight(40).Substring(0, 40) : new string((char)20, 1).PadRight(40).Substring(0, 40))
                     + new string((char)20, 1);
                    hcPrintLine += (drRow.Table.Columns.Contains("bBomCode") ? drRow["bBomCode"].ToString().Trim().PadRight(15).Substring(0, 15) : new string((char)20, 1).PadRight(15).Substring(0, 15))
                    + new string((char)20, 1);
                    // bOrder is right-aligned in 6 characters; "7" becomes five spaces followed by
                    // 7.
                    hcPrintLine += (drRow.Table.Columns.Contains("bOrder") ? drRow["bOrder"].ToString().Trim().PadLeft(6).Substring(0, 6) : new string((char)20, 1).PadLeft(6).Substring(0, 6))
                    + new string(char.MinValue, 1);
                    // eBomCodeMst is padded to 20 and then cut to 15, so this column shows only
                    // its first 15 characters. The fuller value, up to 40 characters, is printed
                    // again on its own line below when it is not blank.
                    hcPrintLine += (drRow.Table.Columns.Contains("eBomCodeMst") ? drRow["eBomCodeMst"].ToString().Trim().PadRight(20).Substring(0, 15) : new string((char)20, 1).PadRight(20).Substring(0, 15))
                    + new string(char.MinValue, 1);
                    hcPrintLine += (drRow.Table.Columns.Contains("eBomCodeMstShortName") ? drRow["eBomCodeMstShortName"].ToString().Trim().PadRight(15).Substring(0, 15) : new string((char)20, 1).PadRight(15).Substring(0, 15))
                    + new string((char)07, 1);
                    WritetoFile(lnSameLine, hcPrintLine);
                    lnPlineno++;
                    // Each extra line (a non-blank eBomCodeMst, then a non-blank eOrder) starts
                    // with a 53-character indent, made of character 20 and 52 spaces. Its value is
                    // fixed at 40, and the line adds one to lnPlineno. Blank or whitespace-only
                    // values add no line.
                    if (drRow.Table.Columns.Contains("eBomCodeMst"))
                    {
                        if (!string.IsNullOrWhiteSpace(drRow["eBomCodeMst"].ToString().Trim()))
                        {
                         hcPrintLine= (new string((char)20, 1).PadRight(53).Substring(0, 53));
                        hcPrintLine+= (drRow.Table.Columns.Contains("eBomCodeMst") ? drRow["eBomCodeMst"].ToString().Trim().PadRight(40).Substring(0, 40) : new string((char)20, 1).PadRight(40).Substring(0, 40))
                        + new string((char)07, 1);
                            WritetoFile(lnSameLine, hcPrintLine);
                            lnPlineno++;
                        }
                    }
                    if (drRow.Table.Columns.Contains("eOrder"))
                    {
                        if (!string.IsNullOrWhiteSpace(drRow["eOrder"].ToString().Trim()))
                        {
                            hcPrintLine = (new string((char)20, 1).PadRight(53).Substring(0, 53));
                            hcPrintLine += (drRow.Table.Columns.Contains("eOrder") ? drRow["eOrder"].ToString().Trim().PadRight(40).Substring(0, 40) : new string((char)20, 1).PadRight(40).Substring(0, 40))
                            + new string((char)07, 1);
                            WritetoFile(lnSameLine, hcPrintLine);
                            lnPlineno++;
                        }
                    }
                }
                // The rule is 150 dashes, matching the width given to GetHeading.
                WritetoFile(1, new string('-', 150) + Environment.NewLine);
            }
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Always sets both run date and run time flags to true, whatever GetRundate produced. On
        /// page 2 and later an empty line is written after GetHeading.
        /// </summary>
        private void PrintHeader(string clientCode, string clientName, string branchCode)
        {
            lcReportnumber = "Family  Master-M";
            lcReportHeading = "Floor Master Details";
            
                lcDataHeading = "Floor Code  Location       Floor Name               Tenant No        Short Name                              BOM Name            Order";
            
                // The SubBom and BOM Short Name headings are always appended to the fixed heading
                // text.
                lcDataHeading += "   SubBom   BOM Short Name";
            lcDateFrom = null;
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);


            if (lnPageno >= 2)
            {
                lcPrintLine = "";
                WritetoFile(1, lcPrintLine);
            }

            // The counter starts at 12 plus the base's lnExtraline rather than 0, so the heading's
            // lines count toward lnPgbreak. PrintBody relies on this when it skips zeroing the
            // counter after a page break.
            lnPlineno = 12 + lnExtraline;
        }
        /// <summary>
        /// Sends an empty print line to GetPageBreak with width 150, unlike the other footers,
        /// which send lcCpi12, lcCondensemode and a form feed.
        /// </summary>
        private void PrintFooter(string floorCode, string clientName, string branchCode)
        {
            GetPageBreak("", 150, true);
        }
    }

    /// <summary>
    /// Like the RTGS class, it adds nothing to BllDisposable here; the nested Ledger class does the
    /// printing.
    /// </summary>
    public class dosHolidayMaster : BllDisposable
    {
        #region Constructor
        public dosHolidayMaster()
        {
        }
        #endregion

        #region Print
        public class Ledger : DosPrinting
        {
            #region Print Ledger
            public Ledger()
            {
            }
            /// <summary>
            /// An OptionName of exactly "Master" leaves the category out of both the heading and
            /// the rows; any other value, null included, adds it. Rows need lcHolidayDate and
            /// lcHolidayReason, plus lcHolidayCategory when not in Master mode.
            /// </summary>
            public void PrintBody(System.Data.DataTable loDataTable, string RunDate, string RunTime,string OptionName)
            {
                lnPageno = 0;
                GetOptionSelect(false, "");

                for (int tnCopy = 0; tnCopy <= tnTotcopies - 1; tnCopy++)
                {
                    lnPlineno = 0;          //die internal line counter
                    tnPageskip = 0;
                   
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    PrintHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime, OptionName);
                    foreach (System.Data.DataRow drRow in loDataTable.Rows)
                    {
                        if ((lnPlineno >= lnPgbreak))
                        {
                            if ((lnPlineno >= lnPgbreak))
                            {
                                lnPageno = lnPageno + 1;
                                PrintFooter();
                                PrintHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime, OptionName);
                                lnPlineno = 0;
                            }
                        }

                        llBottomconfirmation = false;
                        string lcHolidayCategory = string.Empty;
                        // Category codes 0 to 3 map to text and any other number leaves the
                        // category blank. Each comparison converts the value again, and a DBNull
                        // value throws InvalidCastException on the first one.
                        if (OptionName != "Master")
                        {
                            if (Convert.ToInt32(drRow["lcHolidayCategory"]) == 0)
                            {
                                lcHolidayCategory = "Self declaration";
                            }
                            else if (Convert.ToInt32(drRow["lcHolidayCategory"]) == 1)
                            {
                                lcHolidayCategory = "National holiday";
                            }
                            else if (Convert.ToInt32(drRow["lcHolidayCategory"]) == 2)
                            {
                                lcHolidayCategory = "Religious festivals";
                            }
                            else if (Convert.ToInt32(drRow["lcHolidayCategory"]) == 3)
                            {
                                lcHolidayCategory = "Market holidays";
                            }
                        }

                        // Convert.ToDateTime throws on DBNull or text it cannot parse. The format
                        // gives a four-digit year and a two-digit month and day, and the / is
                        // replaced by the current culture's date separator.
                        DateTime ldHolidayDate = Convert.ToDateTime(drRow["lcHolidayDate"]);
                        string lcholidaydate = ldHolidayDate.ToString("yyyy/MM/dd");

                        
                        string hcPrintLine;
                        hcPrintLine = new string((char)20, 1) +
                                      lcholidaydate.Trim().PadRight(17).PadLeft(0).Substring(0, 17) +
                                      Convert.ToString(drRow["lcHolidayReason"]).Trim().PadRight(30).PadLeft(0).Substring(0, 30) +
                                      lcHolidayCategory.PadRight(15) +
                                      new string((char)07, 1);
                        WritetoFile(lnSameLine, hcPrintLine);
                        lnPlineno = lnPlineno + 1;
                    }
                    // The closing rule is 100 dashes, the same width as the heading and footer.
                    WritetoFile(1, new string('-', 100) + Environment.NewLine); 
                }
                SW.Flush();
                SW.Close();
            }
            /// <summary>
            /// Same empty-string flag rule as the other reports. The category heading is added only
            /// outside Master mode, so the heading matches the rows.
            /// </summary>
            private void PrintHeader(string clientCode, string clientName, string branchCode, string runDate, string runTime, string optionName)
            {
                if (runDate == "")
                    gcSetUpRunDate = true;
                else
                    gcSetUpRunDate = false;

                if (runTime == "")
                    gcSetUpRunTime = true;
                else
                    gcSetUpRunTime = false;

                lcReportHeading = "Holiday Master";
                if (optionName != "Master")
                {
                    lcDataHeading = "Holiday Date       Holiday Reason                   Holiday Category";
                }
                else
                {
                    lcDataHeading = "Holiday Date       Holiday Reason                   ";
                }

                lcDateFrom = null;
                lcReportnumber = "Holiday Master";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 100, true, true, false, false);
            }
            private void PrintFooter()
            {
                // The form-feed footer, sent with width 100.
                lcPrintLine = lcCpi12 + lcCondensemode + new string((char)12, 1);
                GetPageBreak(lcPrintLine, 100, true);
            }
            #endregion
        }
        #endregion
    }
}
