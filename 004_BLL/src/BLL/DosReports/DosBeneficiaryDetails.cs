/*
 * Prints a beneficiary pay-out ledger as fixed-width text through the inherited DosPrinting
 * output, once for each requested copy. PrintBody drives the work: it prints headings with
 * GetReportHeadings, then walks the DataTable rows. When the running line count reaches the page
 * length, it calls PrintFirstLevelBreak to draw a rule and then prints the headings again. Option
 * "0" uses a 107-column layout that prints a beneficiary line before every row. Any other option
 * uses a 179-column layout that prints a group header only when the beneficiary code or account
 * changes.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL.DosReports
{
    public class dosBeneficiaryDetails : BllDisposable
    {

        public dosBeneficiaryDetails() : base() { }


        /// <summary>
        /// Holds the selected option for the run and shares the inherited line, page and writer
        /// fields across its three methods.
        /// </summary>
        public class Ledger : DosPrinting
        {

            private  string tcOptionType = string.Empty;
            public Ledger() : base() { }

            /// <summary>
            /// Every column named below must exist in loDataTable for the chosen layout, or the row
            /// lookup fails.
            /// </summary>
            public void PrintBody(DataTable loDataTable, string tcOptionType)
            {
                this.tcOptionType = tcOptionType;
                GetOptionSelect(false, "");
                // A new page starts once the line count reaches the page length itself, not a
                // lower margin.
                lnPgbreak = tnPagelength;
                // With tnTotcopies of 2, the loop runs for loppage 0 and 1 and prints the full
                // report twice.
                for (int loppage = 0; loppage <= (tnTotcopies - 1); loppage++)
                {
                    // Counters are reset for each copy so that every copy starts at page 1 with
                    // fresh headings.
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    GetReportHeadings(tcClientcode, tcClientName, tcBrCode, this.tcOptionType);

                    string lcAccNumber = string.Empty;
                    string lcBendpCode = string.Empty;

                    foreach (DataRow ldrcurrent in loDataTable.Rows)
                    {
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        llBottomconfirmation = false;
                        // The check runs before a row is written, and a row adds up to three
                        // lines. With a break at 60 and a count of 59, a two-line row takes the
                        // count to 61, and the break happens before the next row.
                        if (lnPlineno >= lnPgbreak)
                        {
                            // Each layout draws a closing rule of its own width before the new
                            // headings.
                            PrintFirstLevelBreak(ldrcurrent["cI_fwdseries"].ToString(), ldrcurrent["cE_fwdbranchname"].ToString(), "", this.tcOptionType);
                            lnPageno = lnPageno + 1;
                            GetReportHeadings(ldrcurrent["cI_fwdseries"].ToString(), ldrcurrent["cE_fwdbranchname"].ToString(), "", this.tcOptionType);
                        }
                        string lcRetString = string.Empty;
                        if (this.tcOptionType == "0")
                        {
                            string lcAmount = "";
                            string lcAmount1 = "";
                            string lcAmount2 = "";
                            lcRetString = string.Empty;
                            // In this layout every row gets its own bold beneficiary line, so each
                            // row costs two lines.
                            lcRetString = Bold_On + "BENEFICIARY: " + Convert.ToString(ldrcurrent["cI_banficiaryCode"]).Trim().PadRight(10) + " - " + Convert.ToString(ldrcurrent["cI_benbranchname"]).PadRight(25) + " " + Convert.ToString(ldrcurrent["cI_accNumber"]) + Bold_Off + nChar01;
                            WritetoFile(lnSameLine, lcRetString);
                            lnPlineno += 1;
                            lcAmount2 = string.Empty;
                            lcAmount = string.Empty;
                            lcAmount1 = string.Empty;
                            // Only a column whose text is "NULL" is left blank. Any other value is
                            // rounded with Math.Round's default to-even rule and made positive, so
                            // -1234.6 prints as 1235 and 2.5 prints as 2.
                            if (ldrcurrent["ctotvoucher"].ToString() != "NULL")
                                lcAmount2 = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["ctotvoucher"]))).ToString();
                            if (ldrcurrent["nt_amount"].ToString() != "NULL")
                                lcAmount = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["nt_amount"]))).ToString();
                            if (ldrcurrent["Nt_UsdAmount"].ToString() != "NULL")
                                lcAmount1 = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["Nt_UsdAmount"]))).ToString();
                            // Each field is padded and then cut to an exact width, so
                            // "ABCDEFGHIJKL" prints as "ABCDEFGHIJ" and "AB" prints as "AB" plus
                            // eight spaces. Amounts are right-aligned in 11 columns.
                            lcRetString = string.Concat(new string[] { Convert
                .ToDateTime(ldrcurrent["D_txndt"]).ToString("dd/MM/yy").Trim().PadRight(10)
                , nl13, ldrcurrent["cI_fwdseries"].ToString().Trim().PadRight(10).Substring(0, 10)
                , nl13, ldrcurrent["cE_fwdbranchname"].ToString().Trim().PadRight(26).Substring(0, 26)
                , nl13, ldrcurrent["cI_fwrlgrref"].ToString().Trim().PadRight(10).Substring(0, 10)
                , nl13, ldrcurrent["cI_s6261class"].ToString().Trim().PadRight(10).Substring(0, 10)
                , nl13, lcAmount2.Trim().PadLeft(11).Substring(0, 11)
                , nl13, lcAmount.Trim().PadLeft(11).Substring(0, 11)
                , nl13, lcAmount1.Trim().PadLeft(11).Substring(0, 11)
                , nchar33
                });
                            WritetoFile(lnSameLine, lcRetString);
                            lnPlineno = lnPlineno + 1;
                        }
                        else
                        {
                            string lcAmount = "";
                            string lcAmount1 = "";
                            string lcAmount2 = "";
                            string lcAmount3 = "";
                            // A header prints when either the trimmed beneficiary code or the
                            // trimmed account differs from the previous row. Both saved values
                            // start empty for each copy, so the first row gets a header unless
                            // both of its values are empty.
                            if (!lcBendpCode.Equals(Convert.ToString(ldrcurrent["cI_banficiaryCode"]).Trim()) || !lcAccNumber.Equals(Convert.ToString(ldrcurrent["cI_accNumber"]).Trim()))
                            {
                                lcRetString = nChar01;
                                lcRetString = lcRetString + Bold_On + nChar08 + Convert.ToString(ldrcurrent["cI_acctype"]) + nChar11 + Convert.ToString(ldrcurrent["cI_fwrlgrref"]) + nChar07 + Convert.ToString(ldrcurrent["cI_banficiaryCode"]) + nChar08 + Convert.ToString(ldrcurrent["cI_benbranchname"]) + nChar08 + Convert.ToString(ldrcurrent["cI_accNumber"]) + Bold_Off + nChar01;
                                WritetoFile(lnSameLine, lcRetString);
                                // The header counts as two lines, matching the leading nChar01
                                // added before the bold text.
                                lnPlineno = lnPlineno + 2;
                            }
                            lcAmount2 = string.Empty;
                            lcAmount = string.Empty;
                            lcAmount1 = string.Empty;
                            if (ldrcurrent["nt_urramount"].ToString() != "NULL")
                                lcAmount2 = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["nt_urramount"]))).ToString();
                            if (ldrcurrent["nt_fccamt"].ToString() != "NULL")
                                lcAmount1 = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["nt_fccamt"]))).ToString();
                            // Voucher and order numbers take the same numeric path as the amounts,
                            // so they must parse as numbers, and "00123" prints as 123.
                            if (ldrcurrent["cI_voucherNo"].ToString() != "NULL")
                                lcAmount = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["cI_voucherNo"]))).ToString();
                            if (ldrcurrent["cI_Orderno"].ToString() != "NULL")
                                lcAmount3 = Math.Abs(Math.Round(Convert.ToDouble(ldrcurrent["cI_Orderno"]))).ToString();
                            lcRetString = string.Concat(new string[] { Convert
                .ToDateTime(ldrcurrent["D_txndt"]).ToString("dd/MM/yy").Trim().PadRight(10)
                , nl13, lcAmount2.Trim().PadRight(10).Substring(0, 10)
                , nl13,ldrcurrent["cI_fwdseries"].ToString().Trim().PadRight(10).Substring(0, 10)
                , nl13, ldrcurrent["cE_fwdbranchname"].ToString().Trim().PadRight(30).Substring(0, 30)
                , nl13, ldrcurrent["cI_referenceno"].ToString().Trim().PadRight(4).Substring(0, 4)
                , nl13, ldrcurrent["cI_flatno"].ToString().Trim().PadRight(15).Substring(0, 15)
                , nl13, ldrcurrent["cI_s6261class"].ToString().Trim().PadLeft(7).Substring(0, 7)
                , nl13, ldrcurrent["cI_colthead"].ToString().Trim().PadRight(50).Substring(0, 50)
                , nl13, lcAmount.Trim().PadLeft(11).Substring(0, 11)
                , nl13, lcAmount3.Trim().PadLeft(11).Substring(0, 11)
                , nl13, lcAmount1.Trim().PadLeft(11).Substring(0, 11)
                , nChar01
                });
                            WritetoFile(lnSameLine, lcRetString);
                            lnPlineno = lnPlineno + 1;
                            // Saved after the row is written so that the next row can detect a
                            // change of group.
                            lcAccNumber = Convert.ToString(ldrcurrent["cI_accNumber"]).Trim();
                            lcBendpCode = Convert.ToString(ldrcurrent["cI_banficiaryCode"]).Trim();
                        }
                    }
                    // The closing rule width matches the heading width passed to GetHeading for
                    // the same option.
                    if (this.tcOptionType == "0")
                    {
                        WritetoFile(1, new string('-', 107) + nC14);
                    }
                    else
                    {
                        WritetoFile(1, new string('-', 179) + nC14);
                    }
                    WritetoFile(1, lcInitstring1);
                }
                // The writer is closed after the last copy, so all copies must be produced in this
                // single call.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Builds the report number, date range, selection summary and column captions, then
            /// sets the line count to what the heading block uses.
            /// </summary>
            private void GetReportHeadings(string tcClientname, string tcExchangeName, string tcBranchname, string tcOptionType)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                int tnPageskip = 0;
                if (tcBranchcode == string.Empty)
                    tcBranchcode = "Consolidated";
                lcReportnumber = "Pay Out Folio";
                lcReportHeading = "From " + tdStartdate.ToString("dd/MM/yy") + " To " + tdEnddate.ToString("dd/MM/yy");
                lcDateFrom = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcBendpcode))
                {
                    lcDateFrom = "Specific BeneficiaryCode: " + tcBendpcode + nChar01;
                    // This local tnPageskip is separate from the field that PrintBody tests. It
                    // only shifts the starting line count below.
                    tnPageskip = 3;
                }
                // Numeric flags print as Y only when they equal 1. Any other value, 0 included,
                // prints as N.
                lcDateFrom = lcDateFrom + "Entire Exchange: " + (tnEntireexchange == 1 ? "Y" : "N") + " Selected Exchange : " + tcExchangecode + " Confirmation: " + (tnConfirmation == 1 ? "Y" : "N") + " Special Msg : " + tcSpecialmessage;
                // Condensed printer codes are added only for the wide layout, and only when the
                // report is not a summary.
                if (tcReportselect != "Summary" && tcOptionType != "0") lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode; else lcReportHeading = lcReportHeading + string.Empty;
                if (tcOptionType == "0")
                {
                    lcDataHeading = "BenSeries   BenBr  Exch Name                Trf. Date  Exch Sr No Exch VCFcy Exchange VCINR CurrHeld i";
                    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 107);
                }
                else
                {
                    lcDataHeading = "Trf.Date  Exch.RefNo  BenSerieNo BenBrName                    RefSr Flat           ClassC     BeneficBankName                                  SettINR    BenCode    RemSett FC         DcURR";
                    if (tcReportselect != "Summary") lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
                    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 179, ShowCondense: true);
                }
                // The heading block takes 15 lines, or 18 when a specific beneficiary line is
                // shown, so a page break comes 3 rows sooner in that case.
                lnPlineno = 15 + tnPageskip;
            }

            /// <summary>
            /// Called only from PrintBody on a page break, before the page number is raised and the
            /// headings are printed again.
            /// </summary>
            private void PrintFirstLevelBreak(string c_optionselectname, string c_Beneficiaryname, string c_Beneficiarybranchname, string tcOptionType)
            {
                // Short option "0" writes a 107-column rule; any other option writes a
                // 179-column rule instead.
                if (tcOptionType == "0")
                {
                    WritetoFile(1, new string('-', 107) + nC14);
                }
                else
                {
                    WritetoFile(1, new string('-', 179) + nC14);
                }
            }
        }


    }
}
