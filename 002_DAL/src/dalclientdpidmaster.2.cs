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
        #endregion
        #region [User defined method and properties]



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
            /// This function returns a single record joined data
            /// from Client tables for a given Client code
            /// </summary>
            /// <param name="dpid"></param>
            /// <returns>DataSet</returns>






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
