/*
 * Updates and deletes terminal records through stored procedures, and fetches a client table for
 * deletion screens. UpdateTerminal and DeleteTerminal each write an audit history entry through
 * dalLDClassLibrary, then build a stored procedure command on the shared db object, run it, and
 * dispose the command in finally. Both report the outcome as a string, empty on success and the
 * exception message on failure, so callers test for an empty string instead of catching
 * exceptions.
 */
using System;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        public string UpdateTerminal(TerminalEntity o)
        {
            string strResult = null;
            DbCommand dbCmd = null;
            try
            {
                // The audit text and AuditId 1218 match those in DeleteTerminal, so the history
                // entry alone does not show which operation ran.
                string logStr = "Exchange-" + o.Exchange + ",TerminalName-" + o.TerminalName + ",ClientCode-" + o.ClientCode + ",ClientWiseAddition";
                string selector = "Terminal";
                int AuditId = 1218;
                // History is written before the procedure runs, so an entry exists even if the
                // update then fails; if OptionHistory throws, the update is skipped and its
                // message returned.
                new dalLDClassLibrary(_CurrentUser).OptionHistory(selector, logStr, AuditId, "Terminal", "", "", 0, true, 1);
                dbCmd = db.GetStoredProcCommand(cps_updateTerminalWiseAddition);
                db.AddInParameter(dbCmd, "pFirmNumber", DbType.String, o.FirmNumber);
                db.AddInParameter(dbCmd, "pExchange", DbType.String, o.Exchange);
                db.AddInParameter(dbCmd, "pTerminalName", DbType.String, o.TerminalName);
                db.AddInParameter(dbCmd, "pIntenalTerminal", DbType.String, o.IntenalTerminal);
                // Empty strings become null so the procedure receives NULL; a null input also
                // passes through as null, since null differs from string.Empty.
                db.AddInParameter(dbCmd, "pIncludeExclude", DbType.String, o.IncludeExclude == string.Empty ? default(string) : o.IncludeExclude);
                db.AddInParameter(dbCmd, "pTransactionBeginWith", DbType.String, o.TransactionBeginWith != string.Empty ? o.TransactionBeginWith : null);
                db.AddInParameter(dbCmd, "pClientCode", DbType.String, o.ClientCode != string.Empty ? o.ClientCode : null);
                db.AddInParameter(dbCmd, "pCharacter", DbType.String, o.Character != string.Empty ? o.Character : null);
                db.AddInParameter(dbCmd, "pAppearanceString", DbType.String, o.AppearanceString != string.Empty ? o.AppearanceString : null);
                db.AddInParameter(dbCmd, "pDeliveryClientCode", DbType.String, o.DeliveryClientCode != string.Empty ? o.DeliveryClientCode : null);
                db.AddInParameter(dbCmd, "pPerticularProduct", DbType.String, o.PerticularProduct);
                db.AddInParameter(dbCmd, "pProductDescription", DbType.String, o.ProductDescription);
                db.AddInParameter(dbCmd, "pLeftChar", DbType.Double, o.LeftChar);
                db.AddInParameter(dbCmd, "pRightChar", DbType.Decimal, o.RightChar);
                // Unlike the other optional fields, an empty ProClientCode becomes "ALL", while a
                // null one still passes null.
                db.AddInParameter(dbCmd, "pProClientCode", DbType.String, o.ProClientCode != string.Empty ? o.ProClientCode : "ALL");
                // The affected row count is ignored, so an update matching zero rows still returns
                // "".
                int ExecuteResult = db.ExecuteNonQuery(dbCmd);
                strResult = "";
            }
            catch (Exception ex)
            {
                // Any failure, including one from the audit call, is turned into a returned
                // message.
                strResult = ex.Message;
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return strResult;
        }
        /// <summary>
        /// Deletes the terminal identified by firm number, exchange and terminal name, with the
        /// same audit step and result convention as UpdateTerminal.
        /// </summary>
        public string DeleteTerminal(TerminalEntity o)
        {
            string strResult = null;
            DbCommand dbCmd = null;
            try
            {
                string logStr = "Exchange-" + o.Exchange + ",TerminalName-" + o.TerminalName + ",ClientCode-" + o.ClientCode + ",ClientWiseAddition";
                string selector = "Terminal";
                int AuditId = 1218;
                new dalLDClassLibrary(_CurrentUser).OptionHistory(selector, logStr, AuditId, "Terminal", "", "", 0, true, 1);
                dbCmd = db.GetStoredProcCommand(cps_delterminalWiseAddition);
                db.AddInParameter(dbCmd, "pFirmNumber", DbType.String, o.FirmNumber);
                db.AddInParameter(dbCmd, "pExchange", DbType.String, o.Exchange);
                db.AddInParameter(dbCmd, "pTerminalName", DbType.String, o.TerminalName);
                int ExecuteResult = db.ExecuteNonQuery(dbCmd);
                strResult = ""; //for success
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return strResult;
        }

        public DataTable getClientForDeletion()
        {
            DataTable dt = null;
            try
            {
                // Delegates entirely to LDCommon.getClientSecurity with fixed arguments; the
                // finally block is empty, so exceptions reach the caller.
                dt = LDCommon.getClientSecurity(1, 1, "", 1, "", true, 3, "");
                return dt;
            }
            finally { }
        }
    }
}
