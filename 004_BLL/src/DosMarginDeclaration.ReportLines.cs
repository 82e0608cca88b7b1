/*
 * Writes pieces of a fixed-width printed margin declaration report: a heading built from the
 * transaction date and company details, a column header plus one concatenated line of client rows
 * from the second table of ResultDataSet, footer legends, a page break and an end-of-report
 * marker. Output goes through WritetoFile, GetHeading and GetPageBreak, with lcCondensemode, and
 * lcCpi12 for the end marker, prefixed to the text. CompanyCode serves as the text buffer for the
 * detail and end-marker lines. lnPlineno, the running line count, is advanced by the heading and
 * end-marker writers. Two helpers return masked forms of identifiers and account codes.
 */
using AldeRia.BLL;
using System;
using System.Data;

public partial class DosMarginDeclaration
{
    public partial class Ledger : DosPrinting
    {
        private void WriteReportHeader()
        {
            // lcCompanyDetails is pipe-separated, and fields 3, 4 and 18 are read below, so it
            // must hold at least 19 fields or indexing throws IndexOutOfRangeException;
            // StringSplitOptions.None keeps empty fields so positions do not shift.
            string[] compDet = lcCompanyDetails.Split(new string[] { "|" }, StringSplitOptions.None);
            lcReportHeading = "MARGIN DECLARATION  DATE: " + tdTransactionDate.ToString("dd/MM/yyyy");

            // A carriage return (char 13) is embedded between the company address part and the
            // correspondence address part of the heading text.
            lcDataHeading = lcCondensemode + "Company : " +CurrUserObj.CompanyAddress1.Trim() +" "+ CurrUserObj.CompanyAddress2.Trim() + ((char)13) + " CORR ADDRESS : " + CurrUserObj.CorrAddres1.Trim() +" " +CurrUserObj.CorrAddres1.Trim()  + "  TEL : " + compDet[4] + "  FAX : " + compDet[3] + "   E-MAIL  : " + compDet[18]; 
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 90, false, false, false, false);

            // Moves the running line counter on by lnExtraline so later writes count the extra
            // heading lines.
            lnPlineno = lnPlineno + lnExtraline;
        }


        private void WriteDetailLines()
        {
            WritetoFile(1, lcCondensemode + "CLIENT  CODE         CLIENT   NAME                      I SETUP%   C SETUP%  E   P   X   R");

            // Rows of the second table (index 1) are all appended to CompanyCode, on top of
            // whatever it already holds, and written once after the loop, so every client goes out
            // in a single WritetoFile call.
            foreach (DataRow row in ResultDataSet.Tables[1].Rows)
            {
                // Each field is made exactly N characters wide by PadRight(N) then Substring(0,
                // N): shorter values are padded and longer ones cut, e.g. a 25-character name
                // keeps its first 20. Convert.ToString turns DBNull into an empty string, which
                // pads to blanks, and the trailing five spaces separate one row from the next.
                CompanyCode = CompanyCode + lcCondensemode +
                              Convert.ToString(row["SETUP_PERC"]).Trim().Trim().PadRight(4).Substring(0, 4) + " " +
                              Convert.ToString(row["LD_CLNT_CDE"]).Trim().Trim().PadRight(15).Substring(0, 15) + " " +
                              Convert.ToString(row["LD_CLNT_NAME"]).Trim().PadRight(20).Substring(0, 20) + " " +
                              Convert.ToString(row["WDV"]).Trim().PadRight(20).Substring(0, 20) + " " +
                              Convert.ToString(row["ADDITIONALMARGIN"]).Trim().PadRight(20).Substring(0, 20) + "     ";
            }
            WritetoFile(lnSameLine, CompanyCode);
        }

        /// <summary>
        /// Returns "# " plus the first two characters (only when the trimmed code is longer than
        /// 2), one star per character of a middle slice of length-3 (only when longer than 5) and
        /// the last three characters (only when longer than 3). E.g. "ABCDEFG" gives "# AB****EFG";
        /// an empty or blank code gives "# ".
        /// </summary>
        private string MaskIdentifier(string lccode)
        {
            if (lccode.Trim().Length > 0)
            {
                string acc = lccode.Trim();
                string lcfirstfiveChars = acc.Length > 2 ? acc.Substring(0, 2) : "";
                string lclastfiveChars = acc.Length > 3 ? acc.Substring(acc.Length - 3, 3) : "";
                string lcmiddleChars = acc.Length > 5 ? acc.Substring(2, acc.Length - 3) : "";

                // The assignment to lccode changes only the local parameter; the caller sees just
                // the returned value.
                return lccode = "# " + lcfirstfiveChars + new string('*', lcmiddleChars.Length) + lclastfiveChars;
            }
            return "# ";
        }

