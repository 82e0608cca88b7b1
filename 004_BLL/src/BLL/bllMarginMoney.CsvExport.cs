/*
 * Writes the margin money report as a set of CSV files in the download folder, then bundles them
 * into a zip keyed by fileKey. A local function builds each file path from a text-table name, the
 * file key and a shared suffix. Another local helper passes each table, with three heading texts,
 * to the common CSV writer. The breakup table, the summary table and twelve position-breakup
 * tables are written on every call; the other report tables are written only when they hold rows.
 */
using System.Text;
using System.Data;
using Model;
using DAL;
using System.Data.SqlClient;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        /// <summary>
        /// Every report table and posBreakupSet must be non-null, because Rows.Count and Tables are
        /// read without checks.
        /// </summary>
        private void ExportMarginMoneyCsv(DataTable summaryTable, DataTable breakupTable, DataSet posBreakupSet, DataTable reportTable1, DataTable reportTable2, DataTable reportTable3, DataTable reportTable4, DataTable reportTable5, DataTable reportTable6, DataTable reportTable7, DataTable reportTable8, DataTable reportTable9, string fileKey, string groupCode, string accountCode, string commodity, string location, string remarks, string scripCode, string memberCode, string segmentName, string clientName)
        {
            // Read once and captured by the local helpers, so every file lands in the same folder.
            string downloadPath = bllBase.getDownloadPath("", false);

            // All file names, headings and named DataSet tables are resolved through this
            // numeric-id lookup.
            string Text(int id)
            {
                return Reports.StringTable.GetString(id);
            }

            // Joins folder, name text, fileKey and a common suffix text with no separator. The
            // same nameId gives the same path when writing and when listing for the zip, which
            // keeps the two in step.
            string CsvPath(int nameId)
            {
                return downloadPath + Text(nameId) + fileKey + Text(35049);
            }

            void WriteCsv(DataTable table, int nameId, int firstId, int secondId, int thirdId)
            {
                // Only the name and three heading ids vary; two further texts and all flags are
                // the same for every file.
                bllCommon.CreateCSVFile(table, "", CsvPath(nameId), Text(firstId), Text(secondId), Text(thirdId), Text(153234), Text(102802), true, "", "", "", true, false, "", false);
            }

            WriteCsv(breakupTable, 836317, 831265, 833757, 836011);

            // Empty optional sections are skipped, so no file is created for them.
            if (reportTable5.Rows.Count > 0)
            {
                WriteCsv(reportTable5, 837182, 836336, 836794, 448433);
            }
            if (reportTable2.Rows.Count > 0)
            {
                WriteCsv(reportTable2, 838174, 837201, 837689, 838105);
            }
            if (reportTable1.Rows.Count > 0)
            {
                WriteCsv(reportTable1, 839173, 838191, 838725, 678383);
            }
            // Tables 3 and 4 share one slot: table 4 is written when it has rows, otherwise table
            // 3, each under its own file name.
            if (reportTable3.Rows.Count > 0 || reportTable4.Rows.Count > 0)
            {
                if (reportTable4.Rows.Count > 0)
                    WriteCsv(reportTable4, 840040, 839190, 839662, 466083);
                else
                    WriteCsv(reportTable3, 840057, 839190, 839662, 466083);
            }
            // Same fallback pattern: table 6 takes priority and table 9 is written only when 6 is
            // empty.
            if (reportTable6.Rows.Count > 0 || reportTable9.Rows.Count > 0)
            {
                if (reportTable6.Rows.Count > 0)
                    WriteCsv(reportTable6, 840446, 836336, 840074, 448433);
                else
                    WriteCsv(reportTable9, 840465, 836336, 836794, 448433);
            }
            if (reportTable8.Rows.Count > 0)
            {
                WriteCsv(reportTable8, 841288, 840484, 840920, 466083);
            }
            if (reportTable7.Rows.Count > 0)
            {
                WriteCsv(reportTable7, 842133, 841305, 841673, 466083);
            }

            WriteCsv(summaryTable, 844206, 842150, 843094, 844060);
            // A missing named table makes the DataTableCollection indexer return null, which is
            // then handed to the writer.
            WriteCsv(posBreakupSet.Tables[Text(830790)], 845209, 844229, 844689, 177512);
            WriteCsv(posBreakupSet.Tables[Text(830815)], 846182, 845224, 845688, 238634);
            WriteCsv(posBreakupSet.Tables[Text(830836)], 846945, 846199, 846549, 838105);
            // Tables 4, 2 and 8 are taken by position, so these calls depend on the DataSet's
            // table order.
            WriteCsv(posBreakupSet.Tables[4], 847364, 846199, 846966, 838105);
            WriteCsv(posBreakupSet.Tables[Text(502160)], 777331, 847385, 847735, 838105);
            WriteCsv(posBreakupSet.Tables[2], 849005, 848121, 848539, 67282);
            WriteCsv(posBreakupSet.Tables[Text(830923)], 850171, 849024, 849558, 850074);
            WriteCsv(posBreakupSet.Tables[Text(830942)], 850198, 849024, 849558, 850074);
            WriteCsv(posBreakupSet.Tables[8], 850715, 850225, 850447, 178236);
            WriteCsv(posBreakupSet.Tables[Text(831021)], 851154, 850742, 850950, 451437);
            WriteCsv(posBreakupSet.Tables[Text(831044)], 851545, 851171, 851355, 247390);
            // The zip list below reuses these name ids through CsvPath, so changing an id here
            // also requires changing it in the list.
            WriteCsv(posBreakupSet.Tables[Text(830994)], 852276, 851562, 851884, 838105);

            // The zip list always names all 23 paths, including optional sections that may not
            // have been written this run.
            Model.clsZipFile zipFile = Compressor.createZip(fileKey, new string[] {
                    CsvPath(836317),
                    CsvPath(844206),
                    CsvPath(845209),
                    CsvPath(846182),
                    CsvPath(846945),
                    CsvPath(847364),
                    CsvPath(777331),
                    CsvPath(849005),
                    CsvPath(850171),
                    CsvPath(850198),
                    CsvPath(850715),
                    CsvPath(851154),
                    CsvPath(851545),
                    CsvPath(852276),
                    CsvPath(840465),
                    CsvPath(840040),
                    CsvPath(840057),
                    CsvPath(839173),
                    CsvPath(838174),
                    CsvPath(842133),
                    CsvPath(837182),
                    CsvPath(840446),
                    CsvPath(841288) });
        }
    }
}
