using System;
using System.Linq;
using System.Data;
using System.Data.Common;


using System.Diagnostics;
using System.Security.Permissions;
using System.Security;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System.ServiceModel;



namespace DAL
{
    public partial class DALActualsettlementReport : DAL.DalDispose 
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database DatabaseObj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        private Ldcommon.ldclasslibrary vAppconn = null;

        /// <summary>
        /// This is the primary constructor for this class, and will be used by almost all methods.
        /// </summary>
        ///
        public DALActualsettlementReport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            DatabaseObj = DBHelper.GetDatabase(CurrUserObj);
            this.vAppconn = new Ldcommon.ldclasslibrary();

            string msg = DBConnection.Initconnection(CurrUserObj, this.vAppconn, "");
            
        }
        public Model.modUser CurrUserObj
        {
            get { return this._CurrUserObj; }
            set { this._CurrUserObj = value; }
        }

        public DataTable getActualsettlementofclfund(DateTime dTransactionDate,DateTime dMarketDate)
        {

            Sydalia.utinew objGenericFunctions = new Sydalia.utinew();
            try
            {
                DAL.dalLDClassLibrary ObjMail = new DAL.dalLDClassLibrary(this.CurrUserObj);

                ObjMail.OptionHistory("DALActualsettlementReport", "FuntionName: getActualsettlementofclfund", 2393, "Query Start Time", "", "", 0, true, 1);

                DataTable dtgetActualsettlementofclfund = new DataTable();

                dtgetActualsettlementofclfund = objGenericFunctions.Actualsettlementofclfund(this.vAppconn, dTransactionDate, dMarketDate);


                // The library reports query failures through gcErrormessage, so it is checked
                // before the row count.
                string _strMsg = this.vAppconn.gcErrormessage;
                if (ErrorHelper.HasError(_strMsg))
                {
                    throw new Exception(_strMsg);
                }
                // An empty result is raised as an error instead of returning an empty table.
                if (dtgetActualsettlementofclfund.Rows.Count <= 0) throw new Exception("No records  found to Display.");
                return dtgetActualsettlementofclfund;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message.Substring(3).ToString());
            }
            finally
            {
                // The connection opened in the constructor is killed after every call, whether it
                // succeeds or fails.
                DBConnection.Kill(this.vAppconn);
            }

        }


        public string SaveUpdateActualsettlementofclFund(Model.ActualSettlementReportParam mdataParam)
        {
            DAL.dalLDClassLibrary ObjMail = new DAL.dalLDClassLibrary(this.CurrUserObj);
            ObjMail.OptionHistory("DALActualsettlementReport", "FuntionName: SaveUpdateActualsettlementofclFund", 2393, "Query Start Time", "", "", 0, true, 1);


            int nResult = 0;
            string strReturnMessage = "Record not save.";

            DbCommand cmd = null;
            try
            {
                string strSelectStatement = string.Empty;
                // MERGE keeps one row per firm and transaction date: an existing row has both
                // deposit amounts overwritten, otherwise a new row is inserted.
                strSelectStatement += "MERGE INTO Actsett_transactions t";
                // To_date rebuilds the transaction date at midnight, so the ON clause matches only
                // a stored DTRANDATE with no time part.
                strSelectStatement += " USING (select To_date('" + System.Convert.ToDateTime(mdataParam.DTRANDATE).ToString("dd-MMM-yyyy") + "','DD-Mon-YYYY') DTRANDATE,";
                strSelectStatement += " :pFirmNo FIRM_NO, :pDepositFund NDEPOSITEFUND, :pDepositExchange NDEPOSITEEXCHANGE from dual) s";
                strSelectStatement += " ON (t.DTRANDATE = s.DTRANDATE and t.FIRM_NO = s.FIRM_NO)";
                strSelectStatement += " WHEN MATCHED THEN UPDATE SET";
                strSelectStatement += " t.NDEPOSITEFUND = s.NDEPOSITEFUND,";
                strSelectStatement += " t.NDEPOSITEEXCHANGE = s.NDEPOSITEEXCHANGE";
                strSelectStatement += " WHEN NOT MATCHED THEN";
                strSelectStatement += " INSERT (FIRM_NO, DTRANDATE, NDEPOSITEFUND, NDEPOSITEEXCHANGE)";
                strSelectStatement += " VALUES (s.FIRM_NO, s.DTRANDATE, s.NDEPOSITEFUND, s.NDEPOSITEEXCHANGE)";


                cmd = DatabaseObj.GetSqlStringCommand(strSelectStatement);
                // The firm number comes from the current user, not from mdataParam, so this call
                // only writes the user's own firm's row.
                DatabaseObj.AddInParameter(cmd, "pFirmNo", DbType.String, this.CurrUserObj.FirmNumber);
                DatabaseObj.AddInParameter(cmd, "pDepositFund", DbType.String, mdataParam.NDEPOSITEFUND.ToString());
                DatabaseObj.AddInParameter(cmd, "pDepositExchange", DbType.String, mdataParam.NDEPOSITEEXCHANGE.ToString());
                nResult = DatabaseObj.ExecuteNonQuery(cmd);

                // ExecuteNonQuery returns the rows affected; either MERGE branch touches one row,
                // so any nonzero count means saved.
                if (nResult != 0) strReturnMessage = "Record saved Successfully.";

            }
            catch (Exception Ex)
            {
                // Failures are returned as message text rather than thrown, so callers must
                // inspect the returned string.
                strReturnMessage = Ex.Message;
                return strReturnMessage;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            return strReturnMessage;

        }
    }
}
