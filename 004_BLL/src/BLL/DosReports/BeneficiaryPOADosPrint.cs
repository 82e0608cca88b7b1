/*
 * Writes a fixed-width text report of beneficiary POA issue mark-up figures, grouped by agent
 * code, through the DosPrinting base. The nested Ledger keeps the stock entity given to its
 * constructor, and PrintHeader reads it for the heading's agency name and dates. PrintBody prints
 * one pass per copy: a header, then for each distinct agent a caption line, one row per CP-type
 * record and a total line. The inherited line and page counters are shared by PrintBody,
 * PrintHeader and Pagebreak, and PrintHeader adds 8 to the line count. PrintBody flushes and
 * closes the writer once all copies are written.
 */
using System;
using System.Data;
using System.Linq;


namespace BLL.DosReports
{
    /// <summary>
    /// Holds only the nested Ledger printer, built with an empty constructor.
    /// </summary>
    public class BeneficiaryPOADOSPrint : BLL.BllDisposable
    {
        #region Class Constructors
        public BeneficiaryPOADOSPrint()
        {
        }
        #endregion

        #region class Ledger

        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Must be non-null, because PrintHeader dereferences its ExchangeName and its four
            /// dates on every header.
            /// </summary>
            private Model.BeneficiaryPOAStockEntity objBenPOAStock;
            public Ledger(Model.BeneficiaryPOAStockEntity _objBenPOAStock, Model.modUser objModUser)
            {
                #region Assign pass parameter in Local Variable
                objBenPOAStock = _objBenPOAStock;
                #endregion
                GetRundate(objModUser);
            }

