/*
 * Builds account opening letters as plain text and writes them through the output methods of the
 * DosPrinting base class. PrintBody takes the letter recipients from the first list. For each one
 * it pulls the rows with the same CLIENTCODE from the other five lists: the sixth gives the bank
 * details, the fifth the DP account details, and the second, third and fourth the three
 * transaction charge tables. The base class supplies the copy count, the page and line counters,
 * the page-break threshold and the writer SW, which PrintBody reads and updates. PrintHdr passes
 * all header and page handling to the base's GetPageBreak, and PrintBody calls GetOptionSelect
 * before writing anything and flushes and closes SW when it ends.
 */
using Model;
using System;
using System.Linq;
using System.Collections.Generic;

namespace BLL.DosReports
{
    /// <summary>
    /// Declares no fields of its own, so all state that PrintBody changes, such as the counters,
    /// the flags and the writer, lives in DosPrinting.
    /// </summary>
    public class dosAccountOpeningLetter : DosPrinting
    {

        /// <summary>
        /// Does nothing itself; output settings are fetched at the start of PrintBody through
        /// GetOptionSelect.
        /// </summary>
        public dosAccountOpeningLetter()
        {
        }


        /// <summary>
        /// Only entries in _listLetter1 produce letters, so a row in the other lists whose
        /// CLIENTCODE matches no entry there is never printed. A client listed twice in
        /// _listLetter1 gets two letters, each with all its matching rows repeated.
        /// </summary>
        public void PrintBody(List<modOpeningLetter> _listLetter1,
                               List<modOpeningLetter> _listLetter2,
                               List<modOpeningLetter> _listLetter3,
                               List<modOpeningLetter> _listLetter4,
                               List<modOpeningLetter> _listLetter5,
                               List<modOpeningLetter> _listLetter6,
                               string RunDate, string RunTime,
                               string CompanyName)
        {

            // Page numbering restarts at zero on every call, and GetOptionSelect runs before
            // tnTotcopies is first read by the loop below.
            lnPageno = 0;
            GetOptionSelect(false, "");


            // Each pass prints the whole set of letters again, so with tnTotcopies = 2 and three
            // clients in _listLetter1, six letters are written. A count of zero or less writes no
            // letters, but SW is still flushed and closed at the end.
            for (int i = 0; i <= (tnTotcopies - 1); i++)
            {

                // The line counter restarts at 10 on each copy, the same value set after a header
                // inside the letter loop.
                lnPlineno = 10;
                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }

                for (int j = 0; j < _listLetter1.Count; j++)
                {
                    // Cleared before each letter so that no value left by an earlier letter
                    // carries over.
                    llBottomconfirmation = false;

                    // Once the line count reaches the base's lnPgbreak threshold, a header is
                    // printed, the page number goes up by one and the count goes back to 10.
                    // Because each copy starts at 10, this fires on the first letter only if
                    // lnPgbreak is 10 or less.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintHdr();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 10;

                    }

                    // The date is taken when each letter is built, in day-month-year form, so
                    // letters printed across midnight can carry different dates.
                    DateTime LetterDate = DateTime.Now;
                    string   RunDate1   =    LetterDate.ToString("dd-MM-yyyy");

                    // The address and opening paragraph are built as one string joined with
                    // Environment.NewLine and written in a single WritetoFile call.
                    string lcData = "";                   
                    lcData = RunDate1 + System.Environment.NewLine;
                    lcData += _listLetter1[j].CLIENTNAME + System.Environment.NewLine;
                    lcData += _listLetter1[j].ADDRESS1 + ", " + _listLetter1[j].ADDRESS2+ System.Environment.NewLine;
                    lcData += _listLetter1[j].ADDRESS3 + ", " + _listLetter1[j].CITY + ", " + _listLetter1[j].PINCODE + ", " + _listLetter1[j].COUNTRY + System.Environment.NewLine;
                    lcData += System.Environment.NewLine;
                    lcData += "Subject: Confirmation of your account opening request and" + System.Environment.NewLine;
                    lcData += "          dispatch of Demat Account Kit." + System.Environment.NewLine;
                    lcData += System.Environment.NewLine;
                    lcData += "Dear " + _listLetter1[j].TERMINALCODE + System.Environment.NewLine;
                    lcData += ", " + _listLetter1[j].CLIENTCODE + "," + System.Environment.NewLine;
                    lcData += System.Environment.NewLine;
                    lcData += "With reference to your application for opening a Demat account" + System.Environment.NewLine;
                    lcData += "through our participant, " + CompanyName + "." + System.Environment.NewLine ;
                    lcData += System.Environment.NewLine;                    
                    lcData += "We would like to inform you that your Demat account has been " + System.Environment.NewLine;
                    lcData += "opened with CDSL." + System.Environment.NewLine;
                   

                    WritetoFile(lnSameLine, lcData);
                    // A header follows straight after the opening block, and the line counter is
                    // set to 0 here rather than to the 10 used after the other headers.
                    PrintHdr();
                    lnPlineno = 0;

                    lcData = "Account holder name: " + _listLetter1[j].CLIENTNAME + "" + System.Environment.NewLine;
                    lcData += _listLetter1[j].ADDRESS1 + ", " + _listLetter1[j].ADDRESS2 + System.Environment.NewLine; 
                    lcData += "" + _listLetter1[j].ADDRESS3 + ", " + _listLetter1[j].CITY + ", " + _listLetter1[j].PINCODE + ", " + _listLetter1[j].COUNTRY + System.Environment.NewLine;
                    WritetoFile(lnSameLine, lcData);


                    lcData = "Terminal_Code Client_Code" + System.Environment.NewLine;
                    lcData += _listLetter1[j].TERMINALCODE + " " + _listLetter1[j].CLIENTCODE + System.Environment.NewLine;

                    WritetoFile(lnSameLine, lcData);

                    // PrintLeftPad adds no newline, so each pad indents whatever text comes after
                    // it. The trailing pad in this block therefore indents the first text of the
                    // next write.
                    lcData = PrintLeftPad();
                    lcData += "                     Bank Details - Settlement Purpose" + System.Environment.NewLine;
                    lcData += PrintLeftPad();

                    WritetoFile(lnSameLine, lcData);

                    // Only rows of _listLetter6 with this letter's CLIENTCODE are printed; a
                    // client with no such rows gets the section title and no rows.
                    var qryParticipantValues = _listLetter6.Where(item => item.CLIENTCODE.Equals(_listLetter1[j].CLIENTCODE)).ToList();
                    if (qryParticipantValues.Count > 0)
                    {

                        foreach (Model.modOpeningLetter eachObj in qryParticipantValues)
                        {

                            // A present value is padded to 20 characters, and a null or blank
                            // value becomes 20 spaces, which keeps the later columns in line.
                            // PadRight never shortens, so a 24-character bank name takes 24
                            // characters and pushes the next columns to the right.
                            lcData = string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CBANKNAME)) ? "".PadRight(20) : eachObj.CBANKNAME.PadRight(20);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CBANKACCOUNTNUMBER)) ? "".PadRight(20) : Convert.ToString(eachObj.CBANKACCOUNTNUMBER).PadRight(20);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CBANKACCOUNTTYPE)) ? "".PadRight(20) : eachObj.CBANKACCOUNTTYPE + System.Environment.NewLine;
                            WritetoFile(lnSameLine, lcData);
                        }
                    }

                  


                    // A blank line separates this section from the next one.
                    WritetoFile(lnSameLine, System.Environment.NewLine);


                    // The column heading runs over two lines, and the second line is indented with
                    // spaces so it sits under the first.
                    lcData = "                    Client DP Account Details" + System.Environment.NewLine;
                    lcData += PrintLeftPad();
                    lcData += "DP ID              DP Beneficiary Account No." + System.Environment.NewLine;
                    lcData += "                   Account Holder Name       POA Given   " + System.Environment.NewLine;
                    lcData += PrintLeftPad();

                    WritetoFile(lnSameLine, lcData);

                    // The rows come from _listLetter5, but the holder name printed in each row is
                    // taken from this letter's own _listLetter1 entry, not from the matched row.
                    var qryDPClientValues = _listLetter5.Where(item => item.CLIENTCODE.Equals(_listLetter1[j].CLIENTCODE)).ToList();
                    if (qryDPClientValues.Count > 0)
                    {

                        foreach (Model.modOpeningLetter eachObj in qryDPClientValues)
                        {
                            // Present values are padded to 20, 20, 10 and 30 characters for DP ID,
                            // beneficiary name, DP code and client name, and the POA value closes
                            // the line.
                            lcData = string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CDPID)) ? "".PadRight(20) : eachObj.CDPID.PadRight(20);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CBENEFICIARYACCTNAME)) ? "".PadRight(20) : eachObj.CBENEFICIARYACCTNAME.PadRight(20);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CDPCODE)) ? "".PadRight(20) : eachObj.CDPCODE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(_listLetter1[j].CLIENTNAME)) ? "".PadRight(20) : _listLetter1[j].CLIENTNAME.PadRight(30);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.CPOAGIVEN)) ? "".PadRight(20) : eachObj.CPOAGIVEN + System.Environment.NewLine;

                            WritetoFile(lnSameLine, lcData);

                        }
                    }



                    WritetoFile(lnSameLine, System.Environment.NewLine);

                    // A row of asterisks starts the block of charge tables.
                    lcData = "******************************************************" + System.Environment.NewLine;
                    lcData += "            Transaction Charges Benefit securities" + System.Environment.NewLine;
                    lcData += PrintLeftPad();
                    lcData += "Settlement |Debt SL No. | Debt EL No. | Debt BSE Rate | Debt BSE Rs.|" + System.Environment.NewLine;
                    lcData += "           |NSE Sq.Off  | NSE Off-Mkt | NSE Sq.Off    | NSE Occ. Rate | NSE Occurredln. Rs." + System.Environment.NewLine;
                    lcData += PrintLeftPad();

                    WritetoFile(lnSameLine, lcData);

                    // Rows of _listLetter2 fill the first charge table. Each row holds ten fields
                    // of 10 characters, so a row of short values is 100 characters before its
                    // newline.
                    var qryMasterValues = _listLetter2.Where(item => item.CLIENTCODE.Equals(_listLetter1[j].CLIENTCODE)).ToList();
                    if (qryMasterValues.Count > 0)
                    {

                        foreach (Model.modOpeningLetter eachObj in qryMasterValues)
                        {
                            lcData = string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NSTARTRS)) ? "".PadRight(10) : eachObj.NSTARTRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NENDRS)) ? "".PadRight(10) : eachObj.NENDRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NBROKRATE)) ? "".PadRight(10) : eachObj.NBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NBROKRS)) ? "".PadRight(10) : eachObj.NBROKRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDSQOFFBROKRATE)) ? "".PadRight(10) : eachObj.NDSQOFFBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDSQRS)) ? "".PadRight(10) : eachObj.NDSQRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NVSQUARE)) ? "".PadRight(10) : eachObj.NVSQUARE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NVSQRS)) ? "".PadRight(10) : eachObj.NVSQRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDBROKRATE)) ? "".PadRight(10) : eachObj.NDBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDBROKRS)) ? "".PadRight(10) : eachObj.NDBROKRS.PadRight(10);
                            // No field adds a newline, so the row ends with one here.
                            lcData += "" + System.Environment.NewLine;

                            WritetoFile(lnSameLine, lcData);
                        }
                    }

                    // A blank line comes between the first and second charge tables.
                    WritetoFile(lnSameLine, "" + System.Environment.NewLine);

                    lcData = "       Transaction Charges Trust securities" + System.Environment.NewLine;
                    lcData += PrintLeftPad();
                    lcData += "Settlement | Debt SL No.| Debt EL No. | Debt BSE Rate | Debt BSE Rs.|" + System.Environment.NewLine;
                    lcData += "| MCX Nrm. No. | MCX Deriv. No. | MCX Nrm Amt. | MCX Deriv Amt." + System.Environment.NewLine;
                    lcData += PrintLeftPad();

                    WritetoFile(lnSameLine, lcData);

                    // Rows of _listLetter3 print six fields, leaving out NDSQOFFBROKRATE, NDSQRS,
                    // NVSQUARE and NVSQRS, which the other two tables include.
                    var qryTrustMasterValues = _listLetter3.Where(item => item.CLIENTCODE.Equals(_listLetter1[j].CLIENTCODE)).ToList();
                    if (qryTrustMasterValues.Count > 0)
                    {

                        foreach (Model.modOpeningLetter eachObj in qryTrustMasterValues)
                        {

                            lcData = string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NSTARTRS)) ? "".PadRight(10) : eachObj.NSTARTRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NENDRS)) ? "".PadRight(10) : eachObj.NENDRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NBROKRATE)) ? "".PadRight(10) : eachObj.NBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NBROKRS)) ? "".PadRight(10) : eachObj.NBROKRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDBROKRATE)) ? "".PadRight(10) : eachObj.NDBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDBROKRS)) ? "".PadRight(10) : eachObj.NDBROKRS.PadRight(10);
                            lcData += "" + System.Environment.NewLine;

                            WritetoFile(lnSameLine, lcData);
                        }
                    }
                    WritetoFile(lnSameLine, "" + System.Environment.NewLine);

                    lcData = "        Transaction Charges Mutual Funds,MF series" + System.Environment.NewLine;
                    lcData += PrintLeftPad();
                    lcData += "Settlement |Debt SL No. | Debt EL No. | Debt BSE Rate | Debt BSE Rs.|" + System.Environment.NewLine;
                    lcData += "           |NSE Sq.Off  | NSE Off-Mkt | NSE Sq.Off    | NSE Occ. Rate | NSE Occurredln. Rs." + System.Environment.NewLine;
                    lcData += PrintLeftPad();

                    WritetoFile(lnSameLine, lcData);

                    // Rows of _listLetter4 use the same ten-field layout as the first table built
                    // from _listLetter2.
                    var qryMFMasterValues = _listLetter4.Where(item => item.CLIENTCODE.Equals(_listLetter1[j].CLIENTCODE)).ToList();
                    if (qryMFMasterValues.Count > 0)
                    {

                        foreach (Model.modOpeningLetter eachObj in qryMFMasterValues)
                        {

                            lcData = string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NSTARTRS)) ? "".PadRight(10) : eachObj.NSTARTRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NENDRS)) ? "".PadRight(10) : eachObj.NENDRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NBROKRATE)) ? "".PadRight(10) : eachObj.NBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NBROKRS)) ? "".PadRight(10) : eachObj.NBROKRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDSQOFFBROKRATE)) ? "".PadRight(10) : eachObj.NDSQOFFBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDSQRS)) ? "".PadRight(10) : eachObj.NDSQRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NVSQUARE)) ? "".PadRight(10) : eachObj.NVSQUARE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NVSQRS)) ? "".PadRight(10) : eachObj.NVSQRS.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDBROKRATE)) ? "".PadRight(10) : eachObj.NDBROKRATE.PadRight(10);
                            lcData += string.IsNullOrWhiteSpace(Convert.ToString(eachObj.NDBROKRS)) ? "".PadRight(10) : eachObj.NDBROKRS.PadRight(10);
                            lcData += "" + System.Environment.NewLine;

                            WritetoFile(lnSameLine, lcData);
                        }
                    }
                    WritetoFile(lnSameLine, "" + System.Environment.NewLine);

                    // Each letter ends with a call to PrintHdr, so the next letter, or the next
                    // copy, follows after it.
                    PrintHdr();
                }
            }

            // SW is flushed and closed once, after every copy has been written, so PrintBody ends
            // the output and nothing should write through SW once it returns.
            SW.Flush();
            SW.Close();

        }


        /// <summary>
        /// Returns the same fixed run of spaces each time, with no newline, for use as an indent in
        /// the section headings.
        /// </summary>
        string PrintLeftPad()
        {
            string lcData = "                                    ";
            return lcData;
        }

        /// <summary>
        /// Every header in this class goes through this one call with the same arguments, so what
        /// is printed and how the page moves is decided only by the base's GetPageBreak.
        /// </summary>
        void PrintHdr()
        {
            GetPageBreak("", 151, true);
        }


    }
}
