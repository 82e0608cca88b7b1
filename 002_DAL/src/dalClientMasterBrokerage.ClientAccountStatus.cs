/*
 * Fetches one client's account-status row for the current user's firm, with a display name taken
 * from the user master and a status count of that client's rows in temp_upd_del_clt_brok.
 * GetClientaccstatus builds the SQL text, runs it through gcDB, and rethrows any failure as a
 * FaultException that carries only the message.
 */
using Ldcommon;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.ServiceModel;

namespace DAL
{
    public partial class dalClientMasterBrokerage : DalDispose
    {

        string strOraConnNew;
        #region Constructor
        #endregion
        #region Properties
        #endregion
        #region SelectMethods

        #endregion

        /// <summary>
        /// Returns Client detail based on client code.
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <returns></returns>
        public DataTable GetClientaccstatus(string tcClientcode)
        {
            DbCommand cmd = null;
            string strCmdText = string.Empty;
            DataTable clientAccountDetailDT = new DataTable();
            try
            {
                strCmdText = "";
                strCmdText += "SELECT ";
                // NVL falls back to sname when the outer join finds no user_mst row with the same
                // user number and firm.
                strCmdText += "cmm_client_acc_stat.snewuserno,NVL (ob.name, sname) username, mobile_pager, ";
                strCmdText += "cmm_client_acc_stat.snewuserno password, nvl(familycode,'') familycode,'' remarks, ";
                // Gives 0 when the client has no temp_upd_del_clt_brok rows, so callers can test
                // status > 0.
                strCmdText += "(SELECT COUNT (*) FROM temp_upd_del_clt_brok WHERE sclcode = cmm_client_acc_stat.scl_cd) AS status ";
                strCmdText += "FROM account.cmm_client_acc_stat LEFT OUTER JOIN account.user_mst ob ON " +
                    "cmm_client_acc_stat.snewuserno = ob.user_no " +
                    "AND cmm_client_acc_stat.sfirmno = ob.firm_cd WHERE 1 = 1 ";
                // The firm filter comes from CurrUserObj, while the client code is passed as the
                // bound :tcClientcode parameter added below.
                strCmdText = strCmdText + "AND cmm_client_acc_stat.sfirmno = '" + CurrUserObj.FirmNumber + "' ";
                strCmdText = strCmdText + "AND cmm_client_acc_stat.scl_cd = :tcClientcode ";

                cmd = gcDB.GetSqlStringCommand(strCmdText);
                gcDB.AddInParameter(cmd, "tcClientcode", DbType.String, tcClientcode);
                DataSet dsStatus = gcDB.ExecuteDataSet(cmd);

                // With no matching row the caller gets the fresh DataTable, which has no columns,
                // and not the empty result table.
                if (dsStatus.Tables[0].Rows.Count > 0)
                    clientAccountDetailDT = dsStatus.Tables[0];
            }
            catch (Exception selEx)
            {
                cmd.Dispose();
                // A FaultException carries the message across the System.ServiceModel service
                // boundary.
                throw new FaultException(selEx.Message);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return clientAccountDetailDT;
        }
    }
}
