/*
 * Provides the report data for actual profit and loss, institutional market difference and
 * business volume, each returned as a DataTable. The constructor builds objLDClassLibrary and
 * passes it to DBConnection.Initconnection, and every method then works through that shared
 * object. The profit/loss and volume methods hand it to external report classes. The
 * market-difference method uses its gcConn directly for a stored procedure and a select. After the
 * work, each method reads gcErrormessage and throws if ErrorHelper.HasError reports an error. In
 * its finally block, each method passes objLDClassLibrary to DBConnection.Kill, whether it
 * succeeded or failed.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalActualProLoss
    {
        /// <summary>
        /// lcMessage receives the error text read in getInstituMarketDiff, and lcLogErrorMessage
        /// holds the log text written by getVolumeBusiness.
        /// </summary>
        private string lcMessage;
        private string lcLogErrorMessage;
        /// <summary>
        /// Shared connection and state object: the report classes receive it, getInstituMarketDiff
        /// uses its gcConn and moDataadapter, and every method checks its gcErrormessage
        /// afterwards.
        /// </summary>
        Ldcommon.ldclasslibrary objLDClassLibrary = null;
        Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase = null;
        Model.modUser CurrUserObj = null;

        /// <summary>
        /// objLDClassLibrary must be created before Initconnection, because Initconnection receives
        /// it together with the user and an empty string.
        /// </summary>
        public dalActualProLoss(Model.modUser currUser)
        {
            objLDClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            DBConnection.Initconnection(currUser, objLDClassLibrary, "");
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Delegates to Actprlo.Actualprofitloss, whose argument order differs from this signature:
        /// objLDClassLibrary goes in after tdEnddate, and tdMarketdate goes last. The optional
        /// client name and code bounds default to null when the caller omits them.
        /// </summary>
        public DataTable getActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, DateTime tdMarketdate, string tcStartclientname = null, string tcEndclientname = null, string tcStartclientcode = null, string tcEndclientcode = null)
        {
            DataTable lrstTemp = new DataTable();
            try
            {
                Actualprofitloss.Actprlo LRptObj = new Actualprofitloss.Actprlo();
                lrstTemp = LRptObj.Actualprofitloss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, objLDClassLibrary, tcClientfilter, tnFirmselection, tcFirmfilter, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tdMarketdate);

                // The report object signals failure through gcErrormessage, and this check turns
                // that text into an exception. If no error is reported, the filled table is
                // returned.
                string lcErrorMessage = objLDClassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage)) { throw new Exception(lcErrorMessage); }
            }
            catch (Exception Ex)
            {
                // Rethrowing with only the message means callers get a plain Exception, without
                // the original type or stack trace.
                throw new Exception(Ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so objLDClassLibrary is handed to Kill after
                // every call of this method.
                DBConnection.Kill(objLDClassLibrary);
            }

            return lrstTemp;
        }

        /// <summary>
        /// Runs USP_MARKET_DIFFERENCE and then a select on INSTITUTIONALPLACINGMARKET, both on
        /// gcConn. The transaction is committed only if both steps and the error check complete
        /// without an exception.
        /// </summary>
        public DataTable getInstituMarketDiff(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, float tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            Oracle.ManagedDataAccess.Client.OracleTransaction loTran = null;
            DataTable lrstTemp = new DataTable();
            String lcSelectSql = string.Empty;

            try
            {
                // Insert log entry

                System.String lcError = "Query Executed";
                // A log entry is written through OptionHistory before any database work, with "1"
                // as the first argument and 1483 as the third.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", lcError, 1483);

                // The transaction is started on the shared connection and then bound to the
                // command, so the procedure call runs inside it.
                loTran = objLDClassLibrary.gcConn.BeginTransaction();

                Oracle.ManagedDataAccess.Client.OracleCommand lcmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
                lcmd.Parameters.Clear();
                lcmd.CommandType = System.Data.CommandType.StoredProcedure;
                lcmd.Connection = objLDClassLibrary.gcConn;
                lcmd.Transaction = loTran;
                lcmd.CommandText = "USP_MARKET_DIFFERENCE";

                // Firm number and financial year come from the current user, not from the method's
                // parameters.
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VFIRMNUMBER", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VFINANCIALYEAR", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VENTIREEXCHANGE", Oracle.ManagedDataAccess.Client.OracleDbType.Int16)).Value = tnEntireexchange;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VEXCHANGECODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = tcExchangecode;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VENTIREBOOKTYPE", Oracle.ManagedDataAccess.Client.OracleDbType.Int16)).Value = tnEntirebooktype;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VBOOKTYPECODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = tcBooktypecode;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VSTARTSETTLEMENT", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = tnStartsettlement;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VENDSETTLEMENT", Oracle.ManagedDataAccess.Client.OracleDbType.Char)).Value = tnEndsettlement;
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VENTRIREDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Int16)).Value = tnEntrireDate;
                // Formatting to yyyy-MM-dd and parsing back drops the time part, so a value at
                // 14:30 is sent as midnight of the same day. The same happens to the end date
                // below.
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VSTARTDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Date)).Value = Convert.ToDateTime(tdStartdate.ToString("yyyy-MM-dd"));
                lcmd.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("VENDDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Date)).Value = Convert.ToDateTime(tdEnddate.ToString("yyyy-MM-dd"));

                int test = lcmd.ExecuteNonQuery();

                // The inner query QT picks columns from INSTITUTIONALPLACINGMARKET. Its rows are
                // joined to brq_per_lot_mast where PRODUCT equals BPL_symbol, and only rows with
                // gencat 'BGNCAT', BRQ_RM_GROUP '01' and IRF_DATE between MIN_DATE and MAX_DATE
                // are kept. QUANTITY is rounded, and briq_per_lot_val is output under the name
                // BRIQUETTESQTY.
                lcSelectSql = "SELECT QT.SETTLEMENTNO, SETTFROMDATE, SETTTODATE, SETTSTATUS, PAYINDATE,  ";
                lcSelectSql += "PAYOUTDATE,EXCHANGENAME, PRODUCT, ROUND(QUANTITY)QUANTITY, ";
                lcSelectSql += "briq_per_lot_val BRIQUETTESQTY, ";
                lcSelectSql += "BRIQUETTESMT,  INSTITUTRADEAMT, INSTITNETAMT,MARKETRATE, ";
                lcSelectSql += "FLOORRATE, COMPANYNAME, MAJORCONTRIBUTION, ";
                lcSelectSql += "MAJORQTY, MAJORAMT, INSTITUTIONAMT ";
                lcSelectSql += "FROM  ";
                lcSelectSql += "(SELECT SETTLEMENTNO, SETTFROMDATE, SETTTODATE, SETTSTATUS,  TIMESTAMP,  ";
                lcSelectSql += "INSERTBY,INSERTDATE,  UPDATEBY,  UPDATEDATE,  PHYSICALSETTLEVARID,  ";
                lcSelectSql += "PAYINDATE, PAYOUTDATE, TOSETTLEMENTNO, FROMDATE,EXCHANGENAME, EXCHANGECODE, ";
                lcSelectSql += "PRODUCT, QUANTITY, BRIQUETTESQTY, BRIQUETTESMT,  INSTITUTRADEAMT, ";
                lcSelectSql += "INSTITNETAMT,  MARKETRATE, FLOORRATE , COMPANYNAME, MAJORCONTRIBUTION,    MAJORQTY, MAJORAMT,  ";
                lcSelectSql += "INSTITUTIONAMT,  POINTINDATE, SCRIPCODE FROM INSTITUTIONALPLACINGMARKET) QT ";
                lcSelectSql += "INNER JOIN brq_per_lot_mast ON  PRODUCT = BPL_symbol ";
                lcSelectSql += "WHERE gencat='BGNCAT' and IRF_DATE BETWEEN MIN_DATE AND MAX_DATE  and BRQ_RM_GROUP = '01' ";

                // The adapter is stored in objLDClassLibrary.moDataadapter, replacing any earlier
                // one, and runs on the same connection as the procedure.
                objLDClassLibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSelectSql, objLDClassLibrary.gcConn);
                objLDClassLibrary.moDataadapter.Fill(lrstTemp);

                lcMessage = objLDClassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcMessage)) { throw new Exception(lcMessage); }

                loTran.Commit();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLDClassLibrary);
            }

            return lrstTemp;
        }

        /// <summary>
        /// Writes a log entry and then delegates to getBusinessvolume. There tnEntrireDate and the
        /// dates come first, and the exchange and product strings come after them, the reverse of
        /// this signature.
        /// </summary>
        public DataTable getVolumeBusiness(string tcExchangeString, string tcProductString, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable lrstTemp = new DataTable();
            try
            {
                // Insert log entry

                lcLogErrorMessage = "Query Executed For Volumn.";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", lcLogErrorMessage, 1709);

                Inspection.Inspectionofbooksofaccounts LRptObj = new Inspection.Inspectionofbooksofaccounts();
                lrstTemp = LRptObj.getBusinessvolume(tnEntrireDate, tdStartdate, tdEnddate, tcExchangeString, tcProductString, objLDClassLibrary);
                string lcErrorMessage = objLDClassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage)) { throw new Exception(lcErrorMessage); }
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLDClassLibrary);
            }
            return lrstTemp;
        }
    }
}
