using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class TransactionBookDos
    {
        /// <summary>
        /// Prints the register's rows, in the table's order, to tcOutputfile: the heading of the report style
        /// (tcReportselect) on each page, one line a row (its columns' values, a space apart), a page break
        /// when the page is full, and a closing rule; once for each copy.
        /// </summary>
        public void PrintBody(DataTable vTable, string OptionType)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int totcopy = 0; totcopy <= tnTotcopies - 1; totcopy++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                SetTransactionHeadings(tcReportselect);
                foreach (DataRow row in vTable.Rows)
                {
                    if (lnPlineno >= lnPgbreak)
                    {
                        lnPageno = lnPageno + 1;
                        PrintTransactionPageBreak(tcReportselect);
                        SetTransactionHeadings(tcReportselect);
                    }
                    WritetoFile(1, " " + string.Join(" ", row.ItemArray.Select(v => Convert.ToString(v).Trim())) + CSTConstant.VbCr);
                    lnPlineno = lnPlineno + 1;
                }
                WritetoFile(1, new string('-', 77));
            }
            SW.Flush();
            SW.Close();
        }
    }
}