        /// <summary>
        /// Masks the text before the first hyphen and keeps the rest; an empty input, or one with
        /// no hyphen, comes back as thirteen '#' characters.
        /// </summary>
        private string MaskAccountCode(string accNumber)
        {
            if (accNumber.Length > 0)
            {
                // Everything from the first space onward is dropped before the hyphen search, e.g.
                // "ABCDEF-99 X" becomes "ABCDEF-99".
                if (!(accNumber.IndexOf(" ") == -1))
                {
                    accNumber = accNumber.Substring(0, accNumber.IndexOf(" "));
                }
                // IndexOf returns -1 when there is no hyphen, so index becomes 0 and the masking
                // branch is skipped.
                int index = accNumber.IndexOf("-") + 1;
                if (index > 0)
                {
                    // partAfterHyphen holds the text before the hyphen and partBeforeHyphen
                    // everything after it, including any further hyphens.
                    string partAfterHyphen = accNumber.Substring(0, index - 1);
                    string partBeforeHyphen = accNumber.Substring(index);
                    int len = partAfterHyphen.Length;
                    // Prefixes of one or two characters come back unmasked (space-trimmed). A
                    // leading hyphen gives len 0, which reaches Substring(0, 2) on an empty string
                    // and throws ArgumentOutOfRangeException.
                    if (len == 1 || len == 2)
                    {
                        return accNumber;
                    }
                    if (!IsOdd(len))
                    {
                        if (len == 4)
                        {
                            // Four characters keep the first and last: "1234" becomes "1**4".
                            partAfterHyphen = partAfterHyphen.Substring(0, 1) + "**" + partAfterHyphen.Substring(partAfterHyphen.Length - 1, 1);
                        }
                        else
                        {
                            // Even lengths of 6 or more keep two at each end: "123456" becomes
                            // "12**56".
                            partAfterHyphen = partAfterHyphen.Substring(0, 2) + new string('*', partAfterHyphen.Length - 4) + partAfterHyphen.Substring(partAfterHyphen.Length - 2, 2);
                        }

                    }
                    else
                    {
                        if (len == 3)
                        {
                            // "123" becomes "1*3".
                            partAfterHyphen = partAfterHyphen.Substring(0, 1) + "*" + partAfterHyphen.Substring(partAfterHyphen.Length - 1, 1);
                        }
                        else if (len == 5)
                        {
                            // Five characters keep one at the start and two at the end: "12345"
                            // becomes "1**45".
                            partAfterHyphen = partAfterHyphen.Substring(0, 1) + "**" + partAfterHyphen.Substring(partAfterHyphen.Length - 2, 2);

                        }
                        else
                        {
                            // Odd lengths of 7 or more keep two at each end: "1234567" becomes
                            // "12***67".
                            partAfterHyphen = partAfterHyphen.Substring(0, 2) + new string('*', partAfterHyphen.Length - 4) + partAfterHyphen.Substring(partAfterHyphen.Length - 2, 2);
                        }
                    }
                    // Rejoins the masked prefix with the hyphen and the rest, e.g. "ABCDEF-99"
                    // becomes "AB**EF-99".
                    return partAfterHyphen + "-" + partBeforeHyphen;
                }
            }
            return "#############";
        }

        /// <summary>
        /// The C# remainder keeps the sign of value, so a negative odd number gives -1; comparing
        /// with != 0 still reports it as odd.
        /// </summary>
        private static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// The letters explained here match the E, P and X column headings written by
        /// WriteDetailLines.
        /// </summary>
        private void WriteFooterNotes()
        {
            WritetoFile(1, "***************************************************************************************************************");
            WritetoFile(1, "E : No Exchange");
            WritetoFile(1, "P : No Physical/General Posting");
            WritetoFile(1, "X : No OTCs");
        }
        private void WritePageBreak()
        {
            // lcPrintLine is reset so GetPageBreak receives an empty string rather than leftover
            // text from earlier writes.
            lcPrintLine = string.Empty;
            GetPageBreak(lcPrintLine, 90, false);
        }
        /// <summary>
        /// For downvalue 2 through 8 writes the same end-of-report marker followed by trailing
        /// spaces; any other value writes nothing. Values 2, 3 and 6 append 64 more spaces and 4
        /// and 5 append 65, both advancing lnPlineno by 6; 7 and 8 leave out the 20- or 21-space
        /// piece, append 44 and advance it by 5.
        /// </summary>
        private void WritePrinterModeCodes(int downvalue)
        {

            if (downvalue == 2)
            {
                // CompanyCode is reassigned here rather than appended to, so text left from the
                // detail rows is discarded.
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "                    ";
                CompanyCode = CompanyCode + "      ";                lnPlineno = lnPlineno + 6;
                WritetoFile(lnSameLine, CompanyCode);
            }
            else if (downvalue == 3)
            {
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "                    ";
                CompanyCode = CompanyCode + "      ";
                lnPlineno = lnPlineno + 6;
                WritetoFile(lnSameLine, CompanyCode);
            }
            else if (downvalue == 4)
            {
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "                     ";
                CompanyCode = CompanyCode + "      ";
                lnPlineno = lnPlineno + 6;
                WritetoFile(lnSameLine, CompanyCode);
            }
            else if (downvalue == 5)
            {
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "                     ";
                CompanyCode = CompanyCode + "      ";
                lnPlineno = lnPlineno + 6;
                WritetoFile(lnSameLine, CompanyCode);
            }
            else if (downvalue == 6)
            {
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "                    ";
                CompanyCode = CompanyCode + "      ";
                lnPlineno = lnPlineno + 6;
                WritetoFile(lnSameLine, CompanyCode);
            }
            else if (downvalue == 7)
            {
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "      ";
                // This branch advances the line counter by 5 rather than 6.
                lnPlineno = lnPlineno + 5;
                WritetoFile(lnSameLine, CompanyCode);
            }
            else if (downvalue == 8)
            {
                CompanyCode = lcCpi12 + lcCondensemode + "            *** END OF LEDGER REPORT  ";
                CompanyCode = CompanyCode + "               ";
                CompanyCode = CompanyCode + "      ";
                CompanyCode = CompanyCode + "                 ";
                CompanyCode = CompanyCode + "      ";
                lnPlineno = lnPlineno + 5;
                WritetoFile(lnSameLine, CompanyCode);
            }
        }
    }
}
