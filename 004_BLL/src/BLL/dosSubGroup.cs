/*
 * Writes the sub group master table as a fixed-width text report through the DosPrinting base,
 * once for each requested copy. PrintBody drives the work: for each copy it resets the line and
 * page counters, prints the heading, and writes one padded line per DataRow plus optional address
 * lines. It starts a new page when the line counter reaches lnPgbreak. GetHeaderDetail and
 * GetLineSummary share those counters with PrintBody, and the output writer is flushed and closed
 * only after every copy is written.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace BLL
{
    public class dosSubGroup : DosPrinting
    {
        string tcUnderline = string.Empty;

        public dosSubGroup()
        {

        }

        public void PrintBody(DataTable loDataTable)
        {
            
            GetOptionSelect(false,"");
            // Runs tnTotcopies times; with zero or a negative count no copy is printed, but the
            // writer is still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                GetHeaderDetail(tcClientcode, tcClientName, tcBrCode);

                // If tnPageskip is 1 after the heading, the counters are reset, which discards the
                // 12 + lnExtraline that GetHeaderDetail set.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (DataRow loDataRow in loDataTable.Rows)
                {

                    // The check runs before a row is written, so a row followed by two address
                    // lines can end up to two lines past lnPgbreak.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetLineSummary(loDataRow["subg_code"].ToString(), loDataRow["subg_name"].ToString(), "");
                        lnPageno = lnPageno + 1;
                        GetHeaderDetail(loDataRow["subg_code"].ToString(), loDataRow["subg_name"].ToString(), "");
                    }

                    // Each column is padded and then cut to a fixed width. For example, the code
                    // "ABCDEFGHIJKL" becomes "ABCDEFGHIJ", and "A1" becomes "A1" plus eight
                    // spaces. A missing column becomes blanks of that width.
                    string lcPrintLine = loDataRow.Table.Columns.Contains("subg_code") ? loDataRow["subg_code"].ToString().Trim().PadRight(10).Substring(0,10) :lcSpaces.PadRight(10).Substring(0, 10);
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_grcode") ? loDataRow["subg_grcode"].ToString().Trim().PadRight(8).Substring(0,8) : lcSpaces.PadRight(8).Substring(0, 8));
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_name") ? loDataRow["subg_name"].ToString().Trim().PadRight(30).Substring(0, 30):lcSpaces.PadRight(30).Substring(0, 30));
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_city") ? loDataRow["subg_city"].ToString().Trim().PadRight(45).Substring(0, 45):lcSpaces.PadRight(45).Substring(0, 45));
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_zip") ? loDataRow["subg_zip"].ToString().Trim().PadRight(15).Substring(0, 15):lcSpaces.PadRight(15).Substring(0, 15));
                    // The telephone number is right-aligned with PadLeft, while the other fields
                    // are left-aligned.
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_telno") ? loDataRow["subg_telno"].ToString().Trim().PadLeft(13).Substring(0, 13) + lcSpaces : lcSpaces.PadLeft(13).Substring(0, 13));
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_fax") ? loDataRow["subg_fax"].ToString().Trim().PadRight(13).Substring(0, 13) + lcSpaces2 : lcSpaces.PadRight(20).Substring(0, 13));
                    lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_email") ? loDataRow["subg_email"].ToString().Trim().PadRight(15).Substring(0, 15):lcSpaces.PadRight(15).Substring(0, 15));
                    lcPrintLine = lcPrintLine + lcCrlf;

                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno++;

                    // An address line is written only when its value is not blank. The
                    // 48-character indent equals 10 + 8 + 30, so the address sits under the city
                    // column.
                    if (loDataRow.Table.Columns.Contains("subg_add1"))
                    {
                        if (!string.IsNullOrWhiteSpace(loDataRow["subg_add1"].ToString().Trim()))
                        {
                            lcPrintLine = lcSpaces.PadRight(48).Substring(0, 48);
                            lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_add1")? loDataRow["subg_add1"].ToString().Trim().PadRight(45).Substring(0, 45):lcSpaces.PadRight(45).Substring(0, 45));
                            lcPrintLine = lcPrintLine + lcCrlf;
                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno++;
                        }
                    }
                    if (loDataRow.Table.Columns.Contains("subg_add2"))
                    {
                        if (!string.IsNullOrWhiteSpace(loDataRow["subg_add2"].ToString().Trim()))
                        {
                            lcPrintLine = lcSpaces.PadRight(48).Substring(0, 48);
                            lcPrintLine = lcPrintLine + (loDataRow.Table.Columns.Contains("subg_add2")? loDataRow["subg_add2"].ToString().Trim().PadRight(45).Substring(0, 45):lcSpaces.PadRight(45).Substring(0, 45));
                            lcPrintLine = lcPrintLine + lcCrlf;
                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno++;
                        }
                    }
                }
                // The 150-dash rule matches the width passed to GetHeading and GetPageBreak.
                WritetoFile(1, new string('-', 150) + lcNewline);
                WritetoFile(1, lcInitstring1);
            }
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Prints the fixed report heading at width 150, adds a blank line from page 2 onward, and
        /// sets lnPlineno to 12 + lnExtraline. For example, with lnExtraline 2, body lines are
        /// counted from 14, and this is the count PrintBody compares with lnPgbreak.
        /// </summary>
        private void GetHeaderDetail(string pcClientCode,string pcClientName, string pcBrCode1)
        {
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;

            lcReportnumber = "Report No.LDSE-402 /1";
            lcReportHeading="SUB GROUP MASTER REPORT";
            lcDataHeading = "";
            lcDataHeading = lcDataHeading + "     ";
    
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);
      

            if (lnPageno >= 2)
            {
                lcPrintLine = "";
                WritetoFile(1, lcPrintLine);
            }

            lnPlineno = 12 + lnExtraline;
        }


        /// <summary>
        /// Builds a prefix of lcCpi12, lcCondensemode and lcSpaces and hands it to GetPageBreak at
        /// width 150 to end the current page before the next heading.
        /// </summary>
        private void GetLineSummary(string pcClientCode,string pcClientName,string pcBrCode1)
        {
            lcPrintLine = lcCpi12 + lcCondensemode + lcSpaces;
            GetPageBreak(lcPrintLine, 150, true);
        }
    }
}
