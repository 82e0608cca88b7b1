/*
 * Runs a depository file upload in two stages on the caller's already-open Oracle connection.
 * First, a stored procedure chosen by the source string loads the file into a temporary table.
 * Then, after a settlement-master check, this session's rows are read back from that table into a
 * DataTable, with firm, user and file name filled in from bind variables. Results travel through
 * the shared ldclasslibrary object: gcErrormessage holds a numbered error, or "OK." and a row
 * count, and a null return means failure. Before each return where the connection is open, the
 * method closes it.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DematInsertion
{
    public partial class DematInsert
    {
        public DematInsert()
        {

        }

        /// <summary>
        /// tnDatasessionid is both the FOLDER_NO filter for the read-back and the session passed to
        /// the settlement-master lookup, and loAldeRia supplies that lookup while loLdcommon
        /// supplies connection, firm, year, user and the error slot.
        /// </summary>
        public DataTable Benupload( int tnDatasessionid, string tcExchangecode, string tcBooktypecode, string tcSource, Ldcommon.ldclasslibrary loLdcommon, string tcDematdetails, int tnIncludemargin, string tcFilename,string tcFileDirectory, Ldcommon.ldclasslibrary loAldeRia,string tcMainfilename)
        {
            // Only a 32-bit process on a 64-bit OS is refused, with error 1010, and on a 32-bit OS
            // the check is skipped entirely.
            if (Environment.Is64BitOperatingSystem)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "1010: This application requires that  'Prefer 32 Bit' be un-checked.";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }

                    return null;
                }
            }
            // The method never opens the connection itself, so the caller must open it first or
            // get error 1003.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "1003: Error connecting to database.";
                return null;
            }


            OracleTransaction lotransaction = null;
            // The procedure call runs under this transaction, which is committed only after the
            // rows are read back, and rolled back if the procedure call throws.
            lotransaction = loLdcommon.gcConn.BeginTransaction();

            #region Inserting Record in Folder Upload temporary table
            OracleCommand loinsrtCom = new OracleCommand();

            // These comparisons are exact and untrimmed: BENUPLOAD, UPLOAD and MFBENUPLOAD pick
            // their own procedures, and any other value falls through to SP_IMPORT_TEMPCDSL.
            if (tcSource == "BENUPLOAD")
            {
                loinsrtCom.CommandText = "SP_BENDESC_TEMPNSDL";
            }
            else if (tcSource == "UPLOAD")
            {
                loinsrtCom.CommandText = "SP_IMPORT_TEMPNSDL";
            }
            else if (tcSource == "MFBENUPLOAD")
            {
                loinsrtCom.CommandText = "SP_BENDESC_TEMPCDSL";
            }
            else
            {
                loinsrtCom.CommandText = "SP_IMPORT_TEMPCDSL";
            }
           

            loinsrtCom.CommandType = CommandType.StoredProcedure;
            loinsrtCom.Connection = loLdcommon.gcConn;
            loinsrtCom.Transaction = lotransaction;

            // With the command's default positional binding, these seven parameters must be added
            // in the order the procedure declares them, and the sizes cap firm code at 10 and year
            // at 9 characters.
            OracleParameter loFirm = new OracleParameter("TCFIRM_CODE", OracleDbType.Varchar2, 10);
            loinsrtCom.Parameters.Add(loFirm).Value = loLdcommon.gcFirmnumber;
            OracleParameter loYear = new OracleParameter("TCFYEAR_CODE", OracleDbType.Varchar2, 9);
            loinsrtCom.Parameters.Add(loYear).Value = loLdcommon.gcFinancialyear;
            OracleParameter loExch = new OracleParameter("TCEXCH_CODE", OracleDbType.Varchar2, 100);
            loinsrtCom.Parameters.Add(loExch).Value = tcExchangecode;
            OracleParameter loBktyp = new OracleParameter("TCSETT_TYPE", OracleDbType.Varchar2, 100);
            loinsrtCom.Parameters.Add(loBktyp).Value = tcBooktypecode;
            OracleParameter loFilename = new OracleParameter("TCFILE_NAME", OracleDbType.Varchar2, 100);
            loinsrtCom.Parameters.Add(loFilename).Value = tcFilename;
            OracleParameter loMainfilename = new OracleParameter("TCMAIN_FILENAME", OracleDbType.Varchar2, 100);
            loinsrtCom.Parameters.Add(loMainfilename).Value = tcMainfilename;
            OracleParameter FileDirectory = new OracleParameter("TCFILEDIRECTORY", OracleDbType.Varchar2, 100);
            loinsrtCom.Parameters.Add(FileDirectory).Value = tcFileDirectory;


            try
            {
            int lnresult = loinsrtCom.ExecuteNonQuery();

            // CHANGING COMMAND TEXT AFTER CALLING INSERTING PROCEDURE
            loinsrtCom.CommandText = "COMMIT";

            // The same command object is reused to send a plain COMMIT, so the procedure
            // parameters and any array binding are cleared first to keep them off the text
            // statement.
            loinsrtCom.Parameters.Clear();
            loinsrtCom.ArrayBindCount = 0;
            loinsrtCom.CommandType = CommandType.Text;
            loinsrtCom.ExecuteNonQuery();
            }
            catch (Exception loError)
            {
                // Any failure in the procedure call or the COMMIT yields error 1026 naming this
                // method.
                loLdcommon.gcErrormessage = @"1026: " + loError.Message + System.Environment.NewLine + " Error in " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Method";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { lotransaction.Rollback(); loLdcommon.gcConn.Close(); }
                return null;
            }


            #endregion


            #region Get File Distribution temp table into a datatable
            DataTable loTable = new DataTable();
            DataTable loMaster = new DataTable();
            string lcSql = string.Empty;
            #endregion
            try
            {
                #region Checking settlement master
                int lnMasternumber = 10;
                loMaster = loAldeRia.getSettlementmaster( tnDatasessionid, lnMasternumber, tcExchangecode, tcBooktypecode, 0, System.DateTime.Now, loLdcommon);
                // getSettlementmaster reports through gcErrormessage, and any message not starting
                // with "OK" is left in place for the caller. A message shorter than two characters
                // throws here and lands in the catch below.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    #region Close connection
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    #endregion
                    return null;
                }
                // An empty settlement master stops the upload with error 1061 even when the lookup
                // itself reported OK.
                if (loMaster.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "1061: No settlement/series/depository found for this exchnage";
                    #region Close connection
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    #endregion
                    return null;
                }
                #endregion
                string tcProcess = tcSource.Trim() == "BENUPLOAD" ? "BEN" : "TRADE";
                
                lcSql = string.Empty;
                // Rows with STATUS_CODE 'B' get CHECKED_BY and APPROVED_BY set to the user and
                // BENREMARK_FLAG 'A'. Other rows get nulls and 'F'; for example, status 'R' gives
                // null, null, 'F'. FLIO_POS is renamed to FOLIO_POS.
                lcSql += "SELECT ";
                lcSql += "FOLDER_NO,";
                lcSql += "RECORD_NO,";
                lcSql += "FIRM_ID,";
                lcSql += ":TCFIRMNO AS FIRM_NO,";
                lcSql += "EXCH_CODE,";
                lcSql += "DPM_ID,";
                lcSql += "SETT_NO,";
                lcSql += "SETT_TYPE,";
                lcSql += "SERIES,";
                lcSql += "ISIN,";
                lcSql += "TYPE_OF_TRANSFER,";
                lcSql += "MAIN_FOLIO_NO,";
                lcSql += "FOLIO_NO,";
                lcSql += "CERT_NO,";
                lcSql += "DISTNO_FROM,";
                lcSql += "DISTNO_TO,";
                lcSql += "QTY,";
                lcSql += "FACE_VALUE,";
                lcSql += "TRATYPE,";
                lcSql += "SUBTRA_CODE,";
                lcSql += "CERTNO_FROM,";
                lcSql += "CERTNO_TO,";
                lcSql += "DATE_OF_BIRTH,";
                lcSql += "NATURE_OF_HOLDING,";
                lcSql += "CATEGORY_CODE,";
                lcSql += "MEMBER_BIC,";
                lcSql += "FOLLOWING_CORPORATEACTION,";
                lcSql += "FOLLOWING_CAEVENTREFNO,";
                lcSql += "RECORD_DATE,";
                lcSql += ":TCUSERID AS COMP_CODE,";
                lcSql += ":TCUSERID AS BRANCH_CODE,";
                lcSql += ":TCUSERID AS TRANS_CODE,";
                lcSql += ":TCUSERID AS ENTERED_BY,";
                lcSql += "CASE WHEN STATUS_CODE = 'B' THEN :TCUSERID ELSE NULL END CHECKED_BY,";
                lcSql += "CASE WHEN STATUS_CODE = 'B' THEN :TCUSERID ELSE NULL END APPROVED_BY,";
                lcSql += "FLIO_POS AS FOLIO_POS,";
                lcSql += "CHECK_POS AS CHECK_POS,";
                lcSql += "SPLIT_POS AS SPLIT_POS,";
                lcSql += "CERT_POS AS CERT_POS,";
                lcSql += "STATUS_CODE,";
                lcSql += "CASE WHEN STATUS_CODE = 'B' THEN 'A' ELSE 'F' END BENREMARK_FLAG,";
                lcSql += ":TCFILENAME AS FILE_NAME,";
                lcSql += "RET_REASON";
                lcSql += " FROM ";
                // Here the source is trimmed, and only BENUPLOAD reads BENIMPORTTEMPNSDL; UPLOAD,
                // MFBENUPLOAD and every other source read IMPORTTEMPNSDL.
                lcSql += tcSource.Trim() == "BENUPLOAD" ? "BENIMPORTTEMPNSDL" : "IMPORTTEMPNSDL";
                // The session id is an int concatenated as digits, and SL_NO orders lines within
                // each record.
                lcSql += " WHERE FOLDER_NO = " + tnDatasessionid +" ORDER BY FOLDER_NO,RECORD_NO,SL_NO ";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Name binding lets the single TCUSERID parameter fill all six :TCUSERID
                // placeholders; positional binding would need one parameter per occurrence.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("TCFIRMNO", OracleDbType.Varchar2).Value = loLdcommon.gcFirmnumber;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("TCUSERID", OracleDbType.Varchar2).Value = loLdcommon.gcUserid;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("TCFILENAME", OracleDbType.Varchar2).Value = tcFilename;

                int lnresult_tbl = loLdcommon.moDataadapter.Fill(loTable);
                #region close connction if table has no rows
                // Zero rows for this folder is treated as failure with error 1025, and the
                // transaction is not committed on this path.
                if (loTable.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }
                    loLdcommon.gcErrormessage = "1025: No records found in File Distribution temp table";
                    return null;
                }
                #endregion
                // Success is signalled in the same style checked above, e.g. 25 rows gives
                // "OK.25", so callers test the first two characters.
                loLdcommon.gcErrormessage =  "OK."+loTable.Rows.Count.ToString() ;

                lotransaction.Commit();

                #region Close connection
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }
                #endregion

                return loTable;
            }
            catch (Exception loError)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, @":line \d+$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, @":line \d+$").Index > 0)
                    { lnLinenumber = Convert.ToInt32(loError.StackTrace.Substring(loError.StackTrace.LastIndexOf(":line") + 6)); }
                }
                loLdcommon.gcErrormessage = @"1026: " + loError.Message + System.Environment.NewLine + " Error in " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Method,please refer error log for stack trace details Line No.=> "+lnLinenumber;
                // The log entry carries the SQL text, which is still empty if the failure came
                // before the query was built.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loError.StackTrace, loLdcommon.gcErrormessage , loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }
                return null;
            }
        }

    }
}
