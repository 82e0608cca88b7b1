/*
 * Reads a compressed file of transfer rows and prints them as a fixed-width, 100-column text
 * report through the inherited DosPrinting page machinery. PrintBody unpacks the rows, groups them
 * by Serial, CBookType and Vallan, and prints each group under its own heading, followed by one
 * line per security and a total line. PrintIssuerHeading builds the heading text and hands it to
 * GetHeading; PrintPageBreak reprints that heading when the page fills. getNVALLAN formats the two
 * "given" codes shown in the heading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
   public class dosActualTransfer : DosPrinting
    {
        /// <summary>
        /// Running row number printed in the first column; reset to 1 for each copy but not between
        /// groups, so numbering continues across groups within one copy.
        /// </summary>
        int SerialNumber = 0;
        DosPrinting dp = new DosPrinting();
        Model.modUser modUser = new Model.modUser();
        public dosActualTransfer()
        {
        }
        /// <summary>
        /// Prints every copy and then closes SW, so the writer is finished when this returns.
        /// ExtraBlankLine is matched only against the exact text "Yes".
        /// </summary>
        public void PrintBody(string FileName, string Depositor, string DPID, DateTime ExecutionDate, string ForLast, string FinancialYear, string ExtraBlankLine)
        {

            string _FileName = Convert.ToString(FileName);

            // Only the first container's ListItem is unpacked into rows; any further containers
            // are not read.
            var bytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + _FileName);
            var _list = Compressor.DecompExecute<List<Model.ListContainer>>(bytes, "");

            List<Model.GetInterSettlementTransfer> Serial = Compressor.DecompExecute<List<Model.GetInterSettlementTransfer>>(_list[0].ListItem, "");
            // Index 0 is printed as the DP name; index 1 is passed on as Nationality and later
            // split on '#' into six parts.
            string[] _DP = Depositor.Split('|');
            // Called once before the copy loop, which reads tnTotcopies.
            GetOptionSelect(false, "");
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {

                lnPlineno = 0;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                }
                Int64 Totqty = 0;
                SerialNumber = 1;
                // One heading-and-total block is printed per distinct (Serial, CBookType, Vallan)
                // key, in the order keys first appear.
                var SerialGroup = Serial.GroupBy(c => new { c.Serial, c.CBookType, c.Vallan }).Select(c=> c.Key);
                foreach (var item in SerialGroup)
                {
                    // Re-filters the full list for this key, keeping the rows' original order; the
                    // first row supplies the heading fields.
                    var GroupSerial = Serial.Where(c => c.Serial.Equals(item.Serial) && c.CBookType.Equals(item.CBookType) && c.Vallan.Equals(item.Vallan)).ToList();
                    var _Head = GroupSerial[0];
                    PrintIssuerHeading(_DP[0], Convert.ToInt32(_Head.Serial), DPID, _Head.NSDLClientID, _Head.Market2 + "/" + _Head.POOLTOPOOL, _Head.Vallan.ToString() + "/" + _Head.Trfvallan, ExecutionDate, ForLast, FinancialYear, _Head.Exchcode, _DP[1], _Head.CCDSLPrincipalAccount, _Head.ICPREFIX, _Head.Givdepository);
                    for (int j = 0; j < GroupSerial.Count; j++)
                    {
                        // Givqty must fit in Int32 for the words conversion, while the running
                        // total below is summed as Int64.
                        Int32 Shareqty = Convert.ToInt32(GroupSerial[j].Givqty);
                        string Words = dp.GetNoInWords(Shareqty);
                        // Once the line counter reaches lnPgbreak, the page is broken, the heading
                        // is reprinted from the current row, and counting restarts at zero.
                        if (lnPlineno >= lnPgbreak)
                        {
                            //Print Normal PageBreak
                            PrintPageBreak();

                            PrintIssuerHeading(_DP[0], Convert.ToInt32(GroupSerial[j].Serial), DPID, GroupSerial[j].NSDLClientID, GroupSerial[j].Market2 + "/" + GroupSerial[j].POOLTOPOOL, GroupSerial[j].Vallan.ToString() + "/" + GroupSerial[j].Trfvallan, ExecutionDate, ForLast, FinancialYear, GroupSerial[j].Exchcode, _DP[1], GroupSerial[j].CCDSLPrincipalAccount, GroupSerial[j].ICPREFIX, GroupSerial[j].Givdepository);

                            lnPlineno = 0;

                        }
                        llBottomconfirmation = false;

                        // Fixed columns: serial padded to 3, ISIN to 13, scrip name padded then
                        // cut to exactly 20, quantity right-aligned in 14. For example, quantity
                        // "500" becomes 11 spaces followed by 500.
                        string PData = "|" + SerialNumber.ToString().PadRight(3) + "|" + Convert.ToString(GroupSerial[j].Isincode).Trim().PadRight(13) + "|" + Convert.ToString(GroupSerial[j].Shortscrip).Trim().PadRight(20).Substring(0, 20) + Convert.ToString(GroupSerial[j].Givqty).Trim().PadLeft(14) + "|" + Convert.ToString(Words).Trim() + "             ";

                        if (ExtraBlankLine == "Yes")
                        {
                            PData = PData + "|";
                            lnPlineno = lnPlineno + 1;
                        }
                        // The 100-dash separator is part of the same written string and counts as
                        // its own line.
                        PData = PData + PrintLine("-", 100) + "|";
                        lnPlineno = lnPlineno + 1;

                        Totqty += Convert.ToInt64(GroupSerial[j].Givqty);
                        WritetoFile(lnSameLine, PData);
                        SerialNumber++;
                        // Each row adds 2 to the line counter, or 3 with the extra blank line.
                        lnPlineno = lnPlineno + 1;
                    }

               



                    // The total line counts as three lines toward the page break.
                    string lt = "|Total:                                                "+ Totqty.ToString()+"                                          For:                        "+ForLast+"     ";
                    lnPlineno = lnPlineno + 3;
                    WritetoFile(lnSameLine, lt);

                    // Reset so that the next group's total starts from zero.
                    Totqty = 0;
                   
                    WritetoFile(1, new string('-', 100) + "|");
                }

                }
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Builds the string by repeated concatenation; a count of zero or less gives an empty
        /// string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            String text = String.Empty;
            for (int i = 0; i < count; i++)
                text = text + Char;
            return text;
        }
        /// <summary>
        /// Composes lcReportHeading as '|'-framed segments separated by '^', and lcDataHeading as
        /// the column titles, then passes both to GetHeading at width 100.
        /// </summary>
        private void PrintIssuerHeading(string DpName, int Serial, string DPID,

           string Etdid, string Poolselection, string Given, DateTime ExecutionDate,
           string ForOnly, string FinYear, string lcExchange, string Nationality, string lcPrincipalAccount, string lcPrefex, string Givedepository)
        {

            // Given and Poolselection below are split on '/'. The caller builds them as
            // "Vallan/Trfvallan" and "Market2/POOLTOPOOL".
            string[] ecFinalGivenNSE = Given.Split('/');
            // Both halves of Given go through getNVALLAN with the same exchange and year, so for
            // NSE both get the year prefix.
            String FinalGivenNSE = getNVALLAN(lcExchange, ecFinalGivenNSE[0], FinYear);
            String FinalGivenNSDL = getNVALLAN(lcExchange, ecFinalGivenNSE[1], FinYear);

            // Nationality must hold at least six '#'-separated parts, indices 0 to 5.
            String[] _DPDetails = Nationality.Split('#');

            string[] _PoolBasis = Poolselection.Split('/');
            String MarketType = _PoolBasis[0];
            String ConNoType = _PoolBasis[1];






            String _Date = ExecutionDate.ToString("yyyy-MM-dd");
            // The report date is always the current day, independent of ExecutionDate.
            String _ReportDate = DateTime.Today.ToString("yyyy-MM-dd");

            lcReportHeading = "|" + DpName + "|^|";

            lcReportHeading = lcReportHeading + "|" + _DPDetails[0] + "|" + _DPDetails[1] + "|^|";
            lcReportHeading = lcReportHeading + "|" + _DPDetails[2] + "|" + _DPDetails[3] + "|" + _DPDetails[4] + "|" + _DPDetails[5] + "|^|";
            lcReportHeading = lcReportHeading + "                            TRANSFER OF SECURITIES BY THE DEPOSITORY                         ^|";

            bllSerialPrefix objSerialPrefix = new bllSerialPrefix();
            string _Customcopy = objSerialPrefix.GetSerialPrefix(lcPrefex, Givedepository, Serial.ToString());

            // The copy label is the prefix, then whatever GetSerialPrefix returns, then the serial
            // number.
            _Customcopy = lcPrefex + _Customcopy + Serial.ToString();
            lcReportHeading = lcReportHeading + "|" + _Customcopy.PadRight(30) + "                                   " + "CDSL Copy No       :" + DPID + "|^|";
            lcReportHeading = lcReportHeading + "|             " + Etdid.PadRight(30) + "                                             NSDL Copy No       :" + ForOnly + "|^|";

            lcReportHeading = lcReportHeading + "|                                                                    Time combined         :                       |^|";

            lcReportHeading = lcReportHeading + "|                                                                    Details:                       |^|";

            lcReportHeading = lcReportHeading + "|                                                                    Settl. No:" + MarketType.PadRight(30) + "Instruction received  :" + ConNoType + "|^|";

            lcReportHeading = lcReportHeading + "|                                                                    Transferee:" + FinalGivenNSE.PadRight(30) + "Transferor:" + FinalGivenNSDL + "|^|";

            lcReportHeading = lcReportHeading + "|                                                                    Club combined         :" + lcPrincipalAccount.PadRight(30) + "|^|";

            lcReportHeading = lcReportHeading + "|                                                                    Execution Date :" + _Date.PadRight(30) + "Report Date            :" + _ReportDate + "|^|";


            lcDataHeading = "                                                               |" + "^" + "^" + "|SERIAL NO.|" + " ISIN CODE" + "  |" + " SHORT SCRIP NAME" + "       |" +
                  "   QUANTITY|QUANTITY IN WORDS|";
            lcDataHeading = lcDataHeading + "";

            lcDateFrom = null;
            // lcDateFrom is cleared first, so no date-from value is passed to the heading.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 100, true, true, true, false);

        }
        private void PrintPageBreak()
        {
            // Delegates to the base page break at the same 100-column width as the heading.
            GetPageBreak("", 100, true);
        }
        /// <summary>
        /// For NSE, returns four characters of FinancialYear followed by the last three digits of
        /// the code; for any other exchange, returns the code unchanged and unpadded.
        /// </summary>
        public String getNVALLAN(String Exchange, String NVALLAN, String FinancialYear)
        {
            string cFinalString = String.Empty;
            if (Exchange == "NSE")
            {
                string CORP = String.Empty;
                // A value shorter than three digits is left-padded to three digits, so "45"
                // becomes "045" and "3" becomes "003".
                if (NVALLAN.Length < 3)
                    NVALLAN = NVALLAN.PadLeft(3, '0'); //VALLAN is "3" so BINTOC makes it three digit by appending "0" as preceeding digit. my clinte needs is "003"
                var CHA = NVALLAN.Select(c => c.ToString()).ToArray();
                // Takes the last three characters, so "1234" gives "234" and a padded "045" stays
                // "045".
                CORP = CHA[NVALLAN.Length - 3] + CHA[NVALLAN.Length - 2] + CHA[NVALLAN.Length - 1];// RIGHT(BINTOC(VALLAN),3) && last 3 digit of VALLAN
                var tyear = FinancialYear;
                var FINYR1 = tyear.Select(c => c.ToString()).ToArray();
                // Takes the characters at indices 2, 3, 7 and 8, so FinancialYear must be at least
                // nine characters long.
                tyear = FINYR1[2] + FINYR1[3] + FINYR1[7] + FINYR1[8];// CORPLEFT(SUBSTR(finyr,3,2),SUBSTR(finyr,8,2),3)
                cFinalString = tyear + CORP;
                return cFinalString;
            }
            return NVALLAN;
        }
    }
}
