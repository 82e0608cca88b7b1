/*
 * Writes the contract part of a text ledger page and then ends that page. When the header code
 * matches a given string-table entry, the rest of the page is filled with blank lines and the
 * number of footer rows to skip is set. When the contract code matches the same entry, the
 * contract number, start date and client name are written. If IsBusy is false, a new page is
 * started with the header reprinted; otherwise only the page-break string is written.
 */
using Model.MainReport;
using System.Data;
using System.Windows.Forms;
using Reports;

    public partial class CommonContractDosPrint
    {
        public partial class Ledger : DosPrinting
        {
            private void WriteContractBlock(DataTable bpcreportinfo, CpmmonContractEntity CommRep, DataSet dc)
            {
                if (this.HeaderCode == StringTable.Get(14870))
                {
                    if (!tlOlereports)       // non OLE printing
                        while (lnPlineno <= PageLineLimit)
                        {
                            WritetoFile(lnSameLine, new string(' ', 0));
                        }
                    else
                        while (lnPlineno <= PageLineLimit)
                        {
                            WritetoFile(lnSameLine, new string(' ', 0));
                            lnPlineno = lnPlineno + 1;
                        }
                    if (!tlOlereports)   // non OLE printing
                        this.lnLinestoskip = FooterRows;
                    else
                        this.lnLinestoskip = FooterRows - (lnPlineno - (PageLineLimit + 1));

                }


                if (this.ContractCode == StringTable.Get(14870))
                {
                    WritetoFile(lnSameLine, StringTable.Get(8730).PadLeft(45) + CommRep.ContractNumber + StringTable.Get(109889));
                    WritetoFile(lnSameLine, tdStartdate.ToShortDateString());
                    WritetoFile(lnSameLine, new string(' ', 0));
                    WritetoFile(lnSameLine, new string(' ', 0));
                    WritetoFile(lnSameLine, StringTable.Get(8730).PadLeft(85) + CommRep.ClientName + StringTable.Get(109889));
                }

                // new page
                if (!IsBusy)
                {
                    WritetoFile(lnPlineno, new string(' ', 0) + StringTable.Get(8880));
                    if (!tlOlereports)
                    {
                        lnPlineno = 0;
                        lnPageno = lnPageno + 1;
                        // Wraps the numeric page counter back to 1 once it passes 32700.
                        if (lnPageno > 32700) lnPageno = 1;
                    }
                    else
                    {
                        lnPlineno = 0;
                        // The OLE page number is held as text; null or empty counts as 0, so the
                        // first page becomes "1".
                        lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
                    }
                    PrintHeader(bpcreportinfo, CommRep, dc);
                    // The blank line after the header is counted by the increment below.
                    WritetoFile(1, new string(' ', 0));
                    lnPlineno = lnPlineno + 1;

                }
                else
                {
                    WritetoFile(1, new string(' ', 0) + StringTable.Get(8880));

                }
            }
        }
    }
