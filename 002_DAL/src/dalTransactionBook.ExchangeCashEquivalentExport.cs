/*
 * Writes two DataTables as pipe-delimited lines to a StreamWriter the caller has already opened:
 * first the detail rows of tblCasheqexport, then the summary rows of tblCashsumeqexport.
 * tnGrossDebtorsCreditors picks one of two layouts for both tables. After both loops the writer is
 * closed and file statistics are recorded through loLdcommon.setUserImportFilesstat. On any
 * exception the failing line number is parsed from the stack trace, the error is logged, and the
 * shared connection on loLdcommon is closed if it is open.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Data;

using Ldcommon;
namespace DAL
{
   public partial class dalTransactionBook : DalDispose
    {
        #region ExchangeExportCashequivalent  -03-08-2010

        /// <summary>
        /// On success this method closes the writer it was given. If an exception is thrown, the
        /// writer is left as it was.
        /// </summary>
        public void ExchangeExportCashequivalent(int tnGrossDebtorsCreditors, DataTable tblCasheqexport, DataTable tblCashsumeqexport, StreamWriter tnFilepointer, Ldcommon.ldclasslibrary loLdcommon, string tcFilename, string tcExchangecode)
        {
            try
            {
                // Counts every line written across both loops, so it ends as detail rows plus
                // summary rows. For example, 10 detail rows and 3 summary rows give 13.
                int i = 0;

                for (int irow = 0; irow <= tblCasheqexport.Rows.Count - 1; irow++)
                {
                    // A value of 0 selects the plain 23-field layout. Any other value selects the
                    // 26-field layout with derived flag fields.
                    if (tnGrossDebtorsCreditors == 0)
                    {

                        // Only c_ac, c_cl_cd, c_isin, c_exch and nb_qty are trimmed; every other
                        // column is written as stored. Convert.ToString turns a DBNull cell into
                        // an empty field.
                        tnFilepointer.WriteLine(Convert.ToString(tblCasheqexport.Rows[irow]["c_ac"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["d_txn_dt"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_cl_cd"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_isin"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_exch"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["nb_qty"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_broker_double_dash"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_fill_1"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_is_bf"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_full_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_cpty_cd"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_brok_cd"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_part_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_pstn_cl"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_trf_cl"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_act_ind"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_ac_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_txn_cl"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_comp_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_dlvy_flag"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_iss_no"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_clg"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_fill"]));
                    }
                    else
                    {

                        tnFilepointer.WriteLine(Convert.ToString(tblCasheqexport.Rows[irow]["c_ac"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["d_txn_dt"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_cl_cd"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_isin"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_exch"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["nb_qty"]).Trim() + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_broker_double_dash"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_fill_1"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_is_bf"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_full_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_cpty_cd"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_brok_cd"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_part_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_pstn_cl"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_trf_cl"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_act_ind"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_ac_nm"]) + "|" + string.Format("{0}", Convert.ToDouble(tblCasheqexport.Rows[irow]["c_txn_cl"])) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_comp_nm"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_dlvy_flag"]) + "|" +
                            (Convert.ToString(tblCasheqexport.Rows[irow]["nb_qty"]).Trim() == "QTY_A" ? "DEFAULT" : Convert.ToString(tblCasheqexport.Rows[irow]["c_col_a"])) + "|" +
                            (Convert.ToDouble(tblCasheqexport.Rows[irow]["c_col_b"]) != 0 ? "FLAG_Y" : "FLAG_N") + "|" +
                            (string.IsNullOrEmpty(Convert.ToString(tblCasheqexport.Rows[irow]["c_col_c"]).Trim()) ? "DEFAULT" : "PRESENT") + "|" +
                            (Convert.ToDouble(tblCasheqexport.Rows[irow]["c_col_b"]) == 0 && Convert.ToString(tblCasheqexport.Rows[irow]["nb_qty"]).Trim() != "QTY_B" ? Convert.ToString(tblCasheqexport.Rows[irow]["c_iss_no"]) : "DEFAULT") + "|" +
                            Convert.ToString(tblCasheqexport.Rows[irow]["c_clg"]) + "|" + Convert.ToString(tblCasheqexport.Rows[irow]["c_fill"]));
                    }

                    i = i + 1;
                }

                // Summary rows are appended after all detail rows, with five fields each. The
                // literal third field, FILL_A or FILL_B, is chosen by the same flag as the detail
                // layout.
                for (int irow = 0; irow <= tblCashsumeqexport.Rows.Count - 1; irow++)
                {
                    if (tnGrossDebtorsCreditors == 0)
                    {
                        tnFilepointer.WriteLine(Convert.ToString(tblCashsumeqexport.Rows[irow]["c_ac"]).Trim() + "|" + Convert.ToString(tblCashsumeqexport.Rows[irow]["d_txn_dt"]) + "|FILL_A|" + Convert.ToString(tblCashsumeqexport.Rows[irow]["c_col_d"]) + "|" + Convert.ToString(tblCashsumeqexport.Rows[irow]["c_col_e"]));
                    }
                    else
                    {
                        tnFilepointer.WriteLine(Convert.ToString(tblCashsumeqexport.Rows[irow]["c_ac"]).Trim() + "|" + Convert.ToString(tblCashsumeqexport.Rows[irow]["d_txn_dt"]) + "|FILL_B|" + Convert.ToString(tblCashsumeqexport.Rows[irow]["c_col_d"]) + "|" + Convert.ToString(tblCashsumeqexport.Rows[irow]["c_col_e"]));
                    }
                    i = i + 1;

                }

                // Closing before reading the file's length and last write time flushes buffered
                // output, so the recorded statistics cover every line written.
                tnFilepointer.Close();
                // The detail row count and the total line count i are passed as separate values.
                // Size and timestamp are read from tcFilename, so they describe this output only
                // when the writer targets that same path.
                string cfUser = loLdcommon.setUserImportFilesstat(DateTime.Now, "5", tcFilename, tcExchangecode, "", 0, tblCasheqexport.Rows.Count, i, new FileInfo(tcFilename).Length, File.GetLastWriteTime(tcFilename), 0, 0.0);

                // Only the local parameter references are cleared; the tables the caller holds are
                // not affected.
                tblCasheqexport = null;
                tblCashsumeqexport = null;
            }
            catch (Exception exc)
            {
                int linenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(exc.StackTrace, @":line \d"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(exc.StackTrace, @":line \d").Index > 0)
                    {
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(exc.StackTrace.Substring(exc.StackTrace.IndexOf(":line") + 6), @"^\d+").Value, out linenumber);
                    }
                }
                // The message is stored on loLdcommon before logging, so it is still available
                // there after this method returns.
                loLdcommon.gcErrormessage = "Error: " + exc.Message + Environment.NewLine + "In method = " + MethodBase.GetCurrentMethod().Name + " Ln-" + linenumber.ToString();
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, exc.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // Closing the shared connection here keeps a failed export from leaving it open
                // for later callers.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

            }
        }
        #endregion
    }
}
