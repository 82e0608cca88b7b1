using System;
using System.Linq;
using System.Data.Common;
using System.Diagnostics;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Model;
using Microsoft.VisualBasic;


namespace DAL
{
    public partial class dalCustodian: DalDispose
    {
        private Database dbExecuteSqlQuery;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Model.modUser mCurrUserObj;
        private string mQueryString;
        Ldcommon.ldclasslibrary vgldc = null;

        /// <summary>
        /// The user passed in here picks the database and firm for every query and history entry
        /// this instance writes.
        /// </summary>
        public dalCustodian(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            vgldc = new  Ldcommon.ldclasslibrary();
            dbExecuteSqlQuery = DBHelper.GetDatabase(CurrUserObj);
            string stre= DBConnection.Initconnection(CurrUserObj, vgldc, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }

        /// <summary>
        /// Returns the SQL text without running it. It lists only active custodians (icuact = 'A')
        /// of the current user's firm, sorted by icCustodian.
        /// </summary>
        public string CustodianQuiry()
        {
            var vastrSQL = string.Empty;
            vastrSQL = "Select icExchcode,icCustodiancode,icCustodian,icCustodianname,icPannumber,icEmailid," 
            + "icTelephone,icCity,icStatus, icuact, icTerminalcode,inISDcode,inSTDcode,icMobile,icfirmnumber,icClearingCustodian,icClearingexch "
            +"  from CUSTODIANMASTER where icuact='A' and icfirmnumber=" + CurrUserObj.FirmNumber+" Order by icCustodian"
            + " ";

            // Building the list query is logged to option history every time, even if the caller
            // never runs the query.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("KEY_MEMBER_INFORMATION", vastrSQL, 1552, "CUSTODIAN MASTER", "", "", 0);

            return vastrSQL;
        }
        /// <summary>
        /// Execute Procedure for Insert/Update
        /// </summary>
        /// <param name="vGetProcCustodianParam"></param>
        /// <returns></returns>
        public string ExProcCustdionMast(Model.CustodianParam vGetProcCustodianParam, string UserAction)
        {
            string mReturnValue = null;

            dbExecuteSqlQuery = DBHelper.GetDatabase(CurrUserObj);
            DbCommand Cmd = null;
            try
            {
                // Only insert, edit and clone build the command. Any other action reaches
                // ExecuteNonQuery with Cmd still null.
                if (((UserAction == clsLDClassLibraryConstant.INSERTACTION | UserAction == clsLDClassLibraryConstant.EDITACTION) | UserAction == clsLDClassLibraryConstant.CLONEACTION))
                {
                    // The check above allows only the three actions, so anything that is not
                    // insert or edit is labelled CLONE. For example: "Exch: X Custodian Code: Y
                    // Action:UPDATE".
                    string sSQL ="Exch: "+ vGetProcCustodianParam.icExchcode+" Custodian Code: "+ vGetProcCustodianParam.icCustodiancode+" Action:" +((UserAction == clsLDClassLibraryConstant.INSERTACTION) ? "INSERT" : ((UserAction == clsLDClassLibraryConstant.EDITACTION) ? "UPDATE" : "CLONE"));
                    // History is written before the procedure runs, so an entry exists even when
                    // the procedure then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("KEY_MEMBER_INFORMATION", sSQL, 1552, "CUSTODIAN MASTER", vGetProcCustodianParam.icExchcode, "", 0);
                   
                    Cmd = dbExecuteSqlQuery.GetStoredProcCommand("PROC_CUSTODIANMASTER");
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicFirmNo", DbType.String, vGetProcCustodianParam.icfirmnumber);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicExchcode", DbType.String, vGetProcCustodianParam.icExchcode);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicCustodian", DbType.String, vGetProcCustodianParam.icCustodian);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicTerminal", DbType.String, vGetProcCustodianParam.icTerminalcode);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicCustodianCode", DbType.String, vGetProcCustodianParam.icCustodiancode);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicCustodianName", DbType.String, vGetProcCustodianParam.icCustodianname);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicUAct", DbType.String, vGetProcCustodianParam.icuact);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicPANNO", DbType.String, vGetProcCustodianParam.icPannumber);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicEmailId", DbType.String, vGetProcCustodianParam.icEmailid);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicAddress", DbType.String, vGetProcCustodianParam.icAddress);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicState", DbType.String, vGetProcCustodianParam.icState);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicStateOther", DbType.String, vGetProcCustodianParam.icStateother);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicCity", DbType.String, vGetProcCustodianParam.icCity);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicCountry", DbType.String, vGetProcCustodianParam.icCountry);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicPincode", DbType.String, vGetProcCustodianParam.icPincode);

                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vinISDcode", DbType.String, vGetProcCustodianParam.inISDcode);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vinSTDcode", DbType.String, vGetProcCustodianParam.inSTDcode);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicMobile", DbType.String, vGetProcCustodianParam.icMobile);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicTelephone", DbType.String, vGetProcCustodianParam.icTelephone);
                    dbExecuteSqlQuery.AddInParameter(Cmd, "@vicClearingCustodian", DbType.String, vGetProcCustodianParam.icClearingexch);
                }

                // The affected-row count is not used. Success is shown only by the empty string
                // set below.
                int result = dbExecuteSqlQuery.ExecuteNonQuery(Cmd);
                mReturnValue = "";
            }
            catch (Exception Ex)
            {
                // Failures are returned as the exception message instead of being thrown, so
                // callers must treat any non-empty result as an error.
                mReturnValue = Ex.Message;
            }
            finally
            {
                // Cmd is still null when no action matched, so it is checked before disposing.
                if (Cmd != null) Cmd.Dispose();
            }
            return mReturnValue;
        }
    }
}
