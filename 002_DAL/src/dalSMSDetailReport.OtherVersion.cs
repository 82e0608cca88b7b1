/*
 * Builds the data for an SMS detail report for one user. The constructor stores the user, gets an
 * Enterprise Library Database from DBHelper, and creates one Ldcommon.ldclasslibrary object that
 * DBConnection.Initconnection sets up. getMsgDetails runs SQL text loaded from resources directly.
 * The client list and SMS detail reads go through commonregister.Register, reuse the shared
 * object, and pass it to DBConnection.Kill afterwards. The register reports errors as text on that
 * object, and this class raises them as exceptions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalSMSDetailReport
    {
        private Database conn;
        private string gcErrormsg;
        private Model.modUser currUserObj;
        /// <summary>
        /// Created once in the constructor and shared by every register call, each of which hands
        /// it to DBConnection.Kill in its finally block.
        /// </summary>
        Ldcommon.ldclasslibrary objLDCom = null;
        

        public dalSMSDetailReport(Model.modUser vCurrUserObj)
        {
            try
            {
                CurrUserObj = vCurrUserObj;
                conn = DBHelper.GetDatabase(CurrUserObj);
                objLDCom = new Ldcommon.ldclasslibrary();
                DBConnection.Initconnection(CurrUserObj, objLDCom, "");
                
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so the caller never gets a partly built
                // instance.
                throw;
            }
        }

        public Model.modUser CurrUserObj
        {
            set { currUserObj = value; }
            get { return currUserObj; }
        }

        public System.Data.DataTable getMsgDetails()
        {
            System.Data.DataTable dt = null;
            // Gets the database again from the current user, so setting CurrUserObj after
            // construction changes which database this query uses.
            conn = DBHelper.GetDatabase(CurrUserObj);
            DbCommand comm = null;
            String sqlCommand = string.Empty;
            sqlCommand = Strings.LoadResourceValue(873189);
            comm = conn.GetSqlStringCommand(sqlCommand);
            System.Data.DataSet ds = conn.ExecuteDataSet(comm);
            // Only the first result set is returned, and Tables[0] throws if the command returns
            // none.
            return ds.Tables[0];

        }
        public System.Data.DataTable getclientlist()
        {
            System.Data.DataTable dt = new DataTable();



        try
        {
            commonregister.Register mySharedObj3 = new commonregister.Register();
            dt = mySharedObj3.getClientlisttable(2, 0, Strings.LoadResourceValue(641864), Strings.LoadResourceValue(641864), "", "", Strings.LoadResourceValue(836), objLDCom);
            // The register reports failure through gcErrormessage rather than by throwing, so the
            // message is read straight after the call.
            gcErrormsg = objLDCom.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormsg))
                throw new Exception(gcErrormsg);
            return dt;
            }
        finally
            {
                // Runs on success and also when the error check throws.
                DBConnection.Kill(objLDCom);
            }


        }
        public System.Data.DataTable getSMSDetails(Model.modSMSDetailReportparam param)
        {
           
            System.Data.DataTable dtGrid = null;

            try
            {
                commonregister.Register mySharedObj = new commonregister.Register();
                string strTraceLog;
            
                strTraceLog = Strings.LoadResourceValue(873256) + param.FromDate.ToString(Strings.LoadResourceValue(248484)) + Strings.LoadResourceValue(560913) + param.ToDate.ToString(Strings.LoadResourceValue(248484)) + Strings.LoadResourceValue(293145);
              
                dalLDClassLibrary objldal = new dalLDClassLibrary(CurrUserObj );
               // Logged before the query, so the history entry is written even if the register
               // call then fails.
               objldal.OptionHistory(Strings.LoadResourceValue(849291), strTraceLog, 1644, Strings.LoadResourceValue(2738), "", "", 0, true);
              

                // Each nEntire flag that converts to 0 sends its filter value, and any other value
                // sends an empty string. For example, nEntireBranch 0 sends FilteredBranch and 1
                // sends empty. cFirm is sent only when it differs from the user's FirmNumber.
                dtGrid = mySharedObj.getSmsregister(1, Convert.ToDateTime(param .FromDate ), Convert.ToDateTime(param .ToDate ), objLDCom, Convert.ToInt16(param.nEntireClient), Convert.ToInt16(param.nEntireClient) == 0 ? param.cClients : string.Empty, Convert.ToInt16(param.nEntireBranch), (Convert.ToInt16(param.nEntireBranch) == 0 ? param.FilteredBranch : String.Empty), Convert.ToInt16(param.nEntireregion), Convert.ToInt16(param.nEntireregion) == 0 ? param.cRegion : String.Empty, Convert.ToInt16(param.nEntirezone), Convert.ToInt16(param.nEntirezone) == 0 ? param.cZone : String.Empty, Convert.ToInt16(param.nEntireMsg), Convert.ToInt16(param.nEntireMsg) == 0 ? param.cMSgCode : String.Empty, param.cFirm != CurrUserObj.FirmNumber ? param.cFirm : String.Empty);
                gcErrormsg = objLDCom.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg))
                    throw new Exception(gcErrormsg);
                return dtGrid;

            }
            finally
            {
                DBConnection.Kill(objLDCom);
            }

        }
    }
}
