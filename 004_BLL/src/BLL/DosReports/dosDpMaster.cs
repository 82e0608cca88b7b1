/*
 * Prints a fixed-width listing of DP account rows from a DataTable, 176 columns wide, for each
 * copy in tnTotcopies. PrintBody prints a heading, then one main line per row, which may be
 * followed by a custodian or DP client line and a beneficiary line. The line counter is checked
 * against lnPgbreak before each row, and a page break and repeated heading are printed when it is
 * reached. Each copy ends with a dashed rule and lcInitstring1, and SW is flushed and closed after
 * the last copy.
 */
using System.Data;     
using System;

namespace BLL.DosReports
{
    public class dosDpMaster : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// PrintHeading reads FinancialYear from this user on every page, and GetRundate receives
        /// it, so it must not be null.
        /// </summary>
        public dosDpMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            
            
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (var i = 0; i <= tnTotcopies - 1; i++)
            {       

                lnPlineno = 0;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                PrintHeading(tcClientcode, tcClientName, tcBrCode);
                // Counting restarts at 18 after every heading, here and after each page break, so
                // each page's body uses the lines from 18 up to lnPgbreak.
                lnPlineno = 18;
                foreach (DataRow row in loDataTable.Rows)
                {
                    string Status = string.Empty;
                    // This check runs only before a row's main line, so continuation lines from
                    // the previous row are counted but never start a page themselves, and a page
                    // can run a few lines past lnPgbreak.
                    if (lnPlineno >= lnPgbreak)
                    {
                        // lnPageno is raised before the heading is printed, so PrintHeading sees a
                        // value of 2 or more and writes its blank line.
                        lnPageno = lnPageno + 1;
                        PrintPageBreak1(row["BRANCHCODE"].ToString(), row["DPACCT_NUMBER"].ToString(),"");
                        PrintHeading(row["BRANCHCODE"].ToString(), row["DPACCT_NUMBER"].ToString(), "");
                    
                        lnPlineno = 18;
                    }
                  
                    // A client code of "0" prints as Inactive; any other code is cut or padded to
                    // 8 characters, so "AB12" becomes "AB12    " and "ABCDEFGHIJ" becomes
                    // "ABCDEFGH".
                    if (row["CCLIENTCODE"].ToString().Trim() == "0")
                    {
                        Status = "Inactive".PadRight(8).Substring(0, 8);
                    }
                    else
                    {
                        Status = row["CCLIENTCODE"].ToString().Trim().PadRight(8).Substring(0, 8);
                    }
                    // Each cell is trimmed, padded and cut to the width of its heading cell, and a
                    // column missing from the table prints as blanks or the separator instead of
                    // throwing. Substring never fails, because the string is padded to at least
                    // the length being cut.
                    string Data = row.Table.Columns.Contains("BRANCHCODE") ? row["BRANCHCODE"].ToString().Trim().PadRight(11).Substring(0, 11) : "".PadRight(11).Substring(0, 11);
                    Data = Data + (row.Table.Columns.Contains("DPACCT_NUMBER") ? row["DPACCT_NUMBER"].ToString().Trim().PadRight(25).Substring(0, 25) + Seperator : Seperator.PadRight(25).Substring(0, 25));
                    Data = Data + (row.Table.Columns.Contains("CUCC") ? row["CUCC"].ToString().Trim().PadRight(5).Substring(0, 5) : Seperator.PadRight(5).Substring(0, 5));
                    Data = Data + (row.Table.Columns.Contains("CCMBPNAME") ? row["CCMBPNAME"].ToString().Trim().PadRight(25).Substring(0, 25) + Seperator : Seperator.PadRight(25).Substring(0, 25));
                    Data = Data + (row.Table.Columns.Contains("CCLIENTNAME") ? row["CCLIENTNAME"].ToString().Trim().PadRight(25).Substring(0, 25) + Seperator : Seperator.PadRight(25).Substring(0, 25));
                    Data = Data + (row.Table.Columns.Contains("CDPPIN") ? row["CDPPIN"].ToString().Trim().PadRight(16).Substring(0, 16) : Seperator.PadRight(16).Substring(0, 16));
                    Data = Data + Status;
                    Data = Data + (row.Table.Columns.Contains("DTRADREGDT") ? row["DTRADREGDT"].ToString().Trim().PadRight(16).Substring(0, 16) : Seperator.PadRight(16).Substring(0, 16));
                    // CMLOGIN is padded to 11 characters but cut to 10, which matches its 10-wide
                    // heading cell.
                    Data = Data + (row.Table.Columns.Contains("CMLOGIN") ? row["CMLOGIN"].ToString().Trim().PadRight(11).Substring(0, 10) : Seperator.PadRight(11).Substring(0, 10));
                    Data = Data + (row.Table.Columns.Contains("CBLOGIN") ? row["CBLOGIN"].ToString().Trim().PadRight(11).Substring(0, 11) : Seperator.PadRight(11).Substring(0, 11));
                    Data = Data + (row.Table.Columns.Contains("CCTRBRCH") ? row["CCTRBRCH"].ToString().Trim().PadRight(11).Substring(0, 11) : Seperator.PadRight(11).Substring(0, 11));
                    Data = Data + "|";

                    WritetoFile(1, lcCpi12 + lcCondensemode + Data);
                    lnPlineno = lnPlineno + 1;
                    

                    // At most one of the custodian and DP client lines appears. The DP client line
                    // is tried only when the table has no CCUSTODIAN column at all, so a blank
                    // custodian in a table that has the column prints neither. The custodian line
                    // puts CCUSTODIAN, CDPCLIENT (66 wide) and ACCTREGDATE after a 42-column
                    // indent.
                    if (row.Table.Columns.Contains("CCUSTODIAN"))
                    {
                        if (!string.IsNullOrWhiteSpace(row["CCUSTODIAN"].ToString().Trim()))
                        {
                            string CCUSTODIAN = Seperator.PadRight(42).Substring(0, 42);
                          

                            CCUSTODIAN = CCUSTODIAN + (row.Table.Columns.Contains("CCUSTODIAN") ? row["CCUSTODIAN"].ToString().Trim().PadRight(25).Substring(0, 25) + Seperator : Seperator.PadRight(25).Substring(0, 25));
                            CCUSTODIAN = CCUSTODIAN + (row.Table.Columns.Contains("CDPCLIENT") ? row["CDPCLIENT"].ToString().Trim().PadRight(66).Substring(0, 66) : Seperator.PadRight(66).Substring(0, 66));
                            CCUSTODIAN = CCUSTODIAN + (row.Table.Columns.Contains("ACCTREGDATE") ? row["ACCTREGDATE"].ToString().Trim().PadRight(11).Substring(0, 11) : Seperator.PadRight(11).Substring(0, 11));
                            CCUSTODIAN = CCUSTODIAN + "|";
                            WritetoFile(1, CCUSTODIAN);
                            
                            lnPlineno = lnPlineno + 1;
                        }
                    }
                    else if (row.Table.Columns.Contains("CDPCLIENT"))
                    {
                        if (!string.IsNullOrWhiteSpace(row["CDPCLIENT"].ToString().Trim()))
                        {
                            // Here CDPCLIENT is cut to 25 characters after a 69-column indent, not
                            // the 66 used on the custodian line.
                            string CDPCLIENT = Seperator.PadRight(69).Substring(0, 69);
                           
                            CDPCLIENT = CDPCLIENT + (row.Table.Columns.Contains("CDPCLIENT") ? row["CDPCLIENT"].ToString().Trim().PadRight(25).Substring(0, 25) : Seperator.PadRight(25).Substring(0, 25));
                            CDPCLIENT = CDPCLIENT + (row.Table.Columns.Contains("ACCTREGDATE") ? row["ACCTREGDATE"].ToString().Trim().PadRight(11).Substring(0, 11) : Seperator.PadRight(11).Substring(0, 11));
                            CDPCLIENT = CDPCLIENT + "|";
                            WritetoFile(1, CDPCLIENT);
                          

                            lnPlineno = lnPlineno + 1;
                        }
                    }
                    // The beneficiary line is checked on its own, so a row can take up to three
                    // lines, each adding one to lnPlineno.
                    if (row.Table.Columns.Contains("CBENEFICIARY"))
                    {
                        if (!string.IsNullOrWhiteSpace(row["CBENEFICIARY"].ToString().Trim()))
                        {
                            string CBENEFICIARY = Seperator.PadRight(68).Substring(0, 68);
                         
                            CBENEFICIARY = CBENEFICIARY + (row.Table.Columns.Contains("CBENEFICIARY") ? row["CBENEFICIARY"].ToString().Trim().PadRight(25).Substring(0, 25) : Seperator.PadRight(25).Substring(0, 25));
                          
                            CBENEFICIARY = CBENEFICIARY + "|";
                            WritetoFile(1, CBENEFICIARY);
                          

                            lnPlineno = lnPlineno + 1;
                        }
                    }
                   
                   
                   
                }

               
                WritetoFile(1, new string('-', 176) + "|");
                WritetoFile(1, lcInitstring1);


            }
            SW.Flush();
            SW.Close();


            
           

        }

        /// <summary>
        /// The heading is built from fixed text and CurrUserObj.FinancialYear, and the three
        /// arguments are not read, so every page gets the same heading whichever row started it.
        /// </summary>
        private void PrintHeading(string clientCode, string clientName, string branchCode)
        {
            lcReportnumber = "GL-RPT-1027";
            lcReportHeading = $"{CurrUserObj.FinancialYear}  Derivative POSITION STATEMENT FOR CONTINGENCY FUND SEGMENT";
            if (tcReportselect != "Excel")
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
            else
                lcReportHeading = lcReportHeading + string.Empty;

            // These widths (11, 25, 5, 25, 25, 16, 8, 16, 10, 11, 11) match the cells built in
            // PrintBody, so a width changed in one place must be changed in both.
            lcDataHeading = "BRANCHCODE".PadRight(11) + "DPACCT_NUMBER".PadRight(25) + Seperator + "CUCC".PadRight(5) + "CCMBPNAME".PadRight(25) + Seperator + "CCLIENTNAME".PadRight(25) + Seperator + "CDPPIN".PadRight(16) + "STATUS".PadRight(8) + "DTRADREGDT".PadRight(16) + "CMLOGIN".PadRight(10) + "CBLOGIN".PadRight(11) + "CCTRBRCH".PadRight(11) + "|";
            if (tcReportselect != "Excel")
                lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
            
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 176, false, true, false, false);
            if (lnPageno >= 2)
            {
                // Emptying lcPrintLine also sets the text that PrintPageBreak1 passes to
                // GetPageBreak on later breaks.
                lcPrintLine = "";
                WritetoFile(1, lcPrintLine);
            }


        }


        /// <summary>
        /// The account, PAN and code arguments are not read; the break always uses lcPrintLine at
        /// width 176.
        /// </summary>
        private void PrintPageBreak1(string cAccountno, string lcpan, string tcQCode)
        {
            GetPageBreak(lcPrintLine, 176, true);


        }





    }
}