            public void PrintBody(DataTable loDataTable)
            {
                GetOptionSelect(false, "");

                #region Report setting
                // A page holds 50 lines; after a break the counter restarts at 7, so later pages
                // hold 43 body lines.
                lnPgbreak = 50;

                // Each pass writes a full copy, so tnTotcopies of 2 runs x = 0 and 1; a value of 0
                // writes nothing before the writer is closed.
                for (int x = 0; x <= tnTotcopies - 1; x++)
                {
                    // The counters are reset for every copy, so each copy starts again at page 1.
                    lnPlineno = 0;
                    lnPageno = 1;
                    #region Common header section
                    // Cleared before the header so that only a skip flagged during this header
                    // resets the counters below, dropping the 8 lines PrintHeader just added.
                    tnPageskip = 0;
                    PrintHeader(tcClientcode, tcClientName, tcBrCode);
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    #endregion
                    // Distinct agent codes from the default view; agents with no CP rows get no
                    // caption and no total.
                    DataTable loDataTable2 = loDataTable.DefaultView.ToTable(true, "AgentCode");
                    foreach (DataRow loMaster in loDataTable2.Rows)
                    {
                        llBottomconfirmation = false;
                        // Checked before the caption, so an agent block never starts past the
                        // break line.
                        if (lnPlineno >= lnPgbreak)
                        {
                            Pagebreak();
                            lnPageno += 1;
                            PrintHeader(tcClientcode, tcClientName, tcBrCode);
                            lnPlineno = 7;
                        }
                        // Single quotes are doubled for the filter syntax, so a code O'N is
                        // matched as 'O''N'.
                        DataRow[] ldrs = loDataTable.Select("AgentCode='" + Convert.ToString(loMaster["AgentCode"]).Replace("'", "''") + "' and Type='CP'");
                        if (ldrs.Length > 0)
                        {
                            double ldbTot, lndRefundTot;

                            ldbTot = 0;
                            lndRefundTot = 0;
                            // The name comes from the first matching row and is padded then cut to
                            // exactly 70 characters, and the code to 10, so "A1" prints as "A1"
                            // plus 8 spaces.
                            string lcPcode = "AgentCode : " + Convert.ToString(ldrs[0]["ParentName"]).Trim().PadRight(70).Substring(0, 70) + " (" + Convert.ToString(loMaster["AgentCode"]).Trim().PadRight(10).Substring(0, 10) + ")";
                            WritetoFile(lnSameLine, lcPcode);
                            lnPlineno = lnPlineno + 1;

                            // Only reached with at least one row, which CopyToDataTable needs; an
                            // empty array would throw.
                            DataTable dtTableSortList = ldrs.CopyToDataTable();
                            foreach (DataRow pdr in dtTableSortList.Rows)
                            {
                                // Null cost and WU detail values add zero to the agent totals.
                                lndRefundTot = lndRefundTot + (pdr["AgentPOSCost"] != DBNull.Value ? Convert.ToDouble(pdr["AgentPOSCost"]) : 0);
                                ldbTot = ldbTot + (pdr["NoOfPOAWUDtl"] != DBNull.Value ? Convert.ToDouble(pdr["NoOfPOAWUDtl"]) : 0);
                                // Each cell is blank when null or zero; otherwise it is rounded
                                // with "{0:0}" ("{0:0.00}" for commission), right-aligned and cut
                                // to its width. For example, NoOfPOAIssue 12.6 becomes "13" after
                                // 11 spaces; a value longer than its width keeps only its leftmost
                                // characters.
                                string lcLine = Convert.ToString(pdr["Client_Code"]).Trim().PadRight(10).Substring(0, 10) + " | "
                                    + Convert.ToString(pdr["Client_Name"]).Trim().PadRight(20).Substring(0, 20) + " | "
                                    + Convert.ToString(pdr["NoOfPOAIssue"] != DBNull.Value ? (Convert.ToDouble(pdr["NoOfPOAIssue"]) == 0 ? "".PadLeft(13).Substring(0, 13) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["NoOfPOAIssue"])))).Trim().PadLeft(13).Substring(0, 13) : "".PadLeft(13).Substring(0, 13)) + " | "
                                    + Convert.ToString(pdr["NoOfSPOAIssue"] != DBNull.Value ? (Convert.ToDouble(pdr["NoOfSPOAIssue"]) == 0 ? "".PadLeft(13).Substring(0, 13) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["NoOfSPOAIssue"])))).Trim().PadLeft(13).Substring(0, 13) : "".PadLeft(13).Substring(0, 13)) + " | "
                                    + Convert.ToString(pdr["SPOAIssueFee"] != DBNull.Value ? (Convert.ToDouble(pdr["SPOAIssueFee"]) == 0 ? "".PadLeft(16).Substring(0, 16) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["SPOAIssueFee"])))).Trim().PadLeft(16).Substring(0, 16) : "".PadLeft(16).Substring(0, 16)) + " | "
                                    + Convert.ToString(pdr["MaxSPOAIssueFee"] != DBNull.Value ? (Convert.ToDouble(pdr["MaxSPOAIssueFee"]) == 0 ? "".PadLeft(15).Substring(0, 15) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["MaxSPOAIssueFee"])))).Trim().PadLeft(15).Substring(0, 15) : "".PadLeft(15).Substring(0, 15)) + " | "
                                    + Convert.ToString(pdr["SCPOAWUFee"] != DBNull.Value ? (Convert.ToDouble(pdr["SCPOAWUFee"]) == 0 ? "".PadLeft(14).Substring(0, 14) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["SCPOAWUFee"])))).Trim().PadLeft(14).Substring(0, 14) : "".PadLeft(14).Substring(0, 14)) + " | "
                                    + Convert.ToString(pdr["NoOfPOAWUDtl"] != DBNull.Value ? (Convert.ToDouble(pdr["NoOfPOAWUDtl"]) == 0 ? "".PadLeft(15).Substring(0, 15) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["NoOfPOAWUDtl"])))).Trim().PadLeft(15).Substring(0, 15) : "".PadLeft(15).Substring(0, 15)) + " | "
                                    + Convert.ToString(pdr["AgentPOSComm"] != DBNull.Value ? (Convert.ToDouble(pdr["AgentPOSComm"]) == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(String.Format("{0:0.00}", Convert.ToDouble(pdr["AgentPOSComm"])))).Trim().PadLeft(12).Substring(0, 12) : "".PadLeft(12).Substring(0, 12)) + " | "
                                    + Convert.ToString(pdr["AgentPOSCost"] != DBNull.Value ? (Convert.ToDouble(pdr["AgentPOSCost"]) == 0 ? "".PadLeft(16).Substring(0, 16) : Convert.ToString(String.Format("{0:0}", Convert.ToDouble(pdr["AgentPOSCost"])))).Trim().PadLeft(16).Substring(0, 16) : "".PadLeft(16).Substring(0, 16));
                                lcLine += " |";



                                WritetoFile(lnSameLine, lcLine);
                                lnPlineno = lnPlineno + 1;
                                #region Check Page break
                                // Checked after every row, so a large agent splits across pages
                                // with a fresh header.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    Pagebreak();
                                    lnPageno += 1;
                                    PrintHeader(tcClientcode, tcClientName, tcBrCode);
                                    lnPlineno = 7;
                                }
                                #endregion
                            }
                            // The WU detail total is padded to 129 characters after the 8-character
                            // label so it lines up under the WU DTL column, and the commission
                            // column is left blank. The cost total is cut to 16 characters like its
                            // row cells. Changing any column width above means changing these pads
                            // too.
                            string loCLine = "Total : " + Convert.ToString(String.Format("{0:0}", ldbTot)).PadLeft(129) + " | "
                                            + "".PadLeft(12) + " | "
                                            + Convert.ToString(String.Format("{0:0}", lndRefundTot)).PadLeft(16).Substring(0, 16) + " | ||";
                            // The total line raises the count without its own break check; the
                            // check at the top of the next agent handles it.
                            WritetoFile(lnSameLine, loCLine);
                            lnPlineno = lnPlineno + 1;
                        }

                    }
                    // Closes each copy with a 171-dash rule, the report width used for headings
                    // and breaks; this line is not added to the line counter.
                    WritetoFile(1, new String('-', 171) + "||");
                }
                // Runs after all copies, so every copy goes to the same writer.
                SW.Flush();
                SW.Close();
                #endregion
            }
            private void PrintHeader(string tcClientcode, string tcClientName, string tcBrCode)
            {
                lcReportnumber = "EXCHMARKUP001";
                lcReportHeading = "Beneficiary POA Issue Mark-Up ";
                // A blank exchange name prints as "ALL"; all four dates are formatted dd/MM/yyyy.
                lcReportHeading = String.Concat(lcReportHeading, string.Format("  (Agency : {0}) As on {1} To {2} Stk on {3} To {4} ", objBenPOAStock.ExchangeName.Trim() == string.Empty ? "ALL" : objBenPOAStock.ExchangeName
                    , objBenPOAStock.POADate.ToString("dd/MM/yyyy"), objBenPOAStock.MarketRateDate.ToString("dd/MM/yyyy"), objBenPOAStock.StartDate.ToString("dd/MM/yyyy"), objBenPOAStock.EndDate.ToString("dd/MM/yyyy")));
                if (tcReportselect != "D")
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
                lcDataHeading = "RM ID   | CLIENT NAME          | SELF_POA | SUB_POA      | SPOA ISF FEE   |SPOA ISF FEE MAX | SPOA WU FEE    | WU DTL Count | AGNT Comm    | SPOA ISF CST |";
                lcDataHeading = lcDataHeading + "--------------------------------------------------------------------------------------------------------------------------||";

                lcDateFrom = null;
                // Uses the same 171-character width as the closing rule and the page breaks.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 171, false, true, false, false);
                // The heading is counted as 8 printed lines.
                lnPlineno = lnPlineno + 8;
            }
            private void Pagebreak()
            {
                // Breaks the page at the same 171-character width as the heading.
                GetPageBreak(lcPrintLine, 171, false);
            }

        }

        #endregion

    }
}
