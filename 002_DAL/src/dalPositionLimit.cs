/*
 * Reads and updates derivative position limits for the current firm. getderivposlimit gets the
 * underlying limits through the common library and throws if that library reports an error.
 * UpdatePositionLimit writes all supplied limits in one Oracle array-bound UPDATE inside a
 * transaction, using the connection held by _errorHelper.gcConn, which the constructor passes to
 * DBConnection.Initconnection. Both methods first log an option history entry, and the update
 * reports its outcome through the strRes field as a returned string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public class dalPositionLimit
    {
        Database DBHelper;
        modUser _CurrUserObj = null;
        ldclasslibrary _errorHelper = null;
        /// <summary>
        /// Holds the last update result; it is an instance field, so it keeps its value between
        /// calls on the same object.
        /// </summary>
        String strRes = string.Empty;
        String tcErrMsg = string.Empty;
        System.Data.Common.DbCommand Dbcmd = null;
        public dalPositionLimit(modUser vcurrUser)
        {
            _errorHelper = new ldclasslibrary();
            _CurrUserObj = vcurrUser;
            DBHelper = DAL.DBHelper.GetDatabase(_CurrUserObj);
            string sDBConnString = DBConnection.Initconnection(_CurrUserObj, _errorHelper, "");
        }
        /// <summary>
        /// Errors from the library call are read from gcErrormessage and rethrown rather than
        /// returned.
        /// </summary>
        public DataTable getderivposlimit(string tcExchange, DateTime tdExpiry)
        {
            DataTable dtTemp = new DataTable();
            Ldcommon.ldclasslibrary objldmasters = new Ldcommon.ldclasslibrary();
            string sTaskDetails = "Positionlimit " + tcExchange;
            dalLDClassLibrary objldclass = new dalLDClassLibrary(_CurrUserObj);
            var result = objldclass.OptionHistory("Positionlimit", sTaskDetails, 965, string.Empty, tcExchange, string.Empty, 0, true);
            dtTemp = objldmasters.getderivunderlyingposlimit(_errorHelper, tcExchange, tdExpiry);
            tcErrMsg = _errorHelper.gcErrormessage;
            if (ErrorHelper.HasError(tcErrMsg)) throw new Exception(tcErrMsg);
            return dtTemp;
        }
        /// <summary>
        /// The limit list is split into parallel column arrays so one execution updates every row.
        /// </summary>
        public string UpdatePositionLimit(List<ModPositionLimit> lstPosLmt, DateTime tdTrndate)
        {
            // The command is created before the try block, so a failure here reaches the caller
            // instead of being returned as a message.
            OracleCommand oCmd = _errorHelper.gcConn.CreateCommand();
            OracleTransaction myTrans = null;
            bool bCheckData = false;
            try
            {
                List<string> lstcExchange = new List<string>();
                List<string> lstcSymbol = new List<string>();
                List<double> lnScripLimit = new List<double>();
                List<double> lnClientLimit = new List<double>();
                List<double> lnTMmeberLimit = new List<double>();
                List<string> lstcFirmnumber = new List<string>();
                OracleParameter OpnScripLimit = new OracleParameter("pnScripLimit", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter OpnClientLimit = new OracleParameter("pnClientLimit", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter OpnTMmeberLimit = new OracleParameter("pnTMmeberLimit", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter OpcSymbol = new OracleParameter("pcSymbol", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter OpcExchange = new OracleParameter("pcExchange", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter OpcFirmnumber = new OracleParameter("pcFirmnumber", OracleDbType.Varchar2, ParameterDirection.Input);
                string tcAppId = Convert.ToString("Positionlimit");
                dalLDClassLibrary objldclass = new dalLDClassLibrary(_CurrUserObj);
                var resultyear = objldclass.OptionHistory("Positionlimit", tcAppId, 965, "Update", "", "", 0, true);
                // Every row gets the helper's firm number rather than a value from the item. For
                // three items this builds six arrays of three entries each.
                for (int iRow = 0; iRow <= lstPosLmt.Count - 1; iRow++)
                {
                    lstcExchange.Add(lstPosLmt[iRow].cExchange);
                    lstcSymbol.Add(lstPosLmt[iRow].cSymbol);
                    lnScripLimit.Add(lstPosLmt[iRow].nScripLimit);
                    lnClientLimit.Add(lstPosLmt[iRow].nClientLimit);
                    lnTMmeberLimit.Add(lstPosLmt[iRow].nTMmeberLimit);
                    lstcFirmnumber.Add(Convert.ToString(_errorHelper.gcFirmnumber));
                }
                oCmd.CommandText = "Update ldpositionlimit Set ";
                oCmd.CommandText = oCmd.CommandText + " pnScripLimit= :pnScripLimit";
                oCmd.CommandText = oCmd.CommandText + ",pnClientLimit = :pnClientLimit";
                oCmd.CommandText = oCmd.CommandText + ",pnTMmeberLimit= :pnTMmeberLimit";
                oCmd.CommandText = oCmd.CommandText + " where pcFirmnumber = :pcFirmnumber";
                oCmd.CommandText = oCmd.CommandText + " and pccsymbol = :pcSymbol";
                oCmd.CommandText = oCmd.CommandText + " and pcExchange= :pcExchange";
                oCmd.CommandText = oCmd.CommandText + " and pcFirmnumber = :pcFirmnumber";
                // The trade date is embedded as month-day-year text that TO_TIMESTAMP parses with
                // the given mask, so it is the same for every row.
                oCmd.CommandText = oCmd.CommandText + " and tdTrandate = TO_TIMESTAMP ('" + tdTrndate.ToString("MM-dd-yyyy") + "', 'mm-dd-yyyy hh24:mi:ss.FF')";
                oCmd.CommandType = CommandType.Text;
                myTrans = _errorHelper.gcConn.BeginTransaction();
                oCmd.Transaction = myTrans;
                // Binding by name lets :pcFirmnumber, which appears twice, take one parameter, and
                // the Add order does not have to follow the placeholder order.
                oCmd.BindByName = true;

                // Every array added below must hold this many entries. With three items the
                // statement runs three times in one round trip.
                oCmd.ArrayBindCount = lstcExchange.Count();
                oCmd.Parameters.Clear();
                oCmd.Parameters.Add(OpnScripLimit).Value = lnScripLimit.ToArray();
                oCmd.Parameters.Add(OpnClientLimit).Value = lnClientLimit.ToArray();
                oCmd.Parameters.Add(OpnTMmeberLimit).Value = lnTMmeberLimit.ToArray();
                oCmd.Parameters.Add(OpcSymbol).Value = lstcSymbol.ToArray();
                oCmd.Parameters.Add(OpcExchange).Value = lstcExchange.ToArray();
                oCmd.Parameters.Add(OpcFirmnumber).Value = lstcFirmnumber.ToArray();
                int nCount = oCmd.ExecuteNonQuery();
                // The commit comes only after all array rows have executed, so a failure on any
                // row rolls back the whole batch in the catch block.
                myTrans.Commit();
                strRes = "success";
            }
            catch (Exception ex)
            {
                strRes = ex.Message;
                // Rollback is attempted only when the transaction was started, because earlier
                // failures leave myTrans null.
                if (myTrans != null) myTrans.Rollback();
            }
            finally
            {
                if (Dbcmd != null) Dbcmd.Dispose();
            }
            return strRes;
        }
    }
}
