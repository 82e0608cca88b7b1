/*
 * Prints a 180-column register from a DataTable to the stream inherited from DosPrinting, once for
 * each configured copy. PrintBody loads the option and run-date settings, then writes each copy: a
 * heading from NBFCRegisterHead, one fixed-width line per row, and a closing rule. The page
 * position is kept in the base-class counters lnPlineno and lnPageno. When the line count reaches
 * lnPgbreak, onBreakNBFCRegister closes the page and a new heading resets the count. The stream is
 * flushed and closed only after every copy has been written.
 */
using System;
using System.Data;
using System.Globalization;

namespace BLL
{
    public class NBFCRegisterDos : DosPrinting
    {
        /// <summary>
        /// User handed to GetRundate when the report's run date is set up.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        
        public NBFCRegisterDos(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

         
         
        /// <summary>
        /// OptionType is passed on to the heading and page-break helpers.
        /// </summary>
        public void PrintBody(DataTable loDataTable, string OptionType)
        {
            GetOptionSelect(false, "");
 
            GetRundate(CurrUserObj);
            
            string folderPath = string.Empty;
            // Runs tnTotcopies times; with a count of zero or less, only the final flush and close
            // happen.
            for (int totcopy = 0; totcopy <= tnTotcopies - 1; totcopy++)
            {
                // The counters are reset for each copy, so every copy starts its page numbering at
                // 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                NBFCRegisterHead(OptionType);
                // folderPath is still empty here, so this passes an empty string to WritetoFile.
                WritetoFile(1, folderPath);
                foreach (DataRow loRow in loDataTable.Rows)
                {
                    // While tnPageskip is 1, the line and page counters restart before every row.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // The break comes before the row that would pass lnPgbreak: the page is
                    // closed, the page number goes up, and the reprinted heading sets lnPlineno
                    // back to 12 plus lnExtraline.
                    if (lnPlineno >= lnPgbreak)
                    {
                        onBreakNBFCRegister(OptionType);
                        lnPageno = lnPageno + 1;
                        NBFCRegisterHead(OptionType);
                    }

                    llBottomconfirmation = false;

                    // Null cells first become a single space, then each field is padded and cut to
                    // an exact width so the columns stay aligned: a client code of "AB" becomes
                    // "AB  " and "ABCDEF" becomes "ABCD". Quantity is right-aligned in 10
                    // characters and left blank when it is null or zero. The fields and their
                    // separators total 178 characters, which fits inside the 180-dash rule.
                    string detailRecord = lcCpi12 + lcCondensemode + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_ClientCode]==DBNull.Value?" ": loRow[COLConstant.Col_ClientCode], true).PadRight(4).Substring(0, 4) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_ClientName]==DBNull.Value? " ": loRow[COLConstant.Col_ClientName], true).PadRight(15).Substring(0, 15) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_ScripCode]==DBNull.Value?" ": loRow[COLConstant.Col_ScripCode], true).PadRight(7).Substring(0, 7) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.DateTime(loRow[COLConstant.Col_TransDate]==DBNull.Value?" ": loRow[COLConstant.Col_TransDate]).ToString(CSTConstant.VbFormatDateNSE).PadRight(10).Substring(0, 10) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_RecieptNo] == DBNull.Value? " ": loRow[COLConstant.Col_RecieptNo], true).PadRight(10).Substring(0, 10) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_ISIN]==DBNull.Value?" ": loRow[COLConstant.Col_ISIN], true).Trim().PadRight(20).Substring(0, 20) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_Transfer_Number] == DBNull.Value? " ": loRow[COLConstant.Col_Transfer_Number], true).Trim().PadRight(10).Substring(0, 10) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_DPCode]==DBNull.Value?" ": loRow[COLConstant.Col_DPCode], true).PadRight(10).Substring(0, 10) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_Cdslclientid]==DBNull.Value?" ": loRow[COLConstant.Col_Cdslclientid], true).Trim().PadRight(30).Substring(0, 30) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_QTY] ==DBNull.Value?" ": loRow[COLConstant.Col_QTY] !=DBNull.Value && Convert.ToDouble( loRow[COLConstant.Col_QTY] ) !=0?Convert.ToDouble( loRow[COLConstant.Col_QTY]).ToString(CSTConstant.UFormat, CultureInfo.InvariantCulture):" ", true).Trim().PadLeft(10).Substring(0, 10) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_Accounttype] ==DBNull.Value?" ": loRow[COLConstant.Col_Accounttype], true).Trim().PadRight(8).Substring(0, 8) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_InMktType] ==DBNull.Value?" ": loRow[COLConstant.Col_InMktType], true).Trim().PadRight(8).Substring(0, 8) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_Booktype] ==DBNull.Value?" ": loRow[COLConstant.Col_Booktype], true).Trim().PadRight(8).Substring(0, 8) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.String(loRow[COLConstant.Col_Accounttype] ==DBNull.Value?" ": loRow[COLConstant.Col_Accounttype], true).Trim().PadRight(8).Substring(0, 8) + " ".ToString(CultureInfo.InvariantCulture) + bllBase.DateTime(loRow[COL1Constant.Col_ExecutionDate]==DBNull.Value?" ": loRow[COL1Constant.Col_ExecutionDate]).ToString(CSTConstant.VbFormatTranTime).PadRight(5).Substring(0, 5) + CSTConstant.VbCr;
     
                    WritetoFile(lnSameLine, detailRecord);
                    lnPlineno = lnPlineno + 1;
                }
                // After the last row of each copy, a 180-dash rule and lcPrintLine close that
                // copy.
                WritetoFile(1, lcCondensemode + new string('-', 180) + CSTConstant.VbCr);
                WritetoFile(1, lcPrintLine);
                
            }
            // Flush and close run once, after all the copies.
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Builds the heading strings in the base-class fields and passes them to GetHeading at a
        /// width of 180.
        /// </summary>
        private void NBFCRegisterHead(string OptionType)
        {
            lcReportnumber = "Report No.    : ";

            lcReportHeading = "Report Title  : ";

            // When tcReportselect is not VbYes, the lcCpi12 and lcCondensemode strings are added
            // after the title label, and below after the option label.
            if (tcReportselect != CSTConstant.VbYes)
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
            else
                lcReportHeading = lcReportHeading + string.Empty;

            lcDataHeading = "Report Option: ";

            if (tcReportselect != CSTConstant.VbYes)
                lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;

            // Only the start date is filled in; after "To :" comes a line break followed by
            // tcTransactioncode.
            lcDateFrom = lcCondensemode + "For the Date From : "
                + tdStartdate.ToString(CSTConstant.VbFormatDateNSE) + " To : " + CSTConstant.VbCr + tcTransactioncode;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading,
                lcDateFrom, 180, true, true, false, false);

            // The line count is set to the heading's size, so the page-break test in PrintBody
            // counts from below the heading.
            lnPlineno = 12 + lnExtraline;
        }

        private void onBreakNBFCRegister(string OptionType)
        {
            // Closes the current page with lcPrintLine at the same 180-column width as the
            // heading.
            GetPageBreak(lcPrintLine, 180, true);
        }
    }
}
