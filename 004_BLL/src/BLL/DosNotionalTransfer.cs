/*
 * Prints notional transfer slips from a compressed data file. PrintBody loads and decompresses the
 * rows and groups them by serial. For each serial it prints a heading from PrintHeader, one line
 * per row with the quantity in words, and a TOTAL line. PrintFooter and a repeated heading are
 * inserted when the inherited line counter reaches the page limit. The output writer is closed
 * once all copies are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Model;
using System.Security.Cryptography;

using System.Runtime.CompilerServices;
using System.Data;
using DAL;
using System.Drawing.Printing;



using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Net.Mail;
using Microsoft.VisualBasic;
using System.ServiceModel;
using System.Xml.Serialization;
using DocumentFormat.OpenXml.Drawing.Charts;

namespace BLL
{
    public class dosNotionalTransfer : DosPrinting
    {
        
        
        /// <summary>
        /// Row number printed in the first column; set to 1 at the start of each copy.
        /// </summary>
        int seriallno = 0;
        /// <summary>
        /// Separate instance used only to turn quantities into words.
        /// </summary>
        DosPrinting dospri = new DosPrinting();
        Model.modUser _modUser = new Model.modUser();

        public dosNotionalTransfer()
            : base()
        {

        }
        /// <summary>
        /// Decompresses the file into containers, then decompresses the first container's ListItem
        /// into the transfer rows; a file with no containers makes fsx[0] throw. Writes tnTotcopies
        /// copies and closes the writer at the end, so nothing may write to it afterwards.
        /// </summary>
        public void PrintBody(string tcFileName, DateTime tdExecutionDate, string tcDepository, string tcAddress, string tcDpId, string tcExchange, string tcBookType, int tnSettlement, string tcFinancialYear, string tcCMBPID, int tnExtraBlankLine, string tcDpName, string tccdslpoolac)
        {


            string txn_datafilname = Convert.ToString(tcFileName);
            // The file name is appended directly to the download path, so it must be a name
            // relative to that folder.
            byte[] arr2 = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + txn_datafilname);
            List<ListContainer> fsx = Compressor.DecompExecute<List<ListContainer>>(arr2, "");

            List<NotionalTransferSC> nttype = Compressor.DecompExecute<List<NotionalTransferSC>>(fsx[0].ListItem, "");
            GetOptionSelect(false);
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                }
                long tnTot_Qty = 0;
                seriallno = 1;



                // One header and one TOTAL block is printed per distinct serial, and each block
                // lists only the rows of that serial.
                foreach (var items in nttype.GroupBy(x => x.NSERIAL).Select(g => g.First()))
                {
                    // collection only supplies the serial and prefix for the heading; the rows
                    // themselves are printed by the scan below.
                    var collection = nttype.Where(x => x.NSERIAL == items.NSERIAL).ToList();
                    PrintHeader(tcDepository, Convert.ToInt32(collection[0].NSERIAL), tdExecutionDate, tcExchange, tcBookType, tnSettlement, tcFinancialYear, tcAddress, tcCMBPID, Convert.ToString(collection[0].CPREFIX), tcDpName, tccdslpoolac);

                    // seriallno is not reset between serial blocks, so numbering keeps running
                    // across blocks.
                    for (int tnXcount = 0; tnXcount < nttype.Count; tnXcount++)
                    {
                        // Scans the whole list for every serial, so n rows in k serials cost n×k
                        // checks, and rows keep their original order within a serial.
                        if (nttype[tnXcount].NSERIAL != items.NSERIAL)
                            continue;
                        // The quantity is narrowed to int for the words while the total uses
                        // Int64, so a quantity above Int32.MaxValue throws OverflowException here.
                        int tnAmount = Convert.ToInt32(nttype[tnXcount].NQUANTITY);
                        string str = dospri.GetNoInWords(tnAmount);
                        // On reaching the page limit, the footer and the same serial's heading are
                        // printed before this row.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintFooter();
                            PrintHeader(tcDepository, Convert.ToInt32(collection[0].NSERIAL), tdExecutionDate, tcExchange, tcBookType, tnSettlement, tcFinancialYear, tcAddress, tcCMBPID, Convert.ToString(collection[0].CPREFIX), tcDpName, tccdslpoolac);

                            lnPlineno = 0;

                        }
                        llBottomconfirmation = false;
                        // The serial number is padded to 3 and the ISIN to 13. The scrip name is
                        // cut to exactly 20 characters with the quantity right-aligned in 14
                        // directly after it, then the words follow.
                        string tcHBuffer = C.comma.ToString() + seriallno.ToString().PadRight(3) + C.comma.ToString() + Convert.ToString(nttype[tnXcount].CISINCODE).Trim().PadRight(13) + C.comma.ToString()
                            + Convert.ToString(nttype[tnXcount].CSCRIPNAME).Trim().PadRight(20).Substring(0, 20) + Convert.ToString(nttype[tnXcount].NQUANTITY).Trim().PadLeft(14) + C.comma.ToString() + Convert.ToString(str).Trim() + C.comma;
                        // The extra blank line is counted, so with tnExtraBlankLine 1 each row
                        // counts 3 lines instead of 2.
                        if (tnExtraBlankLine == 1)
                        {
                            tcHBuffer = tcHBuffer + C.comma;
                            lnPlineno = lnPlineno + 1;
                        }
                        tcHBuffer = tcHBuffer + PrintLine(C.minus, 100) + C.comma;
                        lnPlineno += 1;
                        tnTot_Qty += System.Convert.ToInt64(nttype[tnXcount].NQUANTITY);
                        WritetoFile(lnSameLine, tcHBuffer);
                        seriallno++;
                        lnPlineno += 1;
                    }
                    // The TOTAL line for the serial counts as 3 lines, and the total is then
                    // cleared for the next serial.
                    string TCbUFFER = C.comma + "TOTAL" + C.comma + tnTot_Qty.ToString() + C.comma;
                    lnPlineno = lnPlineno + 3;
                    WritetoFile(lnSameLine, TCbUFFER);

                    tnTot_Qty = 0;
                    WritetoFile(1, new string('-', 100) + lcNormalmodeOff);
                }
            }
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Repeats Char count times by concatenation; a count of 0 or less gives an empty string,
        /// e.g. ("-", 3) gives "---".
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string s = string.Empty;
            for (int i = 0; i < count; i++)
                s += Char;
            return s;
        }
        void PrintHeader(string tcDepository, int tnserialno, DateTime tdExecutionDate, string tcexchange, string tcbooktype, int tnsettlement, string tcfinyear, string tcaddress, string tcCMBPID, string tcCPREFIX, string tcdpname, string tccdslpoolac)
        {
            // tcaddress must split on '#' into at least six parts; fewer makes an index below
            // throw IndexOutOfRangeException.
            string[] tc_Add = tcaddress.Split('#');

            string tcxnDate = tdExecutionDate.ToString("dd-MMM-yyyy");
            string date1 = DateTime.Today.ToString("dd-MMM-yyyy");

            lcReportHeading = C.comma + tcdpname + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + tc_Add[0] + C.comma + tc_Add[1] + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + tc_Add[2] + C.comma + tc_Add[3] + C.comma + tc_Add[4] + C.comma + tc_Add[5] + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + lcNormalmodeOff;
            bllSerialPrefix _SerialPrefix = new bllSerialPrefix();

            // The ledger number is the prefix, then what GetSerialPrefix returns, then the serial:
            // prefix "A", a returned "00" and serial 12 give "A0012".
            string tnLedNos = _SerialPrefix.GetSerialPrefix(tcCPREFIX, tcDepository, tnserialno.ToString());
            tnLedNos = tcCPREFIX + tnLedNos + tnserialno.ToString();

            lcReportHeading = lcReportHeading + C.comma + "LEDGER NO.:" + tnLedNos.PadRight(30) + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + "BENEFICIARY BANK: " + tcexchange + C.comma + tcbooktype + C.comma + tnsettlement.ToString() + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + "JOINT ACCOUNT NUMBER" + C.comma + tccdslpoolac.PadRight(30) + C.comma + tcCMBPID.PadRight(30) + C.comma + lcNormalmodeOff;
            lcReportHeading = lcReportHeading + C.comma + "PRINTED DATE" + C.comma + date1 + C.comma + "EXECUTION DATE: " + tcxnDate.PadRight(30) + C.comma + lcNormalmodeOff;
            lcDataHeading = C.comma + "CHR" + C.comma + "DEBIT" + C.comma + "ISIN CODE" + C.comma + "ISIN NAME" + C.comma + "QTY" + C.comma + "TXN DESC" + C.comma +"SCH_TYPE"+ C.comma  ;
            lcDataHeading = lcDataHeading +  C.comma;
            // Cleared so no date line is passed to GetHeading.
            lcDateFrom = null;
            this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 100, true, true, true, false);
          
        }

        /// <summary>
        /// Ends a page with a 100-wide break from the inherited GetPageBreak.
        /// </summary>
        void PrintFooter()
        {
            this.GetPageBreak("", 100);


        }
    }
}
