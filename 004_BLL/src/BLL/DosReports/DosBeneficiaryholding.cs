/*
 * Both classes write fixed-width text reports of beneficiary holdings through the DosPrinting
 * base, sharing its line counter lnPlineno, page number lnPageno, page limit lnPgbreak and file
 * writer SW. Ledger prints rows from a DataTable under a bold heading for each holder.
 * dosDematAgeing groups a list by beneficiary ID and code and prints one block per beneficiary.
 * Each PrintBody calls GetOptionSelect first, then prints a header, the rows and a closing rule
 * for each copy. Rows go out through WritetoFile, which checks the line counter against the page
 * limit, and the writer is flushed and closed once all copies are written.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BLL.DosReports
{
    public class dosBeneficiaryholding : DosPrinting
    {
        public dosBeneficiaryholding()
        {
        }


        /// <summary>
        /// Prints the ledger from a DataTable. Each row becomes one fixed-width line, and a holder
        /// heading is printed whenever the account-and-name key changes from the row before.
        /// </summary>
        public class Ledger : DosPrinting
        {
            private Model.modUser CurrUserObj { get; set; }


            /// <summary>
            /// Shown in the page heading as the balance date. If it is never set it stays
            /// DateTime.MinValue, so callers set it before PrintBody.
            /// </summary>
            public DateTime dtUptoDate = new DateTime();

            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// 1 until the first holder heading is written, then 0. It is an instance field that is
            /// not reset between copies, so only the first heading of the first copy has no blank
            /// separator line above it.
            /// </summary>
            int _skipEnd = 1;

            /// <summary>
            /// Holder and scrip changes are found by comparing each row only with the row before
            /// it. The rows of one holder must therefore be next to each other, or that holder's
            /// heading prints again.
            /// </summary>
            public void PrintBody(System.Data.DataTable loDataTable)
            {
                #region File Open
                GetOptionSelect();

                // The page limit here comes from the configured page length, which GetOptionSelect
                // loads just before.
                lnPgbreak = tnPagelength;

                #endregion File Open

                // This is the same as i < tnTotcopies. With zero copies nothing is printed, but
                // the writer is still flushed and closed.
                for (int i = 0; !(i > tnTotcopies - 1); i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;

                    tnPageskip = 0;

                    // The header leaves lnPlineno at 15, so each page has lnPgbreak minus 15 body
                    // lines before a break.
                    PageHeaderH(tcClientcode, tcClientName, tcBrCode);

                    string lOldValue;
                    string LSerialNoPrinted;

                    lOldValue = string.Empty;
                    LSerialNoPrinted = string.Empty;



                    for (int RowNo = 0; RowNo < loDataTable.Rows.Count; RowNo++)
                    {
                        #region ==================
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }

                        llBottomconfirmation = false;

                        // Once the counter reaches the limit, a rule ends the page, the page
                        // number goes up and a fresh header resets the counter to 15.
                        if (!(lnPlineno < lnPgbreak))
                        {
                            //This is the page break portion
                            FooterH(loDataTable.Rows[RowNo]["CBENDPID"].ToString(), loDataTable.Rows[RowNo]["CBENDPCODE"].ToString(), "");
                            lnPageno = lnPageno + 1;

                            PageHeaderH(loDataTable.Rows[RowNo]["CBENDPID"].ToString(), loDataTable.Rows[RowNo]["CBENDPCODE"].ToString(), "");
                        }

                        string lsHolderId;
                        // Substring(0, 2) needs at least two characters after Trim, or it throws
                        // ArgumentOutOfRangeException.
                        if (loDataTable.Rows[RowNo]["CDPID_ACCNO"].ToString().Trim().Substring(0, 2).Equals("BO"))
                            lsHolderId = loDataTable.Rows[RowNo]["CDPID_ACCNO"].ToString().Trim() + DELIMETER + loDataTable.Rows[RowNo]["Cheldername"].ToString().Trim();
                        else
                            lsHolderId = loDataTable.Rows[RowNo]["CDPID_ACCNO"].ToString().Trim() + DELIMETER + loDataTable.Rows[RowNo]["Cheldername"].ToString().Trim();
                        string lsHolderNamePrint;
                        // Both the optional blank line and the heading line advance lnPlineno, so
                        // a later holder's heading counts as two lines and the first one as one.
                        if (LSerialNoPrinted != lsHolderId)
                        {
                            LSerialNoPrinted = lsHolderId;

                            lsHolderNamePrint = _skipEnd == 0 ? lcCrlf : string.Empty;
                            if (_skipEnd == 0)
                                lnPlineno = lnPlineno + 1;

                            // The heading takes two printed lines when a separator lcCrlf
                            // precedes it, which is why lnPlineno was already bumped once above.
                            lsHolderNamePrint = lsHolderNamePrint + Bold_On + "Holder" + DELIMETER + LSerialNoPrinted + Bold_Off + lcCrlf;
                            _skipEnd = 0;
                            WritetoFile(lnSameLine, lsHolderNamePrint);
                            lnPlineno = lnPlineno + 1;

                        }
                        string lsHoldingType;
                        // When the scrip code matches the previous row, the holding type column
                        // shows DELIMETER in place of the description. lOldValue is not reset at a
                        // holder change, so this also applies across holder boundaries within one
                        // copy.
                        if (lOldValue.Equals(loDataTable.Rows[RowNo]["CSCRIPCODE"].ToString()))
                            lsHoldingType = DELIMETER;
                        else
                            lsHoldingType = loDataTable.Rows[RowNo]["CHOLTYPEDESCR"].ToString();

                        string lsISIN;

                        // Each field is padded and then cut to an exact width, so columns stay
                        // aligned. For example, scrip code "ABC" becomes "ABC" plus seven spaces,
                        // while a 25-character scrip name is cut to its first 20 characters. Mode,
                        // balance and holding type are right-aligned by PadLeft.
                        lsISIN = loDataTable.Rows[RowNo]["CISINCODE"].ToString().Trim().PadRight(12).Substring(0, 12) + DELIMETER +
                        loDataTable.Rows[RowNo]["CSCRIPCODE"].ToString().Trim().PadRight(10).Substring(0, 10) + DELIMETER +
                        loDataTable.Rows[RowNo]["CSCRIPNAME"].ToString().Trim().PadRight(20).Substring(0, 20) + DELIMETER +
                        loDataTable.Rows[RowNo]["CBENDPID"].ToString().Trim().PadRight(10).Substring(0, 10) + DELIMETER +
                        loDataTable.Rows[RowNo]["CBENDPCODE"].ToString().Trim().PadRight(27).Substring(0, 27) + DELIMETER +
                        loDataTable.Rows[RowNo]["CRD_DM_MODE"].ToString().Trim().PadLeft(7).Substring(0, 7) + DELIMETER +
                        loDataTable.Rows[RowNo]["NCLOSINGBALANCE"].ToString().Trim().PadLeft(8).Substring(0, 8) + DELIMETER +
                        lsHoldingType.Trim().PadLeft(7).Substring(0, 7) + lcCrlf;
                        WritetoFile(lnSameLine, lsISIN);

                        lnPlineno = lnPlineno + 1;
                        // The raw value is stored, not the trimmed one, and the next row's
                        // comparison also uses the raw value.
                        lOldValue = loDataTable.Rows[RowNo]["CSCRIPCODE"].ToString();
                        #endregion
                    }

                    // Closes the copy with a 108-dash rule, the same width as the heading,
                    // followed by lcInitstring1.
                    WritetoFile(1, new string('-', 108) + lcCrlf);


                    #region 

                    WritetoFile(1, lcInitstring1);
                    #endregion Closing

                }

                // SW is closed here, after the last copy has been written.
                base.SW.Flush();
                base.SW.Close();
            }

            void PageHeaderH(string vClientID, string vClientName, string vBrCode)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;

                string lcBranchText = "";
                int lcPlusLine = 3;

                // An empty branch code is replaced in the field itself, so later headers see "All
                // Branches" and skip this branch.
                if (tcBranchcode.Equals(string.Empty))
                    tcBranchcode = "All Branches";
                else
                {
                    string[] strArr1 = tcBranchcode.Split(',');
                    System.Collections.Generic.List<string> strList = new System.Collections.Generic.List<string>(strArr1);
                    if (strList.Count > 2)
                    {

                        lcBranchText = strArr1[0] + " , " + strArr1[1] + " , " + strArr1[2] + ", ../..";
                    }
                    else
                    {
                        lcBranchText = tcBranchcode;
                    }
                }

                lcReportnumber = "Report No: LEDGER";

                lcReportHeading = gcFirmname;

                lcReportHeading = "BENEFICIARY HOLDING - LEDGER";

                // InvariantCulture keeps the dd-MM-yyyy text the same whatever the machine's
                // culture is.
                lcDateFrom = "Balance as on " + dtUptoDate.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

                lcDataHeading = " Holder              : ";
                lcDataHeading = lcDataHeading + "                                                                                                                             ";

                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 108, true, false, false, false);

                // Sets the counter to 15 (12 + 3), the number of lines the heading is counted as
                // taking.
                lnPlineno = 12 + lcPlusLine;
            }


            /// <summary>
            /// Writes only a 108-dash rule to end the page.
            /// </summary>
            void FooterH(string vClientID, string vClientName, string vBrCode)
            {
                WritetoFile(1, new string('-', 108) + lcCrlf);

            }
        }

    }

    /// <summary>
    /// Prints the ageing report from a list of BeneficiaryholdingSC, with one block per distinct
    /// beneficiary ID and code pair.
    /// </summary>
    public class dosDematAgeing : DosPrinting
    {
        /// <summary>
        /// Printed in the header as the balance date. It defaults to DateTime.MinValue if it is not
        /// set.
        /// </summary>
        public DateTime dtUptoDate = new DateTime();

        public dosDematAgeing()
        {
        }

        public void PrintBody(System.Collections.Generic.List<BeneficiaryholdingSC> _listExchange,
            string CompanyName, bool RunDate, bool RunTime, string FinancialYear, string tcBendpcodefilter,
            string tcOptionType = "")
        {
            #region File Open
            GetOptionSelect();

            #endregion File Open

            // Runs once per copy. Each copy resets the page number and starts with its own header.
            for (int i = 0; !(i > tnTotcopies - 1); i++)
            {

                lnPlineno = 0;
                lnPageno = 1;

                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                PageHeaderH(CompanyName, RunDate, RunTime, FinancialYear, tcBendpcodefilter);


                // LINQ grouping keeps the order in which each key first appears, so the blocks
                // follow the input order of the beneficiaries.
                var BendpList = (from c in _listExchange
                                 group c by new
                                 {
                                     c.CBENDPID,
                                     c.CBENDPCODE,
                                 }
                           into grp
                                 select new
                                 {
                                     CBENDPID = grp.Key.CBENDPID,
                                     CBENDPCODE = grp.Key.CBENDPCODE,

                                 });


                foreach (var objBeneficiaryObj in BendpList)
                {

                    #region  BenificiaryHolder


                    // The list is scanned again for each group. Because the key came from this
                    // same list, the result has at least one item, so the heading is always
                    // printed.
                    var objBenificiaryList = _listExchange.Where(c => c.CBENDPID == objBeneficiaryObj.CBENDPID && c.CBENDPCODE == objBeneficiaryObj.CBENDPCODE).ToList();
                    string lsHolderNamePrint = string.Empty;

                    if (objBenificiaryList.Count > 0)
                    {
                        lsHolderNamePrint = Bold_On + "Beneficiary : " + objBenificiaryList[0].CBENDPID.PadRight(20) + "Code : " + objBenificiaryList[0].CBENDPCODE + Bold_Off + lcCrlf;
                        WritetoFile(lnSameLine, lsHolderNamePrint);
                    }




                    #endregion  BenificiaryHolder

                    for (int x = 0; x < objBenificiaryList.Count; x++)
                    {
                        #region ==================
                        // On a page break, GetPageBreak runs before the new header, then the
                        // counter is set to 0. This replaces the 16 the header sets, so later
                        // pages take lnPgbreak body lines and the first page takes lnPgbreak minus
                        // 16.
                        if (!(lnPlineno < lnPgbreak))
                        {
                            //This is the page break portion
                            lnPageno = lnPageno + 1;

                            PageBreakH();

                            PageHeaderH(CompanyName, RunDate, RunTime, FinancialYear, tcBendpcodefilter);

                            lnPlineno = 0;

                        }

                        llBottomconfirmation = false;

                        string objBenMac = string.Empty;

                        DateTime? vDateMac = null;
                        vDateMac = (objBenificiaryList[x].DTRANSACTIONDATE);
                        // The date is padded to 11 characters, which is 10 for dd-MM-yyyy plus one
                        // space.
                        objBenMac = vDateMac.Value.ToString("dd-MM-yyyy").Trim().PadRight(11);


                        objBenMac = objBenMac + objBenificiaryList[x].CISINCODE.Trim().PadRight(12).Substring(0, 12) + DELIMITER;
                        objBenMac = objBenMac + objBenificiaryList[x].CSCRIPCODE.Trim().PadRight(10).Substring(0, 10) + DELIMITER;
                        objBenMac = objBenMac + objBenificiaryList[x].CSCRIPNAME.Trim().PadRight(20).Substring(0, 20) + DELIMITER;
                        objBenMac = objBenMac + objBenificiaryList[x].CCLIENTCODE.Trim().PadRight(10).Substring(0, 10) + DELIMITER;
                        objBenMac = objBenMac + objBenificiaryList[x].CCLIENTNAME.Trim().PadRight(40).Substring(0, 40) + DELIMITER;

                        // "OBO" prints NBENQTY. Any other value, including the default empty
                        // string, prints NQUANTITY.
                        if (tcOptionType == "OBO")
                        {
                            // A zero quantity prints as ten blanks. Otherwise the number is
                            // grouped and right-aligned in 10 characters, so 1234567 prints as "
                            // 1,234,567", and 12345678901 prints as "12,345,678" because it is cut
                            // to its first 10 characters.
                            objBenMac = objBenMac + (objBenificiaryList[x].NBENQTY == 0
                                ? string.Empty.PadLeft(10).Substring(0, 10) + DELIMITER
                                : Convert.ToString(string.Format("{0:#,###,##0}", objBenificiaryList[x].NBENQTY)).Trim().PadLeft(10).Substring(0, 10) + DELIMITER);
                        }
                        else
                        {
                            objBenMac = objBenMac + (objBenificiaryList[x].NQUANTITY == 0
                                ? string.Empty.PadLeft(10).Substring(0, 10) + DELIMITER
                                : Convert.ToString(string.Format("{0:#,###,##0}", objBenificiaryList[x].NQUANTITY)).Trim().PadLeft(10).Substring(0, 10) + DELIMITER);
                        }
                        // The day count is right-aligned in 10 characters and ends the line.
                        objBenMac = objBenMac + Convert.ToString(objBenificiaryList[x].NNOOFDAYS).Trim().PadLeft(10).Substring(0, 10) + lcCrlf;

                        WritetoFile(lnSameLine, objBenMac);

                        lnPlineno += 1;
                        #endregion
                    }

                    // A 129-dash rule, matching the heading width, closes each beneficiary block.
                    WritetoFile(1, new string('-', 129) + lcCrlf);
                }

            }

            base.SW.Flush();
            base.SW.Close();
        }


        void PageBreakH()
        {
            GetPageBreak("", 129, true);

        }

        void PageHeaderH(string CompanyName, bool RunDate, bool RunTime, string FinancialYear, string tcBendpcodefilter)
        {
            if (RunDate.Equals(true))
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime.Equals(false))
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            lcReportnumber = "Report No: AGEING";

            lcReportHeading = "BENEFICIARY HOLDING - AGEING";

            lcDataHeading = "Shares Auto Dematerialised in the CM BSDA         ";
            lcDataHeading = lcDataHeading + "                                                                                     ";

            // The date line also carries a line break, the condensed-mode code and
            // tcSpecialmessage, so these print inside the heading.
            lcDateFrom = "Balance as on " + dtUptoDate.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + lcCrlf + lcCondensemode + tcSpecialmessage;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 129, true, true, false, false);
            // Counts the heading as 16 lines on the first page of each copy.
            lnPlineno = 16;

        }
    }
}
