using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Report data access. The constructor opens a connection through objInitConnect. Every report
    /// method kills that connection in its finally block, so each report call needs a new instance.
    /// </summary>
    public partial class dalActualProLoss : DAL.DalDispose
    {
        #region "Table Scheme Details"
        private string mstrError;
        private string mstrSQLQuery;
        Ldcommon.ldclasslibrary objInitConnect = null;
        Database _db = null;
        private Model.modUser _currUser = null;
        #endregion

        #region " Constructors & Destructors "
        /// <summary>
        /// construtor of dalActualProLoss class for intializing required objects to their default values.
        /// </summary>
        public dalActualProLoss(Model.modUser currUser)
        {
            objInitConnect = new Ldcommon.ldclasslibrary();
            _currUser = currUser;
            //'initilize connection
            string strError = DBConnection.Initconnection(currUser, objInitConnect, "");
            _db = DAL.DBHelper.GetDatabase(_currUser);
        }
        #endregion



        #region "Section for GetActualProfitLoss"
        public DataTable getActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, DateTime tdMarketdate, string tcStartclientname = null, string tcEndclientname = null, string tcStartclientcode = null, string tcEndclientcode = null)
        {


            var moDataset = new DataTable();
            var actProSp = new Actualprofitloss.Actprlo();
            try
            {
                moDataset = actProSp.Actualprofitloss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
                tnEndsettlement, tdStartdate, tdEnddate, objInitConnect, tcClientfilter, tnFirmselection, tcFirmfilter, tcStartclientname, tcEndclientname, tcStartclientcode,
                tcEndclientcode, tdMarketdate);
                // The report routine reports SQL failures through gcErrormessage instead of
                // throwing, so the message is checked after the call.
                string strSQLERROR = objInitConnect.gcErrormessage;
                if (ErrorHelper.HasError(strSQLERROR))
                {
                    throw new Exception(strSQLERROR);

                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the message.
                throw new Exception(ex.Message);
            }
            finally
            {
                // This runs on success as well as failure, so the connection never outlives the
                // call.
                DBConnection.Kill(objInitConnect);
                actProSp.Dispose();
                actProSp = null;
            }
            return moDataset;

        }
        #endregion

        #region "All methods for the Institutional Market Difference"
        public DataTable getInstituMarketDiff(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, float tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            OracleTransaction moTran = null;
            DataTable moDataTable = new DataTable();
            OracleCommand moSelCommand = new OracleCommand();
            string strSQL = string.Empty;

            try
            {
                // The history entry is logged before the report runs, so it is recorded even if
                // the report fails.
                string prvValue = "exec USP_Insti_Market_PL@lddblink('','',1," + CommonConst.VERSION_NO + ",'',-99)";// Fill the History Parameters Values
                dalLDClassLibrary over = new dalLDClassLibrary(_currUser);
                over.OptionHistory(CommonConst.LD_PROCEDURE_CODE, prvValue, CommonConst.INSTIITMKT,  CommonConst.VERSION_NO, "", "", 0, true);



                // The procedure call and the following select share this connection and
                // transaction.
                moTran = objInitConnect.gcConn.BeginTransaction();
                moSelCommand.Parameters.Clear();

                // -- Set the properties for the command oject
                moSelCommand.CommandType = CommandType.StoredProcedure;
                moSelCommand.Connection = objInitConnect.gcConn;
                moSelCommand.Transaction = moTran;
                moSelCommand.CommandText = "DTEMP_INSTITUMARKETDIFF_SP";

                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.FIRM_NUMBER, OracleDbType.Char)).Value = _currUser.FirmNumber;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.FINANCIAL_YEAR, OracleDbType.Char)).Value = _currUser.FinancialYear;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.ENTIRE_EXCHANGE, OracleDbType.Int16)).Value = tnEntireexchange;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.EXCHANGE_CODE, OracleDbType.Char)).Value = tcExchangecode;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.ENTIRE_BOOK_TYPE, OracleDbType.Int16)).Value = tnEntirebooktype;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.BOOK_TYPE_CODE, OracleDbType.Char)).Value = tcBooktypecode;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.START_SETTLEMENT, OracleDbType.Char)).Value = tnStartsettlement;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.END_SETTLEMENT, OracleDbType.Char)).Value = tnEndsettlement;
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.ENTIRE_DATE, OracleDbType.Int16)).Value = tnEntrireDate;
                // The date goes out as text in dateFormat and is parsed back, so any part the
                // format omits is dropped. For example, a date-only format turns 14:30 into
                // midnight.
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.START_DATE, OracleDbType.Date)).Value = Convert.ToDateTime(tdStartdate.ToString(CommonConst.dateFormat));
                moSelCommand.Parameters.Add(new OracleParameter(CommonConst.END_DATE, OracleDbType.Date)).Value = Convert.ToDateTime(tdEnddate.ToString(CommonConst.dateFormat));
                var iRowsAffected = moSelCommand.ExecuteNonQuery();

                // The select runs on the same Oracle session as the procedure above, so it sees
                // the rows written in the still-open transaction.
                strSQL = CommonConst.SELTABLE_RPT_INSTITIMKTDIFF;
                strSQL += " order by clientproduct";
                // Create the data adapter object
                objInitConnect.moDataadapter = new OracleDataAdapter(strSQL, objInitConnect.gcConn);  // Using Database Transction Attched to Connection
                // Fill the Data Set

                var iRows = objInitConnect.moDataadapter.Fill(moDataTable);
                mstrError = objInitConnect.gcErrormessage; // Get Error Message 
                if (ErrorHelper.HasError(mstrError))
                {
                    throw new Exception(mstrError);

                }
                // The commit is reached only when no error message is set. On any exception, the
                // transaction is left uncommitted before the finally block disposes it.
                moTran.Commit();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objInitConnect);    // Removing Database Connection 
                CmdDispose(ref moSelCommand);
                OraTranDispose(ref moTran);
            }
            return moDataTable;
        }
        #endregion


        #region "All methods for the Volume of Business"
        /// <summary>
        /// Returns the business volume report for the given exchanges, products and date range,
        /// using the connection opened in the constructor.
        /// </summary>
        public DataTable getVolumeBusiness(string tcExchangeString, string tcProductString, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable moDataTable = new DataTable();

            Inspection.Inspectionofbooksofaccounts Actrpt = new Inspection.Inspectionofbooksofaccounts();

            try
            {
                // Block to call Option history - Start
                mstrSQLQuery = "USP_LCUBUS@lddblink('','')";

                // The history entry is logged before the report runs.
                dalLDClassLibrary over = new dalLDClassLibrary(_currUser);
                over.OptionHistory(CommonConst.LD_PROCEDURE_CODE, mstrSQLQuery, CommonConst.INSTITMKTVBS,  CommonConst.VERSION_NO, "", "", 0, true);
                // Block to call Option history - End


                moDataTable = Actrpt.getBusinessvolume( tnEntrireDate,tdStartdate, tdEnddate, tcExchangeString, tcProductString, objInitConnect);

                // Errors come back through gcErrormessage rather than as exceptions, so they must
                // be checked here for the report to fail.
                string strSQLERROR = objInitConnect.gcErrormessage;


                if (ErrorHelper.HasError(strSQLERROR))
                {
                    throw new Exception(strSQLERROR);

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objInitConnect);
                Actrpt.Dispose();
                Actrpt = null;
            }
            return moDataTable;

        }
        #endregion
    }
}
