/*
 * Applies a custodian DVP trade breakup for one client and scrip by running the SP_CUSTODIAN_ADMIN
 * stored procedure through the Enterprise Library database for the current user. The constructor
 * sets up the user, the database and an Ldcommon library connection. The single method logs its
 * inputs, executes the procedure and reports failure as a returned message instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCustodianDVPTradeBreakup
    {
        #region Object declarations
       
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        private modUser _CurrUserObj;
        private Ldcommon.ldclasslibrary ld = null;
        #endregion

        #region Constructor
       
        public dalCustodianDVPTradeBreakup(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            ld = new Ldcommon.ldclasslibrary();
            db = DBHelper.GetDatabase(CurrUserObj);
            string msg = DBConnection.Initconnection(CurrUserObj, ld, "");
        }
        #endregion

        #region Properties
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion



        /// <summary>
        /// Returns null on success and the exception message on any failure, including a failure
        /// while writing the history entry, since the logging sits inside the try.
        /// </summary>
        public string SetCustodialDVPBreakup(string Exchcode, string Groupcode, int Vallan,string ClientCode,string ScripCode,string Operation)
        {
            string errorMsg = null;
            DbCommand dbcmd = null;

            try
            {


                int iLogId;
                string sCriteria;
                iLogId = 1562;
                // Example: ClientCode "C1", ScripCode "S1", Exchcode "E" and Vallan 1 give "Param
                // passed for Clientcode=C1; ScripCode=S1; Exchangecode=E;Val_lan_yn=1".
                sCriteria = "Param passed for Clientcode=" + ClientCode + "; ScripCode=" + ScripCode + "; Exchangecode=" + Exchcode + ";Val_lan_yn=" + Convert.ToString(Vallan);
                dalLDClassLibrary libaryobj = new dalLDClassLibrary(CurrUserObj);
                libaryobj.OptionHistory("30002", sCriteria, iLogId, "Success", "", "", 0, true);

                dbcmd = db.GetStoredProcCommand("SP_CUSTODIAN_ADMIN");

                // Firm number comes from the current user, not from the arguments; each parameter
                // name must match one the stored procedure declares.
                db.AddInParameter(dbcmd, "inFirmnumber", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(dbcmd, "inexchgcode", DbType.String, Exchcode);
                db.AddInParameter(dbcmd, "ingroupcode", DbType.String, Groupcode);
                db.AddInParameter(dbcmd, "inval_lan", DbType.Int32, Vallan);
                db.AddInParameter(dbcmd, "in_clientcode", DbType.String, ClientCode);
                db.AddInParameter(dbcmd, "in_scripcode", DbType.String, ScripCode);
                db.AddInParameter(dbcmd, "in_operation", DbType.String, Operation);
                // The row count is not checked, so a run that affects no rows still returns null.
                int counter = db.ExecuteNonQuery(dbcmd);

                

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            finally
            {
                // The command is disposed on both paths; dbcmd is still null if logging or command
                // creation failed first, hence the check.
                if ((dbcmd != null)) dbcmd.Dispose();
            }
            return errorMsg;
        }
    }
}
