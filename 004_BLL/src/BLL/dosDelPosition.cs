/*
 * Writes a print-ready text report of positive pickup quantities, one block per exchange code,
 * book type and batch (NVALLAN) group, repeated once for each of tnTotcopies copies. PrintBody
 * drives the run: for each group it builds the heading with CreateoldHeading, writes one formatted
 * line per record, starts a new page when the line counter reaches lnPgbreak, and ends with a
 * totals line and a page break. The line counter, page number, heading strings and writer come
 * from the DosPrinting base class. trecord and taqty are shared across these steps and reset per
 * group. The writer SW is flushed and closed once, after the last copy.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class dosDelPosition : DosPrinting
    {
        /// <summary>
        /// Count of rows written in the current group, reset before each group's heading and
        /// printed in its footer.
        /// </summary>
        int trecord = 0;
        DosPrinting dr = new DosPrinting();
        /// <summary>
        /// Running total of NPICKUPQTY for the current group, printed in the footer and then set
        /// back to zero.
        /// </summary>
        double taqty = 0.0;
        public dosDelPosition()
        {
        }

        #region Public Methods

        public void PrintBody(List<GetBeneficiaryToPool> _listtemp, string tcCompnayName, string tcAction, string FinancialYear, DateTime ExecutionDate,
                              string Address, string tcDepository, string tcDpId,
                              int lnExtraBlankLine = 0, string tcInstructionType = "", string DpName = "")
        {
            GetOptionSelect(false, "");

            // Rows with zero or negative pickup quantity are dropped before grouping, so they
            // never print or count toward totals.
            _listtemp = _listtemp
                  .Where(x => x.NPICKUPQTY > 0)
                  .ToList();

            for (int i = 0; i < _listtemp.Count; i++)
            {
                // DPID is the plain concatenation of CDPID and CDPCODE, with no separator.
                _listtemp[i].DPID = _listtemp[i].CDPID + _listtemp[i].CDPCODE;
            }

            for (int tncopies = 0; tncopies <= tnTotcopies - 1; tncopies++)
            {


                // Page state resets for each copy, so every copy starts again at page 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;


                // Only the distinct group keys are kept here; each group's rows are re-selected
                // from _listtemp by those three fields just below.
                var grouped = _listtemp.GroupBy(x => new { x.CEXCHCODE, x.CBOOKTYPECODE, x.NVALLAN })
                .Select(g => g.Key);


                foreach (var item in grouped)
                {
                        var temp = _listtemp.Where(x => x.CEXCHCODE.Equals(item.CEXCHCODE) && x.CBOOKTYPECODE.Equals(item.CBOOKTYPECODE) && x.NVALLAN.Equals(item.NVALLAN)).ToList();

                        // The counter starts at 15 after each heading, and a new page is forced
                        // once it reaches lnPgbreak.
                        lnPlineno = 15;
                        trecord=0;


                        // The account, depository and client-ID parts of the heading come from
                        // _listtemp[0], the first row of the whole list, while the batch, prefix,
                        // serial and exchange code come from this group's first row.
                        CreateoldHeading(_listtemp, tcDepository, tcDpId, temp[0].COPERATION, Convert.ToString(temp[0].NVALLAN), ExecutionDate,
                            FinancialYear, DpName, tcCompnayName, Address, temp[0].CPREFIX, Convert.ToString(temp[0].NSERIAL),temp[0].CEXCHCODE);
                        for (int i = 0; i < temp.Count; i++)
                        {


                            // The check runs before each row is written, so a page is only broken
                            // when another row needs printing.
                            if (!(lnPlineno < lnPgbreak))
                            {
                                PageBreak();
                                lnPageno = lnPageno + 1;
                                lnPlineno = 15;

                                // After a page break the heading uses the current row's batch,
                                // prefix and serial, but keeps the operation of the group's first
                                // row.
                                CreateoldHeading(_listtemp, tcDepository, tcDpId, temp[0].COPERATION, Convert.ToString(temp[i].NVALLAN),
                                    ExecutionDate, FinancialYear, DpName, tcCompnayName, Address
                                    , temp[i].CPREFIX, Convert.ToString(temp[i].NSERIAL), temp[i].CEXCHCODE);


                            }


                            int liQty = 0;
                            liQty = Convert.ToInt32(temp[i].NPICKUPQTY);
                            string NoInWord = dr.GetNoInWords(liQty);

                            // Fixed-width row: ISIN padded to 15, trimmed scrip name padded to 21,
                            // quantity right-aligned in 14, and NoInWord padded to 40.
                            lnVarline = chr(34) +
                          Convert.ToString(temp[i].CISINCODE).PadRight(15) +
                          chr(34) + chr(32) +
                          Convert.ToString(temp[i].CSCRIPNAME).Trim().PadRight(21) +
                          chr(34) + chr(32) +
                          Convert.ToString(liQty).PadLeft(14) +
                          chr(32) +
                          chr(34) +
                          Convert.ToString(NoInWord).PadRight(40) +
                          chr(34);


                            lnPlineno = lnPlineno + 1;

                            // With lnExtraBlankLine set to 1, each row counts as one more line
                            // toward the page limit.
                            if (lnExtraBlankLine == 1)
                            {
                                lnPlineno = lnPlineno + 1;
                            }



                            lnVarline = lnVarline + PrintLine(lcLinechar.ToString(), 124) + lcCrlf; ;
                            lnPlineno += 1;
                            taqty += Convert.ToInt64(temp[i].NPICKUPQTY);
                            // Near the page end, and only when more rows follow, a company-name
                            // line is added and the counter jumps by 5. Example with lnPgbreak 60:
                            // a counter of 57 becomes 62, so the next row triggers a page break.
                            if (lnPlineno > lnPgbreak - 5 && i < temp.Count - 1)
                            {
                                lnVarline = lnVarline + chr(34) + chr(34) + chr(32) + tcCompnayName + chr(34) + lcCrlf;
                                lnPlineno = lnPlineno + 5;
                            }
                            WritetoFile(lnSameLine, lnVarline);


                            trecord = trecord + (1);

                        }

                        lnPlineno = lnPlineno + 1; ;

                        lnPlineno = lnPlineno + 1;



                        string cons; 
                        cons= PrintLine(lcLinechar.ToString(), 124);
                        cons = cons + lcCrlf;
                        
                        // Footer line holds the group's total quantity, its row count and the
                        // company name.
                        cons = chr(34) + chr(32) +  taqty.ToString()  + chr(32) + chr(34) + 
                        chr(32) + chr(34) + trecord.ToString() + chr(34) + chr(32) + 
                            chr(34)+  tcCompnayName + chr(34) + lcCrlf;
                       lnPlineno = lnPlineno + 7;
                        taqty = 0.0;
                      WritetoFile(lnSameLine, cons);
                        // Each group ends with its own page break, so the next group's heading
                        // starts on a fresh page.
                        PageBreak();


                }


            }

            // Runs once after all copies and groups have been written.
            SW.Flush();
            SW.Close();






        }


        #endregion

        #region Private Methods

        private void CreateoldHeading(List<GetBeneficiaryToPool> _listtemp, string tcDepository, string tcDpId, string tcInstructionType, string lnBatchno, DateTime tdExecutionDt,
                                      string tcFinancialyear, string tcDpName = "", string tcCompany = "", string tcAddress = "", string tcPrefix = "", string tcStartNoOfTheSlip = "",string branchid="")
        {
            // The demat account number comes from DEMPRINT when the first row's depository is
            // "NSDL" and from CDSLBOOK otherwise.
            string lcDematAcNo = string.Empty;
            if (_listtemp[0].CDepository == "NSDL")
                lcDematAcNo = _listtemp[0].DEMPRINT;
            else lcDematAcNo = _listtemp[0].CDSLBOOK;

            gcSetUpRunDate = gcSetUpRunTime = false;

            string BatchNo = getNVALLAN(branchid, lnBatchno, tcFinancialyear);

            string dtFrom = tdExecutionDt.ToString("dd-MMM-yyyy");
            DateTime curretndate = DateTime.Today;
            string dtto = curretndate.ToString("dd-MMM-yyyy");
            // The address is split on '#', and parts 0 to 5 are read, so it must hold at least six
            // parts.
            string[] addressParts = tcAddress.Split('#');
            lcReportHeading = tcDpName + lcCrlf;
            lcReportHeading = lcReportHeading + chr(34) + addressParts[0] + lcCrlf;
            lcReportHeading = lcReportHeading + chr(34) + addressParts[1] + chr(34) + addressParts[2] + chr(34);
            lcReportHeading = lcReportHeading + chr(34) + addressParts[3] + chr(34) + addressParts[4] + chr(34) + addressParts[5] + lcCrlf;
            // The heading's "from" date is the execution date, and its "to" date is today's date,
            // both formatted dd-MMM-yyyy.
            lcReportHeading = lcReportHeading + chr(34) + chr(34) + lcCrlf + chr(34) + chr(34) + chr(34) + lcCrlf;
            bllSerialPrefix admobj = new bllSerialPrefix();
            string lcSerialPrefix = admobj.GetSerialPrefix(tcPrefix, tcDepository, Convert.ToString(tcStartNoOfTheSlip));
            lcReportHeading = lcReportHeading + chr(34) + tcPrefix + lcSerialPrefix + Convert.ToString(tcStartNoOfTheSlip).PadRight(24) + chr(34) + chr(32) + chr(32) + chr(32) + chr(34) + tcDpId + lcCrlf;
            if (_listtemp[0].CDepository == "NSDL") lcReportHeading = lcReportHeading + chr(34) + chr(32) + _listtemp[0].CNSDLCLIENTID.PadRight(30); else lcReportHeading = lcReportHeading + chr(34) + chr(32) + _listtemp[0].CCDSLPRINCIPALACCOUNT.PadRight(30);
            lcReportHeading = lcReportHeading + chr(34) + chr(32) + chr(34) + tcCompany + lcCrlf;
            lcReportHeading = lcReportHeading + chr(34) + chr(32) + chr(34) + dtFrom.PadRight(30) + chr(34) + chr(32) + chr(34) + dtto + lcCrlf;
            lcReportHeading = lcReportHeading + chr(34) + chr(32) + chr(34) + lcDematAcNo.PadRight(30) + chr(34) + chr(32) + chr(34) + BatchNo + chr(34) + chr(34) + lcCrlf;
            // When CMAINMEMBER is "P", only a short line is added. Otherwise a type code is
            // printed: "D-O" for a TRANSFER operation, and "R-O" for any other operation.
            if (_listtemp[0].CMAINMEMBER == "P")
            {
                lcReportHeading = lcReportHeading + chr(34) + chr(34) + lcCrlf;
            }
            else
            {
                lcReportHeading = lcReportHeading + chr(34) + chr(32) + chr(34) + chr(34) + chr(32) + chr(34) + chr(34) + chr(32) + chr(34) + chr(34) + chr(32) + chr(34) + chr(34) + chr(32) + chr(34) + chr(34) + lcCrlf;
                string TypeCode = string.Empty;
                if (tcInstructionType == "TRANSFER") TypeCode = "D-O"; else TypeCode = "R-O";
                lcReportHeading = lcReportHeading + chr(34) + chr(32) + chr(34) + TypeCode + lcCrlf;
            }
            lcReportHeading = lcReportHeading + chr(34) + chr(34) + chr(32) + lcCrlf;
            lcDataHeading = chr(34) + "ISINCODE" + chr(34) + chr(32);
            lcDataHeading = lcDataHeading + chr(34) + "SCRIPNAME" + chr(34) + chr(32);
            lcDataHeading = lcDataHeading + chr(34) + "QUANTITY" + chr(34) + chr(32);
            lcDateFrom = null;
            // Passes the finished report and column headings to the base class with the same width
            // of 124 used by the rule lines and page breaks.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 124, false, false, true, false);
        }




        #endregion
        /// <summary>
        /// Only for the exchange code "BSEFO" is a batch label built: four financial-year
        /// characters followed by the last three batch digits. Any other code returns NVALLAN
        /// unchanged.
        /// </summary>
        public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
        {
            string batch = string.Empty;
            if (Exchange == "BSEFO")
            {
                string VALLAN = string.Empty;
                // A batch number shorter than three digits gets leading zeros so the
                // last-three-digit pick below has three characters.
                if (NVALLAN.Length < 3)
                {
                    NVALLAN = NVALLAN.PadLeft(3, '0');
                }
                // Example: "45" is first padded to "045", and "12345" keeps only "345".
                string[] seribal = NVALLAN.Select(x => x.ToString()).ToArray();
                VALLAN = seribal[NVALLAN.Length - 3] + seribal[NVALLAN.Length - 2] + seribal[NVALLAN.Length - 1];
                string[] financial = FinancialYear.Select(x => x.ToString()).ToArray();
                // Reads characters at indices 2, 3, 7 and 8, so FinancialYear needs at least nine
                // characters.
                FinancialYear = financial[2] + financial[3] + financial[7] + financial[8];
                batch = FinancialYear + VALLAN;

                return batch;
            }
            else
            {
                return NVALLAN;
            }
        }

        private void PageBreak()
        {
            GetPageBreak("", 124, true);
        }

        /// <summary>
        /// Repeats Char count times, so ("-", 3) gives "---". A count of zero or less gives an
        /// empty string.
        /// </summary>
        public string PrintLine(String Char, int count)
        {
            string i = string.Empty;

            for (int k = 0; k < count; k++)
            {
                i += Char;
            }

            return i;

        }
    }
}
