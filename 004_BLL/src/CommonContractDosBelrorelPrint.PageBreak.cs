/*
 * Writes one contract page to the line-based print output, using page state shared across the
 * class (lnPlineno, the page counters and currentContract). When headerText is "Y" it pads the
 * rest of the page with blank lines and sets lnLinestoskip. When emailText is "Y" it writes
 * contract-number, start-date and client-name lines. Unless isDirty is true, it then resets the
 * line counter, advances the page number and hands the body to WriteContractReport.
 */
using iTextSharp.text.pdf;
using Model.MainReport;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Policy;

public partial class CommonContractDosBelrorelPrint
{
    public partial class Ledger : DosPrinting
    {
        private void PrintContractPage(DataTable dt, CpmmonContractEntity commonContractEntity, DataSet loompanyAndBranchName)
        {
            currentContract = commonContractEntity;
            if (headerText == "Y")
            {
                if (tlOlereports)
                {
                    while (!(lnPlineno > linesPerPage))
                    {
                        WritetoFile(lnSameLine, String.Empty.PadLeft(0));
                        lnPlineno++;
                    }
                }

                else
                {
                    while (!(lnPlineno > linesPerPage))
                    {
                        WritetoFile(lnSameLine, String.Empty.PadLeft(0));
                        lnPlineno++;
                    }

                }

                if (tlOlereports)
                {
                    lnLinestoskip = linesToSkipDefault;
                }
                else
                {
                    // After padding, lnPlineno is usually linesPerPage + 1, so the default applies
                    // unchanged; any overshoot is subtracted, e.g. default 3, linesPerPage 60 and
                    // lnPlineno 62 give 2.
                    lnLinestoskip = linesToSkipDefault - (lnPlineno - (linesPerPage + 1));
                }

            }
            if (emailText == "Y")
            {
                WritetoFile(lnSameLine, (("CONTRACT NO :").PadLeft(45)) + commonContractEntity.ContractNumber + ("(AMENDMENT)"));
                WritetoFile(lnSameLine, tdStartdate.ToShortDateString());
                WritetoFile(lnSameLine, String.Empty.PadLeft(0));
                WritetoFile(lnSameLine, String.Empty.PadLeft(0));

                WritetoFile(lnSameLine, ("CLIENT NAME :").PadLeft(85) + commonContractEntity.ClientName + ("(AMENDMENT)"));
            }

            if (isDirty == false)
            {
                WritetoFile(lnPlineno, string.Concat(new string(' ', 0), ""));
                if (tlOlereports)
                {

                    lnPlineno = 0;
                    // A null or empty lcPageno counts as zero, so the first page becomes "1".
                    lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : Convert.ToInt32(lcPageno)) + 1).ToString();
                }
                else
                {
                    lnPlineno = 0;
                    lnPageno++;
                    // The numeric page counter wraps back to 1 after 32700.
                    if (lnPageno > 32700)
                        lnPageno = 1;
                }

                WriteContractReport(dt, commonContractEntity, loompanyAndBranchName);
                WritetoFile(1, string.Concat(new string(' ', 0)));
                // Counts the blank line written after the report body.
                lnPlineno = lnPlineno + 1;
            }
            else
            {
                WritetoFile(1, string.Concat(new string(' ', 0), ""));
            }
        }
    }
}
