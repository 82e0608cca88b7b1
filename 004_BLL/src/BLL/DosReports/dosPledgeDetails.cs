/*
 * Writes a fixed-width text report of pledge rows from a DataTable through the DosPrinting base,
 * grouping them under bold branch/party lines. Ledger.PrintBody drives the output: for each copy
 * it prints a heading, then writes rows, calling Footer and PrintHeading again whenever the line
 * counter reaches the page length. Page state sits in inherited fields (line counter, page number,
 * page break), and PrintHeading sets the line counter to 15 after each heading. PrintBody flushes
 * and closes the writer SW at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace BLL.DosReports
{
    /// <summary>
    /// Has no members of its own; the report logic lives in the nested Ledger class.
    /// </summary>
    public class dosPledgeDetails : DosPrinting
    {
        public dosPledgeDetails()
        {

        }

        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Printed as the first date of the heading's FROM/TO range, before tdMarketdate, so it
            /// must be set before PrintBody runs.
            /// </summary>
            public DateTime dtUptoDate;
            /// <summary>
            /// Stays false after the first group line and is not reset between copies, so later
            /// copies also count an extra line before their first group.
            /// </summary>
            private bool lbStart = true;

            public Ledger()
            {

            }

            /// <summary>
            /// Expects the columns read below to exist in every row; the two weight columns must
            /// convert to double.
            /// </summary>
            public void PrintBody(DataTable loDataTable)
            {


                GetOptionSelect(false, "");
                // One page holds tnPagelength lines, counting the 15 that PrintHeading reserves.
                lnPgbreak = tnPagelength;
                // Runs tnTotcopies times, and each copy restarts at page 1 with a fresh heading;
                // zero copies writes no body.
                for (int liCopyIndex = 0; liCopyIndex <= tnTotcopies - 1; liCopyIndex++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    PrintHeading(tcClientcode, tcClientName, tcBrCode);
                    var lcBclientCode = string.Empty;
                    var lcBrclient = string.Empty;
                    foreach (DataRow dr in loDataTable.Rows)
                    {

                        // When tnPageskip is 1, line and page counters restart before every row.
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }

                        llBottomconfirmation = false;
                        // A full page gets a closing rule, then a fresh heading with the page
                        // number one higher.
                        if (lnPlineno >= lnPgbreak)
                        {
                            Footer(dr["cClientCode"].ToString(), dr["cClientname"].ToString(), string.Empty);
                            lnPageno = lnPageno + 1;
                            PrintHeading(dr["cClientCode"].ToString(), dr["cClientname"].ToString(), string.Empty);
                        }

                        // The group key is "branch|party", and both branches of the condition
                        // build the same key. A trimmed branch code shorter than two characters
                        // simply does not match the "SB" prefix.
                        string brclient = (dr["Brcode"].ToString().Trim().StartsWith("SB", StringComparison.Ordinal)) ? dr["Brcode"].ToString().Trim() + "|" + dr["cParty"].ToString().Trim() : dr["Brcode"].ToString().Trim() + "|" + dr["cParty"].ToString().Trim();





                        // Rows must arrive sorted by branch and party: each change of key prints a
                        // new group line, so a key that comes back later is printed twice.
                        if (lcBrclient != brclient)
                        {
                            lcBrclient = brclient;
                            string t1 = (lbStart == false) ? "" : string.Empty;
                            // After the first group line, one extra line is counted ahead of each
                            // new group header.
                            if (lbStart == false)
                            {
                                lnPlineno += 1;
                            }
                            t1 = t1 + Bold_On + "Branch/Party: " + lcBrclient + Bold_Off + "";
                            lbStart = false;
                            WritetoFile(lnSameLine, t1);
                            lnPlineno += 1;
                        }

                        // Each cell is padded then cut to an exact width, so columns line up and
                        // long values are truncated. For example, crop code "MZ" becomes "MZ" plus
                        // 10 spaces, and a weight of 12.5 becomes "12.500" right-aligned in 14
                        // characters.
                        string Msg = dr["cCropsCode"].ToString().Trim().PadRight(12).Substring(0, 12) + "|" +
                            dr["cVarietycode"].ToString().Trim().PadRight(10).Substring(0, 10) + "|" +
                            dr["Varietyname"].ToString().Trim().PadRight(20).Substring(0, 20) + "|" +
                            dr["cClientCode"].ToString().Trim().PadRight(10).Substring(0, 10) + "|" +
                            dr["cClientname"].ToString().Trim().PadRight(30).Substring(0, 30) + "|" +
                            dr["cIdnum"].ToString().Trim().PadRight(11).Substring(0, 11) + "|" +
                            dr["cMemberno"].ToString().Trim().PadRight(11).Substring(0, 11) + "|" +
                            dr["nTotpurchase"].ToString().Trim().PadLeft(12).Substring(0, 12) + "|" +
                            dr["pledgeValue"].ToString().Trim().PadLeft(12).Substring(0, 12) + "|" +
                            dr["nbalancedue"].ToString().Trim().PadLeft(12).Substring(0, 12) + "|" +
                            Convert.ToDouble(dr["ntotalwgt"]).ToString("0.000", CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14) + "|" +
                            Convert.ToDouble(dr["nBalwgt"]).ToString("0.000", CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14) + "";

                        WritetoFile(lnSameLine, Msg);
                        lnPlineno = lnPlineno + 1;
                        lcBclientCode = dr["cVarietycode"].ToString();



                    }

                    // A 179-dash rule matches the width passed to GetHeading.
                    WritetoFile(1, new string('-', 179) + "|");
                    WritetoFile(1, lcInitstring1);

                }
                // Closing SW here means output for this writer ends with this call.
                SW.Flush();
                SW.Close();
            }


            private void PrintHeading(string cClientcode, string cClientName, string cBrCode)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                string cbranch = string.Empty;
                int lcpad = 3;
                // The replacement is stored in the field itself, so later headings take the else
                // branch.
                if (tcBranchcode == string.Empty)
                    tcBranchcode = "All Branches";
                else
                {
                    var branchList = tcBranchcode.Split(',');

                    List<string> lstBranchname = new List<string>(branchList);


                    if (lstBranchname.Count > 2)
                    {
                        cbranch = branchList[0] + ", " + branchList[1] + ", " + branchList[2] + " And more...";
                    }
                    else
                    {
                        cbranch = tcBranchcode;
                    }
                }
                lcReportnumber = "";
                lcReportHeading = gcFirmname;

                lcReportHeading = " FOR THE YEAR " + gcFinancialyear + "/";
                // Both dates use the invariant culture, so the text stays dd/MM/yyyy under any
                // regional settings.
                lcReportHeading = lcReportHeading + " PLEDGE VALUES :  FROM " + dtUptoDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " TO " + tdMarketdate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                lcDataHeading = "Party   Branchcode|BrDesc ";
                lcDataHeading = lcDataHeading + "    Cropcode   Varcode   Variety Name            ID.No.       Mem.No.         Purchases      Sale Rep.      Balance        Weight(KG)       Balance(KG)";



                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 179, false, true, false, false);
                // The heading's lines plus the padding of 3 count as used lines on the new page.
                lnPlineno = 12 + lcpad;
            }


            /// <summary>
            /// The client and branch arguments are not printed; only the closing rule is written.
            /// </summary>
            private void Footer(string cClientcode, string cClientName, string cBrCode)
            {


                WritetoFile(1, new string('-', 179) + "|");

            }


        }
    }
}
