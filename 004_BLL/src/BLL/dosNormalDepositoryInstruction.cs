/*
 * Formats depository instruction slips as fixed-width text through the printing state inherited
 * from DosPrinting: line and page counters, heading strings and the writer SW. PrintBody groups
 * transfer rows by InterSerial and prints one slip per serial: a heading, one numbered line per
 * row with the quantity in words, and a total block. Headings are repeated whenever the line
 * counter reaches lnPgbreak. PrintBodyWrong writes a flat listing of rows with messages under a
 * separate heading. Both call GetOptionSelect first, repeat their output once per copy and flush
 * and close SW at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Model;

namespace BLL
{
    public class dosNormalDepositoryInstruction : DosPrinting
    {
     
               
        #region properties

        /// <summary>
        /// Hides the backing field from debugger variable windows, so only the property is shown.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserobj;
        public Model.modUser currUserobj { get { return _currUserobj; } set { _currUserobj = value; } }


        #endregion properties

        /// <summary>
        /// Serial number printed at the start of each detail line; PrintBody resets it to 1 for
        /// every slip, so numbering restarts per slip rather than per page.
        /// </summary>
        int mspage = 0;
        /// <summary>
        /// generateHEadingLine reads CompanyName from this user for Payin slips, so it must be set
        /// before printing.
        /// </summary>
        public dosNormalDepositoryInstruction(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        /// <summary>
        /// Reads _listInterSettlementmain[0] inside the copy loop, so an empty list throws. "NSDL"
        /// selects the NSDL layout and any other Depository the CDSL one; "Payin" selects one
        /// column set and any other OptionName the other.
        /// </summary>
        public void PrintBody(List<GetInterSettlementTransfer> _listInterSettlementmain, string temp, string DPID, DateTime ExecutionDate, string ForLast, string FinancialYear, string Address, string Depository, string OptionName)
        {


            // Set once for all copies and raised only at page breaks inside the loop.
            lnPageno = 0;

            GetOptionSelect(false, "");

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                tnPageskip = 0;

                string clientId = string.Empty;
                // For NSDL the client id is used alone; otherwise DP id and client id are
                // concatenated, e.g. "12" and "345" give "12345".
                if (Depository == "NSDL")
                    clientId = _listInterSettlementmain[0].NSDLClientID;
                else
                    clientId = _listInterSettlementmain[0].CSDLDPID + _listInterSettlementmain[0].CSDLClientID;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // LINQ GroupBy yields keys in order of first appearance, so slips print in the
                // order their serials first occur in the list.
                var serials = _listInterSettlementmain.GroupBy(x => new { x.InterSerial }).Select(g => g.Key);

                foreach (var serial in serials)
                {
                    // Rows of one slip in list order; the full list is rescanned for each serial.
                    List<GetInterSettlementTransfer> _listSlip = _listInterSettlementmain.Where(x => x.InterSerial.Equals(serial.InterSerial)).ToList();

                    if (Depository == "NSDL")
                        clientId = _listSlip[0].NSDLClientID;
                    else
                        clientId = _listSlip[0].CSDLDPID + _listSlip[0].CSDLClientID;

                    // The slip heading is written before its rows; Convert.ToInt64 throws if
                    // InterSerial is not numeric.
                    generateHEadingLine(temp, Convert.ToInt64(_listSlip[0].InterSerial), DPID, clientId, _listSlip[0].Market1, Convert.ToString(_listSlip[0].Vallan), ExecutionDate, ForLast, FinancialYear, _listSlip[0].Exchcode, Address, Depository, _listSlip[0].ICPREFIX, OptionName);

                    long totalQty = 0;
                    mspage = 1;
                    string totalLine;

                    for (int j = 0; j <= _listSlip.Count - 1; j++)
                    {
                        // Converts to Int32 for the words text, so a quantity above int.MaxValue
                        // throws here even though the total is kept in a long.
                        int qty = Convert.ToInt32(_listSlip[j].Givqty);
                        string qtyInWords = GetNoInWords(qty);

                        // On a full page, the page number is raised, a break is written and the
                        // heading is repeated from the current row. All rows in _listSlip share
                        // the serial, so the same slip number reappears.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPageno = lnPageno + 1;
                            generateBreakLine();
                            if (Depository == "NSDL")
                                clientId = _listSlip[j].NSDLClientID;
                            else
                                clientId = _listSlip[j].CSDLDPID + _listSlip[j].CSDLClientID;
                            generateHEadingLine(temp, Convert.ToInt64(_listSlip[j].InterSerial), DPID, clientId, _listSlip[j].Market1, Convert.ToString(_listSlip[j].Vallan), ExecutionDate, ForLast, FinancialYear, _listSlip[j].Exchcode, Address, Depository, _listSlip[j].ICPREFIX, OptionName);
                            lnPlineno = 0;
                        }

                        llBottomconfirmation = false;

                        // Names and scrips over 20 characters are cut to 20 and later padded to
                        // 21, so one space always separates the next column.
                        string stackside = Convert.ToString(_listSlip[j].ClientName);
                        int lenght = stackside.Length;
                        if (lenght > 20)
                        {
                            stackside = stackside.Substring(0, 20);
                        }

                        string scripname = Convert.ToString(_listSlip[j].Shortscrip);
                        int lenght2 = scripname.Length;
                        if (lenght2 > 20)
                        {
                            scripname = scripname.Substring(0, 20);
                        }

                        // E.g. mspage 7 gives "|7   ".
                        string lcLine = "|" + mspage.ToString().PadRight(4);

                        if (Depository == "NSDL")
                        {
                            // NSDL joins DP id and code with no separator and pads only the code
                            // to 22. CDSL pads the code to 12, adds "|" and pads the DP id to 10.
                            lcLine = lcLine + Convert.ToString(_listSlip[j].CDPID).Trim() + Convert.ToString(_listSlip[j].CDPCODE).Trim().PadRight(22);

                        }
                        else
                            lcLine = lcLine + Convert.ToString(_listSlip[j].CDPCODE).Trim().PadRight(12) + "|" + Convert.ToString(_listSlip[j].CDPID).Trim().PadRight(10); // CDSL

                        // Payin lines omit the client name; the other option adds the name and
                        // prints the scrip after the ISIN.
                        if (OptionName == "Payin")
                        {
                            lcLine = lcLine
                           + scripname.PadRight(21) + Convert.ToString(_listSlip[j].Isincode).Trim().PadRight(14)
                           + Convert.ToString(_listSlip[j].Givqty).Trim().PadLeft(12)
                           + "|" + Convert.ToString(qtyInWords).Trim().PadRight(12) + "|";
                        }
                        else
                        {
                            lcLine = lcLine
                          + stackside.PadRight(21) + Convert.ToString(_listSlip[j].Isincode).Trim().PadRight(14)
                          + scripname.PadRight(20) + Convert.ToString(_listSlip[j].Givqty).Trim().PadLeft(12)
                          + "|" + Convert.ToString(qtyInWords).Trim().PadRight(12) + "|";

                        }

                        // Summed per slip, since it is reset to 0 before each slip's rows.
                        totalQty = totalQty + Convert.ToInt64(_listSlip[j].Givqty);

                        WritetoFile(lnSameLine, lcLine);

                        mspage = mspage + 1;

                        lnPlineno = lnPlineno + 1;

                    }

                    // The total block is a 141-dash rule, a line feed, then the total and ForLast
                    // as the type.
                    totalLine = PrintLine("-", 141);
                    totalLine = totalLine + Convert.ToChar(10);
                    totalLine = totalLine + "TOTAL QUANTITY : " + totalQty.ToString() + "   TYPE : " + ForLast + "|";
                    lnPlineno = lnPlineno + 1;
                    WritetoFile(lnSameLine, totalLine);

                    // Closing rule after each slip, written with 1 instead of lnSameLine.
                    WritetoFile(1, PrintLine("-", 141) + Convert.ToChar(10));
                }
            }
                    
            // Done once, after every copy and slip has been written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Repeats Char count times. E.g. ("-", 3) gives "---", and a count of 0 or less gives an
        /// empty string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string line = string.Empty;
            for (int i = 0; i < count; i++)
            {
                line = line + Char;
            }

            return line;
        }

        /// <summary>
        /// Builds lcReportHeading and lcDataHeading, then passes them to GetHeading at width 141,
        /// the same width as the dash rules in PrintBody.
        /// </summary>
        private void generateHEadingLine(string PrintingDate, long InterSerial, string DPID, string NSDLClientID, string Market1, string Vallan, DateTime ExecutionDate, string ForLast, string FinancialYear, string Exchcode, string Address, string Depository, string ICPrefix, string OptionName)
        {
            // Seg is printed only in the non-Payin "MARKET" field.
            string Seg = getNVALLAN(Exchcode, Vallan, FinancialYear);


            // Indexes 0 to 5 are read below, so Address must hold at least six '?'-separated parts
            // or an IndexOutOfRangeException is thrown.
            string[] myArray = Address.Split('?');

            // In a .NET custom format, "/" is replaced by the current culture's date separator.
            string ExeDate = ExecutionDate.ToString("yyyy/MM/dd");
            DateTime lcCurr_Date = DateTime.Today;
            string lcCurrentDate = lcCurr_Date.ToString("yyyy/MM/dd");

            lcReportHeading = Convert.ToChar(13) + PrintingDate + Convert.ToChar(10);
            lcReportHeading = lcReportHeading + Convert.ToChar(13) + myArray[0].Trim() + Convert.ToChar(10);
            // Address parts 1 to 5 are separated by carriage returns, not line feeds, so they form
            // a single heading line.
            lcReportHeading = lcReportHeading + Convert.ToChar(13) + myArray[1].Trim() + Convert.ToChar(13) + myArray[2].Trim() + Convert.ToChar(13) + myArray[3].Trim() + Convert.ToChar(13) + myArray[4].Trim() + Convert.ToChar(13) + myArray[5].Trim() + Convert.ToChar(10);
            if (OptionName == "Payin")
                lcReportHeading = lcReportHeading + Convert.ToChar(13) + "DELIVERY OUT INSTRUCTION SLIP" + Convert.ToChar(10);
            else
                lcReportHeading = lcReportHeading + Convert.ToChar(13) + "DELIVERY-IN INSTRUCTION SLIP" + Convert.ToChar(10);

            // A new bllSerialPrefix is made for every heading, including those repeated at page
            // breaks. The slip number is ICPrefix, then the returned prefix, then the serial
            // padded to 16.
            bllSerialPrefix _bllSerialPrefix = new bllSerialPrefix();
            string sprefix = _bllSerialPrefix.GetSerialPrefix(ICPrefix, Depository, System.Convert.ToString(InterSerial));
            lcReportHeading = lcReportHeading + Convert.ToChar(13) + "SLIP NO.:  " + ICPrefix + sprefix + InterSerial.ToString().PadRight(16) + Convert.ToChar(13) + "EXECUTION DATE  : " + DPID + Convert.ToChar(10);

            // Payin prints the broker client id and the current user's company; the other option
            // prints from/to and the market segment.
            if (OptionName == "Payin")
            {
                lcReportHeading = lcReportHeading + Convert.ToChar(13) + "BROKER CLI. ID    : " + NSDLClientID.PadRight(25) + Convert.ToChar(10);
                lcReportHeading = lcReportHeading + Convert.ToChar(13) + "CLEARING MEM. ID  : " + currUserobj.CompanyName.PadRight(25) + Convert.ToChar(10);

            }
            else
            {
                lcReportHeading = lcReportHeading + Convert.ToChar(13) + "FROM : " + NSDLClientID.PadRight(25) + Convert.ToChar(10);
                lcReportHeading = lcReportHeading + Convert.ToChar(13) + "TO     : " + Market1.PadRight(25) + "MARKET   : " + Seg + Convert.ToChar(10);
            }

            lcReportHeading = lcReportHeading + Convert.ToChar(13) + "DATE : " + ExeDate.PadRight(25) + Convert.ToChar(13) + "TIME : " + lcCurrentDate + Convert.ToChar(10);



            if (OptionName == "Payin")
            {
                lcDataHeading = Convert.ToChar(13) + "Sr.No DPID      Client ID PID   STACKSIDE              ISIN            SECURITY             QUANTITY     SETTLEMENT NO";
            }
            else
                lcDataHeading = Convert.ToChar(13) + "Sr.No DPID      Client ID PID     SELLER'S NAME        ISIN            SECURITY            QUANTITY      SETTLEMENT NO";
                
            // The data heading tail depends on the depository, and for non-NSDL also on the
            // option.
            if (Depository == "NSDL")
                lcDataHeading = lcDataHeading + "   CL.ACCOUNT         " + Convert.ToChar(10);
            else if (OptionName == "Payin")
                lcDataHeading = lcDataHeading + "    DP CODE              " + Convert.ToChar(10);
            else
                lcDataHeading = lcDataHeading + "     DP CODE          " + Convert.ToChar(10);

            lcDateFrom = null;

            
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 141, true, true, true, false);
        }



        private void generateBreakLine()
        {
            GetPageBreak("", 141, true);
        }

        /// <summary>
        /// For "MCD", builds four year digits followed by the last three digits of the zero-padded
        /// vallan. E.g. FinancialYear "2023-2024" has '2', '3', '2', '4' at indexes 2, 3, 7, 8,
        /// giving "2324"; NVALLAN "45" becomes "045", so Seg is "2324045". FinancialYear needs at
        /// least 9 characters, and an empty NVALLAN throws at the index. Other exchanges return
        /// NVALLAN unchanged.
        /// </summary>
        public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
        {
            string Seg = string.Empty;

            if (Exchange == "MCD")
            {
                string Basevallan = string.Empty;

                if (NVALLAN.Length == 2) NVALLAN = "0" + NVALLAN;
                if (NVALLAN.Length == 1) NVALLAN = "00" + NVALLAN;
                string[] vallanChars = NVALLAN.Select(x => x.ToString()).ToArray();

                // Only the last three characters are kept, e.g. "1234" gives "234".
                Basevallan = vallanChars[NVALLAN.Length - 3] + vallanChars[NVALLAN.Length - 2] + vallanChars[NVALLAN.Length - 1];

                string finYear = FinancialYear;

                string[] yearChars = finYear.Select(x => x.ToString()).ToArray();

                finYear = yearChars[2] + yearChars[3] + yearChars[7] + yearChars[8];

                Seg = finYear + Basevallan;

                return Seg;

            }
            else
            {
                return NVALLAN;
            }
        }


        /// <summary>
        /// Writes one line per row with no page-break check; lnPlineno is counted but never
        /// compared with lnPgbreak here.
        /// </summary>
        public void PrintBodyWrong(List<Model.GetInterSettlementTransfer> loMainRow, string CompanyName, string FinancialYear)
        {
            
            
            GetOptionSelect(false, "");

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {


                lnPlineno = 0;
                // Unlike PrintBody, the page number restarts at 1 for each copy.
                lnPageno = 1;
                tnPageskip = 0;

                // Uses the two-argument overload, which writes the heading once per copy.
                generateHEadingLine(CompanyName, FinancialYear);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                for (int j = 0; j <= loMainRow.Count - 1; j++)
                {
                    llBottomconfirmation = false;

                    string lcWrongIssue = string.Empty;

                    // PadRight(n).Substring(0, n) makes each field exactly n wide: "ABC" gains 12
                    // spaces to reach 15, and longer values are cut. PadLeft(0) changes nothing,
                    // and the message is left at its own length.
                    lcWrongIssue = "|" + Convert.ToString(loMainRow[j].Compcode).Trim().PadRight(15).Substring(0,15) + "|" +
                        Convert.ToString(loMainRow[j].ClientName).Trim().PadRight(32).Substring(0, 32) + "|" +
                        Convert.ToString(loMainRow[j].CDPID).Trim().PadRight(9).Substring(0, 9) + "|" +
                        Convert.ToString(loMainRow[j].CDPCODE).Trim().PadLeft(0).PadRight(11).Substring(0,11) + "|" + 
                        Convert.ToString(loMainRow[j].CSMSMessage).Trim() + Convert.ToChar(10);

                    





                    WritetoFile(lnSameLine, lcWrongIssue);

                    lnPlineno = lnPlineno + 1;
                }
                // The 155-dash rule matches the width passed to GetHeading in the overload below.
                WritetoFile(1, PrintLine("-", 155) + Convert.ToChar(10));
            }

                       
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Sets the run date and time flags and the report number before building a two-line
        /// heading.
        /// </summary>
        private void generateHEadingLine(string CompanyName, string FinancialYear)
        {
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            lcReportNo = "r_depositoryinstruction";

            lcReportHeading = CompanyName + Convert.ToChar(10);           

            lcReportHeading = lcReportHeading + "WRONG ISSUE ON FINANCIAL YEAR  " + FinancialYear ;

            lcDataHeading = "DP ID      |BEN ID         |BEN NAME          |  CLIENT ID   | MESSAGE  " + Convert.ToChar(10);
            lcDateFrom = null;

            
            // Width 155 and different flags than the slip heading; lcReportnumber is passed, while
            // lcReportNo is the field set above.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, false, true, false, false);
        }

    }
}
