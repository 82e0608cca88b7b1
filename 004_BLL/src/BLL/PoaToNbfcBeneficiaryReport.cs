/*
 * Builds a fixed-width text report of client holdings moved to an NBFC beneficiary, using the page
 * counters, heading strings and output writer it inherits from DosPrinting. PrintBody drives it:
 * for each copy it groups the records by client name and prints a header once at the start and
 * again whenever the line counter reaches the page-break limit. It writes one delimited row plus a
 * rule per record, then a total and signature block, then a footer. PrintHeader fills the shared
 * heading fields before handing them to GetHeading, and SW is closed when PrintBody finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public partial class PoaToNbfcBeneficiaryReport : DosPrinting
    {
        /// <summary>
        /// Rows written for the current client group; set back to zero as each group starts.
        /// </summary>
        int iLineCount = 0;
        /// <summary>
        /// Separate DosPrinting instance, used here only to turn a quantity into words.
        /// </summary>
        DosPrinting objDosPrinting = new DosPrinting();
        public PoaToNbfcBeneficiaryReport()
        {

        }

        /// <summary>
        /// An empty list prints no header or rows, only the total block with a quantity of 0 and
        /// the footer.
        /// </summary>
        public void PrintBody(List<getPOAtoNBFCBeneficiary> lstPoaToNbfcBen, String FirmName, String Depository, String DPID, DateTime ExecutionDate, String Address)
        {
            lnPageno = 0;
            GetOptionSelect(false, "");
            // One full pass of the report per copy, counted by the inherited tnTotcopies.
            for (int J = 0; J <= tnTotcopies - 1; J++)
            {

                lnPlineno = 15;

                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 15;
                    lnPageno = 1;
                }

                String optAll;
                optAll = String.Empty;

                // Distinct client names, in order of first appearance; each drives one inner group
                // of rows.
                var holderGroup = lstPoaToNbfcBen.GroupBy(x => new { x.CCLIENTNAME }).Select(y => y.Key);
                int count = 0;
                int iRecordCriteriaGroup = 1;
                foreach (var itemHolder in holderGroup)
                {
                    var lstPoaTransactions = lstPoaToNbfcBen.Where(x => x.CCLIENTNAME.Equals(itemHolder.CCLIENTNAME)).ToList();
                    // iRecordCriteriaGroup is 1 only for the first group, so later groups continue
                    // on the current page without a fresh header.
                    if (iRecordCriteriaGroup == 1)
                        lnPlineno = 15;
                    iLineCount = 0;
                    // Serial numbers restart at 1 for each client group.
                    Int32 iRecord = 1;
                    if (iRecordCriteriaGroup == 1)
                    {
                        // Header fields come from the group's first record.
                        PrintHeader(FirmName, Convert.ToInt64(lstPoaTransactions[0].NSERIAL), DPID, Convert.ToString(lstPoaTransactions[0].CFROMDPID), Convert.ToString(lstPoaTransactions[0].CTODPCODE), ExecutionDate, Address,Convert.ToString(lstPoaTransactions[0].CPREFIX));
                        iRecordCriteriaGroup = iRecordCriteriaGroup + 1;
                        
                    }

                    for (int iLoop = 0; iLoop < lstPoaTransactions.Count; iLoop++)
                    {
                        // Each row adds two lines, counted from 15. If lnPgbreak were 60, rows
                        // print at 15, 17, … 59, which is 23 rows. At 61 the footer, a new page
                        // number and a new header follow.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintFooter();
                            lnPageno = lnPageno + 1;
                            lnPlineno = 15;

                             PrintHeader(FirmName, Convert.ToInt64(lstPoaTransactions[0].NSERIAL), DPID, Convert.ToString(lstPoaTransactions[0].CFROMDPID), Convert.ToString(lstPoaTransactions[0].CFROMDPCODE), ExecutionDate, Address, Convert.ToString(lstPoaTransactions[0].CPREFIX));
                        }

                        // DP ID and client code are joined with no separator.
                        String strDpIdClientId = Convert.ToString(lstPoaTransactions[iLoop].CFROMDPID + lstPoaTransactions[iLoop].CFROMDPCODE);
                        String inWords = String.Empty;
                        String ilgiveqty = String.Empty;
                        int inWordqty = 0;
                        // The words column uses this integer conversion, while the figure column
                        // prints the raw value as text.
                        inWordqty = Convert.ToInt32(lstPoaTransactions[iLoop].NGIVQTY);
                        inWords = objDosPrinting.GetNoInWords(inWordqty);
                        ilgiveqty = Convert.ToString(lstPoaTransactions[iLoop].NGIVQTY);
                        // Fields are separated by character 133. The company name is padded then
                        // cut to exactly 20 characters and the client name to 30, so columns line
                        // up; PadRight keeps the string long enough for Substring. The quantity is
                        // right-aligned in 13 characters.
                        optAll = (char)133 + Convert.ToString(iRecord++).PadRight(6) + Convert.ToString(lstPoaTransactions[iLoop].CISINCODE).Trim().PadRight(13) +
                            (char)133 + Convert.ToString(lstPoaTransactions[iLoop].CCOMPANYNAME).Trim().PadRight(20).Substring(0, 20) + (char)133 + strDpIdClientId
                            + (char)133 + Convert.ToString(lstPoaTransactions[iLoop].CCLIENTNAME).Trim().PadRight(30).Substring(0, 30)
                            + (char)133 + ilgiveqty.Trim().PadLeft(13) + (char)133 + (Convert.ToString(inWords).Trim().PadRight(12) + "        " + PoaToNbfcBeneficiaryReport.DOUBLELINE);
                        lnPlineno = lnPlineno + 1;
                        // A 124-character rule follows each row, which accounts for the second
                        // counted line.
                        optAll = optAll + PrintLine(CD.Char_F, 124) + lcCrlf; lnPlineno = lnPlineno + 1;
                        // Running total across all groups of this copy; Convert.ToInt32 on a
                        // string throws unless the quantity text is a whole number.
                        count = count + Convert.ToInt32(ilgiveqty);
                        WritetoFile(lnSameLine, optAll);
                        iLineCount = iLineCount + 1;
                    }

                }
                lnPlineno = lnPlineno + 1;
                // optAll still holds the last row written, so it is replaced by the total block
                // rather than appended to.
                optAll = ("Total Quantity" + "                    " +  Convert.ToString(count) + "             " + PoaToNbfcBeneficiaryReport.DOUBLELINE);
                // Line counter advances for the total and signature block before it is written.
                lnPlineno = lnPlineno + 5;

                optAll = optAll + ("For " + FirmName + "                            " + "PREPARED BY         AUTHORISED SIGNATORY");
                lnPlineno= lnPlineno + 5;
                WritetoFile(lnSameLine, optAll);
                lnPageno = lnPageno + 1;
                lnPlineno = lnPlineno + 1;
                optAll = String.Empty;
                // Seven more lines are counted for the empty write that follows, before the footer
                // closes the copy.
                lnPlineno = lnPlineno + 7;
                WritetoFile(lnSameLine, optAll);
                PrintFooter();
            }
            // The writer is closed here, after every copy, so nothing can be written through it
            // afterwards.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Builds lcReportHeading and lcDataHeading in the inherited fields; GetHeading at the end
        /// consumes both.
        /// </summary>
        void PrintHeader(String FirmName, Int64 lnNseRial, String Depository, String DPID, String ClientID, DateTime ExecutionDate, string Address,string lcNseralprefix)
        {
            gcSetUpRunDate = gcSetUpRunTime = false;
            string lcPrintDate = ExecutionDate.ToString(PoaToNbfcBeneficiaryReport.DATEFORMAT);
            DateTime date = DateTime.Today;
            String lcRunDate = date.ToString(PoaToNbfcBeneficiaryReport.DATEFORMAT);

            // Only the first '#'-separated part decides whether the address line appears, but the
            // whole Address string is printed.
            String[] splitAddress = (Address.Length == 0) ? new string[] { "" } : Address.Split('#');

            lcReportHeading = FirmName + lcCrlf;

            if (!String.IsNullOrWhiteSpace(splitAddress[0]))
            {
                lcReportHeading = lcReportHeading + PoaToNbfcBeneficiaryReport.SPACE + Address + lcCrlf;
            }
            bllSerialPrefix prefixBSerial = new bllSerialPrefix();
            string lcPrefixSerial = prefixBSerial.GetSerialPrefix(lcNseralprefix, FirmName, Convert.ToString(lnNseRial));
            lcReportHeading = lcReportHeading + CD.Char_F + lcCrlf;
            // Serial line is the prefix, the result of the prefix lookup, then the serial padded
            // to 30.
            lcReportHeading = lcReportHeading + "DP-CLIENT     " + lcNseralprefix + lcPrefixSerial + Convert.ToString(lnNseRial).PadRight(30) + lcCrlf;
            lcReportHeading = lcReportHeading + "DP CODE       " + Convert.ToString(DPID + ClientID).PadRight(30) + lcCrlf;
            lcReportHeading = lcReportHeading + "DP NAME       " + Depository + lcCrlf;
            lcReportHeading = lcReportHeading + "REPORT DATE   " + lcRunDate + lcCrlf;
            lcReportHeading = lcReportHeading + "EXECUTION DATE" + lcPrintDate.PadRight(30) + PoaToNbfcBeneficiaryReport.DOUBLELINE;
            lcReportHeading = lcReportHeading + PrintLine(CD.Char_F, 124) + lcCrlf;


            lcDataHeading = CD.Char_F + lcCrlf;

            lcDataHeading = lcDataHeading + PrintLine(CD.Char_F, 124) + lcCrlf;

            // Column titles are separated by CD.Char_B and wrapped between Bold_On and Bold_Off.
            lcDataHeading = lcDataHeading + CD.Char_B + Bold_On + "SR NO  " + CD.Char_B +System.Convert.ToString(DosHubName.doshubnbfc) + " A/C NO.  " + CD.Char_B + "ISIN NO. " + CD.Char_B + "       TRANSFER NBFC  " + CD.Char_B
                    + "      TRANSFERE NAME" + CD.Char_B + "     QUANTITY" + CD.Char_B + " IN WORDS" + Bold_Off + lcCrlf + CD.Char_F;

            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 124, false, false, true, false);

        }

        void PrintFooter()
        {

            // Page break uses the same 124-character width as the rules.
            GetPageBreak("", 124, true);

        }

        /// <summary>
        /// Concatenates Char count times, so ("-", 3) gives "---"; a count of zero or less gives an
        /// empty string.
        /// </summary>
        public String PrintLine(String Char, int count)
        {
            String ret = String.Empty;
            for (int lnloop = 0; lnloop < count; lnloop++)
            {
                ret = ret + Char;
            }
            return ret;
        }
    }
}
