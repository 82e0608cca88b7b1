/*
 * Loads option history rows for the current user's firm into a DataTable. The constructor picks
 * the user's database. getShortMarginCli first calls OptionHistory, then runs a UNION query over
 * OPTION_HISTORY and disposes its command in finally.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;

namespace DAL
{
    public class DALShortMarginClient : DalDispose
    {
        string msModuleName;
        Database mpobjDatabase = null;
        DbCommand mpobjDBCommand = null;
        Model.modUser currUser = null;
        public DALShortMarginClient(Model.modUser currUser)
        {
            this.currUser = currUser;
            mpobjDatabase = DBHelper.GetDatabase(this.currUser);
        }

        public DataTable getShortMarginCli(DateTime ldStartDate ,DateTime ldEndDate)
        {
            // Clearing the shared field keeps finally from disposing an earlier call's command if
            // this call fails before it creates one.
            mpobjDBCommand = null;
            DataSet lpobjDs = new DataSet();
            string msSQLVer = string.Empty;
            try
            {
                int Defvalue = Int32.Parse("2386");
                string Client = "All";
                dalLDClassLibrary lpobjLdLibrary = new dalLDClassLibrary(currUser);
                lpobjLdLibrary.OptionHistory("209" , Client , Defvalue, "REPORT" ,"", "", 0, true , 1);

                msSQLVer = "select * from OPTION_HISTORY where symbol = REPLACE (REPLACE(FN_LDDYNAMIC(:Symbol,COM_ORACLE_STR,:P1),'Client=',''),'''','')";
                // UNION, unlike UNION ALL, removes duplicate rows from the combined result.
                msSQLVer += "  Union ";
                msSQLVer = msSQLVer + "select * from OPTION_HISTORY where symbol = TO_NUMBER(CONNAME) AND firmno=" + currUser.FirmNumber + "";
                // These date bounds bind only to the second SELECT, and the dd/MMM/yyyy text
                // matches the dd/MON/rrrr mask.
                msSQLVer = msSQLVer + @" And TXNDATE >= to_date('" + ldStartDate.ToString(@"dd/MMM/yyyy") + @"','dd/MON/rrrr')";
                msSQLVer = msSQLVer + @" And TXNDATE <= to_date('" + ldEndDate.ToString(@"dd/MMM/yyyy") + @"','dd/MON/rrrr')";
                mpobjDBCommand = mpobjDatabase.GetSqlStringCommand(msSQLVer);
                lpobjDs = mpobjDatabase.ExecuteDataSet(mpobjDBCommand);
            }
            catch (Exception ex)
            {
                string ldsHasErrMsg = ex.Message;
                // When HasError returns false, the exception is not rethrown and the method
                // returns the first table of the DataSet created above.
                if (ErrorHelper.HasError(ldsHasErrMsg, out ldsHasErrMsg))
                {
                    throw new Exception(ldsHasErrMsg);
                }
            }
            finally
            {
                if (mpobjDBCommand != null)
                {
                    mpobjDBCommand.Dispose();
                }
            }
            return lpobjDs.Tables[0];
        }
    }
}
