/*
 * Drives DPC9 file work through DematInsertion.DematInsert for the user's firm.
 * GetDpc9filecreation creates a file from tcFilepath and tcxmlfilename. GetDPc9recs looks up the
 * firm's Cdslbook for an exchange and book type, then converts a named DP9 file into a DataTable.
 * Both methods first write an audit entry through dalLDClassLibrary.OptionHistory and pass the
 * constructor's LdAccess to the conversion code. A gcErrormessage that ErrorHelper.HasError flags
 * counts as failure, and both methods hand LdAccess to DBConnection.Kill in finally.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.IO;



namespace DAL
{
    public partial class dalDpc9fileconversion
    {
        #region "Declaration"
        /// <summary>
        /// Created in the constructor after Initconnection and used only for the Cdsldatetable
        /// query.
        /// </summary>
        private Database objDB;
        private string strErrMsg;
        Ldcommon.ldclasslibrary LdAccess = null;
        Model.modUser gUsrObj = null;
        #endregion "Declaration"

        public dalDpc9fileconversion(Model.modUser currUser)
        {
			
            LdAccess = new Ldcommon.ldclasslibrary();
            gUsrObj = currUser;
            string output = DBConnection.Initconnection(currUser, LdAccess, "");
			  objDB = DBHelper.GetDatabase(gUsrObj);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, which string concatenation turns into an empty literal
        /// ''.
        /// </summary>
        private static string QuoteSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// There is no catch, so library exceptions and the HasError throw reach the caller
        /// unchanged; tcdpc9file is assigned by dpc9FileCreation.
        /// </summary>
        public string GetDpc9filecreation( string tcFilepath, string tcxmlfilename, out string tcdpc9file)
        {
            string result = string.Empty;
            try
            {
                string audittrail = "Cdsl,DPC9Filecreation."; 
                dalLDClassLibrary dalmodule = new dalLDClassLibrary(gUsrObj);
                // The audit entry is written before the work begins, so it is recorded even when
                // file creation then fails.
                dalmodule.OptionHistory("DAL", audittrail, 999, "01/01/1900", "", "", 0, true);
				
                DematInsertion.DematInsert Dematobj = new DematInsertion.DematInsert();
                result = Dematobj.dpc9FileCreation(LdAccess, tcFilepath, tcxmlfilename, out  tcdpc9file);

                strErrMsg = LdAccess.gcErrormessage;
                if (ErrorHelper.HasError(strErrMsg))
                    throw new Exception(strErrMsg);
                return result;

            }
            finally
            {
                DBConnection.Kill(LdAccess);
            }

        }
        /// <summary>
        /// The tcCdslbook argument is replaced by the Cdslbook of the first matching Cdsldatetable
        /// row when one exists; otherwise the caller's value is passed on.
        /// </summary>
        public DataTable GetDPc9recs(string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, string tcDp9file,
            DateTime tdStartdate, DateTime tdEnddate, string tcBooktype, string tcCdslbook)
        {

            DataTable dt = null;
            string strSQL = string.Empty;
            try
            {

                string preqry = "TcExchangecode= "+tcExchangecode
                    + ", tcBooktypecode=" +tcBooktypecode+", tnSettlement="+ Convert.ToString(tnSettlement);

                // E.g. exchange "X", book type "Y" and settlement 5 give
                // "dalDpc9fileconversion.GetDPc9recs:Queryline 55,TcExchangecode= X,
                // tcBooktypecode=Y, tnSettlement=5".
                string audittrail = "dalDpc9fileconversion.GetDPc9recs:Queryline 55," + preqry;
                dalLDClassLibrary dalmodule = new dalLDClassLibrary(gUsrObj);
                dalmodule.OptionHistory("DAL", audittrail, 999, "01/01/1900", "", "", 0, true);
				
                DbCommand cmd = null;
                DataSet ds = null;

                strSQL = "Select Cdslbook,scheme ";
                strSQL = strSQL + " from bsedb_ab.Cdsldatetable";
                strSQL = strSQL + " WHERE FirmNo = '" + QuoteSql(Convert.ToString(gUsrObj.FirmNumber)) + "'";
                strSQL = strSQL + " AND Exchangecode = '" + QuoteSql(tcExchangecode) + "'";
                strSQL = strSQL + " AND Booktypecode = '" + QuoteSql(tcBooktypecode) + "'";

                cmd = objDB.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref cmd, "ReturnDataSet");

                ds = objDB.ExecuteDataSet(cmd);

                // Only the first row's Cdslbook is read; this table is then replaced by the
                // conversion result.
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    tcCdslbook = Convert.ToString(dt.Rows[0]["Cdslbook"]);

                }


                 dt = new DataTable();

                DematInsertion.DematInsert Dematobj = new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary ldclassobj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary Ldmaster = new Ldcommon.ldclasslibrary();
                string tcDestpath = bllBase.getDownloadPath();
                string dp9Folder = tcDestpath + @"\Reports\DP9\";
                string dp9Path = dp9Folder + tcDp9file;
                string fullDp9Folder = Path.GetFullPath(dp9Folder);
                // Rejects any name whose resolved path leaves the DP9 folder, e.g. "..\x.txt"
                // resolves outside and throws, while "a.dp9" passes.
                if (!Path.GetFullPath(dp9Path).StartsWith(fullDp9Folder, StringComparison.OrdinalIgnoreCase))
                    throw new Exception("Invalid DP9 file name.");
                // From here on tcDp9file holds the full path, and that is what dpc9conversion
                // receives.
                tcDp9file = dp9Path;
                dt = Dematobj.dpc9conversion(0, tcExchangecode, tcBooktypecode, tnSettlement, LdAccess, tcDp9file, tdStartdate,
                    tdEnddate, tcDestpath, @"", tcBooktype, tcCdslbook, ldclassobj, Ldmaster);

                strErrMsg = LdAccess.gcErrormessage;
                if (ErrorHelper.HasError(strErrMsg))
                    throw new Exception(strErrMsg);

                return dt;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with only the message, dropping the original type
                // and stack trace.
                throw new Exception(ex.Message);
            }
            finally 
            {
                // LdAccess goes to Kill on both success and failure.
                DBConnection.Kill(LdAccess);
            }

        }
    }
}
