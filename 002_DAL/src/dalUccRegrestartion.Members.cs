using System.Data;
using System.Data.Common;
using System.Diagnostics;

namespace DAL
{
    public partial class dalUccRegrestartion
    {
        /// <summary>
        /// Writes a line of the user-registration API run's log (transmission, users read, errors)
        /// to the trace listeners; the task text, when given, goes before it.
        /// </summary>
        private void WriteLog(string tcText, string tcTask)
        {
            Trace.WriteLine(string.IsNullOrEmpty(tcTask) ? tcText : tcTask + ": " + tcText);
        }

        /// <summary>
        /// The firms' exchanges that take client registrations, with their operation code
        /// (CUSERFIRMCODE, CEXCHANGECODE, OPERATION), from the procedure of that name.
        /// </summary>
        public DataTable GetExchwithFirmforUCC()
        {
            DbCommand loCmd = moDB.GetStoredProcCommand("GetExchwithFirmforUCC");
            moDB.AddInParameter(loCmd, "tcfirmnumber", DbType.AnsiString, moProc.gcFirmnumber);
            moDB.AddInParameter(loCmd, "tcfinancialyear", DbType.AnsiString, moProc.gcFinancialyear);
            DBHelper.AddCursor(ref loCmd, "cur_result");
            return moDB.ExecuteDataSet(loCmd).Tables[0];
        }
    }
}
