/*
 * Imports exchange margin, contract, and depository transaction files into Oracle, and reads back
 * what was loaded. All of it sits in one partial data-access class whose methods share the
 * connection wrapper m_DALInitconnection, the Enterprise Library Database DB and the current user.
 * Most methods either call a stored procedure or hand the file to a helper library, then read
 * gcErrormessage on the shared wrapper to decide whether the step failed. Transactions begun on
 * gcConn are committed or rolled back inside the same method. Failures reach callers in several
 * ways: a returned message string, ErrorFlag on the passed item, an out parameter, or a thrown
 * exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;
using ftpservertransfer;

namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        #region Exchange Margin
        /// <summary>
        /// Imports one exchange's margin file for the given date and returns the table filled by
        /// whichever path runs. The outcome is written to item.ErrorFlag as "Success" or as the
        /// failure message. Exceptions that escape the inner handling are rethrown only when
        /// ErrorHelper.HasError accepts their message; otherwise they are swallowed and loDT is
        /// returned as it stands.
        /// </summary>
        public DataTable ImpExposureMargin(ExchSpanMarginSC item, String Path, DateTime tdTransactionDate)

        {
            String tcschemaname = A.lpad(Convert.ToString(1900), 4, "0");
            String lcSqlStatement = String.Empty;
            String lcFtpEx_inPath = String.Empty;
            DataTable loDT = new DataTable();
            String lcFileName = String.Empty;
            var lofalg = false;
            Oracle.ManagedDataAccess.Client.OracleTransaction oTransaction = null;
            try
            {
                # region  Option History

                // The transaction is started before the option history entry. The outer catch
                // rolls it back only when it is non-null. Each path below commits it when its
                // import succeeded and rolls it back otherwise.
                oTransaction = m_DALInitconnection.gcConn.BeginTransaction();
                using(var cmd = new Oracle.ManagedDataAccess.Client.OracleCommand())
                {
                    var tcRemarks = "Importing exchange value for the date " + tdTransactionDate.ToString("dd/MM/yyyy") + " to exchange " + item.EXCHCODE;


                    // The history entry is requested before the exchange code is examined, so
                    // every call logs the attempt whichever branch follows.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Declaration.LDMenuID, tcRemarks, Declaration.APPLICATIONTYPE_WINDOWS, Declaration.LDOPTION_EX_VALUE_MARGIN_MAIN, item.EXCHCODE, tcschemaname, 0, true);
                    string lcCon = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);

                    #endregion
                    // INBSE and INNSE skip the server upload and the staging truncate. Every other
                    // code, INFO included, first uploads the file and clears
                    // exchspanmargin_upload.
                    if (item.EXCHCODE != "INBSE" && item.EXCHCODE != "INNSE")
                    {
                        // Only the bare file name is kept, because sp_span_mrg_upload is given the
                        // name and the Oracle directory gcOracledmpdir as separate parameters.
                        lcFileName = System.IO.Path.GetFileName(Path);

                        // The upload's outcome is checked through gcErrormessage straight
                        // afterwards. A reported error becomes an exception that reaches the outer
                        // catch, which rolls back.
                        WebRequestput.Serverfileupload("", Path, lcFileName, m_DALInitconnection);
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrormessage)) { throw (new Exception(lcErrormessage)); };


                        cmd.Connection = m_DALInitconnection.gcConn;
                        cmd.CommandType = CommandType.Text;
                        // TRUNCATE is DDL in Oracle and cannot be undone by a rollback, so a later
                        // rollback does not restore the staging rows removed here.
                        cmd.CommandText = "truncate table exchspanmargin_upload";


                        cmd.ArrayBindCount = 1;
                        cmd.BindByName = true;

                        cmd.ExecuteNonQuery();

                        // The same command object is reused for the procedure call. Its parameters
                        // and array binding are reset and its type is switched to StoredProcedure.
                        // With BindByName false, parameters added later bind by position.
                        cmd.Parameters.Clear();
                        cmd.ArrayBindCount = 0;
                        cmd.BindByName = false;
                        cmd.CommandType = CommandType.StoredProcedure;

                    }
                    #region NSDL FORMAT SPAN MARGIN DATA TICK BYE TICK BASE PORTFOLIO DATA FORMAT


                    // INFO can only arrive here after the reset above, so cmd is already a
                    // stored-procedure command with no parameters.
                    if (item.EXCHCODE == "INFO")
                    {


                        try
                        {
                            if (item.EXCHCODE == "INFO")
                            {
                                lcSqlStatement = "sp_span_mrg_upload";
                                // Because BindByName is false, these five parameters bind by
                                // position, so their order here must match the parameter list of
                                // sp_span_mrg_upload.
                                var loDBSpFirm = new Oracle.ManagedDataAccess.Client.OracleParameter("p_firmnumber", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                                loDBSpFirm.Value = m_DALInitconnection.gcFirmnumber;
                                cmd.Parameters.Add(loDBSpFirm);
                                var loDBSpExh_code = new Oracle.ManagedDataAccess.Client.OracleParameter("p_exh_code", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                                loDBSpExh_code.Value = item.EXCHCODE;
                                cmd.Parameters.Add(loDBSpExh_code);
                                var loDBSpschema = new Oracle.ManagedDataAccess.Client.OracleParameter("p_schema", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                                loDBSpschema.Value = tcschemaname;
                                cmd.Parameters.Add(loDBSpschema);
                                var loDBSpfilename = new Oracle.ManagedDataAccess.Client.OracleParameter("p_filename", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 100);
                                loDBSpfilename.Value = lcFileName;
                                cmd.Parameters.Add(loDBSpfilename);
                                var loDBSpdirname = new Oracle.ManagedDataAccess.Client.OracleParameter("p_dirname", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 100);
                                loDBSpdirname.Value = m_DALInitconnection.gcOracledmpdir;
                                cmd.Parameters.Add(loDBSpdirname);



                            }

                            cmd.CommandText = lcSqlStatement;
                            var int_res1 = cmd.ExecuteNonQuery();
                            // Reads back only this exchange's rows from exchspanmarginsc_upload
                            // into loDT, the table the method returns.
                            lcSqlStatement = "select * from exchspanmarginsc_upload";
                            lcSqlStatement += " where span_mrg_exh_cd ='" + item.EXCHCODE + "'";

                            m_DALInitconnection.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlStatement, m_DALInitconnection.gcConn);
                            var int_res = m_DALInitconnection.moDataadapter.Fill(loDT);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;
                            if (ErrorHelper.HasError(lcErrormessage)) { throw (new Exception(lcErrormessage)); };
                            // ErrorFlag is set before Commit. If Commit throws, the catch below
                            // overwrites ErrorFlag with that message.
                            item.ErrorFlag = "Success";
                            oTransaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // A failed procedure or fill is reported in ErrorFlag and its work is
                            // rolled back.
                            item.ErrorFlag = ex.Message;
                            oTransaction.Rollback();
                        }

                    }
                    #endregion
                    else
                    {
                        // Every exchange except INFO, INBSE and INNSE included, is imported by
                        // this helper. It receives the full local Path rather than the uploaded
                        // file name, and fills loDT by reference.
                        spanmargin.exchangemargin oexchangemargin = new spanmargin.exchangemargin();

                        lofalg = oexchangemargin.ImportMvmmargin(m_DALInitconnection, item.EXCHCODE, tcschemaname, Convert.ToString(item.OPERATION), tdTransactionDate, Path, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), ref loDT);
                        // The error text is read before the helper is disposed, and it is reported
                        // only when ImportMvmmargin returns false.
                        var _Err = m_DALInitconnection.gcErrormessage;

                        oexchangemargin.Dispose(); oexchangemargin = null;

                        if (lofalg) { item.ErrorFlag = "Success"; oTransaction.Commit(); }
                        else { item.ErrorFlag = _Err; oTransaction.Rollback(); }
                    }
                }
            }
            catch (Exception ex)
            {
                if (oTransaction != null)
                {
                    oTransaction.Rollback();
                }
                // When HasError rejects the message, the exception is swallowed and loDT is
                // returned. Otherwise only the message text is carried into the new exception, not
                // the original exception or its stack trace.
                if (ErrorHelper.HasError(ex.Message)) { throw (new Exception(ex.Message)); };
            }
            finally
            {
                if (oTransaction != null) oTransaction.Dispose();
            }

            return loDT;
        }


        /// <summary>
        /// Imports a transaction file through sp_imp_transdata and returns "Success" or the message
        /// of the exception that stopped it. Exceptions raised inside the try never reach the
        /// caller; a null tcDepository, for example, fails on Equals and comes back as that
        /// exception's message. Depository "1" goes through the Enterprise Library Database with a
        /// directory path. Any other value goes through ODP.NET in an explicit transaction and
        /// sends the transaction date instead of the directory.
        /// </summary>
        public string ImportBenTransaction(String tcDepository, String lcFilename, string Directorypath, DateTime tdtransdate)

        {
            String _Err = null;
            // DB is assigned here, before the try, so a failure to obtain it is thrown to the
            // caller rather than returned as a message.
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            String lcErrorText = string.Empty;
            String sqlNew = string.Empty;
            try
            {
                var histentry = "BenTransaction Import";
                // Logged before either branch runs, so an attempt is recorded even when the import
                // itself fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Declaration.LDMenuID, histentry, 2538, Declaration.Importbentransaction, "", "", 0, true);

                if (tcDepository.Equals("1"))
                {
                    cmd = DB.GetStoredProcCommand("Sp_imp_transdata");

                    DB.AddInParameter(cmd, "p_firmno", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(cmd, "p_finyear", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(cmd, "p_filename", DbType.String, lcFilename);
                    DB.AddInParameter(cmd, "p_dirname", DbType.String, Directorypath);

                    // gcErrormessage is checked before the procedure runs. An error already left
                    // on the shared wrapper by earlier work therefore stops the import without
                    // Sp_imp_transdata being called.
                    lcErrormessage = m_DALInitconnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage, out lcErrorText)) { throw (new Exception(lcErrormessage)); };


                    var m_result = DB.ExecuteNonQuery(cmd);
                }
                else
                {
                    Oracle.ManagedDataAccess.Client.OracleTransaction oTransaction = null;
                    // If ExecuteNonQuery or the error check throws, this transaction is rolled
                    // back; it is disposed on every path.
                    oTransaction = m_DALInitconnection.gcConn.BeginTransaction();
                    try
                    {
                    // ol_cmd keeps BindByName at its default of false, so the six parameters bind
                    // in the order added: the outputs o_msg and o_ret_stat first, then firm, file
                    // name, date and financial year.
                    Oracle.ManagedDataAccess.Client.OracleCommand ol_cmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
                    Oracle.ManagedDataAccess.Client.OracleParameter op_result = new Oracle.ManagedDataAccess.Client.OracleParameter("o_msg", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10000);
                    op_result.Direction = ParameterDirection.Output;
                    Oracle.ManagedDataAccess.Client.OracleParameter op_err = new Oracle.ManagedDataAccess.Client.OracleParameter("o_ret_stat", Oracle.ManagedDataAccess.Client.OracleDbType.NChar, 10);
                    op_err.Direction = ParameterDirection.Output;
                    Oracle.ManagedDataAccess.Client.OracleParameter op_firmnumber = new Oracle.ManagedDataAccess.Client.OracleParameter("p_firmnumber", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                    Oracle.ManagedDataAccess.Client.OracleParameter op_filename = new Oracle.ManagedDataAccess.Client.OracleParameter("p_filename", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                    Oracle.ManagedDataAccess.Client.OracleParameter op_transdate = new Oracle.ManagedDataAccess.Client.OracleParameter("p_transdate", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                    Oracle.ManagedDataAccess.Client.OracleParameter op_finyear = new Oracle.ManagedDataAccess.Client.OracleParameter("p_finyear", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 4);
                    ol_cmd.Parameters.Clear();
                    ol_cmd.CommandType = CommandType.StoredProcedure;
                    ol_cmd.Connection = m_DALInitconnection.gcConn;
                    ol_cmd.Transaction = oTransaction;


                    sqlNew = "sp_imp_transdata";
                    ol_cmd.Parameters.Add(op_result).Value = "";
                    ol_cmd.Parameters.Add(op_err).Value = "";
                    ol_cmd.Parameters.Add(op_firmnumber).Value = CurrUserObj.FirmNumber;
                    ol_cmd.Parameters.Add(op_filename).Value = lcFilename;
                    ol_cmd.Parameters.Add(op_transdate).Value = tdtransdate;
                    ol_cmd.Parameters.Add(op_finyear).Value = CurrUserObj.FinancialYear;
                    ol_cmd.CommandText = sqlNew;
                    var lnval = ol_cmd.ExecuteNonQuery();

                    lcErrormessage = m_DALInitconnection.gcErrormessage;
                    // A reported error throws inside the inner try, so the transaction is rolled
                    // back and the rethrown exception's message becomes the return value.
                    if (ErrorHelper.HasError(lcErrormessage, out lcErrorText)) { throw (new Exception(lcErrormessage)); };
                    oTransaction.Commit();
                    }
                    catch
                    {
                        oTransaction.Rollback();
                        throw;
                    }
                    finally
                    {
                        oTransaction.Dispose();
                    }
                }
                // Reached only when the chosen branch completed without an exception.
                _Err = "Success";
            }
            catch (Exception ex)
            {
                _Err = ex.Message;
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); }
            }
            return _Err;
        }


        /// <summary>
        /// Loads a contract master file through the scripbookactive helper and returns its table.
        /// On failure it returns null and puts the exception message in mResult, which stays null
        /// on success. DBConnection.Kill receives m_DALInitconnection in finally on every outcome,
        /// after the return value has been computed.
        /// </summary>
        public DataTable GetMCXContract(string tcExchangecode, string tcfilePath, string Operation, out string mResult, GetDirPath tcOutputlocation)
        {

            String tcschemaname = A.lpad(Convert.ToString(1900), 4, "0");
            int lnrevid = 0;
            mResult = null;
            DataTable dt_ScripContractmst = new DataTable();

            try
            {
                #region  Objects

                scripbookactivation.scripbookactive objscripCotractmst = new scripbookactivation.scripbookactive();



                #endregion


                // Operation "1" selects Indiainxscripmaster; any other value, null included,
                // selects Mcxscripmaster. Both are called with revision 0 and the same schema
                // name.
                if (Operation == "1")
                {
                    dt_ScripContractmst = objscripCotractmst.Indiainxscripmaster(0, tcExchangecode, tcschemaname, lnrevid, m_DALInitconnection, tcfilePath,
                               new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                }
                else
                {
                    dt_ScripContractmst = objscripCotractmst.Mcxscripmaster(0, tcExchangecode, tcschemaname, lnrevid, m_DALInitconnection, tcfilePath,
                                      new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                }
                // The error text is read from the shared wrapper before the helper is disposed,
                // then tested after disposal.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                objscripCotractmst.Dispose(); objscripCotractmst = null;

                if (ErrorHelper.HasError(lcErrormessage)) { throw (new Exception(lcErrormessage)); };
                // History is recorded only after the import reported no error, unlike
                // ImpExposureMargin and ImportBenTransaction, which log before importing.
                var histentry = ("MULTICOMMODITY IMPORTER" + " " + "FILE_IMPORTED");
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Declaration.LDOPTION_MASTERS, histentry, 1428, Declaration.Importexchangecontract, "", "", 0, true);
                return dt_ScripContractmst;

            }
            catch (Exception ex)
            {
                mResult = ex.Message;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
            return null;
        }


        /// <summary>
        /// This method uses DB without setting it, so it depends on a prior call having set
        /// DB through DBHelper.GetDatabase.
        /// </summary>
        public DataSet GetExcahgeDetails()
        {
            DataSet ds = new DataSet();

            DbCommand cmd = null;

            string query = string.Empty;
            // There is no catch, so query errors reach the caller; only the command is disposed on
            // the way out.
            try
            {
                #region NSE code



                // Selects mapping rows with exclude_instrument '7' that have at least one
                // scripinstrument row for the current firm with scrip_type 'BD' and the same
                // exchange and constituent_cd.
                query = "SELECT exchange, constituent_cd, EXCLUDE_INSTRUMENT, EXH_MAR_VIEW_CD, POSITION_TYPE, ACCT_VISIBILITY  ";
                query += " FROM nse_mtf_inst_mapping where exclude_instrument= '7' ";

                query = query + "and exists (select segment_code from scripinstrument b where b.fmcode= :fmcode and scrip_type ='BD'";
                query += " and nse_mtf_inst_mapping.exchange = B.exchange and nse_mtf_inst_mapping.constituent_cd= B.constituent_cd) ";



                cmd = DB.GetSqlStringCommand(query);
                // The firm number is bound as the named parameter :fmcode, not concatenated into
                // the query text.
                DB.AddInParameter(cmd, "fmcode", DbType.String, CurrUserObj.FirmNumber);
                ds = DB.ExecuteDataSet(cmd);


                #endregion
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); }
            }
            return ds;
        }
        /// <summary>
        /// Imports a pool transaction file and reports the outcome the same way
        /// ImportBenTransaction does, but writes no option-history entry. tnPayinFile and
        /// Directorypath reach the procedure only on the depository "1" branch. The other branch
        /// sends the same six parameters as the transaction import, but to SP_IMP_POOLTRANSDATA.
        /// </summary>
        public String ImportPoolTransaction(String tcDepository, String lcFilename, string Directorypath, int tnPayinFile, DateTime tdtransdate)

        {
            String _Err = null;
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            String lcErrorText = string.Empty;
            String sqlNew = string.Empty;

            try
            {
                if (tcDepository.Equals("1"))
                {
                    cmd = DB.GetStoredProcCommand("sp_imp_pooltransdata");

                    DB.AddInParameter(cmd, "p_firmno", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(cmd, "p_finyear", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(cmd, "p_filename", DbType.String, lcFilename);
                    DB.AddInParameter(cmd, "p_dirname", DbType.String, Directorypath);
                    DB.AddInParameter(cmd, "p_payinfile", DbType.Int32, tnPayinFile);
                    // Besides the file details, the procedure receives fixed input values: zero
                    // for p_dmat_flag, p_bedpid and p_misappropriated, and "Success" for the three
                    // error-flag parameters.
                    DB.AddInParameter(cmd, "p_dmat_flag", DbType.Int32, 0);
                    DB.AddInParameter(cmd, "p_errorflag", DbType.String, "Success");
                    DB.AddInParameter(cmd, "p_bedpid", DbType.Int32, 0);
                    DB.AddInParameter(cmd, "p_misappropriated", DbType.Int32, 0);
                    DB.AddInParameter(cmd, "p_errorFlag1", DbType.String, "Success");
                    DB.AddInParameter(cmd, "p_errorFlag2", DbType.String, "Success");

                    // As in ImportBenTransaction, the shared error state is tested before the
                    // procedure call, so a stale error prevents the import.
                    lcErrormessage = m_DALInitconnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage, out lcErrorText)) { throw (new Exception(lcErrormessage)); };


                    DB.ExecuteNonQuery(cmd);
                }
                else
                {
                    Oracle.ManagedDataAccess.Client.OracleTransaction oTransaction = null;
                    // As in ImportBenTransaction, a failure before Commit rolls this transaction
                    // back.
                    oTransaction = m_DALInitconnection.gcConn.BeginTransaction();
                    try
                    {
                    // The parameters are added in the same positional order as in
                    // ImportBenTransaction, since BindByName is left false here too.
                    Oracle.ManagedDataAccess.Client.OracleCommand ol_cmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
                    Oracle.ManagedDataAccess.Client.OracleParameter op_result = new Oracle.ManagedDataAccess.Client.OracleParameter("o_msg", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10000);
                    op_result.Direction = ParameterDirection.Output;
                    Oracle.ManagedDataAccess.Client.OracleParameter op_err = new Oracle.ManagedDataAccess.Client.OracleParameter("o_ret_stat", Oracle.ManagedDataAccess.Client.OracleDbType.NChar, 10);
                    op_err.Direction = ParameterDirection.Output;
                    Oracle.ManagedDataAccess.Client.OracleParameter op_firmnumber = new Oracle.ManagedDataAccess.Client.OracleParameter("p_firmnumber", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                    Oracle.ManagedDataAccess.Client.OracleParameter op_filename = new Oracle.ManagedDataAccess.Client.OracleParameter("p_filename", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                    Oracle.ManagedDataAccess.Client.OracleParameter op_transdate = new Oracle.ManagedDataAccess.Client.OracleParameter("p_transdate", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                    Oracle.ManagedDataAccess.Client.OracleParameter op_finyear = new Oracle.ManagedDataAccess.Client.OracleParameter("p_finyear", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 4);
                    ol_cmd.Parameters.Clear();
                    ol_cmd.CommandType = CommandType.StoredProcedure;
                    ol_cmd.Connection = m_DALInitconnection.gcConn;
                    ol_cmd.Transaction = oTransaction;

                    sqlNew = "SP_IMP_POOLTRANSDATA";
                    ol_cmd.Parameters.Add(op_result).Value = "";
                    ol_cmd.Parameters.Add(op_err).Value = "";
                    ol_cmd.Parameters.Add(op_firmnumber).Value = CurrUserObj.FirmNumber;
                    ol_cmd.Parameters.Add(op_filename).Value = lcFilename;
                    ol_cmd.Parameters.Add(op_transdate).Value = tdtransdate;
                    ol_cmd.Parameters.Add(op_finyear).Value = CurrUserObj.FinancialYear;
                    ol_cmd.CommandText = sqlNew;
                    var lnval = ol_cmd.ExecuteNonQuery();

                    lcErrormessage = m_DALInitconnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage, out lcErrorText)) { throw (new Exception(lcErrormessage)); };
                    oTransaction.Commit();
                    }
                    catch
                    {
                        oTransaction.Rollback();
                        throw;
                    }
                    finally
                    {
                        oTransaction.Dispose();
                    }
                }

                // Set only when no exception occurred in either branch; otherwise the catch
                // returns the exception message.
                _Err = "Success";
            }
            catch (Exception ex)
            {
                _Err = ex.Message;
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); }
            }
            return _Err;
        }


        /// <summary>
        /// Returns import/export status rows from the genfunction helper for the given
        /// transaction-date value and date range. It throws when the helper leaves an error on
        /// gcErrormessage. With no catch present, exceptions reach the caller, and
        /// DBConnection.Kill receives the connection wrapper in finally either way.
        /// </summary>
        public DataTable getFileimpexpstat(Int32 tnTransactiondate, DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                DataTable loDT = new DataTable();
                genericfunctions.genfunction lobj_gen = new genericfunctions.genfunction();
                loDT = lobj_gen.FileImportExportstat(tnTransactiondate, tdStartdate, tdEnddate, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) { throw (new Exception(lcErrormessage)); };
                return loDT;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        #endregion
    }
}
