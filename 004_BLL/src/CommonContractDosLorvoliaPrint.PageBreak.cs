/*
 * Writes a contract's detail block into a DOS ledger print. When the header code matches a fixed
 * string-table entry, it pads the page with blank lines and sets the lines to skip. When the body
 * code matches, it writes the contract number, start date and client name. Unless flagValue03 is
 * set, it then resets the line counter, advances the page number and prints the contract.
 */
using Model;
using System.Data;
using Newtonsoft.Json;
using Reports;

public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        private void WriteContractDetail(DataTable dtContract, Model.MainReport.CpmmonContractEntity item,DataSet dsSchedule)
        {
            if (headerCode == StringTable.Get(14870))
            {
                if (!tlOlereports)
                {
                    // Both branches pad the page with blank lines until lnPlineno passes
                    // countValue21.
                    while (lnPlineno <= countValue21)
                    {
                        WritetoFile(lnSameLine, new string(' ', 0));
                        lnPlineno++;
                    }
                }
                else
                {
                    while (lnPlineno <= countValue21)
                    {
                        WritetoFile(lnSameLine, new string(' ', 0));
                        lnPlineno++;
                    }
                }

                 
                if (!tlOlereports)
                {
                    lnLinestoskip = countValue32;
                }
                else
                {
                    // Takes off the lines already written past countValue21 + 1. For example,
                    // countValue32 = 5, countValue21 = 20 and lnPlineno = 23 gives 5 - (23 - 21) =
                    // 3.
                    lnLinestoskip = countValue32 - (lnPlineno - (countValue21 + 1));
                }
            }
 
            if (bodyCode == StringTable.Get(14870))
            {
                WritetoFile(lnSameLine, StringTable.Get(8730).PadLeft(45) + item.ContractNumber + StringTable.Get(109889));
                WritetoFile(lnSameLine, tdStartdate.ToShortDateString());
                WritetoFile(lnSameLine, new string(' ', 0));

                WritetoFile(lnSameLine, new string(' ', 0));

                WritetoFile(lnSameLine, StringTable.Get(8730).PadLeft(85) + item.ClientName + StringTable.Get(109889));
            }


            if (!flagValue03)
            {
                WritetoFile(lnPlineno, new string(' ', 0) + StringTable.Get(8880));

                if (!tlOlereports)
                {
                    lnPlineno = 0;
                    lnPageno = lnPageno + 1;
                    // Wraps the numeric page counter back to 1 so it stays at or below 32700.
                    if (lnPageno > 32700)
                        lnPageno = 1;

                }
                else
                {
                    lnPlineno = 0;

                    // The label starts empty, which counts as 0.
                    int.TryParse(lcPageno, out int pageNo);
                    lcPageno = (pageNo + 1).ToString();
                }

                // Runs after the counters are reset, so the contract's lines count from the new
                // page.
                PrintContract(dtContract, item, dsSchedule);

                WritetoFile(1, new string(' ', 0));  
                // Counts the blank line that was just written.
                lnPlineno = lnPlineno + 1;

            }
            else
            {
                // Here the line counter and page number are left unchanged.
                WritetoFile(1, new string(' ', 0) + StringTable.Get(8880));
            }
        }
    }
}
