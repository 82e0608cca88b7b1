/*
 * Prints the ELTALIO activation details report, writing a multi-line block of labelled fields for
 * each DataRow, once per requested copy. Ledger.PrintBody prefixes every block and the heading
 * title with the print codes lcCpi12 and lcCondensemode. It fills each block from fixed column
 * names of the row and ends each copy with a dashed rule, a form feed and lcPrintLine.
 * Ledgerheading sets the report number and title and resets the line counter to the heading
 * height. LedPageBreak ends a page through GetPageBreak at width 115. Every column read here must
 * exist in the table, since the DataRow indexer throws for an unknown name.
 */
using System;
using System.Data;
using Model;
namespace BLL
{
    /// <summary>
    /// Groups the print writer for the ELTALIO activation details report; the nested Ledger class does
    /// the actual output.
    /// </summary>
    internal class dosELTALIOTerminalActive
    {
        /// <summary>
        /// Prints one block of ELTALIO activation details per data row, using the page counters and
        /// print codes inherited from DosPrinting.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// User handed to GetRundate before printing.
            /// </summary>
            private Model.modUser CurrUserObj { get; set; }
            public Ledger(Model.modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
            }

            public void PrintBody(DataTable loDataTable)
            {
                // Options and run date are read once, and each copy then starts again at page 1
                // with its own heading.
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    Ledgerheading();
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    foreach (DataRow loDatarow in loDataTable.Rows)
                    {
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        llBottomconfirmation = false;
                        // The counter grows by one per record block, not per printed line, so this
                        // test limits the number of blocks on a page. With lnPgbreak 60 and
                        // lnExtraline 0, a page holds 60 - 12 = 48 blocks before a break.
                        if (lnPlineno >= lnPgbreak)
                        {
                            LedPageBreak();
                            lnPageno += 1;
                            Ledgerheading();
                        }
                        string vmarkesegment;
                        // Only the code "F" prints as Futures; any other value, an empty one
                        // included, prints as Capital.
                        if (loDatarow["CMARKETSEGMENT"].ToString() == "F")
                        {
                            vmarkesegment = "Futures";
                        }
                        else
                        {
                            vmarkesegment = "Capital";
                        }
                        // Each block opens with the print codes and closes with a row of asterisks
                        // and a spacer line. City, pincode, telephone and similar first values on
                        // a line are padded so that the next label starts at a fixed position.
                        // DDATEOFBIRTH and DCTCLIDALLOTEMENTDATE must hold dates, because
                        // Convert.ToDateTime throws on DBNull.
                        string lcstr = lcCpi12 + lcCondensemode + "Market Segment" + "      : " + vmarkesegment.ToString().Trim() + "\r\n" + "VSAT Leased Line ID" + " : " + loDatarow["CVSATLEASEDLINEID"].ToString().Trim() + "\r\n" + "Used Id             : " + loDatarow["CUSERID"].ToString().Trim() + "\r\n" + "Address             : " + loDatarow["CCTCLADDRESS1"].ToString().Trim() + " " + loDatarow["CCTCLADDRESS2"].ToString().Trim() + "\r\n" + "                    : " + loDatarow["CCTCLADDRESS3"].ToString().Trim() + "\r\n" + "City                : " + loDatarow["CCTCLCITY"].ToString().Trim().PadRight(20) + "Pincode             :" + loDatarow["NCTCLPINCODE"].ToString().Trim().PadRight(22) + "State               :" + loDatarow["CSTATE"].ToString().Trim() + "\r\n" + "Telephone No. (1)   : " + loDatarow["CTELEPHONENO1"].ToString().Trim().PadRight(20) + "Fax #               :" + loDatarow["CFAXNUMBER"].ToString().Trim().PadRight(22) + "Email ID            :" + loDatarow["CEMAILID"].ToString().Trim() + "\r\n" + "Contact Person      : " + loDatarow["CCONTACTPERSON"].ToString().Trim() + "\r\n" + "Designation         : " + loDatarow["CDESIGNATION"].ToString().Trim().PadRight(30) + "Connectivity Mode   :" + loDatarow["CCONNECTIVITYMODE"].ToString().Trim() + "\r\n" + "Approved Person     : " + loDatarow["CAPPROVEDPERSONUSINGCTCL"].ToString().Trim() + "\r\n" + "Father Name         : " + loDatarow["CFATHERNAME"].ToString().Trim() + "\r\n" + "Date of Birth       : " + Convert.ToDateTime(loDatarow["DDATEOFBIRTH"]).ToString("dd/MM/yyyy") + "\r\n" +
                              "Residential Address :" + "                                                                                            " + "\r\n" +
                                      "---------------------" + "                                                                                           " + "\r\n" +
                                      "                    : " + loDatarow["CRESIDENTIALADDRESS1"].ToString().Trim() + " " + loDatarow["CRESIDENTIALADDRESS2"].ToString().Trim() + "\r\n" + "                    : " + loDatarow["CRESIDENTIALADDRESS3"].ToString().Trim() + " " + loDatarow["CRESIDENTIALADDRESS4"].ToString().Trim() + "\r\n" + "           Pincode  : " + loDatarow["NRESIDENTIALPINCODE"].ToString().Trim() + "\r\n" +
                              "Permanent Address   : " + " " + "\r\n" +
                              "---------------------- " + "\r\n" +
                              "                    : " + loDatarow["CPERMANENTADDRESS1"].ToString().Trim() + " " + loDatarow["CPERMANENTADDRESS2"].ToString().Trim() + "\r\n" + "                    : " + loDatarow["CPERMANENTADDRESS1"].ToString().Trim() + " " + loDatarow["CPERMANENTADDRESS4"].ToString().Trim() + "\r\n" + "           Pincode  : " + loDatarow["NPERMANENTPINCODE"].ToString().Trim() + "\r\n" + "Trading Member Rl   : " + loDatarow["CTRADINGMEMBERRELATION"].ToString().Trim() + "\r\n" + "ELTALIO Id # Alloted   : " + loDatarow["CCTCLIDNOALLOTED"].ToString().Trim().PadRight(26) + " " + "ELTALIO Id Allotment Date :  " + Convert.ToDateTime(loDatarow["DCTCLIDALLOTEMENTDATE"]).ToString("dd/MM/yyyy").Trim() + "\r\n" + "Nature of Payment   : " + loDatarow["CNATUREOFPAYMENT"].ToString().Trim().PadRight(26) + " " + "Eltalio Id Status         :  " + loDatarow["CCTCLIDSTATUS"].ToString().Trim() + "\r\n" + "****************************************************************************************************************************" + "\r\n" + "     " + "\r\n";
                        WritetoFile(lnSameLine, lcstr);
                        lnPlineno += 1;
                    }
                    // The rule is 115 dashes wide, matching the width passed to GetHeading and
                    // GetPageBreak. After the form feed, lcPrintLine is written unchanged; this
                    // class never assigns it.
                    WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 115) + '\f'); ; // Print New Page
                    WritetoFile(1, lcPrintLine);
                }
                this.SW.Flush();
                this.SW.Close();
            }

            private void Ledgerheading()
            {
                // Report number 296 is fixed. lcDataHeading and lcDateFrom are passed as they are,
                // because this class never sets them.
                lcReportnumber = "Report : 296";
                lcReportHeading = lcCpi12 + lcCondensemode + "<= ELTALIO Activation Details Report for F.Y. : ";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 115, true, true, false, false);
                // The counter is reset to 12 plus lnExtraline after every heading, so the block
                // count on each page starts from the same value.
                lnPlineno = 12 + lnExtraline;
            }

            private void LedPageBreak()
            {
                // The inherited lcPrintLine is passed as the page footer at the report width of
                // 115.
                GetPageBreak(lcPrintLine, 115, true);
            }
        }
    }
}
