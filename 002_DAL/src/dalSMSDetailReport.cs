/*
 * Supplies the SMS detail report data for one user and inherits from DalDispose. The constructor
 * resolves the Enterprise Library Database through DBHelper and prepares one
 * Ldcommon.ldclasslibrary object with DBConnection.Initconnection. getMsgDetails runs SQL from
 * msgcode.getcode. getclientlist and getSMSDetails each create a commonregister.Register, pass it
 * the shared object, and turn its gcErrormessage text into an exception. In their finally blocks
 * they pass the shared object to DBConnection.Kill and dispose the register.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Model;
using DBConnection = DAL.DBConnection;
namespace DAL
{
    public class dalSMSDetailReport : DalDispose
    {
        

        /// <summary>
        /// Reassigned by every getMsgDetails call from whatever CurrUserObj holds at that moment.
        /// </summary>
        Database _database;

        /// <summary>
        /// Hidden from debugger variable windows, though the CurrUserObj property returns the same
        /// value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        string errormessage;

        /// <summary>
        /// Made once per instance and reused by both register calls, each of which passes it to
        /// DBConnection.Kill when it finishes.
        /// </summary>
        Ldcommon.ldclasslibrary _objconnect = null;
        public dalSMSDetailReport(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this._database = DBHelper.GetDatabase(this.CurrUserObj);
            this._objconnect = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(this.CurrUserObj, this._objconnect, "");
        }

        public  Model.modUser CurrUserObj
        {
            get
            {
                return this._CurrUserObj;
            }
            set
            {
                this._CurrUserObj = value;
            }
        }
    
        public DataTable getMsgDetails()
        {
            DataTable dtable = null;
            _database = DBHelper.GetDatabase(this.CurrUserObj);
            DbCommand dBCommand = null;
            string strsql = string.Empty;
            // The SQL text comes from msgcode.getcode. Only the first result set is returned, and
            // Tables[0] throws if there is none.
            strsql=msgcode.getcode(2801157);
            dBCommand = _database.GetSqlStringCommand(strsql);
            DataSet ds = _database.ExecuteDataSet(dBCommand);
                     
            return ds.Tables[0];
       
        }
       
        public DataTable getclientlist(int tnAngleselection, string tcMainstring)
        {
            DataTable dtClientList = new DataTable();
            commonregister.Register objRegReport = new commonregister.Register();
            try
            {
              
                // Only tnAngleselection and tcMainstring come from the caller. The remaining
                // arguments are fixed literals, plus the shared connection object.
                dtClientList = objRegReport.getClientlisttable(tnAngleselection, 0, "2018-01-05", "2018-01-05", tcMainstring, "", "1754", this._objconnect);
                // Errors arrive as text on the shared object rather than as exceptions, so they
                // are checked straight after the call.
                this.errormessage = this._objconnect.gcErrormessage;
                if (ErrorHelper.HasError(this.errormessage))
                {
                    throw new Exception(this.errormessage);
                }
                
                return dtClientList;
            }
            finally
            {
                // Runs on success and after any throw: the shared object goes to
                // DBConnection.Kill, and then the register is disposed.
                DBConnection.Kill(this._objconnect);
                objRegReport.Dispose();
                objRegReport = null;
            }
        }

        public DataTable getSMSDetails(Model.modSMSDetailReportparam param)
        {
            DataTable dtMain = null;
            commonregister.Register objRegReport = new commonregister.Register();
            try
            {
                string logexepara;
                // Joins both dates in yyyy-MM-dd form into one trace line that ends with a
                // Logtime: label carrying no value.
                logexepara ="Logfrom:"+param.FromDate.ToString("yyyy-MM-dd")+" LogTo:"+param.ToDate.ToString("yyyy-MM-dd")+" Logtime:";
                dalLDClassLibrary logadddal = new dalLDClassLibrary(CurrUserObj);
                // Written before the query, so the history entry exists even if getSmsregister
                // later fails.
                logadddal.OptionHistory("0", logexepara, 1644, "SrMove", "", "", 0, true, 1);
                // For each nEntire flag, a value that converts to 0 sends the matching filter and
                // any other value sends an empty string. For example, nEntireregion 0 passes
                // cRegion and 1 passes empty. cFirm is sent only when it differs from the user's
                // FirmNumber.
                dtMain = objRegReport.getSmsregister(1, Convert.ToDateTime(param.FromDate), Convert.ToDateTime(param.ToDate), this._objconnect,
                        Convert.ToInt16(param.nEntireClient), System.Convert.ToInt16(param.nEntireClient) == 0 ? param.cClients : string.Empty,
                        Convert.ToInt16(param.nEntireBranch), System.Convert.ToInt16(param.nEntireBranch) == 0 ? param.FilteredBranch : string.Empty,
                        Convert.ToInt16(param.nEntireregion), System.Convert.ToInt16(param.nEntireregion) == 0 ? param.cRegion : string.Empty,
                        Convert.ToInt16(param.nEntirezone), System.Convert.ToInt16(param.nEntirezone) == 0 ? param.cZone : string.Empty,
                        Convert.ToInt16(param.nEntireMsg), System.Convert.ToInt16(param.nEntireMsg) == 0 ? param.cMSgCode : string.Empty,
                        param.cFirm != this.CurrUserObj.FirmNumber ? param.cFirm : string.Empty
                        );
                this.errormessage = this._objconnect.gcErrormessage;
                // Raises the register's reported error. The finally block still cleans up before
                // the exception reaches the caller.
                if (ErrorHelper.HasError(this.errormessage)) throw new Exception(this.errormessage);
                return dtMain;
            }
            finally
            {
                DBConnection.Kill(this._objconnect);
                objRegReport.Dispose();
                objRegReport = null;
            }
        }
    }
}
