 /*
  * Exports the day's futures positions for one exchange to a text file and returns a DataSet with
  * the file path and the exported rows, or null on any failure with the reason left in
  * loLdcommon.gcErrormessage. Nowomnemtfposition checks the shared connection and process bitness,
  * makes sure the target folder exists, then builds one Oracle query whose branch filter depends
  * on the user's branch settings. The fetched rows are written as "&"-separated lines under a "PC"
  * header, the file is logged through setUserImportFilesstat, and the shared connection is closed
  * on every exit after the first check.
  */
 using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace nowprideren
{
    public partial class now_prideren_ctclexport
    {
        #region "MTF"

        /// <summary>
        /// Callers detect failure by the null return and read gcErrormessage for the reason; on
        /// success that message reads "Successfully Exported N". The returned DataSet has table 0
        /// holding the single exportpath row and table 1 holding the position rows in query order.
        /// </summary>
        public DataSet Nowomnemtfposition(int tnOptionselected, string tcFilepath, string tcFilename, Ldcommon.ldclasslibrary loLdcommon,
            int tnProductcode, DateTime tdTransactiondate, string tcExchangecode, string tcOperation, string tcExportdatafor, string tcVersioncontrol, string tcBackend
            , Ldcommon.ldclasslibrary loAldeRia, Boolean tlPriderenfile, int tnIgnoreprovider)

        {
            // This is the only early exit that leaves the connection state untouched, since it is
            // already not open.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "NO CONNECTION TO DATABASE - PLEASE RESTART APPLICATION";
                return null;
            }

            // A 32-bit process on a 64-bit OS stops here before any folder or query work is done.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "You are running a 64-bit Operating System. But the current process is set to x86. Please build the project as AnyCPU process.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            }

            StreamWriter loWriter = null;
            DataSet loDs = new DataSet();
            DataTable loMaintable = new DataTable();
            DataTable loFilehistorytable = new DataTable();

            string lcSql = string.Empty;
            string lcSubbranchho;
            int lnCounter;
            string lypath;
            string lcExportfilepath;
            DataRow loEachrow;
            int lnTotsubbasefile, lnTotsubexported, lnLine;
            DataSet loDatasource;
            List<OracleParameter> loSubbranchparams = new List<OracleParameter>();

            try
            {
                #region " Create Folder "

                // A blank or whitespace-only tcFilepath falls back to the user's temp folder, so
                // the export always has a directory to write into.
                if (tcFilepath.Trim() == "")
                {
                    lypath = Path.GetTempPath();
                }
                else
                {
                    lypath = tcFilepath.Trim();
                }
                if (System.IO.Directory.Exists(lypath) == false)
                {
                    try
                    {
                        // CreateDirectory builds any missing parent folders too; a failure such as
                        // denied access is logged with an empty SQL text, because no query has
                        // been built yet.
                        DirectoryInfo di = System.IO.Directory.CreateDirectory(lypath);
                    }
                    catch (Exception ex)
                    {
                        loLdcommon.gcErrormessage = "FAILED CREATING FILE PATH : " + lypath + " TRY Running Prideren as Administrator";
                        loLdcommon.WriteToErrorLog("alderia.ctclexport", ex.StackTrace, loLdcommon.gcErrormessage, "", "", lcSql);

                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }
                #endregion

                lcSql = string.Empty;
                lcSql = "select cast(null as varchar2(500)) exportpath from dual where 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loFilehistorytable);

                lcSubbranchho = string.Empty;
                // The sub-branch filter applies only to branch ids that start with "H" but are not
                // exactly "HO"; every other branch gets no extra filter. An empty gcBranchid makes
                // Substring throw into the catch.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HO")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            lcSubbranchho = "and ( G_LINKDOC_VW.c_clientcode in ( ";

                            lnCounter = 0;
                            // Each sub-branch code becomes its own bind parameter, pSubho0,
                            // pSubho1 and so on, joined by UNION inside the IN list. For example,
                            // {"A","B",""} binds pSubho0 and pSubho1, then stops when it sees the
                            // blank third entry, so trailing blanks are never bound.
                            for (lnCounter = 0; lnCounter <= loLdcommon.gaSubbranchho.Length - 1; lnCounter++)
                            {
                                lcSubbranchho = lcSubbranchho + " (select :pSubho" + lnCounter + " c_subbranchho from dual) ";
                                loSubbranchparams.Add(new OracleParameter("pSubho" + lnCounter, loLdcommon.gaSubbranchho[lnCounter]));
                                // Only the entry after the current one is tested for blank, so the
                                // first entry is always bound, even when it is blank.
                                if (lnCounter + 1 <= loLdcommon.gaSubbranchho.Length - 1) { if (loLdcommon.gaSubbranchho[lnCounter + 1].Trim() != String.Empty) { lcSubbranchho += " Union "; } else { lcSubbranchho += ""; break; } }
                            }
                            lcSubbranchho += " ) ) ";
                        }
                        else
                        {
                            // Without sub-branch mode the filter narrows to the user's own branch
                            // code, passed as a single bind parameter.
                            lcSubbranchho = lcSubbranchho + "and ( G_LINKDOC_VW.c_branchcode = :pBranchcode ) ";
                            loSubbranchparams.Add(new OracleParameter("pBranchcode", loLdcommon.gcBranchcode));
                        }
                    }
                }

                lcSql = string.Empty;
                // Both halves of the UNION ALL compute the same columns. s_Searchcode is the net
                // quantity, with debits positive and other rows negative. Total_LOTS sums each
                // row's absolute quantity divided by the multiplier, where a multiplier of 0
                // counts as 1, and then truncates. For example, a debit of 150 and a credit of 50
                // with a multiplier of 50 give s_Searchcode 100 and Total_LOTS trunc(3 + 1) = 4.
                lcSql += @"
                select DateField, ifsccode, Title_ID, BankAC, s_Searchcode, MIcrcode, Total_LOTS, Maturity_Date, Multiplier
                from 
                ( 
                select 
                    to_char(trunc(G_TRANSACTION_VW.DT_TRANSACTION), 'mmddrrrr') DateField, 
                    v_tradecode ifsccode, 
                    G_SCRIP_MST_VW.C_SCRIPCODE Title_ID,
                    G_SCRIP_MST_VW.ISIN_NUMBER BankAC,
                    sum((case when G_TRANSACTION_VW.C_DRCR = 'D' THEN 1 ELSE -1 END) * n_quantity) s_Searchcode,
                    G_SCRIP_MST_vw.C_SCRIPSHORTNAME MIcrcode,
                    trunc(sum(abs((case when G_TRANSACTION_VW.C_DRCR = 'D' THEN 1 ELSE -1 END) * n_quantity) / decode(g_scrip_mst_vw.N_MULTIPLIER, 0, 1, g_scrip_mst_vw.N_MULTIPLIER)), 0) Total_LOTS,
                    to_char(g_scrip_mst_vw.DT_MATURITY, 'mmddrrrr') as Maturity_Date,
                    abs(g_scrip_mst_vw.N_MULTIPLIER) Multiplier
                    from 
                        G_TRANSACTION_VW 
                    INNER JOIN G_LINKDOC_VW ON G_LINKDOC_VW.C_DOCNO = G_TRANSACTION_VW.C_DOCNO 
                               and G_LINKDOC_VW.C_FIRMNUMBER = G_TRANSACTION_VW.C_FIRMNUMBER
                               and G_LINKDOC_VW.DT_TRANSACTION = G_TRANSACTION_VW.DT_TRANSACTION 
                               and G_LINKDOC_VW.C_TRANSTYPE = G_TRANSACTION_VW.C_TRANSTYPE 
                               and G_LINKDOC_VW.C_SUBLEDGER = G_TRANSACTION_VW.C_SUBLEDGER 
                    inner join g_scrip_mst_vw on g_scrip_mst_vw.c_scripcode = g_transaction_vw.c_subscripcode 
                    inner join client_mst_vw on client_mst_vw.c_firmnumber = g_linkdoc_vw.c_firmnumber 
                               and client_mst_vw.c_branchcode = g_linkdoc_vw.c_branchcode and client_mst_vw.c_subbranchcode = g_linkdoc_vw.c_subbranchcode 
                               and client_mst_vw.c_clientcode = g_linkdoc_vw.c_clientcode 
                    where ";
                // This first half keeps only unexported link documents whose trade code contains
                // FUT, for the firm, exchange, product and date.
                lcSql = lcSql + " G_LINKDOC_VW.C_FIRMNUMBER = :pFirmnumber ";
                lcSql = lcSql + " and G_LINKDOC_VW.C_EXCHANGECODE = :pExchangecode and G_TRANSACTION_VW.C_EXCHANGECODE = :pExchangecode ";
                lcSql += " and G_LINKDOC_VW.L_EXPORTED = 0 ";
                lcSql = lcSql + " and G_LINKDOC_VW.C_TRANSTYPE = :pProductcode " + "";
                lcSql += " and c_tradecode like '%FUT%' ";
                // An Prideren file takes clients with l_export = 0. Otherwise, tnIgnoreprovider = 0
                // takes clients with l_export = 1. Any other tnIgnoreprovider value applies no
                // client export filter.
                if (tlPriderenfile)
                {
                    lcSql += " and (client_mst_vw.l_export = 0) ";
                }
                else if (tnIgnoreprovider == 0)
                {
                    lcSql += " and (client_mst_vw.l_export = 1) ";
                }
                // The branch or sub-branch condition from above is added only to the first half of
                // the union.
                lcSql = lcSql + " " + lcSubbranchho;
                lcSql = lcSql + " and G_LINKDOC_VW.dt_transaction = to_date(:pTransactiondate, 'DD-MON-YYYY') ";
                lcSql += @" group by trunc(G_TRANSACTION_VW.DT_TRANSACTION), v_tradecode, G_SCRIP_MST_VW.C_SCRIPCODE, G_SCRIP_MST_VW.ISIN_NUMBER,
                        G_SCRIP_MST_vw.C_SCRIPSHORTNAME, to_char(g_scrip_mst_vw.DT_MATURITY, 'mmddrrrr'), abs(g_scrip_mst_vw.N_MULTIPLIER), g_scrip_mst_vw.N_MULTIPLIER
                UNION ALL
                select 
                    to_char(trunc(G_TRANSACTION_VW.DT_TRANSACTION), 'mmddrrrr') DateField, 
                    v_tradecode ifsccode, 
                    G_SCRIP_MST_VW.C_SCRIPCODE Title_ID,
                    G_SCRIP_MST_VW.ISIN_NUMBER BankAC,
                    sum((case when G_TRANSACTION_VW.C_DRCR = 'D' THEN 1 ELSE -1 END) * n_quantity) s_Searchcode,
                    G_SCRIP_MST_vw.C_SCRIPSHORTNAME MIcrcode,
                    trunc(sum(abs((case when G_TRANSACTION_VW.C_DRCR = 'D' THEN 1 ELSE -1 END) * n_quantity) / decode(g_scrip_mst_vw.N_MULTIPLIER, 0, 1, g_scrip_mst_vw.N_MULTIPLIER)), 0) Total_LOTS,
                    to_char(g_scrip_mst_vw.DT_MATURITY, 'mmddrrrr') as Maturity_Date,
                    abs(g_scrip_mst_vw.N_MULTIPLIER) Multiplier
                    from G_TRANSACTION_VW 
                    inner join g_scrip_mst_vw on g_scrip_mst_vw.c_scripcode = g_transaction_vw.c_subscripcode ";
                // These conditions are placed in the ON clause of the scrip join, so tcOperation
                // restricts rows only in this second half.
                lcSql = lcSql + " and G_TRANSACTION_VW.C_FIRMNUMBER = :pFirmnumber ";
                lcSql = lcSql + " and G_TRANSACTION_VW.C_OPERATION = :pOperation ";
                lcSql += @" inner join G_LINKDOC_VW on G_LINKDOC_VW.C_DOCNO = G_TRANSACTION_VW.C_DOCNO and G_LINKDOC_VW.C_FIRMNUMBER = G_TRANSACTION_VW.C_FIRMNUMBER 
                         and G_LINKDOC_VW.DT_TRANSACTION = G_TRANSACTION_VW.DT_TRANSACTION 
                         and G_LINKDOC_VW.C_TRANSTYPE = G_TRANSACTION_VW.C_TRANSTYPE 
                         and G_LINKDOC_VW.C_SUBLEDGER = G_TRANSACTION_VW.C_SUBLEDGER ";
                lcSql = lcSql + " and G_LINKDOC_VW.C_FIRMNUMBER = :pFirmnumber ";
                lcSql += " inner join client_mst_vw on client_mst_vw.c_firmnumber = g_linkdoc_vw.c_firmnumber ";
                lcSql += " and client_mst_vw.c_branchcode = g_linkdoc_vw.c_branchcode and client_mst_vw.c_clientcode = g_linkdoc_vw.c_clientcode ";
                lcSql = lcSql + " where client_mst_vw.c_firmnumber = :pFirmnumber ";
                // Unlike the first half, this half has no L_EXPORTED, FUT, client-export or branch
                // filters; instead it drops rows whose C_OPTIONTYPE is 'XX'.
                lcSql += @" and G_LINKDOC_VW.dt_transaction = to_date(:pTransactiondate, 'DD-MON-YYYY') 
                         and G_LINKDOC_VW.C_EXCHANGECODE = :pExchangecode 
                         and G_LINKDOC_VW.C_TRANSTYPE = :pProductcode 
                         and C_OPTIONTYPE <> 'XX' 
                         group by trunc(G_TRANSACTION_VW.DT_TRANSACTION), v_tradecode, G_SCRIP_MST_VW.C_SCRIPCODE, G_SCRIP_MST_VW.ISIN_NUMBER,
                         G_SCRIP_MST_vw.C_SCRIPSHORTNAME, to_char(g_scrip_mst_vw.DT_MATURITY, 'mmddrrrr'), abs(g_scrip_mst_vw.N_MULTIPLIER), g_scrip_mst_vw.N_MULTIPLIER
                )";

                OracleDataAdapter loAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Binding by name is needed because pFirmnumber, pExchangecode and the other
                // placeholders occur several times across the union but are added once each;
                // Oracle's default binding matches by position.
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("pFirmnumber", loLdcommon.gcFirmnumber);
                loAdapter.SelectCommand.Parameters.Add("pExchangecode", tcExchangecode);
                loAdapter.SelectCommand.Parameters.Add("pProductcode", tnProductcode);
                // The date is sent as text in day-month-abbreviation-year form, to match the
                // to_date(..., 'DD-MON-YYYY') calls in both halves.
                loAdapter.SelectCommand.Parameters.Add("pTransactiondate", tdTransactiondate.ToString("dd-MMM-yyyy"));
                loAdapter.SelectCommand.Parameters.Add("pOperation", tcOperation);
                foreach (OracleParameter loParameter in loSubbranchparams)
                {
                    loAdapter.SelectCommand.Parameters.Add(loParameter);
                }
                loLdcommon.moDataadapter = loAdapter;
                loAdapter.Fill(loMaintable);

                // An empty result is reported as a user message, not an exception, and no file is
                // created.
                if (loMaintable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "There is no data to export for exchange " + tcExchangecode.Trim() + " for date " + tdTransactiondate.ToString("dd-MMM-yyyy");
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                DataTable loExchangepara = loAldeRia.getExchangeparameter(1, 0, string.Empty, string.Empty, "760", string.Empty, tcExchangecode, tcOperation, loLdcommon);
                // getExchangeparameter signals success by leaving a message that starts with "OK".
                // Any other message is kept for the caller and the method returns null. A message
                // shorter than two characters throws into the catch.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                lcExportfilepath = string.Empty;
                // The file name is the trimmed exchange code followed by the date as two-digit
                // day, two-digit month and four-digit year, with a .txt extension. For example,
                // exchange "X1" gives X1ddMMyyyy.txt in the chosen folder, and a file from an
                // earlier run on the same date is overwritten.
                lcExportfilepath = string.Concat(lypath, "\\", tcExchangecode.Trim(), "", tdTransactiondate.ToString("ddMMyyyy"), ".txt");
                loWriter = new StreamWriter(lcExportfilepath);
                loEachrow = loFilehistorytable.NewRow();
                loEachrow["exportpath"] = lcExportfilepath;
                loFilehistorytable.Rows.Add(loEachrow);
                // Both counters end equal, since each fetched row is written once; they are passed
                // on to the file statistics log.
                lnTotsubbasefile = loMaintable.Rows.Count;
                lnTotsubexported = 0;

                // The header line is "PC" followed by the untrimmed exchange code, and it comes
                // before any data line.
                loWriter.WriteLine("PC" + tcExchangecode);
                for (int i = 0; i <= loMaintable.Rows.Count - 1; i++)
                {
                    // The comparison is exact and case-sensitive after trimming. Interactive lines
                    // carry five fields (trade code, scrip code, net quantity, short name,
                    // "Binary_10"), while all other operations insert the ISIN as a third field,
                    // giving six.
                    if (tcOperation.Trim() == "Interactive")
                    {
                        loWriter.WriteLine(Convert.ToString(loMaintable.Rows[i]["ifsccode"]).Trim()
                            + "&" + Convert.ToString(loMaintable.Rows[i]["Title_ID"]).Trim() + "&"
                            + Convert.ToString(loMaintable.Rows[i]["s_Searchcode"]) + "&"
                            + Convert.ToString(loMaintable.Rows[i]["MIcrcode"]) + "&" + "Binary_10");
                    }
                    else
                    {
                        loWriter.WriteLine(Convert.ToString(loMaintable.Rows[i]["ifsccode"]).Trim() + "&"
                            + Convert.ToString(loMaintable.Rows[i]["Title_ID"]).Trim() + "&"
                            + Convert.ToString(loMaintable.Rows[i]["BankAC"]).Trim() + "&"
                            + Convert.ToString(loMaintable.Rows[i]["s_Searchcode"]) + "&"
                            + Convert.ToString(loMaintable.Rows[i]["MIcrcode"]) + "&" + "Binary_10");
                    }

                    lnTotsubexported = lnTotsubexported + 1;
                }
                if (loWriter != null)
                {
                    // Closing flushes the writer before the FileInfo length and last write time
                    // are read below, so the logged size matches the finished file.
                    loWriter.Close();
                }

                // Only the source tag differs between the two log entries, NOWPRIDEREN or PRIDEREN.
                // The base and exported counts are always equal here, because every fetched row is
                // written.
                if (tlPriderenfile)
                {
                    loLdcommon.setUserImportFilesstat(DateTime.Now, "NOWPRIDEREN", lcExportfilepath.Trim() + "", "", "", 0, lnTotsubbasefile, lnTotsubexported, new FileInfo(lcExportfilepath).Length, File.GetLastWriteTime(lcExportfilepath));
                }
                else
                {
                    string lyinsertfilestatus = loLdcommon.setUserImportFilesstat(DateTime.Now, "PRIDEREN", lcExportfilepath.Trim() + "", "", "", 0, lnTotsubbasefile, lnTotsubexported, new FileInfo(lcExportfilepath).Length, File.GetLastWriteTime(lcExportfilepath));
                }

                // The success message overwrites the "OK" message left by getExchangeparameter.
                loLdcommon.gcErrormessage = "Successfully Exported " + loMaintable.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Table order matters to callers: the path table is added first, the data table
                // second.
                loDs.Tables.Add(loFilehistorytable);
                loDs.Tables.Add(loMaintable);
                loDatasource = loDs;
            }
            catch (Exception ex)
            {
                // The line number is taken from the first ":line N" match in the stack trace;
                // Substring(6) skips the six characters of ":line ". When no match is found, the
                // reported line stays 0.
                lnLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+"))
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        lnLine = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+").Value.Substring(6));
                    }
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line : " + lnLine;
                loLdcommon.WriteToErrorLog("alderia.ctclexport", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // The writer is non-null only if the failure came after the file was opened, so
                // closing it here releases the partly written file.
                if (loWriter != null)
                {
                    loWriter.Close();
                }
                loDatasource = null;
            }

            return loDatasource;

        }

        #endregion "MTF"
    }
}
