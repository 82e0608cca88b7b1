/*
 * Runs one user's import and export jobs against the firm's Oracle data. Most public methods first
 * log a history entry through dalLDClassLibrary.OptionHistory. They then either run a stored
 * procedure on the connection held in ldobjclass or hand ldobjclass to a conversion component.
 * Afterwards they read ldobjclass.gcErrormessage and throw an Exception carrying it when
 * ErrorHelper.HasError reports an error. Input files are resolved under bllBase.getDownloadPath()
 * through DownloadFilePath, and several procedures also receive a server directory in a GetDirPath
 * built from the DirPath query. ldobjclass is the shared state: the constructor initialises it,
 * most methods pass it to DBConnection.Kill when they finish, and only the Spice copy and
 * registration methods call DBConnection.Initconnection on it again.
 */
using Model;
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Each instance is bound to the modUser given at construction, and every query and procedure
    /// takes its firm number and financial year from that user.
    /// </summary>
    public class dalImportHairCut
    {
        /// <summary>
        /// Enterprise Library database for the user, used only by getImportEKYC and GetExGroupMast;
        /// getImportEKYC fetches it again from DBHelper on every call.
        /// </summary>
        private Database _db;
        /// <summary>
        /// Connection and error carrier shared by every Oracle command and component call in this
        /// class: commands are created on its gcConn, and the called components report failure by
        /// setting its gcErrormessage, which each method reads after the call.
        /// </summary>
        ldclasslibrary ldobjclass = null;
        /// <summary>
        /// User whose FirmNumber and FinancialYear are bound into queries and procedures; it is
        /// never replaced after construction.
        /// </summary>
        modUser gobjuser = null;

        /// <summary>
        /// Order matters here: the shared ldobjclass and the user are stored first, because both
        /// DBHelper.GetDatabase and DBConnection.Initconnection receive them.
        /// </summary>
        public dalImportHairCut(modUser currUser)
        {
            // Created before Initconnection, because that call receives this object and sets it up
            // for the Oracle commands that later run on its gcConn.
            ldobjclass = new ldclasslibrary();
            gobjuser = currUser;
            _db = DBHelper.GetDatabase(gobjuser);
            // The returned value is ignored here; methods that do not call Initconnection
            // themselves run on whatever state this call or an earlier method left in ldobjclass.
            DBConnection.Initconnection(currUser, ldobjclass, "");
        }


        /// <summary>
        /// Runs usp_ImportEKYC for the file described by vgetEKYCImport, then on success reads the
        /// matching eKYC row with a direct SQL query. tcResult gets the procedure's message only
        /// when it starts with SUC. Otherwise tcResult stays empty and an empty DataTable is
        /// returned. The tcModified and tcCalledFrom arguments are not read; the procedure takes
        /// its modified and called-from values from vgetEKYCImport.
        /// </summary>
        public DataTable getImportEKYC(getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom, out string tcResult)
        {
            DataTable ldt1 = new DataTable();
            tcResult = string.Empty;
            // lcham_out receives the procedure's status text; lcResult is reused below to hold the
            // SQL of the follow-up query, not a result.
            string lcham_out = null, lcResult = null;
            DbCommand cmd = null;
            // Fetched again so the command is built on a database for the current gobjuser
            // whatever _db held before.
            _db = DBHelper.GetDatabase(gobjuser);

            try
            {
                // Each cafewrite appends one marker line to the ImportEKYClog file, so the last
                // marker in that file shows how far a failed run got.
                cafewrite("Start" );
                string lcMethod = "getImportEKYC";
                string lcFirmnumber = gobjuser.FirmNumber;
                int lnErrorcode = 15;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "BSE");

                cafewrite("1" );
                // The procedure reports its outcome only through O_CHAM_OUT, sized at 10000
                // characters; the five inputs are taken from the getEKYCImport object as they are.
                cmd = (DbCommand)_db.GetStoredProcCommand("usp_ImportEKYC");
                _db.AddOutParameter(cmd, "O_CHAM_OUT", DbType.String, 10000);
                _db.AddInParameter(cmd, "I_INXMLFILENAME", DbType.String, vgetEKYCImport.icxmlfilename);
                _db.AddInParameter(cmd, "I_INXMLDIRECTORY", DbType.String, vgetEKYCImport.icxmldirectory);
                _db.AddInParameter(cmd, "I_INRESPONSEFILENAME", DbType.String, vgetEKYCImport.icreponsefilename);
                _db.AddInParameter(cmd, "I_CALLEDFROMLD", DbType.String, vgetEKYCImport.iccalledfromld);
                _db.AddInParameter(cmd, "I_MODIFIED", DbType.String, vgetEKYCImport.icmodified);

                // Success is judged only from O_CHAM_OUT below, not from the returned count.
                int lnresult = _db.ExecuteNonQuery(cmd);
                lcham_out = _db.GetParameterValue(cmd, "O_CHAM_OUT") as string;
                cafewrite("2" );
                // The error check comes before the prefix test, so a status that ErrorHelper
                // classes as an error is thrown with its own text and never reaches the query.
                if (ErrorHelper.HasError(lcham_out)) throw new Exception(lcham_out);

                // The status is written to the trace log whatever its value, including on success.
                cafewrite("2.1 Error" + lcham_out);
                // Only a status whose first three characters are SUC leads to the query; for
                // example "SUC..." sets tcResult and runs it, while any other text returns the
                // empty table. A status shorter than three characters makes Substring throw
                // ArgumentOutOfRangeException.
                if (lcham_out.Substring(0, 3) == "SUC")
                {
                    tcResult = lcham_out;

                    // Single quotes are doubled so the name stays inside the SQL literal below;
                    // for example O'X becomes O''X. A null name becomes an empty string.
                    string lcXmlFilename = (vgetEKYCImport.icxmlfilename ?? string.Empty).Replace("'", "''");

                    #region Query
                    lcResult = string.Empty;
                    // The query formats every date column as dd/mm/yyyy HH24:MI:SS text and
                    // returns some columns twice under different aliases, so callers can read
                    // either alias.
                    lcResult += "                select A.payload_id payloadid,to_char(A.req_seq_num) reqseqnum               \r\n";
                    lcResult += "                      ,to_char(A.FORM_SUBMISSON_DATETIME,'dd/mm/yyyy HH24:MI:SS') formsubdatetime              \r\n";
                    lcResult += "                      ,to_char(A.POI_SUBMISSION_DATETIME,'dd/mm/yyyy HH24:MI:SS') poisubdatetime              \r\n";
                    lcResult += "                      ,to_char(A.POA_SUBMISSION_DATETIME,'dd/mm/yyyy HH24:MI:SS') poasubdatetime              \r\n";
                    lcResult += "                      ,to_char(A.IPV_DATETIME,'dd/mm/yyyy HH24:MI:SS') ipvdatetime \r\n";
                    lcResult += "                      ,A.NAME name              \r\n";
                    lcResult += "                      ,A.PAN pan              \r\n";
                    lcResult += "                      ,A.DOB dob              \r\n";
                    lcResult += "                      ,A.FATHER_NAME fathername              \r\n";
                    lcResult += "                      ,A.GENDER gender              \r\n";
                    lcResult += "                      ,A.MOTHER_NAME mothername              \r\n";
                    lcResult += "                      ,A.ADDRESS1 address1              \r\n";
                    lcResult += "                      ,A.ADDRESS2 address2              \r\n";
                    lcResult += "                      ,A.ADDRESS3 address3              \r\n";
                    lcResult += "                      ,A.PINCODE pincode              \r\n";
                    lcResult += "                      ,A.COUNTRY country              \r\n";
                    lcResult += "                      ,A.MOBILENO mobileno              \r\n";
                    lcResult += "                      ,A.EMAIL email              \r\n";
                    lcResult += "                      ,A.O_IN_POI_FAILURE_REASON oinpoifailurereason              \r\n";
                    lcResult += "                      ,A.POI_IMAGE poiimage              \r\n";
                    lcResult += "                      ,A.POI_SOURCE poisource              \r\n";
                    lcResult += "                      ,A.PHOTO photo              \r\n";
                    lcResult += "                      ,A.PHOTO_SOURCE photosource              \r\n";
                    lcResult += "                      ,A.FACE_MATCH_PERCENTAGE faceMatchingPercentage              \r\n";
                    lcResult += "                      ,A.NONELECSIGN nonelecsign              \r\n";
                    lcResult += "                      ,to_char(A.FORM_SUBMISSON_DATETIME,'dd/mm/yyyy HH24:MI:SS') formsubmissondatetime              \r\n";
                    lcResult += "                      ,A.IN_POI_STATUS inpoistatus              \r\n";
                    lcResult += "                      ,A.O_IN_POI_FAILURE_REASON  oinpoifailurerea              \r\n";
                    lcResult += "                      ,to_char(A.POI_SUBMISSION_DATETIME,'dd/mm/yyyy HH24:MI:SS') poisubmissiondatetime              \r\n";
                    lcResult += "                      ,to_char(A.IPV_DATETIME,'dd/mm/yyyy HH24:MI:SS') ipvdatetime              \r\n";
                    lcResult += "                      ,A.UPDATE_DP_ON_EKYC_FLAG dpprimaryupdate              \r\n";
                    lcResult += "               from CMN_EKYC_DETAILS_MST A \r\n";
                    // The row is matched by trimmed BO_ID against the largest trimmed BENF_ACCNO
                    // equal to the escaped XML file name; when no application matches, the
                    // subquery yields NULL and the result has no rows.
                    lcResult += "               WHERE ltrim(rtrim(A.BO_ID)) = (select Max(ltrim(rtrim(B.BENF_ACCNO))) from CMN_APPLICATION_MST b WHERE ltrim(rtrim(BENF_ACCNO))='" + lcXmlFilename + "')\r\n";
                    #endregion

                    dalLDClassLibrary ldobj = new dalLDClassLibrary(gobjuser);
                    // The query runs through a fresh dalLDClassLibrary for the same user rather
                    // than through _db.
                    ldt1 = ldobj.LD_DataTable(lcResult, true);
                }
                cafewrite("3" );
                // The finally block still disposes the command when any step above throws.
                return ldt1;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /********************  HairCut Starts  ****************************/
        public void Ftodinvar(string tcFilepath, string tcFilename, string tcOperation, out string tcVarfile, double tnAddpercentage, int tnAddVarToCurrent)
        {
            try
            {
                // Passes the file path, name, operation and both variance settings to
                // Veldevio.clientdetail.Ftodinvar with the shared ldobjclass. The table it returns
                // is not handed back; the caller receives only the file name set in tcVarfile.
                string lcMethod = "Ftodinvar";
                string lcFirmnumber = gobjuser.FirmNumber;
                int lnErrorcode = 2070;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "BSE");
                Veldevio.clientdetail clientdet = new Veldevio.clientdetail();
                DataTable ldt1 = clientdet.Ftodinvar(tcFilepath, tcFilename, ldobjclass, tcOperation, out  tcVarfile, tnAddpercentage, tnAddVarToCurrent);
                string l_error = ldobjclass.gcErrormessage;
                // Veldevio reports failure only through gcErrormessage, so this check is the only
                // way such a failure reaches the caller.
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                // Runs on both success and failure, so ldobjclass is always passed to
                // DBConnection.Kill after the Veldevio call.
                DBConnection.Kill(ldobjclass);
            }

        }
        /********************  HairCut Ends  ****************************/

        public string DirPath()
        {
            // Returns SQL text, not a directory; getArbitrageClients runs it and passes the table
            // to CreateDirPath. The join has no firm filter, so the result may hold several rows,
            // and only the first is used.
            string lcResult = string.Empty;
            lcResult += "                       select b.dpd_ipath stalricspath from cmn_dp_dtl b, cmn_firm_mst c              \r\n";
            lcResult += "                       where c.fm_dpid = b.dpd_dpid              \r\n";
            return lcResult;
        }

        /// <summary>
        /// Wraps the first column of the first row as a GetDirPath. An empty table makes Rows[0]
        /// throw IndexOutOfRangeException, and a database NULL becomes an empty path because
        /// DBNull.ToString() returns an empty string.
        /// </summary>
        private GetDirPath CreateDirPath(DataTable ldt1)
        {
            GetDirPath ldiview;
            ldiview = new GetDirPath();
            ldiview.DirPath = ldt1.Rows[0][0].ToString();
            return ldiview;
        }

        #region mutualfund
        /// <summary>
        /// Uploads the file, then runs the view-import procedure chosen from tnImpTZScrip,
        /// tcExchange and tnmutualver against the uploaded name, and returns SUC. tcExchange must
        /// not be null even when tnImpTZScrip is 1, because the approved-scrip and normal-scrip
        /// checks trim it without a guard.
        /// </summary>
        public string CopytoServer(string tcFilename, string tcExchange, DateTime tdTransactionDate, int tnImpTZScrip, string lcmainfilename, GetDirPath tcOutputlocation, int tnApprovedScrip, int tnmutualver)
        {
            try
            {
                string Lcnsefilflowname, lcpath;
                string lcRetVal = string.Empty;
                OracleCommand cmd1 = null;
                Lcnsefilflowname = string.Empty;
                // Local folder from which the file is read for upload; DownloadFilePath rejects
                // names that would leave it.
                lcpath = bllBase.getDownloadPath();

                // The upload has to come first, since the procedure reads the file from the server
                // by the same tcFilename and the operationdir passed below.
                ftpservertransfer.WebRequestput.Serverfileupload("", DownloadFilePath(lcpath, tcFilename), tcFilename, ldobjclass);
                string l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

                string l_dirpath = tcOutputlocation.DirPath;
                // The first matching case wins. For example tnImpTZScrip 1 selects the NSE
                // procedure whatever the exchange, and tnImpTZScrip 0 with exchange " 3 " selects
                // the MCX one after trimming. Exchange 4 with tnmutualver other than 1 matches
                // nothing and leaves the command text empty.
                if (tnImpTZScrip == 1)
                {
                    Lcnsefilflowname = "usp_nse_view_import";
                }
                else if (tcExchange.Trim() == "1")
                {
                    Lcnsefilflowname = "usp_bse_view_import";
                }
                else if (tcExchange.Trim() == "3")
                {
                    Lcnsefilflowname = "usp_mcx_r1_view_import";
                }
                else if (tcExchange.Trim() == "4" && tnmutualver == 1)
                {
                    Lcnsefilflowname = "usp_ncdex_r1_view_import";
                }
                // ODP.NET binds parameters by position unless BindByName is set, so the order of
                // these Add calls must follow the selected procedure's signature.
                cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = Lcnsefilflowname;
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("finyear", OracleDbType.Char)).Value = gobjuser.FinancialYear;
                // With tnImpTZScrip 0 the exchange, main file name and transaction date are also
                // bound; with 1 only firm, year, processed file and directory are sent.
                if (tnImpTZScrip == 0)
                    cmd1.Parameters.Add(new OracleParameter("exchcode", OracleDbType.Char)).Value = tcExchange;
                cmd1.Parameters.Add(new OracleParameter("inprocessedfile", OracleDbType.Char)).Value = tcFilename;
                if (tnImpTZScrip == 0)
                    cmd1.Parameters.Add(new OracleParameter("inmainfilename", OracleDbType.Char)).Value = lcmainfilename;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                if (tnImpTZScrip == 0)
                    cmd1.Parameters.Add(new OracleParameter("trandate", OracleDbType.Date)).Value = tdTransactionDate;
                // The approved-scrip flag is bound only for exchange 3 in the non-TZ path,
                // matching the MCX procedure chosen above.
                if ((tcExchange.Trim() == "3" && tnImpTZScrip == 0))
                    cmd1.Parameters.Add(new OracleParameter("i_approvedscrip", OracleDbType.Int32)).Value = tnApprovedScrip;
                

                // Bound whenever the exchange is 4 and tnmutualver is 1, independent of
                // tnImpTZScrip, always with the value 0.
                if (tcExchange.Trim() == "4" && tnmutualver == 1)
                    cmd1.Parameters.Add(new OracleParameter("i_normalscrip", OracleDbType.Int32)).Value = 0;
                

                // The row count is not checked; a procedure failure surfaces as an OracleException
                // caught below.
                int rowCount = cmd1.ExecuteNonQuery();              

                // The return value is this constant whenever the procedure completes without an
                // exception.
                lcRetVal = "SUC";

                return lcRetVal;
            }
            catch (Exception ex)
            {
                // A message containing LD-20700 is replaced by a fixed text; any other failure is
                // rethrown as a new Exception that carries only the original message.
                if (ex.Message.Contains("LD-20700"))
                    throw new Exception("Scrips not added properly !");
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after both the return and the rethrow, so every call ends by passing
                // ldobjclass to DBConnection.Kill.
                DBConnection.Kill(ldobjclass);
            }
        }

        /// <summary>
        /// Uploads a reverse Spice POA file and runs usp_copy_tz_spicepoa_rev on it, returning SUC.
        /// When ErrorHelper.HasError does not class a caught message as an error, the exception is
        /// not rethrown and the method returns an empty string instead.
        /// </summary>
        public string copySpicePOARev(string tcFilename, GetDirPath tcOutputlocation)
        {
            string lcRetVal = string.Empty;
            string l_error;
            OracleCommand cmd1 = null;
            try
            {
                string lcMethod = "CopyToserverforspicePOAbse";
                string lcFirmnumber = gobjuser.FirmNumber;
                // The same history code is used by copySpiceNonPOAClient; the method label in
                // lcMethod tells the two entries apart.
                int lnErrorcode = 1841;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "BSE");

                string l_frompath = string.Empty;
                string Lcnsefilflowname = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                // Initconnection runs again at the start, so this method does not depend on what
                // an earlier call left in ldobjclass after DBConnection.Kill.
                string d1 = DBConnection.Initconnection(gobjuser, ldobjclass, "");
                // The file must be on the server before the procedure runs, because the procedure
                // reads it there by tcFilename.
                ftpservertransfer.WebRequestput.Serverfileupload("", DownloadFilePath(lcpath, tcFilename), tcFilename, ldobjclass);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

                l_frompath = tcOutputlocation.DirPath;
                Lcnsefilflowname = "usp_copy_tz_spicepoa_rev";  //new stored proc for both bse and nse
                cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = Lcnsefilflowname;
                cmd1.CommandType = CommandType.StoredProcedure;
                // Firm, year, processed file and directory, in this order, because ODP.NET binds
                // by position by default.
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("finyear", OracleDbType.Char)).Value = gobjuser.FinancialYear;
                cmd1.Parameters.Add(new OracleParameter("inprocessedfile", OracleDbType.Char)).Value = tcFilename;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char)).Value = tcOutputlocation.DirPath;

                int rowCount = cmd1.ExecuteNonQuery();
                lcRetVal = "SUC";
            }
            catch (Exception ex)
            {
                // Both the upload error thrown above and any Oracle exception arrive here; whether
                // they are rethrown is decided by ErrorHelper.HasError on the message alone.
                l_error = ex.Message;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                // The command is disposed before the connection state is handed to Kill, and both
                // happen on every path.
                if (cmd1 != null) cmd1.Dispose();
                DBConnection.Kill(ldobjclass);
            }
            // SUC only when the procedure completed; an empty string when a caught error was not
            // rethrown.
            return lcRetVal;
        }

        /// <summary>
        /// Uploads a non-POA client file and runs usp_copy_tz_nspicepoa on it, returning SUC on
        /// completion. It follows the same pattern as copySpicePOARev, but binds its parameters in
        /// another order.
        /// </summary>
        public string copySpiceNonPOAClient(string tcFilename, GetDirPath tcOutputlocation)
        {
            string lcRetVal = string.Empty;
            string l_error;
            OracleCommand cmd1 = null;
            try
            {
                string lcMethod = "CopyToserverfornPOAbse";
                string lcFirmnumber = gobjuser.FirmNumber;
                // The history code is shared with copySpicePOARev.
                int lnErrorcode = 1841;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "BSE");

                string l_frompath = string.Empty;
                string Lcnsefilflowname = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                string d1 = DBConnection.Initconnection(gobjuser, ldobjclass, "");
                ftpservertransfer.WebRequestput.Serverfileupload("", DownloadFilePath(lcpath, tcFilename), tcFilename, ldobjclass);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

                l_frompath = tcOutputlocation.DirPath;
                Lcnsefilflowname = "usp_copy_tz_nspicepoa";  //new stored proc for both bse and nse
                cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = Lcnsefilflowname;
                cmd1.CommandType = CommandType.StoredProcedure;
                // Here the processed and main file names are both tcFilename and come first, and
                // firm and year come last; with positional binding this order belongs to this
                // procedure and cannot be copied from the other methods.
                cmd1.Parameters.Add(new OracleParameter("inprocessedfile", OracleDbType.Char)).Value = tcFilename;
                cmd1.Parameters.Add(new OracleParameter("inmainfilename", OracleDbType.Char)).Value = tcFilename;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("finyear", OracleDbType.Char)).Value = gobjuser.FinancialYear;

                int rowCount = cmd1.ExecuteNonQuery();
                lcRetVal = "SUC";
            }
            catch (Exception ex)
            {
                l_error = ex.Message;
                // As in copySpicePOARev, a message that HasError does not flag leaves the method
                // returning an empty string.
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                // Unlike copySpicePOARev, the command is not disposed here, only the connection
                // state is passed to Kill.
                DBConnection.Kill(ldobjclass);
            }
            return lcRetVal;
        }

        /// <summary>
        /// Uploads a reverse non-POA file and runs usp_copy_tz_spicenpoa_rev with the same four
        /// parameters, in the same order, as copySpicePOARev.
        /// </summary>
        public string copySpiceNonPOARev(string tcFilename, GetDirPath tcOutputlocation)
        {
            string lcRetVal = string.Empty;
            string l_error;
            OracleCommand cmd1 = null;
            try
            {
                string lcMethod = "CopyToserverfornPOARevbse";
                string lcFirmnumber = gobjuser.FirmNumber;
                // Own history code, distinct from the 1841 used by the other two copy methods.
                int lnErrorcode = 2876;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "BSE");

                string l_frompath = string.Empty;
                string Lcnsefilflowname = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                string d1 = DBConnection.Initconnection(gobjuser, ldobjclass, "");
                ftpservertransfer.WebRequestput.Serverfileupload("", DownloadFilePath(lcpath, tcFilename), tcFilename, ldobjclass);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

                l_frompath = tcOutputlocation.DirPath;
                Lcnsefilflowname = "usp_copy_tz_spicenpoa_rev";  //new stored proc for both bse and nse
                cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = Lcnsefilflowname;
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("finyear", OracleDbType.Char)).Value = gobjuser.FinancialYear;
                cmd1.Parameters.Add(new OracleParameter("inprocessedfile", OracleDbType.Char)).Value = tcFilename;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char)).Value = tcOutputlocation.DirPath;

                // The row count is not kept; completion alone sets SUC.
                cmd1.ExecuteNonQuery();
                lcRetVal = "SUC";
            }
            catch (Exception ex)
            {
                l_error = ex.Message;
                // A caught message that HasError does not flag is dropped, and the method returns
                // an empty string.
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }
            return lcRetVal;
        }

        /// <summary>
        /// Has the database write a Spice POA registration file to the server directory, then
        /// downloads it into the local download folder. The generated name comes back in
        /// tcSpicePOAFile. The returned text is fixed, and every failure is rethrown.
        /// </summary>
        public string getPOARegistration(string tcExchange, string tcDpId, string tcPOAId, out string tcSpicePOAFile, GetDirPath tcOutputlocation)
        {
            tcSpicePOAFile = null;
            string lcpath = string.Empty;
            string lcRetVal = string.Empty;
            OracleCommand cmd1 = null;
            string l_error;

            try
            {
                // Local folder the generated file is downloaded into; the path is joined to the
                // file name without DownloadFilePath because the name is generated here.
                lcpath = bllBase.getDownloadPath();

                string d1 = DBConnection.Initconnection(gobjuser, ldobjclass, "");

                // A fresh Guid makes every run's file name unique, for example spice_poa_POA
                // followed by 32 hex digits in 8-4-4-4-12 groups and .xml, so concurrent runs do
                // not overwrite each other's files.
                string tempFileName = "spice_poa_POA" + Guid.NewGuid().ToString() + ".xml";
                // Set before the procedure runs, so the name is assigned even if a later step
                // throws.
                tcSpicePOAFile = tempFileName;
                // lcRetVal only carries the procedure name here; it is not what the method
                // returns.
                lcRetVal = "USP_GENERATE_SPICE_POA_FILEBSE";
                cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = lcRetVal;
                cmd1.CommandType = CommandType.StoredProcedure;
                // Seven positional parameters; Filename tells the procedure what name to write
                // under operationdir.
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("finyear", OracleDbType.Char)).Value = gobjuser.FinancialYear;
                cmd1.Parameters.Add(new OracleParameter("exchcode", OracleDbType.Char)).Value = tcExchange;
                cmd1.Parameters.Add(new OracleParameter("DpId", OracleDbType.Char)).Value = tcDpId;
                cmd1.Parameters.Add(new OracleParameter("Filename", OracleDbType.Char)).Value = tempFileName;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                cmd1.Parameters.Add(new OracleParameter("tcPOAId", OracleDbType.Char)).Value = tcPOAId;

                // The procedure must finish before the download, because the file exists on the
                // server only after it runs.
                int rowCount = cmd1.ExecuteNonQuery();

                // Downloads the file by the generated name into the download folder; failure is
                // reported through gcErrormessage, not as an exception.
                ftpservertransfer.WebRequestput.Serverfiledownload("", tempFileName, "", lcpath + tempFileName, ldobjclass);
                l_error = ldobjclass.gcErrormessage;

                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

            }
            catch (Exception ex)
            {
                l_error = ex.Message;
                // Every failure, including the download error, is rethrown as a new Exception
                // carrying only the message.
                throw new Exception(l_error);
            }
            finally
            {
                // Runs on every path, after the download.
                DBConnection.Kill(ldobjclass);
            }
            // The same message is returned whenever no error was thrown.
            return "POA Registered Successfully!";
        }

        /// <summary>
        /// Same flow as getPOARegistration, but runs USP_GENERATE_SPICE_NPOA_FILEBSE. It uses the
        /// same spice_poa_POA file-name prefix and returns the same success text.
        /// </summary>
        public string getNonPOARegistration(string tcExchange, string tcDpId, string tcPOAId, out string tcSpicePOAFile, GetDirPath tcOutputlocation)
        {
            tcSpicePOAFile = null;
            string lcpath = string.Empty;
            string lcRetVal = string.Empty;
            OracleCommand cmd1 = null;
            string l_error;

            try
            {
                lcpath = bllBase.getDownloadPath();

                string d1 = DBConnection.Initconnection(gobjuser, ldobjclass, "");

                // Same prefix as the POA file, so only the Guid part distinguishes the names.
                string tempFileName = "spice_poa_POA" + Guid.NewGuid().ToString() + ".xml";
                tcSpicePOAFile = tempFileName;
                lcRetVal = "USP_GENERATE_SPICE_NPOA_FILEBSE";
                cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = lcRetVal;
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("finyear", OracleDbType.Char)).Value = gobjuser.FinancialYear;
                cmd1.Parameters.Add(new OracleParameter("exchcode", OracleDbType.Char)).Value = tcExchange;
                cmd1.Parameters.Add(new OracleParameter("DpId", OracleDbType.Char)).Value = tcDpId;
                cmd1.Parameters.Add(new OracleParameter("Filename", OracleDbType.Char)).Value = tempFileName;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                cmd1.Parameters.Add(new OracleParameter("tcPOAId", OracleDbType.Char)).Value = tcPOAId;

                int rowCount = cmd1.ExecuteNonQuery();

                // The download depends on the procedure having written the file first.
                ftpservertransfer.WebRequestput.Serverfiledownload("", tempFileName, "", lcpath + tempFileName, ldobjclass);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

            }
            catch (Exception ex)
            {
                l_error = ex.Message;
                // The original exception is replaced by a new one with the same message.
                throw new Exception(l_error);
            }
            finally
            {
                // Kill runs on every path.
                DBConnection.Kill(ldobjclass);
            }
            // Fixed text returned after any run that did not throw.
            return "POA Registered Successfully!";
        }
        #endregion

        /// <summary>
        /// The GetExGroupMast 
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet GetExGroupMast()
        {
            // Lists the exchange groups of the exchange reference codes configured for the user's
            // firm. It goes through _db, not ldobjclass, so nothing is passed to
            // DBConnection.Kill.
            DataSet returnValue = new DataSet();
            DbCommand cmd = null;
            string query = string.Empty;
            try
            {
                query = "    Select Exg_Exchcode exchcode, \r\n";
                query += "           Exgm_Exgroup exggrpcode, \r\n";
                query += "           Exgm_Name exggrpdesc, \r\n";
                query += "           Exg_Exchrefcode exchrefcode \r\n";
                query += "           from Exg_Exchgroup_Mst, \r\n";
                query += "           Exgm_Exgroup_Mst \r\n";
                query += "           Where Exg_Exgroup = Exgm_Exgroup \r\n";
                // The firm number is escaped by doubling single quotes; a null firm number becomes
                // an empty literal, and then no reference code matches.
                query += "           and Exg_Exchrefcode In (Select Fc_Exchrefcode From Fc_Firm_Class Where Fc_Firmnumber = '" + (gobjuser.FirmNumber ?? string.Empty).Replace("'", "''") + "')";

                string[] lcQuerystr1 = new string[] { query };
                // The query is passed through DBHelper.QueryCreator, and a cursor parameter named
                // pout_Arsbbap is added before execution; ExecuteDataSet returns the data set that
                // replaces the empty one created above.
                cmd = _db.GetSqlStringCommand(DBHelper.QueryCreator(lcQuerystr1));
                DBHelper.AddCursor(ref cmd, "pout_Arsbbap");
                returnValue = _db.ExecuteDataSet(cmd);
            }
            finally
            {
                // The command is disposed even when the query fails.
                if (cmd != null) cmd.Dispose();
            }
            return returnValue;
        }

        /// <summary>
        /// The getMemberShipCode 
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable getMemberShipCode(string tcExchange, ref string p_Error)
        {
            // Reads the membership group and instrument type for one exchange, where the group
            // code must equal the user's firm number for the current financial year. p_Error
            // receives gcErrormessage, so the caller also gets the text when an exception is
            // thrown.
            DataTable dtMembershipcode = null;
            string locml = string.Empty;
            try
            {
                string lcl_string = "Getting Membership code for Exchange: " + tcExchange + "";
                // The history entry is logged under firm "1" with the exchange in the text, not
                // under the user's firm number.
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcl_string, 1704, "BSE");
                locml = "select exgm_exgroup mempc ,instrument_type ex_type";
                locml += " from exg_exchgroup_mst where";
                // Every value is escaped by doubling single quotes, and null becomes an empty
                // literal.
                locml = locml + "  exg_exchcode='" + (tcExchange ?? string.Empty).Replace("'", "''") + "'";
                locml = locml + " and exgm_exgroup='" + (gobjuser.FirmNumber ?? string.Empty).Replace("'", "''") + "'";
                locml = locml + " and finyear='" + (gobjuser.FinancialYear ?? string.Empty).Replace("'", "''") + "'";

                // The query runs on the shared ldobjclass, and its errors arrive through
                // gcErrormessage rather than as exceptions.
                dtMembershipcode = ldobjclass.Ld_Datatable(locml);
                p_Error = ldobjclass.gcErrormessage;
                // p_Error is already assigned at this point, so a thrown error leaves the same
                // text in the caller's variable.
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return dtMembershipcode;
            }
            finally
            {
                // Runs after the return as well as on a throw.
                DBConnection.Kill(ldobjclass);
            }

        }

        /// <summary>
        /// Converts an RCBDL file from the download folder through
        /// DematInsertion.DematInsert.Rcbdlconversion. The name of the file produced for import
        /// comes back in tcFiletoimport.
        /// </summary>
        public DataTable getRCBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate,
                                            string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation,
                                            string tcNsdlbooktype, string tcCdslbooktype, out string tcFiletoimport,DateTime tdPayoutdate,GetDirPath tcOutputlocation)
        {
            tcFiletoimport = null;
            DataTable ldt1 = new DataTable();
            try
            {


                string lcMethod = "getRCBDLConversion";
                string lcFirmnumber = gobjuser.FirmNumber;
                int lnErrorcode = 997;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "");
                string l_error = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                // Special rights are always sent as 0.
                int tnSpecialRights = 0;
                string l_frompath = tcOutputlocation.DirPath;
                string l_dirpath = "";
                // The conversion receives this fixed local folder as its working directory,
                // together with the download folder.
                l_dirpath = "C:\\zipfolder\\";
                DematInsertion.DematInsert clientinfoconvert = new DematInsertion.DematInsert();

                // Two fresh ldclasslibrary objects are passed alongside the shared ldobjclass;
                // errors are still read from ldobjclass afterwards.
                Ldcommon.ldclasslibrary iclappmaster = new Ldcommon.ldclasslibrary();

                Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
                // The file name is checked by DownloadFilePath before the component sees it, so a
                // name leading outside the download folder throws before any conversion.
                ldt1 = clientinfoconvert.Rcbdlconversion(tnSpecialRights, tcExchangecode, tcBooktypecode, tnSettlement, ldobjclass, DownloadFilePath(lcpath, tcFilename), tdTransactiondate, lcpath, l_dirpath, tcBooktype, tcDepository,
                        tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, alderiaobj, iclappmaster, tdPayoutdate);
                // A component failure reaches the caller only through gcErrormessage and this
                // check.
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

                return ldt1;
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }

        }


        /// <summary>
        /// Converts an NSE PRN file through DematInsert.dematprnconversion. The call can produce
        /// two import files, one for CDSL and one for NSDL, returned through the two out
        /// parameters.
        /// </summary>
        public DataTable getNSEPrnFile(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate,
                                      string tcBooktype, string tcExchangeOperation, string tcFiletype, int tnDirectpayoutallocation, string tcNsdlbooktype,
                                      string tcCdslbooktype, out string tcCdslFiletoimport, out string tcNsdlFiletoImport,DateTime tdPayoutdate,GetDirPath tcOutputlocation)
        {
            // Both outs start null, so the caller can tell which file the component produced.
            tcCdslFiletoimport = null;
            tcNsdlFiletoImport = null;
            DataTable ldt1 = new DataTable();
            try
            {
                string lcMethod = "getNSEPrnFile";
                string lcFirmnumber = gobjuser.FirmNumber;
                int lnErrorcode = 1151;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "");
                string l_error = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                // Special rights are always 0, as in the other demat conversions.
                int tnSpecialRights = 0;
                string l_frompath = tcOutputlocation.DirPath;
                string l_dirpath = "";
                // Fixed local working folder for the conversion.
                l_dirpath = "C:\\zipfolder\\";
                DematInsertion.DematInsert clientinfoconvert = new DematInsertion.DematInsert();

                Ldcommon.ldclasslibrary iclappmaster = new Ldcommon.ldclasslibrary();

                Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
                // tcFiletype is passed after the book types; it is the only input not shared with
                // the RCBDL conversion.
                ldt1 = clientinfoconvert.dematprnconversion(tnSpecialRights, tcExchangecode, tcBooktypecode, tnSettlement, ldobjclass, DownloadFilePath(lcpath, tcFilename), tdTransactiondate, lcpath, l_dirpath, tcBooktype, tcExchangeOperation,
                       out tcCdslFiletoimport, out tcNsdlFiletoImport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, tcFiletype, alderiaobj, iclappmaster, tdPayoutdate);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
                return ldt1;
            }
            finally
            {
                // Kill runs after the return or the throw.
                DBConnection.Kill(ldobjclass);
            }

        }

        /// <summary>
        /// Converts an ARBDL file through DematInsert.Arbdlconversion. The flow is the same as
        /// getRCBDLConversion, except that the payout date comes before the out parameter in this
        /// signature.
        /// </summary>
        public DataTable getARBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate,
                                           string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation,
                                           string tcNsdlbooktype, string tcCdslbooktype,DateTime tdPayoutDate, out string tcFiletoimport,GetDirPath tcOutputlocation)
        {
            tcFiletoimport = null;
            DataTable ldt1 = new DataTable();
            try
            {
                string lcMethod = "getARBDLConversion";
                string lcFirmnumber = gobjuser.FirmNumber;
                // Each conversion logs under its own history code.
                int lnErrorcode = 1960;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory(lcFirmnumber, lcMethod, lnErrorcode, "");
                string l_error = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                int tnSpecialRights = 0;
                string l_frompath = tcOutputlocation.DirPath;
                string l_dirpath = "";
                // Fixed local working folder, as in the other conversions.
                l_dirpath = "C:\\zipfolder\\";
                DematInsertion.DematInsert clientinfoconvert = new DematInsertion.DematInsert();

                Ldcommon.ldclasslibrary iclappmaster = new Ldcommon.ldclasslibrary();

                Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
                // The input name passes DownloadFilePath first, so an escaping name throws before
                // the component runs.
                ldt1 = clientinfoconvert.Arbdlconversion(tnSpecialRights, tcExchangecode, tcBooktypecode, tnSettlement, ldobjclass, DownloadFilePath(lcpath, tcFilename), tdTransactiondate, lcpath, l_dirpath, tcBooktype, tcDepository,
                        tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, alderiaobj, iclappmaster, tdPayoutDate);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

                // Returned only when gcErrormessage carried no error.
                return ldt1;
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }
        }

        /// <summary>
        /// Converts an NSE square-off file through DematInsert.NseSquareoffconversion, applying the
        /// credit close-out and STT-ignore flags. The file to import is returned in tcFiletoimport.
        /// </summary>
        public DataTable getNSESqOffConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate,
                                               string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, out string tcFiletoimport, int tnIgnoreStt,GetDirPath tcOutputlocation)
        {
            DataTable ldt1 = new DataTable();
            try
            {
                // The history label ends with the transaction date in dd/MM/yyyy form, so entries
                // for different days can be told apart.
                string lcMethod = "getNSESqOffConversion" + tdTransactiondate.ToString("dd/MM/yyyy") + "";
                int lnErrorcode = 1271;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcMethod, lnErrorcode, "BSE");
                string l_error = string.Empty;
                
                string lcpath =  bllBase.getDownloadPath();
                int tnSpecialRights = 0;
                string l_frompath = tcOutputlocation.DirPath;
                string l_dirpath = "";
                // Fixed local working folder.
                l_dirpath = "C:\\zipfolder\\";
                DematInsertion.DematInsert clientinfoconvert = new DematInsertion.DematInsert();

                Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
                // Only one extra ldclasslibrary is passed here, alongside the shared ldobjclass.
                ldt1 = clientinfoconvert.NseSquareoffconversion(tnSpecialRights, tcExchangecode, tcBooktypecode, tnSettlement, ldobjclass, DownloadFilePath(lcpath, tcFilename), tdTransactiondate,
                       lcpath, l_dirpath, tcBooktype, tcExchangeOperation, alderiaobj, tnCreditcloseout, out tcFiletoimport, tnIgnoreStt);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }
            // Returned after the finally block; a thrown error skips it.
            return ldt1;
        }




        /// <summary>
        /// Converts an external bank file into a receipt file through
        /// cashandjournal.cashjournal.FrontendconvertoReceiptfile. Narrations, product, purpose and
        /// other options are passed through, and the name of the produced file comes back in
        /// tcFiletoimport.
        /// </summary>
        public DataTable getExtBankFileInterface(string tcFilename, string tcSeries, string tcBankcode, string tcExchange,
                                               string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4,
                                               int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype, string tcBanktype,
                                               int tnProductcode, out string tcFiletoimport, string tcMainFilename, int tnAccountnumberpluscode, int tnPurpose,GetDirPath tcOutputlocation)
        {

            tcFiletoimport = null;
            DataTable ldt1 = new DataTable();
            try
            {
                string lcl_string = "Bank Import Start for Bank Code : " + tcBankcode + "";
                // The log text carries the bank code, and the exchange is passed separately to
                // OptionHistory.
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcl_string, 1410, "BSE", tcExchange, "");
                string l_error = string.Empty;
                
                string lcpath = bllBase.getDownloadPath();

                string l_dirpath = "";
                // The output directory is read, but the conversion receives only the download
                // folder.
                l_dirpath = tcOutputlocation.DirPath;
                string Returnval1 = string.Empty;
                cashandjournal.cashjournal objAngCommon = new cashandjournal.cashjournal();
                // The leading 0 and the trailing literal arguments are fixed for every call; the
                // component's second output, Returnval1, is not returned to the caller.
                ldt1 = objAngCommon.FrontendconvertoReceiptfile(0, ldobjclass, DownloadFilePath(lcpath, tcFilename), lcpath, out tcFiletoimport, tcSeries,
                   tcBankcode, tcExchange, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tnAngleselection,
                   tnIgnoreThirdpartychq, tcFiletype, tcBanktype, tnProductcode, tcMainFilename, tnAccountnumberpluscode, out Returnval1, 0,
                   "", "", "", "", tnPurpose, 0, "", 0);
                l_error = ldobjclass.gcErrormessage;
                // Braced form of the same check used by every other method: component failure is
                // visible only through gcErrormessage.
                if (ErrorHelper.HasError(l_error))
                {
                    throw new Exception(l_error);
                }
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }
            return ldt1;
        }

        /// <summary>
        /// Uploads an inactive-scrip file and runs usp_exch_inactscrip_import on it inside an
        /// Oracle transaction, returning SUC when it commits. Any failure rolls the transaction
        /// back when it is still open, and the message is rethrown.
        /// </summary>
        public string CopytoServerforUpdateInactScrip(string tcFilename, string tcExch, GetDirPath tcOutputlocation)
        {
            string lcRetVal = string.Empty;
            OracleTransaction tr = null;
            try
            {
                string Lcnsefilflowname, lcpath;
                Lcnsefilflowname = string.Empty;
                string lcMethod = "CopytoServerforUpdateInactScrip";
                int lnErrorcode = 2505;
                // tcExch is converted with ToString, so a null exchange throws
                // NullReferenceException before anything is uploaded.
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcMethod, lnErrorcode, "", tcExch.ToString(), "");

                lcpath =  bllBase.getDownloadPath();
                string l_error = string.Empty;

                // The file has to reach the server first, because the procedure reads it there by
                // tcFilename.
                ftpservertransfer.WebRequestput.Serverfileupload("", DownloadFilePath(lcpath, tcFilename), tcFilename, ldobjclass);

                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);


                string l_dirpath = tcOutputlocation.DirPath;
                Lcnsefilflowname = "usp_exch_inactscrip_import";


                // The transaction begins only after the upload succeeded, so an upload error never
                // leaves an open transaction.
                tr = ldobjclass.gcConn.BeginTransaction();
                OracleCommand cmd1 = ldobjclass.gcConn.CreateCommand();
                cmd1.CommandText = Lcnsefilflowname;
                cmd1.CommandType = CommandType.StoredProcedure;
                // The command must be enlisted in the transaction explicitly, or its changes would
                // not be covered by the commit and rollback.
                cmd1.Transaction = tr;
                // Fixed sizes are set for the four Char inputs, and with positional binding the
                // order must follow the procedure.
                cmd1.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char, 10)).Value = gobjuser.FirmNumber;
                cmd1.Parameters.Add(new OracleParameter("inexch", OracleDbType.Char, 4)).Value = tcExch;
                cmd1.Parameters.Add(new OracleParameter("inprocessedfile", OracleDbType.Char, 100)).Value = tcFilename;
                cmd1.Parameters.Add(new OracleParameter("operationdir", OracleDbType.Char, 20)).Value = tcOutputlocation.DirPath;
                int rowCount = cmd1.ExecuteNonQuery();
                // Commit comes before the return value is set, so SUC is only ever returned for
                // committed work.
                tr.Commit();
                // lcRetVal is still empty here, so the method returns SUC after every successful
                // commit.
                if (lcRetVal.Trim() == string.Empty)
                {
                    lcRetVal = "SUC";
                }
            }
            catch (Exception ex)
            {
                // A completed transaction has a null Connection, so the check skips Rollback when
                // the commit already ran or no transaction was started.
                if (tr != null && tr.Connection != null) tr.Rollback();
                // Only the message is carried into the new exception.
                throw new Exception(ex.Message);
                
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }
            return lcRetVal;
        }

        /// <summary>
        /// Exports beneficiary holdings through Prisavex. The source directory depends on the
        /// option type.
        /// </summary>
        public DataTable getBenInformation(DateTime tdBenStkDate, int tnAngleSelection, int tnBenexchange, string tcFirmfilter,
                                           string vOptionType, string tcExchange, out string tcBenStkfile,GetDirPath tcOutputlocation)
        {
            // The history entry puts the exchange in the fourth argument, and there is no book
            // type.
            DataTable returnValue = new DataTable();
            try
            {
                string lcMethod = "getBenInformation";
                string lcFirmnumber = gobjuser.FirmNumber;
                int lnErrorcode = 1281;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcMethod, lnErrorcode, tcExchange.ToString(), "");
                string l_error = string.Empty;
                string lcpath = bllBase.getDownloadPath();
                string l_frompath = tcOutputlocation.DirPath;
                // For web option trading the download folder is used instead, with its last
                // character removed; for example a download path ending in a separator, such as
                // D:\dl\, becomes D:\dl. An empty download path would make Substring throw.
                if (vOptionType.Equals("TAOptionTradingOnWeb"))
                {
                    l_frompath = lcpath.Substring(0, lcpath.Length - 1);
                }
                Prisavex.Dravano ObjDravanoclass = new Prisavex.Dravano();
                // Prisavex.Dravano.MarginBenholding writes the holding file into l_frompath and
                // returns its name in tcBenStkfile.
                returnValue = ObjDravanoclass.MarginBenholding(ldobjclass, tdBenStkDate, tnAngleSelection, l_frompath, out tcBenStkfile, tnBenexchange, tcFirmfilter, tcExchange);
                l_error = ldobjclass.gcErrormessage;
                // The component's error text is rethrown unchanged.
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

            }
            finally
            {
                // Kill runs on every path.
                DBConnection.Kill(ldobjclass);
            }
            return returnValue;
        }

        public DataSet getArbitrageClients(int tnAngleSelection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode,
                                          string tcBooktypecode, int tnSettlement)
        {

            // Generates PS03 files through tranpluspos.tranposplus.Ps03Filegeneration for the
            // given close-out date and settlement. Unlike the other methods, it finds its
            // directory itself by running DirPath instead of taking a GetDirPath argument.
            DataSet returnValue = new DataSet();
            try
            {
                string lcMethod = "getArbitrageClients" + tdCloseoutdate.ToString("dd/MM/yyyy") + "";
                int lnErrorcode = 1614;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcMethod, lnErrorcode, "BSE", tcExchangecode.ToString(), tcBooktypecode, tnSettlement);

                string l_error = string.Empty;
                
                string lcpath = bllBase.getDownloadPath();
                // DirPath is executed through dalLDClassLibrary, and CreateDirPath takes the first
                // row; if the query returns no rows, the method throws here before any file is
                // generated.
                GetDirPath clsDirPath = CreateDirPath(new dalLDClassLibrary(gobjuser).LD_DataTable(DirPath(), true));
                string l_frompath = clsDirPath.DirPath;
                tranpluspos.tranposplus ObjASIMrgnRptsClass = new tranpluspos.tranposplus();
                // Called with the shared ldobjclass as its last argument, and errors are read from
                // it afterwards.
                returnValue = ObjASIMrgnRptsClass.Ps03Filegeneration(tnAngleSelection, tdCloseoutdate, tcFohavingfilter,
                    tcExchangecode, tcBooktypecode, tnSettlement, l_frompath, ldobjclass);

                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

            }
            finally
            {
                // Kill also runs when the directory lookup above throws.
                DBConnection.Kill(ldobjclass);
            }
            return returnValue;
        }

        public DataSet getClearingMembers(int tnSimplymergefile, DateTime tdCloseoutdate, string tcExchangecode,
                                        string tcBooktypecode, int tnSettlement, string tcPs03file, string tcPs04file, GetDirPath tcOutputlocation)
        {
            // Generates PS04 files through tranpluspos.tranposplus.Ps04Filegeneration from the
            // given PS03 and PS04 file names, writing into the directory of tcOutputlocation.
            // tnSimplymergefile is passed through unchanged.
            DataSet returnValue = new DataSet();
            try
            {
                string lcMethod = "getClearingMembers" + tdCloseoutdate.ToString("dd/MM/yyyy") + "";
                int lnErrorcode = 1616;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcMethod, lnErrorcode, "BSE", tcExchangecode.ToString(), tcBooktypecode, tnSettlement);

                string l_error = string.Empty;
                
                string lcpath = bllBase.getDownloadPath();
                string l_dirpath = tcOutputlocation.DirPath;
                tranpluspos.tranposplus ObjASIMrgnRptsClass = new tranpluspos.tranposplus();
                Ldcommon.ldclasslibrary iclappmaster = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
                // Two fresh ldclasslibrary objects accompany the shared ldobjclass; only
                // ldobjclass is checked for errors afterwards.
                returnValue = ObjASIMrgnRptsClass.Ps04Filegeneration(tnSimplymergefile, tdCloseoutdate, alderiaobj, tcExchangecode,
                      tcBooktypecode, tnSettlement, tcPs03file, tcPs04file, l_dirpath, ldobjclass, iclappmaster);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }
            // Returned only after the error check passed.
            return returnValue;
        }

        public DataTable getFOBanScripExport(string tcMarketfile, string tcBannedfile, string tcOperation, DateTime tdTransactiondate,
                                            out string tcBannedscrips, out string  tcUnbannedscrips)
        {
            // Produces the F&O banned and unbanned scrip lists through
            // Veldevio.clientdetail.Ftderivativesbanned, working in the download folder. Both
            // lists come back through the out parameters.
            DataTable ldt1 = new DataTable();
            try
            {
                // The history label ends with the transaction date in dd/MM/yyyy form.
                string lcMethod = "getFOBanScripExport" + tdTransactiondate.ToString("dd/MM/yyyy") + "";
                int lnErrorcode = 2563;
                /* Before sp call log bill passed */
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcMethod, lnErrorcode, "BSE");
                string l_error = string.Empty;
                
                string lcpath = bllBase.getDownloadPath();
                Veldevio.clientdetail clientdet = new Veldevio.clientdetail();
                // The file names go to Veldevio unchanged, not through DownloadFilePath.
                ldt1 = clientdet.Ftderivativesbanned(lcpath, tcMarketfile, tcBannedfile, ldobjclass, tcOperation, out tcBannedscrips, tdTransactiondate, out tcUnbannedscrips);
                l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                // Kill runs on every path.
                DBConnection.Kill(ldobjclass);
            }

            return ldt1;
        }


        /// <summary>
        /// Banned-scrip export for either the Prideren or the NOW format, chosen by tlPriderenfile.
        /// The flag also selects the log text and code.
        /// </summary>
        public DataTable Omnenowderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, string tcOperation,
                                                 out string tcBannedscrips, DateTime tdTransactiondate, out string tcUnbannedscrips,
                                                 bool tlPriderenfile,string tcExchangecode)
        {
            // Produces the banned and unbanned scrip lists through
            // nowprideren.now_prideren_ctclexport for the given exchange, reading from tcFilepath
            // as passed. A fresh ldclasslibrary is passed besides ldobjclass.
            DataTable ldt1 = new DataTable();
            try
            {
                string lcl_string = "";
                int intPerCount = 0;
                Ldcommon.ldclasslibrary alderiaobj=new Ldcommon.ldclasslibrary();
                // The history text names the transaction date in dd/MM/yyyy form, and its code
                // comes from the same flag that selects the export format.
                if (tlPriderenfile)
                {
                    lcl_string = "Prideren Banned Time Export for NSE FX Started at : " + tdTransactiondate.ToString("dd/MM/yyyy") + "";
                    intPerCount = 2570;
                }
                else
                {
                    lcl_string = "Now Banned Time Export for NSE FX Started at : " + tdTransactiondate.ToString("dd/MM/yyyy") + "";
                    intPerCount = 2571;
                }
                new dalLDClassLibrary(gobjuser).OptionHistory("1", lcl_string, intPerCount, "");

                nowprideren.now_prideren_ctclexport clientdet = new nowprideren.now_prideren_ctclexport();
                // The flag and exchange code travel to the component, which decides the output
                // format.
                ldt1 = clientdet.Omnenowderivativesbanned(tcFilepath, tcMarketfile, tcBannedfile, ldobjclass, tcOperation, out tcBannedscrips, tdTransactiondate,
                    out tcUnbannedscrips, tlPriderenfile,tcExchangecode,alderiaobj);
                string l_error=ldobjclass.gcErrormessage;
                // The error text from the shared object is rethrown unchanged.
                if(ErrorHelper.HasError(l_error))throw new Exception(l_error);
            }
            finally
            {
                DBConnection.Kill(ldobjclass);
            }

            return ldt1;
        }

        public DataTable getReversePayment(string tcPaymentfile)
        {
            // Written before the try block, so if logging throws, the finally below does not run
            // and ldobjclass is not passed to Kill.
            new dalLDClassLibrary(gobjuser).OptionHistory("GetReversePayment", "Process has been started", 2636, "BSE");
            // Reads the reversal details of a payment file from the download folder through
            // dalvezo.rel.getReverspaymentdetails.
            DataTable returnValue = new DataTable();
            try
            {

                dalvezo.rel dalvezoobj = new dalvezo.rel();

                string lcpath =  bllBase.getDownloadPath();
                // The payment file name is checked by DownloadFilePath before the read.
                returnValue = dalvezoobj.getReverspaymentdetails(DownloadFilePath(lcpath, tcPaymentfile), ldobjclass);
                string l_error=ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                // Kill runs after the read, whether it succeeded or threw.
                DBConnection.Kill(ldobjclass);
            }
            return returnValue;
        }

        public DataSet ExportReversepayment(string tcPaymentfile, string tcDebitAc, string tcJvseriescode,
             string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate, string tcJvnarrationcode,
             string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate,
             string tcRecNarrationcode, string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            // Posts the reverse payment through dalvezo.rel.ExportReversepayment, using the given
            // debit account, JV and receipt series, dates, narration codes and four narration
            // lines each. The payment file name goes through unchanged, not through
            // DownloadFilePath.
            DataSet returnValue = new DataSet();
            try
            {
                // Logged with the same label and code as getReversePayment, so history does not
                // tell the read and the export apart.
                new dalLDClassLibrary(gobjuser).OptionHistory("GetReversePayment", "Process has been started", 2636, "BSE");
                dalvezo.rel dalvezoobj = new dalvezo.rel();

                string lcpath =  bllBase.getDownloadPath();
                // The JV arguments come before the receipt arguments, matching the component's
                // parameter order.
                returnValue = dalvezoobj.ExportReversepayment(ldobjclass, tcPaymentfile, tcDebitAc, tcJvseriescode, tcReceiptseriescode, tdTransactiondate,
                    tdJvdate, tcJvnarrationcode, tcJvnarration1, tcJvnarration2, tcJvnarration3, tcJvnarration4, tdRecdate, tcRecNarrationcode, tcRecnarration1,
                    tcRecnarration2, tcRecnarration3, tcRecnarration4);
                string l_error = ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);
            }
            finally
            {
                // Kill runs on every path.
                DBConnection.Kill(ldobjclass);
            }
            return returnValue;
        }
        /// <summary>
        /// Marks the reversal requests of the payment file as processed and returns the text given
        /// by dalvezo. No history entry is logged.
        /// </summary>
        public string UpdateReversalpayrequest(string tcPaymentfile)
        {
            // Holds the text returned by dalvezo; it stays empty only when the call throws.
            string lcRetVal = string.Empty;
            try
            {
                dalvezo.rel dalvezoobj = new dalvezo.rel();
                // The payment file name is passed as received, and any failure is reported through
                // gcErrormessage.
                lcRetVal = dalvezoobj.UpdateReversalpaymentrequesy(tcPaymentfile,ldobjclass);
                string l_error=ldobjclass.gcErrormessage;
                if (ErrorHelper.HasError(l_error)) throw new Exception(l_error);

            }
            finally
            {
                // Kill runs whether or not the update failed.
                DBConnection.Kill(ldobjclass);
            }
            return lcRetVal;

        }
        /// <summary>
        /// Joins the base folder and file name, and throws when the full path would fall outside
        /// that folder. For example, base C:\dl\ with a.txt returns C:\dl\a.txt, while ..\x.txt
        /// resolves to C:\x.txt and throws. The joined string is returned, not the normalised full
        /// path.
        /// </summary>
        private static string DownloadFilePath(string tcBasePath, string tcFilename)
        {
            string lcFilePath = (tcBasePath ?? string.Empty) + tcFilename;
            string lcSep = Path.DirectorySeparatorChar.ToString();
            // Appending _ stands in for a file name, so GetDirectoryName yields the folder a name
            // appended to the base really lands in: C:\dl\ gives C:\dl\, but C:\dl without a
            // separator gives C:\ after the separator is re-added.
            string lcBaseDir = Path.GetDirectoryName(Path.GetFullPath((tcBasePath ?? string.Empty) + "_"))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + lcSep;
            string lcFullPath = Path.GetFullPath(lcFilePath);
            // The trailing separator on lcBaseDir stops a sibling folder such as C:\dl2\ from
            // passing as C:\dl, and the comparison ignores case.
            if (!lcFullPath.StartsWith(lcBaseDir, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name: " + tcFilename);
            return lcFilePath;
        }

        /// <summary>
        /// Appends one line to the ImportEKYClog file in the download folder, opening and closing
        /// the file on every call so each marker is on disk before the next step runs.
        /// </summary>
        private void cafewrite(string line)
        {
            string appName;
            appName = "ImportEKYClog";
            // The log name is joined directly to the download path, so the path is expected to end
            // with a separator.
            string lcpath = bllBase.getDownloadPath() + appName.ToString().Trim();
            // Passing true opens the file for appending and creates it when missing; the using
            // block closes it even if WriteLine throws.
            using (StreamWriter sw = new StreamWriter(lcpath, true))
            {
                sw.WriteLine(line);
            }
        }
    }
}
