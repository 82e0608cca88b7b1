/*
 * Performs one span-penalty journal update against Oracle, where option names, procedure names,
 * parameter names, SQL fragments and the success message are all looked up by key in the Strings
 * table. The update_spanjv and update_excessjv options first upload the request's file and build a
 * folder value from a new GUID. A stored procedure is then chosen from the option and a field of
 * the request, and its parameters are bound in a fixed order. It runs inside a transaction that is
 * committed at once, after which those two options read rows back into the returned DataTable.
 * Failures roll back a transaction that is still open and return null with the message in mResult,
 * and DBConnection.Kill receives objBase on every exit.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    using Strings = CryptoFuscator.StringTable;
    public class dalSpanPenaltyJV : DalDispose
    {
        /*******************************************************************/
        #region Declaration Part
        Ldcommon.ldclasslibrary objBase = null;
        /// <summary>
        /// Supplies firm number and financial year, which are the first two parameters of every
        /// procedure call.
        /// </summary>
        Model.modUser currentUser = null;
        /// <summary>
        /// Created during each call and disposed and cleared in the finally block.
        /// </summary>
        OracleCommand objCommand = null;
        #endregion Declaration Part

        #region User defined Functions
        /// <summary>
        /// To Initialise the Base Class
        /// </summary>
        public dalSpanPenaltyJV(Model.modUser currUser)
        {
            // objBase is handed to DBConnection.Initconnection below. UpdateSpanPenaltyJV later
            // relies on its gcConn, moDataadapter and gcErrormessage.
            objBase = new Ldcommon.ldclasslibrary();
            currentUser = currUser;

            var initResult = DBConnection.Initconnection(currUser, objBase, "");
        }
        /// <summary>
        /// To Update Span Penalty JV
        /// </summary>
        public DataTable UpdateSpanPenaltyJV(Model.SpanPenaltyJVRequestSC objSpanPenaltyJVRequest, DateTime dtTransDate, string strOptionName, out string mResult, Model.GetDirPath tcOutputlocation)
        {
            // mResult starts as the rc_successmsg text and is overwritten only in the catch. The
            // method returns the filled table for update_spanjv and update_excessjv, an empty
            // table for update_changecrit and update_filejv, and null on failure.
            mResult = Strings.Get("rc_successmsg");
            string lcProcedureName = string.Empty;
            string lcFolderPath = string.Empty;
            DataTable dt = new DataTable();
            // Declared before the try so the catch can tell whether a transaction was begun; an
            // upload error leaves it null and skips the rollback.
            OracleTransaction lcOraTrans = null;

            try
            {

                #region FTP Text File Generation
                string lcFileName = objSpanPenaltyJVRequest.cFileName;
                string lcFilePath = string.Empty;
                string FilePath = string.Empty;
                string lcError = string.Empty;
                // Only update_spanjv and update_excessjv move a file, and they do it before the
                // transaction, so an upload failure ends the call with no database change.
                if (strOptionName == Strings.Get("update_spanjv") || strOptionName == Strings.Get("update_excessjv"))
                {
                    lcFilePath = bllBase.getDownloadPath();

                    // Uploads the file at the download path plus lcFileName. The outcome is read
                    // back from objBase.gcErrormessage, and a reported error is thrown so the
                    // catch returns it in mResult.
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcFilePath + lcFileName, lcFileName, objBase);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                    {
                        throw new System.Exception(lcError);
                    }

                    FilePath = tcOutputlocation.DirPath;

                    // A new GUID is formatted into the upload_folder_format pattern; the result is
                    // bound only for update_spanjv.
                    lcFolderPath = string.Format(Strings.Get("upload_folder_format"), Guid.NewGuid());
                }

                #endregion FTP Text File Generation
                // Option keys are compared exactly. When no option or sub-value matches,
                // lcProcedureName stays empty and only the firm and year parameters are bound.
                if (strOptionName == Strings.Get("update_spanjv"))
                {
                    // nCommonFile must equal 1 to select the common procedure; any other value
                    // selects the plain one.
                    if (objSpanPenaltyJVRequest.nCommonFile == 1)
                        lcProcedureName = Strings.Get("update_span_penalty_common_jv");
                    else
                        lcProcedureName = Strings.Get("update_span_penalty_jv");
                }
                else if (strOptionName == Strings.Get("update_excessjv"))
                {
                    string lcOperation = objSpanPenaltyJVRequest.cOperation;
                    // Six operation keys map to three procedures, and a value matching none of
                    // them leaves the name empty.
                    if (lcOperation == Strings.Get("operation_all"))
                    {
                        lcProcedureName = Strings.Get("GetALlOuterSettlementFileName");
                    }
                    else if (lcOperation == Strings.Get("ngsbt") || lcOperation == Strings.Get("all_settlement") || lcOperation == Strings.Get("jdbrf"))
                    {
                        lcProcedureName = Strings.Get("getNGBTOuterFile");
                    }
                    else if (lcOperation == Strings.Get("arbitration") || lcOperation == Strings.Get("IumChq"))
                    {
                        lcProcedureName = Strings.Get("getadhOuterFile");
                    }
                }
                else if (strOptionName == Strings.Get("update_changecrit"))
                {
                    string lcChangeCriteria = objSpanPenaltyJVRequest.cChangeCriteria;
                    // Each of the five change criteria selects its own procedure, and all five
                    // receive the same three parameters that are bound further down.
                    if (lcChangeCriteria == Strings.Get("change_crit_1"))
                        lcProcedureName = Strings.Get("update_chng_crit_1");
                    else if (lcChangeCriteria == Strings.Get("change_crit_2"))
                        lcProcedureName = Strings.Get("update_chng_crit_2");
                    else if (lcChangeCriteria == Strings.Get("change_crit_3"))
                        lcProcedureName = Strings.Get("update_chng_crit_3");
                    else if (lcChangeCriteria == Strings.Get("change_crit_4"))
                        lcProcedureName = Strings.Get("update_chng_crit_4");
                    else if (lcChangeCriteria == Strings.Get("change_crit_5"))
                        lcProcedureName = Strings.Get("update_chng_crit_5");
                }
                else if (strOptionName == Strings.Get("update_filejv"))
                {
                    // A book-type code matching the filejv_booktype_code entry selects one
                    // procedure; any other code, null included, selects the other.
                    if (objSpanPenaltyJVRequest.cBookTypeCode == Strings.Get("filejv_booktype_code"))
                        lcProcedureName = Strings.Get("upadate_file_jv_booktype");
                    else
                        lcProcedureName = Strings.Get("upadate_file_jv");
                }

                // The command is created for each call and bound to the connection held by
                // objBase.
                objCommand = objBase.gcConn.CreateCommand();
                objCommand.CommandText = lcProcedureName;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Connection = objBase.gcConn;
                // The transaction covers only the procedure call; the read-back queries below run
                // after Commit.
                lcOraTrans = objBase.gcConn.BeginTransaction();
                objCommand.Transaction = lcOraTrans;
                // Parameters bind by position because BindByName is not set, so the order of the
                // Add calls must match the procedure's signature. Every option starts with firm
                // number and then financial year.
                objCommand.Parameters.Add(new OracleParameter(Strings.Get("firmnumber_par"), OracleDbType.Varchar2, currentUser.FirmNumber, ParameterDirection.Input));
                objCommand.Parameters.Add(new OracleParameter(Strings.Get("financial_year_par"), OracleDbType.Varchar2, currentUser.FinancialYear, ParameterDirection.Input));

                // update_spanjv, update_excessjv and update_filejv bind exchange, book values and
                // settlement number next. update_changecrit skips these and goes straight to its
                // account codes.
                if (strOptionName == Strings.Get("update_spanjv") || strOptionName == Strings.Get("update_excessjv") || strOptionName == Strings.Get("update_filejv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("exchange_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cExchange, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("booktypecode_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBookType, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("booktype_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBookTypeCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("settlementno_par"), OracleDbType.Int32, objSpanPenaltyJVRequest.nSettlementNo, ParameterDirection.Input));

                }


                // Upload date, series, account, product and four narrations are bound only for
                // update_spanjv, directly after the settlement number.
                if (strOptionName == Strings.Get("update_spanjv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("uploaddate_par"), OracleDbType.Date, objSpanPenaltyJVRequest.DTSPANJV, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("seriescode_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.SERIESCODE, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("accountcode_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("productcode_par"), OracleDbType.Int32, objSpanPenaltyJVRequest.NPRODUCTCODE, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("narration1_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration1, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("narration2_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration2, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("narration3_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration3, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("narration4_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration4, ParameterDirection.Input));
                }

                if (strOptionName == Strings.Get("update_spanjv") || strOptionName == Strings.Get("update_excessjv"))
                {
                    // This is the same file name uploaded above.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("filename_par"), OracleDbType.Varchar2, lcFileName, ParameterDirection.Input));
                }

                if (strOptionName == Strings.Get("update_spanjv"))
                {
                    // Bound between the file name and the file path, so moving this block would
                    // shift every later position.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("download_foldername_par"), OracleDbType.Varchar2, lcFolderPath, ParameterDirection.Input));
                }

                if (strOptionName == Strings.Get("update_spanjv") || strOptionName == Strings.Get("update_excessjv"))
                {
                    // The output location is bound for both file options. The tax values, GST flag
                    // and main file name that follow are bound for update_spanjv only.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("file_path_par"), OracleDbType.Varchar2, tcOutputlocation.DirPath, ParameterDirection.Input));
                    if (strOptionName == Strings.Get("update_spanjv"))
                    {
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("ccgst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.ccgst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("csgst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.csgst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("cigst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cigst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("cugst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cugst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("napplygst_par"), OracleDbType.Int32, objSpanPenaltyJVRequest.napplygst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("clmainfile_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.lcMainFileName, ParameterDirection.Input));
                    }
                }

                if (strOptionName == Strings.Get("update_excessjv"))
                {

                    // update_excessjv always adds the account code; two further values are added
                    // only for one of its three procedures.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("excess_account_code_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    // Compares against the name chosen above. Only that procedure receives the two
                    // fixed values, the second being the same all_settlement string that also
                    // selects it as an operation.
                    if (lcProcedureName == Strings.Get("getNGBTOuterFile"))
                    {
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("fileexcelformat_par"), OracleDbType.Varchar2, Strings.Get("ild_file_format"), ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(Strings.Get("file_type_par"), OracleDbType.Varchar2, Strings.Get("all_settlement"), ParameterDirection.Input));
                    }
                }
                if (strOptionName == Strings.Get("update_changecrit"))
                {
                    // update_changecrit binds old account, new account and a criteria flag,
                    // whichever of its five procedures was chosen.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("account_code_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("new_account_code_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNewAccountCode, ParameterDirection.Input));
                    // A Criteria equal to the client_code_par entry maps to 2; any other value,
                    // null included, maps to 1.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("clpar_par"), OracleDbType.Int32, ((objSpanPenaltyJVRequest.Criteria == Strings.Get("client_code_par")) ? 2 : 1), ParameterDirection.Input));
                }
                if(strOptionName == Strings.Get("update_filejv"))
                {
                    // update_filejv ends with the bill prefix and the debit and credit posting
                    // dates.
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("bill_prefix_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBillPrefix, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("dtbilldr_par"), OracleDbType.Date, objSpanPenaltyJVRequest.dtBillDrPosting, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(Strings.Get("dtbillcr_par"), OracleDbType.Date, objSpanPenaltyJVRequest.dtBillCrPosting, ParameterDirection.Input));
                }

                // Commit follows at once, so the queries below cannot roll back this change.
                int Status = objCommand.ExecuteNonQuery();
                lcOraTrans.Commit();

                if (strOptionName == Strings.Get("update_excessjv"))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    sbQuery.Append(Strings.Get("exceed_penalty_select"));
                    sbQuery.Append(Strings.Get("exceed_penalty_from"));
                    sbQuery.Append(Strings.Get("exceed_penalty_join"));
                    sbQuery.Append(Strings.Get("exceed_penalty_where"));
                    // The exchange is spliced into the SQL text. Null becomes empty, and each
                    // single quote is doubled so the value stays inside its literal; for example,
                    // O'X becomes O''X.
                    sbQuery.Append(Strings.Get("exceed_penalty_exchange_filter") + (objSpanPenaltyJVRequest.cExchange ?? string.Empty).Replace("'", "''") + Strings.Get("exceed_penalty_filter_end"));
                    // The adapter is stored on objBase and replaced for each query.
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd = objBase.moDataadapter.Fill(dt);

                    // Fill throws its own errors; this also throws when gcErrormessage reports an
                    // error.
                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);

                    // The summary query fills a local table; only dt is returned to the caller.
                    DataTable dt1 = new DataTable();
                    sbQuery = new StringBuilder(Strings.Get("exceed_penalty_summary"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd1 = objBase.moDataadapter.Fill(dt1);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);
                }
                // The span query is built from four fragments, with no request values spliced in.
                if (strOptionName == Strings.Get("update_spanjv"))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    sbQuery.Append(Strings.Get("span_penalty_select"));
                    sbQuery.Append(Strings.Get("span_penalty_from"));
                    sbQuery.Append(Strings.Get("span_penalty_join"));
                    sbQuery.Append(Strings.Get("span_penalty_where"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd = objBase.moDataadapter.Fill(dt);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);

                    DataTable dt1 = new DataTable();
                    sbQuery = new StringBuilder(Strings.Get("span_penalty_summary"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd1 = objBase.moDataadapter.Fill(dt1);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);
                }
                // dt is still empty for the options that ran no query.
                return dt;
            }
            catch (System.Exception ex)
            {
                // A committed or rolled-back transaction reports a null Connection, so only a
                // transaction that is still open is rolled back here.
                if (lcOraTrans != null && lcOraTrans.Connection != null)
                    lcOraTrans.Rollback();

                // The null return signals that mResult now holds the error text.
                mResult = ex.Message;
                return null;
            }
            finally
            {
                // Runs on success and on failure: the command is disposed and cleared, and then
                // objBase is passed to DBConnection.Kill.
                if (objCommand != null)
                {
                    objCommand.Dispose();
                    objCommand = null;
                }
                DBConnection.Kill(objBase);
            }
        }


        #endregion

        /*******************************************************************/
    }
}
