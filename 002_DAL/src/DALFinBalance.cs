/*
 * Runs one of two stored procedures that recalculate an account's financial balance from a given
 * date, for the current user's firm and financial year. It reports failure only by throwing an
 * exception.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Web;

namespace DAL
{ 
    public class DALFinBalance
    {
        private Database mDBdatabase;
        private modUser CurrUserobj;

        public DALFinBalance(modUser currUser)
        {
            CurrUserobj = currUser;
            mDBdatabase = DBHelper.GetDatabase(CurrUserobj);
        }

        /// <summary>
        /// This is a field, reset to null at the start of each call, so the finally block disposes
        /// only the command built by that call.
        /// </summary>
        DbCommand dCommand = null;
        public string getFinBal(string AccCode, DateTime startDate, int UseIntCode)
        {
            dCommand = null;
            try
            {
                // A code of 1 selects the new balance procedure and 0 the older one; both get the
                // same four inputs.
                if (UseIntCode == 1)
                { 
                    dCommand = mDBdatabase.GetStoredProcCommand(LDLinkValueClass.spUpdateFinancialBalance_new);
                }
                else if (UseIntCode == 0)
                {
                    dCommand = mDBdatabase.GetStoredProcCommand(LDLinkValueClass.spUpdateFinancialBalance);
                }
                mDBdatabase.AddInParameter(dCommand, LDLinkValueClass.a_inxFirmNumber, DbType.String, CurrUserobj.FirmNumber);
                mDBdatabase.AddInParameter(dCommand, LDLinkValueClass.a_inxFinancialyear, DbType.String, CurrUserobj.FinancialYear);
                mDBdatabase.AddInParameter(dCommand, LDLinkValueClass.a_icAccCode, DbType.String, AccCode);
                mDBdatabase.AddInParameter(dCommand, LDLinkValueClass.a_idtUserDate, DbType.DateTime, startDate);
                mDBdatabase.ExecuteNonQuery(dCommand);
            }
            catch (Exception ex)
            {                 
                string ErrorMessage=ex.Message;
                // An exception is rethrown, with the message ErrorHelper gives back, only when
                // HasError reports an error; otherwise it is dropped and the method returns
                // string.Empty.
                if (ErrorHelper.HasError(ErrorMessage,out ErrorMessage))
                {
                   throw new Exception(ErrorMessage);
                }
            }
            finally
            {
                if (dCommand != null) dCommand.Dispose();             
            }
            return string.Empty;
        }

    }
}
