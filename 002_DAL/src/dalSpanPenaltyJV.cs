using System;
using System.Linq;
using System.Text;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    using A = CryptoFuscator.A;
    public class dalSpanPenaltyJV : DalDispose
    {
        /*******************************************************************/
        #region Declaration Part
        Ldcommon.ldclasslibrary objBase = null;
        Model.modUser currentUser = null;
        OracleCommand objCommand = null;
        #endregion Declaration Part

        #region User defined Functions
        /// <summary>
        /// To Initialise the Base Class
        /// </summary>
        public dalSpanPenaltyJV(Model.modUser currUser)
        {
            objBase = new Ldcommon.ldclasslibrary();
            currentUser = currUser;

            var initResult = DBConnection.Initconnection(currUser, objBase, "");
        }
        /// <summary>
        /// To Update Span Penalty JV
        /// </summary>
        public DataTable UpdateSpanPenaltyJV(Model.SpanPenaltyJVRequestSC objSpanPenaltyJVRequest, DateTime dtTransDate, string strOptionName, out string mResult, Model.GetDirPath tcOutputlocation)
        {
            mResult = A.b("rc_successmsg");
            string lcProcedureName = string.Empty;
            string lcFolderPath = string.Empty;
            DataTable dt = new DataTable();
            OracleTransaction lcOraTrans = null;

            try
            {

                #region FTP Text File Generation
                string lcFileName = objSpanPenaltyJVRequest.cFileName;
                string lcFilePath = string.Empty;
                string FilePath = string.Empty;
                string lcError = string.Empty;
                if (strOptionName == A.b("update_spanjv") || strOptionName == A.b("update_excessjv"))
                {
                    lcFilePath = bllBase.getDownloadPath();

                    ftpservertransfer.WebRequestput.Serverfileupload("", lcFilePath + lcFileName, lcFileName, objBase);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                    {
                        throw new System.Exception(lcError);
                    }

                    FilePath = tcOutputlocation.DirPath;

                    lcFolderPath = string.Format(A.b("upload_folder_format"), Guid.NewGuid());
                }

                #endregion FTP Text File Generation
                if (strOptionName == A.b("update_spanjv"))
                {
                    if (objSpanPenaltyJVRequest.nCommonFile == 1)
                        lcProcedureName = A.b("update_span_penalty_common_jv");
                    else
                        lcProcedureName = A.b("update_span_penalty_jv");
                }
                else if (strOptionName == A.b("update_excessjv"))
                {
                    string lcOperation = objSpanPenaltyJVRequest.cOperation;
                    if (lcOperation == A.b("operation_all"))
                    {
                        lcProcedureName = A.b("GetALlOuterSettlementFileName");
                    }
                    else if (lcOperation == A.b("ngsbt") || lcOperation == A.b("all_settlement") || lcOperation == A.b("jdbrf"))
                    {
                        lcProcedureName = A.b("getNGBTOuterFile");
                    }
                    else if (lcOperation == A.b("arbitration") || lcOperation == A.b("IumChq"))
                    {
                        lcProcedureName = A.b("getadhOuterFile");
                    }
                }
                else if (strOptionName == A.b("update_changecrit"))
                {
                    string lcChangeCriteria = objSpanPenaltyJVRequest.cChangeCriteria;
                    if (lcChangeCriteria == A.b("change_crit_1"))
                        lcProcedureName = A.b("update_chng_crit_1");
                    else if (lcChangeCriteria == A.b("change_crit_2"))
                        lcProcedureName = A.b("update_chng_crit_2");
                    else if (lcChangeCriteria == A.b("change_crit_3"))
                        lcProcedureName = A.b("update_chng_crit_3");
                    else if (lcChangeCriteria == A.b("change_crit_4"))
                        lcProcedureName = A.b("update_chng_crit_4");
                    else if (lcChangeCriteria == A.b("change_crit_5"))
                        lcProcedureName = A.b("update_chng_crit_5");
                }
                else if (strOptionName == A.b("update_filejv"))
                {
                    if (objSpanPenaltyJVRequest.cBookTypeCode == A.b("filejv_booktype_code"))
                        lcProcedureName = A.b("upadate_file_jv_booktype");
                    else
                        lcProcedureName = A.b("upadate_file_jv");
                }

                objCommand = objBase.gcConn.CreateCommand();
                objCommand.CommandText = lcProcedureName;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Connection = objBase.gcConn;
                lcOraTrans = objBase.gcConn.BeginTransaction();
                objCommand.Transaction = lcOraTrans;
                objCommand.Parameters.Add(new OracleParameter(A.b("firmnumber_par"), OracleDbType.Varchar2, currentUser.FirmNumber, ParameterDirection.Input));
                objCommand.Parameters.Add(new OracleParameter(A.b("financial_year_par"), OracleDbType.Varchar2, currentUser.FinancialYear, ParameterDirection.Input));

                if (strOptionName == A.b("update_spanjv") || strOptionName == A.b("update_excessjv") || strOptionName == A.b("update_filejv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("exchange_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cExchange, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("booktypecode_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBookType, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("booktype_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBookTypeCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("settlementno_par"), OracleDbType.Int32, objSpanPenaltyJVRequest.nSettlementNo, ParameterDirection.Input));

                }


                if (strOptionName == A.b("update_spanjv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("uploaddate_par"), OracleDbType.Date, objSpanPenaltyJVRequest.DTSPANJV, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("seriescode_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.SERIESCODE, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("accountcode_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("productcode_par"), OracleDbType.Int32, objSpanPenaltyJVRequest.NPRODUCTCODE, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("narration1_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration1, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("narration2_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration2, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("narration3_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration3, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("narration4_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNarration4, ParameterDirection.Input));
                }

                if (strOptionName == A.b("update_spanjv") || strOptionName == A.b("update_excessjv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("filename_par"), OracleDbType.Varchar2, lcFileName, ParameterDirection.Input));
                }

                if (strOptionName == A.b("update_spanjv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("download_foldername_par"), OracleDbType.Varchar2, lcFolderPath, ParameterDirection.Input));
                }

                if (strOptionName == A.b("update_spanjv") || strOptionName == A.b("update_excessjv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("file_path_par"), OracleDbType.Varchar2, tcOutputlocation.DirPath, ParameterDirection.Input));
                    if (strOptionName == A.b("update_spanjv"))
                    {
                        objCommand.Parameters.Add(new OracleParameter(A.b("ccgst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.ccgst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(A.b("csgst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.csgst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(A.b("cigst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cigst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(A.b("cugst_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cugst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(A.b("napplygst_par"), OracleDbType.Int32, objSpanPenaltyJVRequest.napplygst, ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(A.b("clmainfile_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.lcMainFileName, ParameterDirection.Input));
                    }
                }

                if (strOptionName == A.b("update_excessjv"))
                {

                    objCommand.Parameters.Add(new OracleParameter(A.b("excess_account_code_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    if (lcProcedureName == A.b("getNGBTOuterFile"))
                    {
                        objCommand.Parameters.Add(new OracleParameter(A.b("fileexcelformat_par"), OracleDbType.Varchar2, A.b("ild_file_format"), ParameterDirection.Input));
                        objCommand.Parameters.Add(new OracleParameter(A.b("file_type_par"), OracleDbType.Varchar2, A.b("all_settlement"), ParameterDirection.Input));
                    }
                }
                if (strOptionName == A.b("update_changecrit"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("account_code_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cAccountCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("new_account_code_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cNewAccountCode, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("clpar_par"), OracleDbType.Int32, ((objSpanPenaltyJVRequest.Criteria == A.b("client_code_par")) ? 2 : 1), ParameterDirection.Input));
                }
                if(strOptionName == A.b("update_filejv"))
                {
                    objCommand.Parameters.Add(new OracleParameter(A.b("bill_prefix_par"), OracleDbType.Varchar2, objSpanPenaltyJVRequest.cBillPrefix, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("dtbilldr_par"), OracleDbType.Date, objSpanPenaltyJVRequest.dtBillDrPosting, ParameterDirection.Input));
                    objCommand.Parameters.Add(new OracleParameter(A.b("dtbillcr_par"), OracleDbType.Date, objSpanPenaltyJVRequest.dtBillCrPosting, ParameterDirection.Input));
                }

                int Status = objCommand.ExecuteNonQuery();
                lcOraTrans.Commit();

                if (strOptionName == A.b("update_excessjv"))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    sbQuery.Append(A.b("exceed_penalty_select"));
                    sbQuery.Append(A.b("exceed_penalty_from"));
                    sbQuery.Append(A.b("exceed_penalty_join"));
                    sbQuery.Append(A.b("exceed_penalty_where"));
                    sbQuery.Append(A.b("exceed_penalty_exchange_filter") + (objSpanPenaltyJVRequest.cExchange ?? string.Empty).Replace("'", "''") + A.b("exceed_penalty_filter_end"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd = objBase.moDataadapter.Fill(dt);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);

                    DataTable dt1 = new DataTable();
                    sbQuery = new StringBuilder(A.b("exceed_penalty_summary"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd1 = objBase.moDataadapter.Fill(dt1);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);
                }
                if (strOptionName == A.b("update_spanjv"))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    sbQuery.Append(A.b("span_penalty_select"));
                    sbQuery.Append(A.b("span_penalty_from"));
                    sbQuery.Append(A.b("span_penalty_join"));
                    sbQuery.Append(A.b("span_penalty_where"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd = objBase.moDataadapter.Fill(dt);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);

                    DataTable dt1 = new DataTable();
                    sbQuery = new StringBuilder(A.b("span_penalty_summary"));
                    objBase.moDataadapter = new OracleDataAdapter(sbQuery.ToString(), objBase.gcConn);
                    var recordsAffctd1 = objBase.moDataadapter.Fill(dt1);

                    lcError = objBase.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                        throw new System.Exception(lcError);
                }
                return dt;
            }
            catch (System.Exception ex)
            {
                if (lcOraTrans != null && lcOraTrans.Connection != null)
                    lcOraTrans.Rollback();

                mResult = ex.Message;
                return null;
            }
            finally
            {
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
