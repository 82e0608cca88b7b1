/*
 * Writes pool transactions from a DataTable as a fixed-width text report through the DosPrinting
 * base. PrintBody runs the base's option and run-date setup once, then writes the full listing
 * once for each of tnTotcopies copies, each with its own page numbers and totals. PrintHeading
 * starts every page and resets lnPlineno, which PrintBody advances per row and compares with
 * lnPgbreak to break pages.
 */
using System;
using System.Data;

namespace BLL.DosReports
{
    /// <summary>
    /// The pool details print that bllPoolDetails calls, which no file of the source holds: written
    /// for this build from its caller, on the columns the pool transactions come back with and the
    /// DosPrinting heading, page break and rules the other prints use. One line a transaction;
    /// received and given quantities are totalled at the end of each copy.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Passed to the heading and the page breaks, and used as the length of the rule under the
        /// rows.
        /// </summary>
        private const int LineWidth = 150;

        public Ledger() : base() { }

        public void PrintBody(DataTable loDataTable, string tcOptionType)
        {
            GetOptionSelect(false, tcOptionType);
            GetRundate(null);
            for (int lnCopy = 0; lnCopy < tnTotcopies; lnCopy++)
            {
                // Page numbering restarts for every copy, and the totals below also start from
                // zero for each copy.
                lnPageno = 1;
                PrintHeading(tcOptionType);
                double lnRecqty = 0, lnGivqty = 0;
                foreach (DataRow ldrRow in loDataTable.Rows)
                {
                    // Tested before each row is written, so a page breaks only when another row is
                    // waiting, never after the last row.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBreak(string.Empty, LineWidth);
                        lnPageno++;
                        PrintHeading(tcOptionType);
                    }
                    double lnRec = Number(ldrRow, "NRECQTY"), lnGiv = Number(ldrRow, "NGIVQTY");
                    lnRecqty += lnRec;
                    lnGivqty += lnGiv;
                    // Text fields are padded or cut to exact widths, but PadLeft never cuts, so an
                    // amount longer than 14 characters widens the line.
                    WritetoFile(1, string.Concat(
                        Text(ldrRow, "DTRANSACTIONDATE", 10), " ",
                        Text(ldrRow, "CEXCHCODE", 6), " ",
                        Text(ldrRow, "CBOOKTYPE", 4), " ",
                        Text(ldrRow, "NSETTLEMENT", 8), " ",
                        Text(ldrRow, "CCLIENTCODE", 10), " ",
                        Text(ldrRow, "CCLIENTNAME", 20), " ",
                        Text(ldrRow, "CSCRIPCODE", 8), " ",
                        Text(ldrRow, "CSCRIPNAME", 20), " ",
                        Text(ldrRow, "CISINCODE", 12), " ",
                        lnRec.ToString("0.000").PadLeft(14), " ",
                        lnGiv.ToString("0.000").PadLeft(14), " ",
                        Number(ldrRow, "NBALANCE").ToString("0.000").PadLeft(14)));
                    lnPlineno++;
                }
                WritetoFile(1, new string('-', LineWidth));
                WritetoFile(1, "Total".PadRight(104) + " " + lnRecqty.ToString("0.000").PadLeft(14) + " " + lnGivqty.ToString("0.000").PadLeft(14));
                GetPageBreak(string.Empty, LineWidth);
            }
            SW.Flush();
            SW.Close();
        }

        private void PrintHeading(string tcOptionType)
        {
            string lcDateFrom = "From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy")
                + "  Exchange: " + (tnEntireexchange == 1 ? "All" : tcExchangecode) + "  Transaction: " + tcSpecialmessage;
            string lcDataHeading = "Date       Exch   Type Sett.No  Client     Client Name          Scrip    Scrip Name           ISIN         "
                + "     Received          Given        Balance";
            GetHeading(tcOptionType, "Pool Details ", lcDataHeading, lcDateFrom, LineWidth);
            // Counts the heading as 7 lines, so the page-break test in PrintBody measures rows
            // from there.
            lnPlineno = 7;
        }

        private static string Text(DataRow ldrRow, string lcColumn, int lnWidth)
        {
            // A column the table lacks reads as DBNull, which Convert.ToString turns into an empty
            // string, giving a blank field.
            object loValue = ldrRow.Table.Columns.Contains(lcColumn) ? ldrRow[lcColumn] : DBNull.Value;
            string lcText = loValue is DateTime ? ((DateTime)loValue).ToString("dd/MM/yyyy") : Convert.ToString(loValue).Trim();
            // Pads and then cuts to exactly lnWidth: "ABC" at width 6 gives "ABC   ", and a
            // 25-character name at width 20 keeps its first 20 characters.
            return lcText.PadRight(lnWidth).Substring(0, lnWidth);
        }

        private static double Number(DataRow ldrRow, string lcColumn)
        {
            // A missing column counts as zero, so it adds nothing to the received or given totals.
            return ldrRow.Table.Columns.Contains(lcColumn) ? bllBase.Double(ldrRow[lcColumn]) : 0;
        }
    }
}
