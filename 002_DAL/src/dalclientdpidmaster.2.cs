using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// This class is used for maintaining the 
    /// Operations done on the Client Master
    /// </summary>
    public partial class dalclientdpidmaster : DalDispose
    {
        private Database _objBase;
        private modUser _CurrUserObj;
        private string _clientMsg;

         /// <summary>
         /// GetClientDPID and GetDPMasterGrid declare a local of the same name, so they work with a
         /// fresh instance rather than this field.
         /// </summary>
         Ldcommon.ldclasslibrary objCommonClass = null;
        #region [Constructors]
        public dalclientdpidmaster(modUser vCurrUserObj)
        {
            objCommonClass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            // The database is chosen from the current user, so all queries in this class run
            // against that user's connection.
            _objBase = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion
        #region [User defined method and properties]

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote keeps the value inside a quoted SQL literal, for example
            // O'Neil becomes O''Neil. Null stays null, and concatenating it adds nothing to the
            // query.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// This function returns the dataset containing
        /// list of Client
        /// </summary>
        /// <param name="vRecordnumber"></param>
        /// <returns>DataSet</returns>
        public DataSet GetClientDPID(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            //Gets the connecction from database helper file
            DataSet dataSetObj = new DataSet();
            DbCommand cmd = null;
            string StrSqlQry = string.Empty;
            string valueRetreat = string.Empty;
            string delRetreat = string.Empty;

            Ldcommon.ldclasslibrary objCommonClass = new Ldcommon.ldclasslibrary();
            string dbparafetch = DBConnection.Initconnection(CurrUserObj,objCommonClass, "");

            try
            {
                // Count stays 0 on every return; nothing below sets it from the result.
                Count = 0;
                if (AllRecords)
                {
                    //Qyery written to fetch Client details
                    StrSqlQry = " Select * ";
                    StrSqlQry += " from LDFINMAST.ClientMaster AccClientMas ";
                    // Every query in this class limits rows to the current user's firm number.
                    StrSqlQry += " Where AccClientMas.IcFirmNumber = '" + CurrUserObj.FirmNumber + "'";
                    StrSqlQry += objCommonClass.Loginoperatorfilter("AccClientMas.VcCLTypeCode", "AccClientMas.VcCLTCode",1, true);


                    StrSqlQry = DBHelper.QueryCreator(StrSqlQry);
                }
                else
                {

                    StrSqlQry = " Select * from (  Select ROWNUM as Row_Num,aa.* from ( Select AccClientMas.IcFirmNumber as \"IcFirmNumber\", ";
                    StrSqlQry += " AccClientMas.VcClientCode as \"VcClientCode\", AccClientMas.VcClientName as \"VcClientName\", AccClientMas.VcClientShortName as \"VcClientShortName\",";
                    StrSqlQry += " to_char(AccClientMas.DtLastActiveDate, 'dd/mm/yyyy') as \"LastActiveDate\",";
                    StrSqlQry += " AccClientMas.VcClientPan as \"VcClientPan\", AccClientMas.VcClientPhone as \"VcClientPhone\",";
                    StrSqlQry += " AccClientMas.VcClientEmail as \"VcClientEmail\", AccClientMas.VcClientType as \"VcClientType\",";
                    StrSqlQry += " CodeTable.CodeDescription as \"CodeDescription\" from LDFINMAST.ClientMaster AccClientMas ";

                    // Left join keeps clients whose type has no code entry; CodeDescription is
                    // then null.
                    StrSqlQry += " Left Join LDFINMAST.CodeTypeMaster CodeTable on ";
                    StrSqlQry += " AccClientMas.VcClientType = CodeTable.CodeId ";
                    StrSqlQry += " Where AccClientMas.IcFirmNumber = '" + CurrUserObj.FirmNumber + "'";
                    // Leading wildcard only, so this matches client codes ending with the given
                    // text. An empty or null code escapes to nothing and matches every client of
                    // the firm.
                    StrSqlQry += " and AccClientMas.VcClientCode like '%" + EscapeSqlValue(ccliencode) + "'";

                }
                cmd = _objBase.GetSqlStringCommand(StrSqlQry);

                DBHelper.AddCursor(ref cmd, "OUT_RESULT");
                DBHelper.AddCursor(ref cmd, "OUT_RESULT1");
                dataSetObj = _objBase.ExecuteDataSet(cmd);


                string StrValueRetreat = "Client Masters are Fetched";
                string StrDelRetreat;
                // Only an exact empty string logs "All Records". A null code also matches every
                // client but logs "Particular Records is Fetched".
                if (ccliencode == "")
                    StrDelRetreat = "All Records is Fetched";
                else
                    StrDelRetreat = "Particular Records is Fetched";
                // The two parts are joined without a separator, for example "Client Masters are
                // FetchedAll Records is Fetched".
                string StrDescription = StrValueRetreat + StrDelRetreat;

                dalLDClassLibrary ObjdalLDCommon = new dalLDClassLibrary(CurrUserObj);
                // Same navigation id as the history entry written in GetdpidDetails.
                short navId = 1385;
                // Logging happens only after the query returns. A failing query throws before any
                // history entry is written.
                ObjdalLDCommon.OptionHistory("DPS", StrDescription, (Int32)navId, "Fetching", "");

            }
            finally
            {
                // The command is disposed whether the query succeeds or throws. Exceptions still
                // reach the caller because there is no catch.
                if (cmd != null)
                    cmd.Dispose();
            }
            return dataSetObj;
        }

        /// <summary>
        /// This function returns the dataset containing
        /// list of Client
        /// </summary>
        /// <param name="lcClientCode"></param>
        /// <returns>DataSet</returns>
        public DataSet GetDPMasterGrid(string lcClientCode)
        {
            //Gets the connecction from database helper file
            DataSet dataSetObj = new DataSet();
            DbCommand cmd = null;
            string StrSqlQry = string.Empty;
            string valueRetreat = string.Empty;
            string delRetreat = string.Empty;

                    Ldcommon.ldclasslibrary objCommonClass = new Ldcommon.ldclasslibrary();
            string vcdbname = DBConnection.Initconnection(CurrUserObj,objCommonClass, "");
            
            try
            {
              // The outer selects number the rows as Row_Num in the order Oracle returns them,
              // since there is no ORDER BY.
              StrSqlQry = " Select * from (  Select ROWNUM as Row_Num,aa.* from (  Select clientdpidmaster.ICCLIENTCODE as \"ICCLIENTCODE\", ";
                    StrSqlQry += " clientdpidmaster.ICCLIENTDPID as \"ICCLIENTDPID\",";
                    StrSqlQry += "clientdpidmaster.ICCLIENTDPCODE as \"ICCLIENTDPCODE\","; 
                    StrSqlQry += " clientdpidmaster.ICCLIENTBENAC as \"ICCLIENTBENAC\", clientdpidmaster.ICDRCOSTMIN as \"ICDRCOSTMIN\",";
                    StrSqlQry += " clientdpidmaster.ICDRCOSTMINPER as \"ICDRCOSTMINPER\", clientdpidmaster.ICCRCOSTMIN as \"ICCRCOSTMIN\",";
                    StrSqlQry += " clientdpidmaster.ICCRCOSTMINPER as \"ICCRCOSTMINPER\", clientdpidmaster.ICPLEDGECOSTMIN as \"ICPLEDGECOSTMIN\",";
                    StrSqlQry += " clientdpidmaster.ICPLEDGECOSTMINPER as \"ICPLEDGECOSTMINPER\", clientdpidmaster.ICUNPLEDGECOSTMIN as \"ICUNPLEDGECOSTMIN\",";
                    StrSqlQry += " clientdpidmaster.ICUNPLEDGECOSTMINPER as \"ICUNPLEDGECOSTMINPER\",clientdpidmaster.ICHOLDINGCOST as \"ICHOLDINGCOST\", CODETABLE.CODEDESCRIPTION as \"DPType\" , clientdpidmaster.ICNSDLPOACODE as \"ICNSDLPOACODE\", clientdpidmaster.ICCDSLPOACODE as \"ICCDSLPOACODE\"";
                    StrSqlQry += " from vcmaster.clientdpidmaster clientdpidmaster ";
                    // Left join keeps accounts whose ICDPDETAIL has no code entry; DPType is then
                    // null.
                    StrSqlQry += " Left Join  LDFINMAST.CodeTypeMaster CODETABLE";      
                    StrSqlQry += " ON clientdpidmaster.ICDPDETAIL = CODETABLE.CODEID";
                    StrSqlQry += "  Where clientdpidmaster.ICCLIENTCODE= '" + EscapeSqlValue(lcClientCode) + "' ";
                    StrSqlQry += "  and clientdpidmaster.ICFIRMNUMBER= '" + CurrUserObj.FirmNumber + "' ";
                    StrSqlQry += objCommonClass.Loginoperatorfilter("AccClientMas.VcCLTypeCode", "AccClientMas.VcCLTCode", 1, true);
                    StrSqlQry += ") aa ) ";


                    cmd = _objBase.GetSqlStringCommand(StrSqlQry);

                    DBHelper.AddCursor(ref cmd, "OUT_RESULT");
                    dataSetObj = _objBase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return dataSetObj;
        }

            /// <summary>
            /// This function returns a single record joined data
            /// from Client tables for a given Client code
            /// </summary>
            /// <param name="dpid"></param>
            /// <returns>DataSet</returns>

        public DataSet GetDPMaster(string dpid)
        {
            //Gets the connecction from database helper file
            DataSet dataSetObj = new DataSet();
            DbCommand cmd = null;
            string StrSqlQry = string.Empty;
            string valueRetreat = string.Empty;
            string delRetreat = string.Empty;

            try
            {
               // Returns every row carrying this DP id within the firm, with no row limit, so
               // callers must not assume a single row.
               StrSqlQry = " Select clientdpidmaster.ICFIRMNUMBER as \"ICFIRMNUMBER\" , clientdpidmaster.ICCLIENTCODE as \"ICCLIENTCODE\","
                  + " clientdpidmaster.ICCLIENTDPID as \"ICCLIENTDPID\", clientdpidmaster.ICCLIENTDPCODE as \"ICCLIENTDPCODE\","
                    + " clientdpidmaster.ICCLIENTBENAC as \"ICCLIENTBENAC\", clientdpidmaster.ICDRCOSTMIN as \"ICDRCOSTMIN\","
                    + " clientdpidmaster.ICDRCOSTMINPER as \"ICDRCOSTMINPER\", clientdpidmaster.ICCRCOSTMIN as \"ICCRCOSTMIN\","
                    + " clientdpidmaster.ICCRCOSTMINPER as \"ICCRCOSTMINPER\", clientdpidmaster.ICPLEDGECOSTMIN as \"ICPLEDGECOSTMIN\","
                    + " clientdpidmaster.ICPLEDGECOSTMINPER as \"ICPLEDGECOSTMINPER\", clientdpidmaster.ICUNPLEDGECOSTMIN as \"ICUNPLEDGECOSTMIN\","
                    + " clientdpidmaster.ICUNPLEDGECOSTMINPER as \"ICUNPLEDGECOSTMINPER\", clientdpidmaster.ICHOLDINGCOST as \"ICHOLDINGCOST\","
                    + " clientdpidmaster.ICLOGINOPERATOR as \"ICLOGINOPERATOR\", clientdpidmaster.ICDPDETAIL as \"ICDPDETAIL\","
                    + " clientdpidmaster.ICLOGTIME as \"ICLOGTIME\","
                    + " clientdpidmaster.ICCLIENTDPDETAIL as \"ICCLIENTDPDETAIL\", clientdpidmaster.ICTERMINAL as \"ICTERMINAL\", clientdpidmaster.ICNSDLPOACODE as \"ICNSDLPOACODE\", clientdpidmaster.ICCDSLPOACODE as \"ICCDSLPOACODE\""
                    + " from vcmaster.clientdpidmaster clientdpidmaster "
                    + " Where clientdpidmaster.ICCLIENTDPID = '" + EscapeSqlValue(dpid) + "' and clientdpidmaster.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber  + "'";

                cmd = _objBase.GetSqlStringCommand(StrSqlQry);

                DBHelper.AddCursor(ref cmd, "OUT_RESULT");
                dataSetObj = _objBase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dataSetObj;
        }


        /// <summary>
        /// Lists every DP account of the firm together with the client's active name.
        /// </summary>
        public DataSet getDPMaster()
        {
            //Gets the connecction from database helper file
            DataSet dataSetObj = new DataSet();
            DbCommand cmd = null;
            string StrSqlQry = string.Empty;
            string valueRetreat = string.Empty;
            string delRetreat = string.Empty;

            try
            {
                // The comma join with the code equality acts as an inner join, so DP records
                // without a matching client are dropped. DISTINCT removes repeated rows the join
                // produces.
                StrSqlQry = "Select distinct clientdpidmaster.ICCLIENTCODE as \"ICCLIENTCODE\",clientdpidmaster.ICCLIENTDPID as \"ICCLIENTDPID\", "
                + "clientdpidmaster.ICCLIENTDPCODE as \"ICCLIENTDPCODE\",Clientmaster.ACTIVECLIENTNAME,clientdpidmaster.ICDPDETAIL as \"ICDPDETAIL\" "
                + "from vcmaster.clientdpidmaster clientdpidmaster , vcmaster.Clientmaster clientmaster where clientdpidmaster.ICCLIENTCODE = clientmaster.CLIENTCODE and clientdpidmaster.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";

                cmd = _objBase.GetSqlStringCommand(StrSqlQry);

                DBHelper.AddCursor(ref cmd, "OUT_RESULT");
                dataSetObj = _objBase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dataSetObj;
        }

        /// <summary>
        /// Returns the demat identifiers, PAN, name and depository descriptions for one client code
        /// within the firm.
        /// </summary>
        public DataSet getDematDetails(
            string tcClientcode)
        {
            //Gets the connecction from database helper file
            DataSet dataSetObj = new DataSet();
            DbCommand cmd = null;
            string StrSqlQry = string.Empty;
            string valueRetreat = string.Empty;
            string delRetreat = string.Empty;

            try
            {
                // DEMAT_CLIENT_STATUS is the constant 'ACTIVE' for every row; it is not read from
                // any column.
                StrSqlQry = "Select  CLIEMAS.ICCLIENTDPID AS \"Demat_Client_ID\",  CLIEMAS.ICCLIENTDPCODE AS \"Beneficiary_DPClient_ID\" ,cliemas.ICCLIENTBENAC as \"Depository_DP_ID\",";
                StrSqlQry += " CLIEMAS.VCCLIENTPAN AS \"CLIENTPANNO\", CLIEMAS.VCCLIENTNAME AS \"CLIENTNAME\", CODE2.CODEDESCRIPTION AS \"DEPOSITORY_NAME\",'ACTIVE' AS \"DEMAT_CLIENT_STATUS\", CODE3.CODEDESCRIPTION AS \"DEMAT_CLIENT_STAT\" ";
                StrSqlQry += " from vcmaster.clientmaster CLIEMAS LEFT JOIN LDFINMAST.CODETYPEMASTER CODE2 ON CLIEMAS.VCCLIENTTYPE = CODE2.CODEID";
                StrSqlQry += " LEFT JOIN LDFINMAST.CODETYPEMASTER CODE3 ON CLIEMAS.ICCLIENTDPDETAIL  = CODE3.CODEID";
                StrSqlQry = StrSqlQry + " WHERE CLIEMAS.vcClientCode = '" + EscapeSqlValue(tcClientcode) + "'";
                StrSqlQry = StrSqlQry + " and CLIEMAS.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";


                cmd = _objBase.GetSqlStringCommand(StrSqlQry);

                DBHelper.AddCursor(ref cmd, "OUT_RESULT");
                dataSetObj = _objBase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dataSetObj;
            
        }

        /// <summary>
        /// Saves the account's charges and POA codes through PR_UPD_CLIENTDPID and returns a
        /// message rather than data.
        /// </summary>
        public string GetdpidDetails (Model.ClientmasterSplitdpid vAddressParam, string UserAction)
        {
            string vmsg = null;

            DbCommand cmd = null;
            try
            {
                string Strlogvalue = string.Empty;
        
                // When vAddressParam is null the history entry still records "Object is null", but
                // the first parameter read below throws. The caller then receives that exception's
                // message.
                if (vAddressParam != null)
                {
                    string dpid_clientcode = Convert.ToString(vAddressParam.icclientcode);
                   string dpid_clientdpid = Convert.ToString(vAddressParam.icclientdpid);
                    string dpid__clientdpcode = Convert.ToString(vAddressParam.icclientdpcode);
                  Strlogvalue = "clientcode = " + dpid_clientcode + ",clientdpid =" + dpid_clientdpid + ",dpcode =" + dpid__clientdpcode;

                }
                else
                    Strlogvalue = "Object is null";

                string valueRetreat = "ClientMaster";
                string StrDelRetreat = "Fetching";

                int navId = 1385;
                // History is written before the procedure runs, so an entry exists even when the
                // update later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(valueRetreat, Strlogvalue, (Int32)navId, StrDelRetreat, "");

                //Gets the connecction from database helper file	
                cmd = _objBase.GetStoredProcCommand("PR_UPD_CLIENTDPID");
                _objBase.AddInParameter(cmd, "pi_icfirmnumber", DbType.String, vAddressParam.icfirmnumber);
                _objBase.AddInParameter(cmd, "pi_icuseraction", DbType.String, vAddressParam.icuseraction);
                // The company code is the first four characters of FinancialYear. A null value or
                // one shorter than four characters throws here, and the catch below returns that
                // message instead of saving.
                _objBase.AddInParameter(cmd, "pi_iccompanycode", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                _objBase.AddInParameter(cmd, "pi_iccliientcode", DbType.String, vAddressParam.icclientcode);
                _objBase.AddInParameter(cmd, "pi_icterminal", DbType.String, vAddressParam.iccterminal);
                // Null or whitespace-only values are sent as an empty string rather than as
                // received. The same rule applies to the other text fields below except
                // pi_ICDPDETAIL.
                _objBase.AddInParameter(cmd, "pi_ICCLIENTDPID", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icclientdpid) ? "" : vAddressParam.icclientdpid);
                _objBase.AddInParameter(cmd, "pi_ICCLIENTDPCODE", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icclientdpcode) ? "" : vAddressParam.icclientdpcode);
                _objBase.AddInParameter(cmd, "pi_ICCLIENTBENAC", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icclientbenac) ? "" : vAddressParam.icclientbenac);
                _objBase.AddInParameter(cmd, "pi_ICDRCOSTMIN", DbType.Double, vAddressParam.icdrcostmin);
                _objBase.AddInParameter(cmd, "pi_ICDRCOSTMINPER", DbType.Double, vAddressParam.icdrcostminper);
                _objBase.AddInParameter(cmd, "pi_ICCRCOSTMIN", DbType.Double, vAddressParam.iccrcostmin);
                _objBase.AddInParameter(cmd, "pi_ICCRCOSTMINPER", DbType.Double, vAddressParam.iccrcostminper);
                _objBase.AddInParameter(cmd, "pi_ICPLEDGECOSTMIN", DbType.Double, vAddressParam.icpledgecostmin);
                _objBase.AddInParameter(cmd, "pi_ICPLEDGECOSTMINPER", DbType.Double, vAddressParam.icpledgecostminper);
                _objBase.AddInParameter(cmd, "pi_ICUNPLEDGECOSTMIN", DbType.Double, vAddressParam.icunpledgecostmin);
                _objBase.AddInParameter(cmd, "pi_ICUNPLEDGECOSTMINPER", DbType.Double, vAddressParam.icunpledgecostminper);
                _objBase.AddInParameter(cmd, "pi_ICHOLDINGCOST", DbType.Double, vAddressParam.icholdingcost);
                // Passed as received, with no blank normalization, unlike the neighboring text
                // fields.
                _objBase.AddInParameter(cmd, "pi_ICDPDETAIL", DbType.String, vAddressParam.icDpDeatil);
                _objBase.AddInParameter(cmd, "pi_ICNSDLPOAID", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icnsdlpoaid) ? "" : vAddressParam.icnsdlpoaid);
                _objBase.AddInParameter(cmd, "pi_ICNSDLPOACODE", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icnsdlpoacode) ? "" : vAddressParam.icnsdlpoacode);
                _objBase.AddInParameter(cmd, "pi_ICCSDLPOAID", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.iccsdslpoaid) ? "" : vAddressParam.iccsdslpoaid);
                _objBase.AddInParameter(cmd, "pi_ICCDSLPOACODE", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.iccdslpoacode) ? "" : vAddressParam.iccdslpoacode);


                int result = _objBase.ExecuteNonQuery(cmd);

                // The success message is set whenever the procedure returns without an exception.
                vmsg = "Records are updated successfully";

            }
            catch (Exception ex)
            {


                // Errors are not rethrown. Callers tell success from failure only by comparing
                // this text with the success message.
                vmsg = ex.Message;

             
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return vmsg;
        }

        private void Writelogfile(string vmail)
        {
            // The file name is appended directly to the download path, so that path must end with
            // a directory separator.
            string lcfilename = "UAT.TEXT";
            string lcpath1 = bllBase.getDownloadPath() + lcfilename.ToString().Trim();

            // Opened in append mode, so the file is created if missing and earlier lines are kept.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(lcpath1, true))
            {
                writer.WriteLine(vmail);
            }

        }
        #endregion
    }
}
