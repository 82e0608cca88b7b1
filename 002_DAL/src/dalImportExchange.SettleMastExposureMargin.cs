/*
 * Imports exchange settlement-master and exposure-margin files by handing the work to database
 * stored procedures. SettleMastImport chooses one procedure from the operation code, the
 * mutual-fund flag and the file type, and passes it the firm, the financial year and the file
 * location. It returns "Y" or an error message instead of throwing. ImpExposureMargin runs on the
 * shared Oracle connection in m_DALInitconnection inside one transaction. For most exchange codes
 * it uploads the file and clears an old SPANSET.xml, then either runs the MVM procedure and reads
 * horizon rows or delegates to exchangemargin.ImportMvmmargin, reporting the outcome through
 * item.ErrorFlag.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalImportExchange
    {
        /// <summary>
        /// Routing: "scmutdel"/"scmutpos" and "scmutdelo" each have their own procedure. Any other
        /// operation is split by tnMutualFund: 1 goes to the bkc procedures, any other value to
        /// GSTMAST or DPTRX. With tnMutualFund not 1 and an operation other than GSTMAST or DPTRX,
        /// no procedure runs and the method still returns "Y".
        /// </summary>
        public string SettleMastImport(string tcExchCode, string tcOperation, int tnMutualFund, string tcFileType, string tcOperationType, string tcFileName, string tcmainfilename, GetDirPath tcOutputlocation)
        {
            string msg = string.Empty;
            int opertype = 0;

            dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
            // The history entry is written before the try block, so an exception here escapes to
            // the caller rather than being turned into a message.
            dalobj.OptionHistory("cdslsimport", "SettleMastFileimpbtn_Click()", 2341, "", "", "", 0, true);

            // DB is an instance field, so every branch below and any other member using DB share
            // this database object.
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand DBcomm = null;
            try
            {
                // Only this branch sends both @TCFILETYPE and @TCOPERATIONTYPE.
                if (tcOperation == "scmutdel" || tcOperation == "scmutpos")
                {
                    DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastinsertfortransctionfile");
                    DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                    DB.AddInParameter(DBcomm, "@TCFILETYPE", DbType.String, tcFileType);
                    DB.AddInParameter(DBcomm, "@TCOPERATIONTYPE", DbType.String, tcOperationType);
                    DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                    DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                    DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                    DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                    // The affected-row count is not inspected; a failure shows up only as an
                    // exception handled by the catch below.
                    int output = DB.ExecuteNonQuery(DBcomm);
                }
                else if (tcOperation == "scmutdelo")
                {
                    // The "o" variant takes the same arguments as the branch above except file
                    // type and operation type.
                    DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastinsertfortransctionfileo");
                    DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                    DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                    DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                    DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                    DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                    int output = DB.ExecuteNonQuery(DBcomm);
                }
                else
                {
                    // On the mutual-fund path tcFileType and tcOperationType are not sent; only
                    // the operation decides between the two bkc procedures.
                    if (tnMutualFund == 1)
                    {
                        if (tcOperation == "DPTRX")
                        {
                            DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastinsertforfilebkc1");
                            DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                            DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                            DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                            DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                            DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                            int output = DB.ExecuteNonQuery(DBcomm);
                        }
                        else
                        {
                            DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastinsertforbodtfilebkc");
                            DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                            DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                            DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                            DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                            DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                            int output = DB.ExecuteNonQuery(DBcomm);
                        }
                    }
                    else
                    {
                        if (tcOperation == "GSTMAST")
                        {
                            DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastimport_gstmast");
                            DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                            DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                            DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                            DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                            DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                            int output = DB.ExecuteNonQuery(DBcomm);
                        }
                        else if (tcOperation == "DPTRX")
                        {
                            // Maps the text segment to the integer the DPTRX procedures expect:
                            // "CM" gives 0, "FO" 1, "UCC" 2. Any other value leaves opertype at
                            // its initial 0, so it is sent exactly like "CM".
                            if (tcOperationType == "CM")
                                opertype = 0;
                            else if (tcOperationType == "FO")
                                opertype = 1;
                            else if (tcOperationType == "UCC")
                                opertype = 2;
                            // "ZBI" files get their own procedure. Both DPTRX procedures receive
                            // the same eight parameters, including the mapped operation type.
                            if (tcFileType == "ZBI")
                            {
                                DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastinsertforfiledptrximportzbi");
                                DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                                DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                                DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                                DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                                DB.AddInParameter(DBcomm, "@TNOPERATIONTYPE", DbType.Int32, opertype);
                                DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                                DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                                DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                                int output = DB.ExecuteNonQuery(DBcomm);
                            }
                            else
                            {
                                DBcomm = DB.GetStoredProcCommand("cdslsp_settlemastinsertforfiledptrximport");
                                DB.AddInParameter(DBcomm, "@TCFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                                DB.AddInParameter(DBcomm, "@TCFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                                DB.AddInParameter(DBcomm, "@TCEXCHCODE", DbType.String, tcExchCode);
                                DB.AddInParameter(DBcomm, "@TCOPERATION", DbType.String, tcOperation);
                                DB.AddInParameter(DBcomm, "@TNOPERATIONTYPE", DbType.Int32, opertype);
                                DB.AddInParameter(DBcomm, "@TCFILENAME", DbType.String, tcFileName);
                                DB.AddInParameter(DBcomm, "@TCMAINFILENAME", DbType.String, tcmainfilename);
                                DB.AddInParameter(DBcomm, "@TCDIRPATH", DbType.String, tcOutputlocation.DirPath);
                                int output = DB.ExecuteNonQuery(DBcomm);
                            }
                        }
                    }
                }
                // Reached whenever no exception was raised, including when no branch executed a
                // procedure.
                msg = "Y";
            }
            catch (Exception ex)
            {
                // The caller gets a message string in place of an exception. For Oracle errors
                // only the text before the first "ORA-" is kept: "Import failed ORA-20000: bad
                // row" becomes "Import failed ".
                msg = ex.Message;
                if (msg.Contains("ORA-"))
                {
                    string[] getmessage = msg.Split(new string[] { "ORA-" }, StringSplitOptions.None);
                    msg = getmessage[0].Replace("ORA-20000:", "");
                }
            }
            finally
            {
                //Clean up resources (if not null) 
                if (DBcomm != null) DBcomm.Dispose();
            }
            // "Y" means success; any other value is the error text to show.
            return msg;
        }

        /// <summary>
        /// Runs the exposure-margin import for item.EXCHCODE inside one Oracle transaction and
        /// returns any rows it loaded. The result is written to item.ErrorFlag ("Y" or an error
        /// message). An exception reaches the caller only from the outer catch.
        /// </summary>
        public DataTable ImpExposureMargin(ExchSpanMarginSC item, string Path, DateTime tdTransactionDate)
        {
            // This fixed name is the dump-directory file removed before import. It is also the
            // value of @PC_FT_USER_ID and the file name given to ImportMvmmargin.
            string cxSpanfile = "SPANSET.xml";
            string lcstr = string.Empty;
            string ExpMarimportProcedure = string.Empty;
            DataTable dt = new DataTable();
            string lcfilename = string.Empty;
            // Declared outside the try so the outer catch and finally can roll back and dispose
            // it.
            OracleTransaction myTrans = default(OracleTransaction);
            try
            {
                // The transaction begins on m_DALInitconnection.gcConn before Initconnection is
                // called, so that connection must already be open here.
                myTrans = m_DALInitconnection.gcConn.BeginTransaction();

                using (OracleCommand OraCmd = new OracleCommand())
                {
                    string _msg = "Import Exposure Margin dtd=" + tdTransactionDate.ToString("dd-MM-yyyy");
                    _msg += "  TransactionDate ";
                    dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                    dalobj.OptionHistory("cdslsimport",
                        _msg, 2442, "", item.EXCHCODE, cxSpanfile, 0, true);

                    string lcstrinioradb = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection, "");
                    // The two CDSL exchange codes skip the upload and dump-directory cleanup, and
                    // lcfilename stays empty for them. MVMMARGIN always takes this branch, so the
                    // MVM procedure always gets an uploaded file name.
                    if (item.EXCHCODE != "CDSLBSEX" && item.EXCHCODE != "CDSLNSEX")
                    {
                        lcfilename = System.IO.Path.GetFileName(Path);

                        // The upload reports problems through gcErrormessage rather than by
                        // throwing, so the message is checked right after and turned into an
                        // exception.
                        ftpservertransfer.WebRequestput.Serverfileupload("", Path, lcfilename, m_DALInitconnection);
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrormessage))
                        {
                            throw new Exception(lcErrormessage);
                        }
                        OraCmd.Connection = m_DALInitconnection.gcConn;
                        OraCmd.CommandType = CommandType.Text;
                        // The anonymous PL/SQL block deletes an existing SPANSET.xml from the
                        // Oracle directory so the following import does not read a file left by an
                        // earlier run. The file and directory names are concatenated straight into
                        // the text.
                        OraCmd.CommandText = "BEGIN IF file_attr_.exists ('" + cxSpanfile + "', '" + m_DALInitconnection.gcOracledmpdir + "') THEN UTL_FILE.FREMOVE ('" + m_DALInitconnection.gcOracledmpdir + "', '" + cxSpanfile + "'); END IF; END;";
                        OraCmd.ArrayBindCount = 1;
                        OraCmd.BindByName = true;
                        // Once the block has run, the array binding and name binding set for it
                        // are reset. The command type is switched to StoredProcedure so the same
                        // OracleCommand can run the MVM procedure next.
                        int output1 = OraCmd.ExecuteNonQuery();
                        OraCmd.Parameters.Clear();
                        OraCmd.ArrayBindCount = 0;
                        OraCmd.BindByName = false;
                        OraCmd.CommandType = CommandType.StoredProcedure;
                    }
                    if (item.EXCHCODE == "MVMMARGIN")
                    {
                        try
                        {
                            if (item.EXCHCODE == "MVMMARGIN")
                            {
                                ExpMarimportProcedure = "CDSLSP_exposuremarginexchange_MVM";
                                // BindByName was reset to false above, so these parameters bind by
                                // position. Their order must match the procedure's argument list,
                                // and the "@" names are not used for matching.
                                OracleParameter p_FirmNumber = new OracleParameter("@pcfirmnumber", OracleDbType.Char);
                                OraCmd.Parameters.Add(p_FirmNumber).Value = m_DALInitconnection.gcFirmnumber;
                                OracleParameter p_EXCHANGECODE = new OracleParameter("@pcexchangecode", OracleDbType.Char);
                                OraCmd.Parameters.Add(p_EXCHANGECODE).Value = item.EXCHCODE;
                                OracleParameter p_FT_USER_ID = new OracleParameter("@PC_FT_USER_ID", OracleDbType.Char);
                                OraCmd.Parameters.Add(p_FT_USER_ID).Value = cxSpanfile;
                                // File name and path are declared as fixed 100-character Char
                                // parameters.
                                OracleParameter lcFilename = new OracleParameter("@pcfilename", OracleDbType.Char, 100);
                                OraCmd.Parameters.Add(lcFilename).Value = lcfilename;
                                OracleParameter lcPath = new OracleParameter("@pcpath", OracleDbType.Char, 100);
                                OraCmd.Parameters.Add(lcPath).Value = m_DALInitconnection.gcOracledmpdir;
                            }
                            OraCmd.CommandText = ExpMarimportProcedure;
                            int recaffected = OraCmd.ExecuteNonQuery();


                            lcstr = "";

                            // Reads the horizon rows for the current firm; the firm number is
                            // bound through the named placeholder :firmnumber.
                            lcstr += " Select horizonid,oscode,nval1,nval2 FROM Exposuremarginhoriszon where firmnumber=:firmnumber";

                            OracleDataAdapter horizonAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcstr, m_DALInitconnection.gcConn);
                            horizonAdapter.SelectCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = m_DALInitconnection.gcFirmnumber;
                            // The adapter is stored on the shared connection object, replacing
                            // whatever adapter it held before.
                            m_DALInitconnection.moDataadapter = horizonAdapter;
                            // Fill appends the horizon rows to dt, the table this method returns.
                            int cnt = m_DALInitconnection.moDataadapter.Fill(dt);


                            // The procedure call can leave an error in gcErrormessage without
                            // throwing. It is converted to an exception so the catch below records
                            // it in ErrorFlag.
                            lcErrormessage = m_DALInitconnection.gcErrormessage;
                            if (ErrorHelper.HasError(lcErrormessage))
                            {
                                throw new Exception(lcErrormessage);
                            }
                            item.ErrorFlag = "Y";
                        }
                        catch (Exception exp)
                        {
                            // The exception is kept inside this block, so the outer catch does not
                            // roll back a second time for it.
                            item.ErrorFlag = exp.Message;
                        }
                        // Failures in the block above are caught into item.ErrorFlag and do not
                        // propagate, so the work is committed only when the procedure and horizon
                        // read succeeded, and rolled back otherwise.
                        if (item.ErrorFlag == "Y")
                            myTrans.Commit();
                        else
                            myTrans.Rollback();
                    }
                    else
                    {
                        // Every exchange code other than MVMMARGIN, including the two CDSL codes,
                        // is imported here. ImportMvmmargin reports success as a bool and may fill
                        // dt through the ref argument.
                        spanmargin.exchangemargin oe = new spanmargin.exchangemargin();
                        bool bPass = oe.ImportMvmmargin(m_DALInitconnection, item.EXCHCODE, cxSpanfile, Convert.ToString(item.OPERATION), tdTransactionDate, Path, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), ref dt);
                        // The error text is read before committing or rolling back, so ErrorFlag
                        // carries the message left by ImportMvmmargin.
                        string GetErr = m_DALInitconnection.gcErrormessage;
                        if (bPass == true)
                        {
                            item.ErrorFlag = "Y";
                            myTrans.Commit();
                        }
                        else
                        {
                            item.ErrorFlag = GetErr;
                            myTrans.Rollback();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Reached for failures outside the inner MVMMARGIN catch: the upload, the file
                // cleanup or the ImportMvmmargin call.
                if (myTrans != null)
                {
                    myTrans.Rollback();
                }
                // The exception is rethrown only when ErrorHelper.HasError accepts its message.
                // Otherwise it is swallowed and dt is returned with whatever rows it already held.
                if (ErrorHelper.HasError(ex.Message))
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // The transaction is disposed on every path, after it has been committed or rolled
                // back.
                if (myTrans != null) myTrans.Dispose();
            }
            // dt holds the horizon rows on the MVMMARGIN path, or whatever ImportMvmmargin placed
            // in it. Callers must check item.ErrorFlag to tell success from failure.
            return dt;
        }
    }
}
